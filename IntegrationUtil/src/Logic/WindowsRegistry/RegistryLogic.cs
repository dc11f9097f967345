/*
 * Reads and writes pump station values under the current user's registry and holds no state of its
 * own: each method opens the keys it needs and closes them before returning. Each station has a
 * subkey under the base key, with a Status subkey for readings and a Control subkey for setpoint,
 * fault code, stop request and the connection flag AvailableCapacityFromPLC. A separate demo key
 * stores one MpcData snapshot with a round-trip timestamp, which counts as live only while less
 * than 10 seconds old. Most methods open keys with CreateSubKey, so even reading creates missing
 * keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using IntegrationUtil.Conf;
using Microsoft.Win32;

namespace IntegrationUtil.Logic.WindowsRegistry
{
    public class RegistryLogic
    {
        /// <summary>
        /// Lists the subkeys whose names start with "Pump", ignoring case, and takes the rest of
        /// the name as the ID, e.g. "Pump3" gives "3". A missing value reads as an empty string,
        /// while a value of another type becomes null through the string cast;
        /// AvailableCapacityFromPLC is converted with ToString because SaveInRegistry writes it as
        /// a DWORD, e.g. 1 gives "1".
        /// </summary>
        public List<PumpingStationInRegistry> GetStations()
        {
            var list = new List<PumpingStationInRegistry>();
            var keyPumpWatch = Registry.CurrentUser.CreateSubKey(RegistryKeys.BaseKey);
            var keyNames = keyPumpWatch.GetSubKeyNames();

            foreach (var keyName in keyNames)
            {
                if (keyName.StartsWith("Pump", StringComparison.OrdinalIgnoreCase))
                {
                    var station = new PumpingStationInRegistry();
                    station.StationId = keyName.Substring("Pump".Length);
                    // A subkey removed between listing and opening returns null and is left out; a
                    // station without Status or Control subkeys is still listed, with those fields
                    // null.
                    var key = keyPumpWatch.OpenSubKey(keyName);
                    if (key != null)
                    {
                        var keyStatus = key.OpenSubKey("Status");
                        var keyControl = key.OpenSubKey("Control");
                        if (keyStatus != null)
                        {
                            station.ActualFlow = keyStatus.GetValue("Actual Flow", "") as string;
                            station.AvailableCapacity = keyStatus.GetValue("Available Capacity", "") as string;
                            station.JockeyPresent = keyStatus.GetValue("Jokey Present", "") as string;
                            station.NoOfPumps = keyStatus.GetValue("No of pumps", "") as string;
                            station.Pressure = keyStatus.GetValue("Pressure", "") as string;
                            station.PumpCapacity = keyStatus.GetValue("Pump Capacity", "") as string;
                            keyStatus.Close();
                        }

                        if (keyControl != null)
                        {
                            station.PressureSetpoint = keyControl.GetValue("Pressure Setpoint", "") as string;
                            station.SystemFaultCode = keyControl.GetValue("System Fault Code", "") as string;
                            station.DataUpdated = keyControl.GetValue("Data Updated", "") as string;
                            station.StationStop = keyControl.GetValue("Station Stop", "") as string;
                            station.AvailableCapacityFromPLC = keyControl.GetValue("AvailableCapacityFromPLC", "")?.ToString() ?? "";
                            keyControl.Close();
                        }
                        list.Add(station);
                        key.Close();
                    }
                }
            }

            keyPumpWatch.Close();
            return list;
        }

        public void RemoveStation(string stationId)
        {
            var keyPumpWatch = Registry.CurrentUser.CreateSubKey(RegistryKeys.BaseKey);
            // DeleteSubKeyTree throws ArgumentException when no such station subkey exists.
            keyPumpWatch.DeleteSubKeyTree("Pump" + stationId);
            keyPumpWatch.Close();
        }

        public void SaveAppPathAndTitle(string path, string title)
        {
            var keyAppData = Registry.CurrentUser.CreateSubKey(RegistryKeys.BaseKey + "\\" + RegistryKeys.AppDataKey);
            // "Path\\exeName" is a single value name containing a backslash, not a subkey path.
            keyAppData.SetValue("Path\\exeName", path, RegistryValueKind.String);
            keyAppData.SetValue("AppTitle", title, RegistryValueKind.String);
            keyAppData.Close();
        }

        public void SetNumberOfPumpStations(int numberOfPumpStations)
        {
            var keyAppData = Registry.CurrentUser.CreateSubKey(RegistryKeys.BaseKey + "\\" + RegistryKeys.AppDataKey);
            // The count is stored as a string, not a DWORD.
            keyAppData.SetValue("Number of pump stations", numberOfPumpStations.ToString(), RegistryValueKind.String);
            keyAppData.Close();
        }

        #region Internal methods

        /// <summary>
        /// This method is used to refresh output after each run. If nothing is given, 
        /// the previous values will be shown by PumpWatch when modbus connection fails
        /// </summary>
        /// <param name="data">Data collected from previous run.</param>
        /// <param name="isUpdated">True if data is updated</param>
        internal void SaveInRegistry(PumpingData data, bool isUpdated)
        {
            // Status values are overwritten on every call.
            var keyPumpWatch = Registry.CurrentUser.CreateSubKey(RegistryKeys.BaseKey + "\\" + RegistryKeys.Station + data.StationId);
            var keyStatus = keyPumpWatch.CreateSubKey("Status");
            keyStatus.SetValue("Actual Flow", data.Flow, RegistryValueKind.String);
            keyStatus.SetValue("Available Capacity", data.TotalAvailableCapacity, RegistryValueKind.String);
            keyStatus.SetValue("Jokey Present", data.IsPilotPumpInstalled ? "1" : "0", RegistryValueKind.String);
            keyStatus.SetValue("No of pumps", data.NumberOfPumps.ToString(), RegistryValueKind.String);
            keyStatus.SetValue("Pressure", data.Pressure, RegistryValueKind.String);
            keyStatus.SetValue("Pump Capacity", data.TotalPressureCapacity, RegistryValueKind.String);

            keyStatus.Close();

            var keyControl = keyPumpWatch.CreateSubKey("Control");
            // Setpoint and fault code are written only when they differ from the stored text; a
            // stored value that is not a string compares as null and is always rewritten.
            var setPressureSetpointValue = keyControl.GetValue("Pressure Setpoint", "");
            var setSystemFaultCodeValue = keyControl.GetValue("System Fault Code", "");
            if (!data.PressureSetpoint.Equals(setPressureSetpointValue as string))
            {
                keyControl.SetValue("Pressure Setpoint", data.PressureSetpoint);
            }
            if (!data.RainBirdSystemFaultCode.Equals(setSystemFaultCodeValue as string))
            {
                keyControl.SetValue("System Fault Code", data.RainBirdSystemFaultCode);
            }

            // Nothing here resets "Data Updated"; a call with false leaves the flag as it is.
            if (isUpdated)
            {
                keyControl.SetValue("Data Updated", "1", RegistryValueKind.String);
            }

            // 1 - the communication between supervisor and PLC is established - 0 otherwise
            keyControl.SetValue("AvailableCapacityFromPLC", 1, RegistryValueKind.DWord); //Optional field
            keyControl.Close();
            keyPumpWatch.Close();
        }

        /// <summary>
        /// Reads the stop request written by UpdateStationStopValue: "1" means stop and "0" means
        /// run, both returning true. Anything else, including a missing value or a DWORD, returns
        /// false with stopPumpStation false, and the registry branch in Logic then leaves the stop
        /// state unchanged.
        /// </summary>
        public bool TryReadStationControl(PumpingData data, out bool stopPumpStation)
        {
            var keyPumpWatch = Registry.CurrentUser.CreateSubKey(RegistryKeys.BaseKey + "\\" + RegistryKeys.Station + data.StationId);
            var keyControl = keyPumpWatch.CreateSubKey("Control");

            var value = keyControl.GetValue("Station Stop", "");
            keyControl.Close();
            keyPumpWatch.Close();

            const string STOP_ON = "1";
            const string STOP_OFF = "0";
            
            // string.Equals(object) matches only a string value, so a DWORD 1 does not count as a
            // stop.
            if (STOP_ON.Equals(value)) {
                stopPumpStation = true;
                return true;
            }
            if (STOP_OFF.Equals(value)) {
                stopPumpStation = false;
                return true;
            }

            stopPumpStation = false;
            return false;
        }

        /// <summary>
        /// Sets to 0 the flag that SaveInRegistry sets to 1; Logic calls this on Stop and when a
        /// station read fails.
        /// </summary>
        public void SetStationAsDisconnected(PumpStationID stationId)
        {
            var keyPumpWatch = Registry.CurrentUser.CreateSubKey(RegistryKeys.BaseKey + "\\" + RegistryKeys.Station + stationId.AsText);
            var keyControl = keyPumpWatch.CreateSubKey("Control");

            // In RainBird TC/MC software it is possible that istead of availaible capacity it is better to monitor this key, which exists in RainBird Registry Settings. 
            // It is called “AvailableCapacityFromPLC” and when it gets 1 (DWORD = 1) it indicates the communication between supervisor and PLC is established (0 otherwise)
            keyControl.SetValue("AvailableCapacityFromPLC", 0, RegistryValueKind.DWord); //Optional field
            keyControl.Close();
            keyPumpWatch.Close();
        }

        /// <summary>
        /// val is stored as a string; only "0" and "1" are recognised by TryReadStationControl.
        /// </summary>
        public void UpdateStationStopValue(string stationId, string val)
        {
            var path = RegistryKeys.BaseKey + "\\" + RegistryKeys.Station + stationId;
            var key = Registry.CurrentUser.CreateSubKey(path);
            var control = key.CreateSubKey("Control");
            control.SetValue("Station Stop", val);
            control.Close();
            key.Close();
        }

        /// <summary>
        /// Returns true only for a round-trip timestamp newer than 10 seconds; a parseable but
        /// older timestamp is cleared through EndDemoMode, e.g. one written 12 seconds ago makes
        /// this return false and empties the value. An empty or unreadable value returns false
        /// without changes.
        /// </summary>
        public bool IsDemoDataAvailable()
        {
            var key = Registry.CurrentUser.CreateSubKey(RegistryKeys.DemoBaseKey);

            var timestampValue = key.GetValue("Timestamp", "") as string;
            key.Close();

            DateTime timestamp;
            // AdjustToUniversal makes the parsed time UTC so it can be compared with
            // DateTime.UtcNow.
            if (DateTime.TryParseExact(timestampValue, "o", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out timestamp))
            {
                if (timestamp > DateTime.UtcNow.AddSeconds(-10))
                {
                    return true;
                }
                else
                {
                    EndDemoMode();
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true whenever the timestamp parses, however old; the 10-second freshness test is
        /// left to the caller. The values are read only when the timestamp parsed, so otherwise
        /// data is left as passed in.
        /// </summary>
        public bool TryGetDemoData(ref MpcData data)
        {
            bool timeAdj = false;

            var key = Registry.CurrentUser.CreateSubKey(RegistryKeys.DemoBaseKey);
            var timestampValue = key.GetValue("Timestamp", "") as string;
            DateTime timestamp;
            if (DateTime.TryParseExact(timestampValue, "o", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out timestamp))
            {
                data.Timestamp = timestamp;
                timeAdj = true;
            }

            if (timeAdj)
            {
                // DWORD values come back boxed as int and must be unboxed to int before narrowing
                // to ushort; a missing value is null and unboxing it throws
                // NullReferenceException.
                data.Pressure = (ushort)(int)key.GetValue("Pressure");
                data.Flow = (ushort)(int)key.GetValue("Flow");
                data.Setpoint = (ushort)(int)key.GetValue("Setpoint");
                data.FaultCode = (ushort)(int)key.GetValue("FaultCode");

                // Each byte becomes an 8-bit array with bit 0 as the lowest bit, e.g. 5 marks
                // pumps 0 and 2.
                data.PumpsPresent = new BitArray(new[] { (byte)(int)key.GetValue("PumpsPresent") });
                data.PumpsRunning = new BitArray(new[] { (byte)(int)key.GetValue("PumpsRunning") });
                data.PumpsFault = new BitArray(new[] { (byte)(int)key.GetValue("PumpsFault") });
            }
            key.Close();

            return timeAdj;
        }

        /// <summary>
        /// Writer counterpart of TryGetDemoData; the "o" timestamp format round-trips through the
        /// parse in IsDemoDataAvailable and TryGetDemoData.
        /// </summary>
        public void SetDemoData(MpcData data)
        {
            var key = Registry.CurrentUser.CreateSubKey(RegistryKeys.DemoBaseKey);
            key.SetValue("Timestamp", data.Timestamp.ToString("o", CultureInfo.InvariantCulture), RegistryValueKind.String);
            key.SetValue("Pressure", data.Pressure, RegistryValueKind.DWord);
            key.SetValue("Flow", data.Flow, RegistryValueKind.DWord);
            key.SetValue("Setpoint", data.Setpoint, RegistryValueKind.DWord);
            key.SetValue("FaultCode", data.FaultCode, RegistryValueKind.DWord);
            // Each pump bit set is stored as one byte, see AsByte.
            key.SetValue("PumpsPresent", AsByte(data.PumpsPresent), RegistryValueKind.DWord);
            key.SetValue("PumpsRunning", AsByte(data.PumpsRunning), RegistryValueKind.DWord);
            key.SetValue("PumpsFault", AsByte(data.PumpsFault), RegistryValueKind.DWord);
            key.Close();
        }

        /// <summary>
        /// An empty timestamp fails to parse, which turns demo mode off; the other demo values are
        /// left in place.
        /// </summary>
        public void EndDemoMode()
        {
            var key = Registry.CurrentUser.CreateSubKey(RegistryKeys.DemoBaseKey);
            key.SetValue("Timestamp", "", RegistryValueKind.String);
            key.Close();
        }

        /// <summary>
        /// CopyTo packs bits lowest first, e.g. true, false, true gives 5; the BitArray must hold
        /// no more than 8 bits to fit the one-byte buffer.
        /// </summary>
        private byte AsByte(BitArray bitArray)
        {
            byte[] outByte = new byte[1];
            bitArray.CopyTo(outByte, 0);
            return outByte[0];
        }

        #endregion
    }
}
