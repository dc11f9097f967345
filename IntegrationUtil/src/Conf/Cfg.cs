using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace IntegrationUtil.Conf
{
    /// <summary>
    /// The settings of one configuration, kept in an ini file with a [General] and a [ComPort]
    /// section and one [Station_ID] section per pumping station. Values are held as text.
    /// </summary>
    public class Cfg
    {
        public enum GeneralCfg
        {
            PumpingStationId, UseModbusTcp, CheckModbusTcpAddr, FirstPumpIndex, LastPumpIndex, SiteId,
            WebApiBaseUrl, WebApiAuthKeyEncrypted, DateTimeFormat, IsApiAllowedToStopStation, IncludeWarningsAsFault,
            IsAutoStartAfterRebootEnabled, IsPumpingStationDemoModeEnabled, IsWebApiDemoModeEnabled, IsWebApiSimulatorEnabled
        }

        public enum ComPortCfg { PortName, BaudRate, Parity, StopBits, ModbusTimeOutInSeconds }

        public enum StationCfg
        {
            Name, ModBusAddress, PressureSensorMinPsiValue, PressureSensorMaxPsiValue,
            Capacity0, Capacity1, Capacity2, Capacity3, Capacity4, Capacity5, Capacity6, TotalCapacity,
            ModbusTcpIpAddress, ModbusTcpPortNo, FlowUnit, PressureUnit, PilotPumpInstalled, TotalPressureCapacityInBar,
            ManualShutdownByTool
        }

        private const string GeneralSection = "General";
        private const string ComPortSection = "ComPort";
        private const string StationSectionPrefix = "Station_";

        private static Cfg mValnetra;
        private static Cfg mLorroTo;

        private readonly Func<string> mFilePath;
        private readonly Dictionary<string, Dictionary<string, string>> mSections = new Dictionary<string, Dictionary<string, string>>();

        private Cfg(Func<string> filePath)
        {
            mFilePath = filePath;
        }

        /// <summary>
        /// The settings of the service and the tool, in the file that TextFileCfg names.
        /// </summary>
        public static Cfg Valnetra()
        {
            return mValnetra ?? (mValnetra = new Cfg(() => TextFileCfg.GetFullSettingsPath(true)));
        }

        /// <summary>
        /// The settings of the registry mode, in a file of their own beside the Valnetra one.
        /// </summary>
        public static Cfg LorroTo()
        {
            return mLorroTo ?? (mLorroTo = new Cfg(() => TextFileCfg.DefaultValnetraSettingsPath + "\\LorroToSettings.ini"));
        }

        /// <summary>
        /// Raised by a Set that changes a value, and by loading and saving, which clear IsChanged.
        /// </summary>
        public event EventHandler SettingsChangedSinceLastSaved;

        public bool IsChanged { get; private set; }

        /// <summary>
        /// Who writes the file ("Service" or "Tool"); named in the file's first line.
        /// </summary>
        public string SettingsOwnerName { get; set; }

        #region Load and save

        /// <summary>
        /// Returns false, keeping the values held so far, when the file can't be read.
        /// </summary>
        public bool LoadSettings()
        {
            var sections = new Dictionary<string, Dictionary<string, string>>();
            try
            {
                Dictionary<string, string> section = null;
                foreach (string rawLine in File.ReadAllLines(mFilePath()))
                {
                    string line = rawLine.Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        section = GetSection(sections, line.Substring(1, line.Length - 2), true);
                    }
                    else if (section != null && line.IndexOf('=') > 0 && !line.StartsWith(";"))
                    {
                        section[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            lock (mSections)
            {
                mSections.Clear();
                foreach (var pair in sections)
                {
                    mSections.Add(pair.Key, pair.Value);
                }
            }
            SetChanged(false);
            return true;
        }

        public void SaveSettings()
        {
            string path = mFilePath();
            var text = new StringBuilder();
            text.AppendLine("; Settings saved by " + (SettingsOwnerName ?? "") + " " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            lock (mSections)
            {
                foreach (var section in mSections)
                {
                    text.AppendLine("[" + section.Key + "]");
                    foreach (var value in section.Value)
                    {
                        text.AppendLine(value.Key + "=" + value.Value);
                    }
                    text.AppendLine();
                }
            }
            Directory.CreateDirectory(path.Substring(0, Math.Max(0, path.LastIndexOfAny(new[] { '\\', '/' }))));
            File.WriteAllText(path, text.ToString());
            SetChanged(false);
        }

        #endregion

        #region Get and set

        public string Get(GeneralCfg key, string defaultValue) { return Get(GeneralSection, key.ToString(), defaultValue); }

        public string Get(ComPortCfg key, string defaultValue) { return Get(ComPortSection, key.ToString(), defaultValue); }

        public string Get(PumpStationID stationId, StationCfg key, string defaultValue) { return Get(StationSectionPrefix + stationId, key.ToString(), defaultValue); }

        public void Set(GeneralCfg key, string value) { Set(GeneralSection, key.ToString(), value); }

        public void Set(ComPortCfg key, string value) { Set(ComPortSection, key.ToString(), value); }

        public void Set(PumpStationID stationId, StationCfg key, string value) { Set(StationSectionPrefix + stationId, key.ToString(), value); }

        /// <summary>
        /// Writes the value rounded to the resolution, e.g. 12.345 with 0.01 as "12.35".
        /// </summary>
        public void Set(PumpStationID stationId, StationCfg key, double value, double resolution)
        {
            int decimals = Math.Max(0, (int)Math.Ceiling(-Math.Log10(resolution)));
            Set(stationId, key, (Math.Round(value / resolution) * resolution).ToString("F" + decimals, CultureInfo.InvariantCulture));
        }

        private string Get(string sectionName, string key, string defaultValue)
        {
            lock (mSections)
            {
                var section = GetSection(mSections, sectionName, false);
                return (section != null && section.TryGetValue(key, out string value)) ? value : defaultValue;
            }
        }

        private void Set(string sectionName, string key, string value)
        {
            lock (mSections)
            {
                var section = GetSection(mSections, sectionName, true);
                if (section.TryGetValue(key, out string oldValue) && oldValue == value)
                {
                    return;
                }
                section[key] = value ?? string.Empty;
            }
            SetChanged(true);
        }

        private static Dictionary<string, string> GetSection(Dictionary<string, Dictionary<string, string>> sections, string name, bool create)
        {
            if (!sections.TryGetValue(name, out var section) && create)
            {
                section = new Dictionary<string, string>();
                sections.Add(name, section);
            }
            return section;
        }

        private void SetChanged(bool isChanged)
        {
            IsChanged = isChanged;
            SettingsChangedSinceLastSaved?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Stations

        /// <summary>
        /// The station IDs in the comma-joined list under the pumping station ID key.
        /// </summary>
        public List<PumpStationID> GetStationIds()
        {
            return Get(GeneralCfg.PumpingStationId, "").Split(',').Select(id => id.Trim()).Where(id => id.Length > 0)
                .Select(id => new PumpStationID(id)).ToList();
        }

        public int StationCfgCount
        {
            get { lock (mSections) { return mSections.Keys.Count(name => name.StartsWith(StationSectionPrefix)); } }
        }

        public void ClearStationCfg()
        {
            lock (mSections)
            {
                foreach (string name in mSections.Keys.Where(name => name.StartsWith(StationSectionPrefix)).ToList())
                {
                    mSections.Remove(name);
                }
            }
            SetChanged(true);
        }

        #endregion

        #region Flags

        public bool IsModbusTcpEnabled() { return GetBool(Get(GeneralCfg.UseModbusTcp, "")); }

        public bool IsPumpingStationDemoModeEnabled => GetBool(Get(GeneralCfg.IsPumpingStationDemoModeEnabled, ""));

        public bool IsWebApiDemoModeEnabled => GetBool(Get(GeneralCfg.IsWebApiDemoModeEnabled, ""));

        public bool IsAutoStartAfterRebootEnabled => GetBool(Get(GeneralCfg.IsAutoStartAfterRebootEnabled, ""));

        public bool IncludeWarningsAsFault => GetBool(Get(GeneralCfg.IncludeWarningsAsFault, ""));

        /// <summary>
        /// The tool's "API allowed to stop station".
        /// </summary>
        public bool StationStopControlledByWebApi => GetBool(Get(GeneralCfg.IsApiAllowedToStopStation, ""));

        public int SiteId => int.TryParse(Get(GeneralCfg.SiteId, ""), out int siteId) ? siteId : 0;

        /// <summary>
        /// Marks a station as shut down by the tool, so the service keeps it stopped.
        /// </summary>
        public void ForceShutdownByTool(PumpStationID stationId) { Set(stationId, StationCfg.ManualShutdownByTool, true.ToString()); }

        public void ReleaseShutdownByTool(PumpStationID stationId) { Set(stationId, StationCfg.ManualShutdownByTool, false.ToString()); }

        public bool IsStationInManualShutdownByServiceTool(PumpStationID stationId) { return GetBool(Get(stationId, StationCfg.ManualShutdownByTool, "")); }

        /// <summary>
        /// True when no station, leaving out the one given (if any), is held by the tool.
        /// </summary>
        public bool IsNoStationInManualShutdownByServiceTool(PumpStationID except = null) { return !GetStationIds().Any(id => id != except && IsStationInManualShutdownByServiceTool(id)); }

        /// <summary>
        /// Anything but "True" (in any case) is false.
        /// </summary>
        private static bool GetBool(string value) { return bool.TryParse(value, out bool flag) && flag; }

        #endregion
    }
}
