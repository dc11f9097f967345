using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using IntegrationUtil.Conf;
using Xunit;

namespace IntegrationSuite.Tests
{
    public class SettingsRulesTests : TempSettings
    {
        private static readonly PumpStationID North = new PumpStationID("01"), South = new PumpStationID("02");

        /// <summary>
        /// The id list carries spaces and an empty entry, and "03" has no section of its own; the
        /// assertions below show how each of these is read.
        /// </summary>
        public SettingsRulesTests() : base("[General]\nPumpingStationId= 01, 02,,03\n[Station_01]\nName=North\n[Station_02]\nName=South\n") { }

        [Fact]
        public void SaveAndLoad_RoundTrip_MissingFileKeepsTheValues()
        {
            // The culture is restored in finally so that a failed Set can't leave de-DE on the
            // thread for later tests.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE"); // decimal comma
            try
            {
                // Stored to 0.01 and read back as "12.35" with a decimal point, although de-DE
                // writes a comma.
                Settings.Set(North, Cfg.StationCfg.Capacity0, 12.3456, 0.01);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Settings.Set(North, Cfg.StationCfg.Name, "North Field");
            Settings.Set(Cfg.GeneralCfg.WebApiAuthKeyEncrypted, "PNNOjDAlM6c=");
            Settings.SaveSettings();
            // This change comes after the save, so the reload must drop it.
            Settings.Set(North, Cfg.StationCfg.Name, "changed");
            Settings.ClearStationCfg();
            Assert.Equal(0, Settings.StationCfgCount);

            Assert.True(Settings.LoadSettings());
            // Three ids are listed but only two stations are counted.
            Assert.Equal(("North Field", "12.35", "PNNOjDAlM6c=", 2),
                (Settings.Get(North, Cfg.StationCfg.Name, ""), Settings.Get(North, Cfg.StationCfg.Capacity0, ""),
                 Settings.Get(Cfg.GeneralCfg.WebApiAuthKeyEncrypted, ""), Settings.StationCfgCount));
            Assert.Equal(new[] { "01", "02", "03" }, Settings.GetStationIds().Select(id => id.AsText));

            // A file that doesn't exist makes LoadSettings return false and keeps the values
            // already held.
            TextFileCfg.SetFullSettingsPath(SettingsFile + ".missing");
            Assert.False(Settings.LoadSettings());
            Assert.Equal("North Field", Settings.Get(North, Cfg.StationCfg.Name, ""));
        }

        [Fact]
        public void ChangedFlag_RaisedByANewValueOnly_ClearedBySaveAndLoad()
        {
            int raised = 0;
            EventHandler count = (s, e) => raised++;
            Settings.SettingsChangedSinceLastSaved += count;
            try
            {
                Assert.False(Settings.IsChanged);
                Settings.Set(Cfg.GeneralCfg.SiteId, "7");
                Assert.Equal((true, 1), (Settings.IsChanged, raised));
                // The same value again neither raises the event nor changes the flag.
                Settings.Set(Cfg.GeneralCfg.SiteId, "7");
                Assert.Equal((true, 1), (Settings.IsChanged, raised));
                Settings.SaveSettings();
                Assert.Equal((false, 2), (Settings.IsChanged, raised));
                Settings.Set(Cfg.GeneralCfg.SiteId, "8");
                // The new value raises the event a third time and the load a fourth, and SiteId is
                // back at the saved 7.
                Settings.LoadSettings();
                Assert.Equal((false, 4, 7), (Settings.IsChanged, raised, Settings.SiteId));
            }
            finally
            {
                Settings.SettingsChangedSinceLastSaved -= count;
            }
        }

        [Fact]
        public void ShutdownByTool_HoldsOnlyThatStation_SurvivesSaveUntilReleased()
        {
            Assert.True(Settings.IsNoStationInManualShutdownByServiceTool());
            Settings.ForceShutdownByTool(South);
            // The flag is set for South alone and is read back from the file after the save.
            Settings.SaveSettings();
            Settings.LoadSettings();
            Assert.Equal((true, false, false), (Settings.IsStationInManualShutdownByServiceTool(South),
                Settings.IsStationInManualShutdownByServiceTool(North), Settings.IsNoStationInManualShutdownByServiceTool()));
            Settings.ReleaseShutdownByTool(South);
            Assert.Equal((false, true), (Settings.IsStationInManualShutdownByServiceTool(South), Settings.IsNoStationInManualShutdownByServiceTool()));
        }
    }
}
