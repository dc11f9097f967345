using System;
using System.Collections;
using System.IO;
using IntegrationUtil.Conf;
using IntegrationUtil.Logic;
using IntegrationUtil.Logic.PumpStation;
using Xunit;
using static IntegrationUtil.Conf.PumpStatusType;
using static IntegrationUtil.Logic.Utilities.UnitConversionUtility;
using F = IntegrationUtil.Conf.FlowUnitType;
using P = IntegrationUtil.Conf.PressureUnitType;

namespace IntegrationSuite.Tests
{
    /// <summary>
    /// Points Cfg.Valnetra() at a settings file of the test's own for the test's life.
    /// </summary>
    public abstract class TempSettings : IDisposable
    {
        /// <summary>
        /// A GUID-named file in the temp folder, so no two test instances share a file.
        /// </summary>
        protected readonly string SettingsFile = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N") + ".ini");

        protected TempSettings(string ini)
        {
            File.WriteAllText(SettingsFile, ini);
            // Cfg.Valnetra() is process-wide, so it is pointed at this file and reloaded before
            // any test runs.
            TextFileCfg.SetFullSettingsPath(SettingsFile);
            Assert.True(Settings.LoadSettings());
        }

        protected static Cfg Settings => Cfg.Valnetra();

        protected static PumpingData Station(string id) => new PumpingData(new PumpStationID(id), ConfigurationMode.Valnetra);

        public virtual void Dispose()
        {
            // Clears the path and reloads before deleting, so later tests stop reading this file.
            TextFileCfg.SetFullSettingsPath("");
            Settings.LoadSettings();
            File.Delete(SettingsFile);
        }
    }

    public class RulesTests : TempSettings
    {
        // Station 01: capacities 500.4, 0.5 and 250 gpm, sensor range 10-160 psi; 02 in l/s and bar; 03 in m3/h.
        internal const string Ini = "[General]\nPumpingStationId=01,02,03\nIncludeWarningsAsFault=True\n"
            + "[Station_01]\nModBusAddress=1\nCapacity0=500.4\nCapacity1=0.5\nCapacity2=250\nFlowUnit=gpm\nPressureUnit=psi\n"
            + "PressureSensorMinPsiValue=10\nPressureSensorMaxPsiValue=160\n"
            + "[Station_02]\nFlowUnit=lps\nPressureUnit=bar\n[Station_03]\nFlowUnit=m3ph\n";

        public RulesTests() : base(Ini) { }

        [Theory]
        [InlineData(1, "Leakage current")]
        [InlineData(7, "Too many restarts")] // shares the text of 4
        [InlineData(999, "n/a (fault description not available)")]
        public void StationFaultText_KnownSharedAndUnknownCodes(int code, string text)
        {
            Assert.Equal(text, StationFaultCodeExtension.GetText(code));
        }

        [Theory]
        [InlineData(0, "")]
        [InlineData(2, "High Pressure Fault")]
        [InlineData(1 | 4 | 16384, "Low Pressure Fault|Low Level Fault|Hard Shutdown")]
        [InlineData(8 | 32768 | 65536, "Incoming Phase Fault")] // bits above 14 ignored
        public void SystemFaultText_NamesEachSetBitJoinedByBar(int bits, string text)
        {
            Assert.Equal(text, SystemFaultCodeExtension.GetText(bits));
        }

        [Fact]
        public void UnitConversion_EachDirectionSameUnitAndIntRounding()
        {
            // 1 bar = 14.507 psi to three places, so 2 bar is 29.014.
            Assert.Equal(29.014, ConvertPressure(2.0, P.bar, P.psi), 3);
            Assert.Equal(2.0, ConvertPressure(29.014, P.psi, P.bar), 3);
            Assert.Equal(7.5, ConvertPressure(7.5, P.bar, P.bar));
            Assert.Equal(440.287, ConvertFlow(100.0, F.m3ph, F.gpm), 3);
            Assert.Equal(158.503, ConvertFlow(10.0, F.lps, F.gpm), 3);
            Assert.Equal(22.712, ConvertFlow(100.0, F.gpm, F.m3ph), 3);
            Assert.Equal(36.0, ConvertFlow(10.0, F.lps, F.m3ph), 3);
            Assert.Equal(6.309, ConvertFlow(100.0, F.gpm, F.lps), 3);
            Assert.Equal(27.778, ConvertFlow(100.0, F.m3ph, F.lps), 3);
            Assert.Equal(7.5, ConvertFlow(7.5, F.lps, F.lps));
            // The int overloads round to the nearest: 43.521 psi and 158.503 gpm up.
            Assert.Equal(44, ConvertPressure(3, P.bar, P.psi));
            Assert.Equal(159, ConvertFlow(10, F.lps, F.gpm));
        }

        [Fact]
        public void StationFaults_FlagAppearedAndDisappearedOnChangeOnly()
        {
            var data = Station("01");
            data.StationFaults = 7;
            // A change from zero to nonzero flags an appearance. Repeating the same value flags
            // nothing.
            Assert.Equal((true, false), (data.HasStationAlarmAppeared, data.HasStationAlarmDisappeared));
            data.StationFaults = 7;
            Assert.Equal((false, false), (data.HasStationAlarmAppeared, data.HasStationAlarmDisappeared));
            data.StationFaults = 0;
            Assert.Equal((false, true), (data.HasStationAlarmAppeared, data.HasStationAlarmDisappeared));
            data.StationFaults = 0;
            Assert.False(data.HasStationAlarmDisappeared);
            data.StationFaults = 5;
            // A fresh nonzero value followed by 0 flags a disappearance again.
            data.StationFaults = 0;
            Assert.Equal((false, true), (data.HasStationAlarmAppeared, data.HasStationAlarmDisappeared));
        }

        [Fact]
        public void StopRequest_FlaggedOnTheChangeToStopAndOnAForcedStop()
        {
            var data = Station("01");
            data.StopPumpingStation = true;
            Assert.True(data.HasPumpStopRequestOccured);
            data.StopPumpingStation = true;
            // Setting stop again is no new request. ForcePumpingStationStop flags one even when
            // stop is already set.
            Assert.False(data.HasPumpStopRequestOccured);
            data.ForcePumpingStationStop();
            Assert.True(data.HasPumpStopRequestOccured && data.StopPumpingStation);
        }

        [Fact]
        public void RunningPumps_FlagOnlyTheChangesFromAndToZero()
        {
            var data = Station("01");
            var pumps = data.StatusOfPumps;
            pumps[0] = ON;
            data.RecalculateChangeInNumberOfRunningPumps();
            Assert.Equal((true, false), (data.HasNumberOfRunningPumpsChangedFromZero, data.HasNumberOfRunningPumpsChangedToZero));
            pumps[2] = ON;
            data.RecalculateChangeInNumberOfRunningPumps();
            Assert.Equal((false, false), (data.HasNumberOfRunningPumpsChangedFromZero, data.HasNumberOfRunningPumpsChangedToZero));
            // OFF, FAULT and STANDBY do not count as running.
            pumps[0] = pumps[2] = STANDBY; // standby pumps do not run
            data.RecalculateChangeInNumberOfRunningPumps();
            Assert.Equal((false, true), (data.HasNumberOfRunningPumpsChangedFromZero, data.HasNumberOfRunningPumpsChangedToZero));
            data.RecalculateChangeInNumberOfRunningPumps();
            Assert.False(data.HasNumberOfRunningPumpsChangedToZero);
        }

        [Fact]
        public void AvailableCapacity_SumsOnAndStandbyPumps_FlagsWholeGpmChanges()
        {
            var data = Station("01");
            data.StatusOfPumps[0] = ON; // 500.4
            data.RecalculateTotalAvailableCapacityInGpm();
            Assert.True(data.HasTotalAvailableCapacityChanged);
            data.StatusOfPumps[1] = STANDBY; // 500.9: still 500 whole gpm
            data.RecalculateTotalAvailableCapacityInGpm();
            // The text rounds 500.9 to 501, but the change check compares whole gpm, 500 against
            // 500.
            Assert.Equal((false, "501"), (data.HasTotalAvailableCapacityChanged, data.TotalAvailableCapacity));
            // A faulted pump adds none of its 250 gpm.
            data.StatusOfPumps[2] = FAULT; // not available
            data.RecalculateTotalAvailableCapacityInGpm();
            Assert.False(data.HasTotalAvailableCapacityChanged);
        }

        [Theory]
        [InlineData("01", "440", "36", "75")]
        [InlineData("02", "27.8", "2.5", "5.2")]
        [InlineData("03", "100", "36", "75")]
        public void DisplayTexts_InTheConfiguredUnits(string station, string flow, string pressure, string setpoint)
        {
            var data = Station(station);
            data.SetFlow(100);            // m3/h
            data.SetPressure(2.5);        // bar
            data.SetPressureSetpoint(75); // psi
            Assert.Equal((flow, pressure, setpoint), (data.Flow, data.Pressure, data.PressureSetpoint));
        }

        [Theory]
        [InlineData(211, 0, 1)]
        [InlineData(210, 0, 2)]
        [InlineData(206, 0, 128)]
        [InlineData(2, 0, 8)]
        [InlineData(213, 0, 16)]
        [InlineData(7, 0, 32)] // any other code
        [InlineData(0, 0, 0)]
        [InlineData(211, 0b100, 1 | 32)] // a pump in fault adds the pump-fault bit
        public void StationFault_MapsToSystemFaultBits(int fault, int pumpsInFault, int systemFaults)
        {
            var data = Convert(Station("01"), fault, 0, 0, 0, pumpsInFault);
            Assert.Equal(systemFaults, data.SystemFaults);
        }

        [Fact]
        public void PumpStatus_FaultBeforeOnBeforeStandbyBeforeOff()
        {
            // Pump 3 both runs and is in fault: FAULT wins. Pump 1 is present but not running:
            // STANDBY. Pumps 4-6 are absent: OFF.
            var data = Convert(Station("01"), 0, 0, present: 0b111, running: 0b110, inFault: 0b100);
            Assert.Equal(new[] { STANDBY, ON, FAULT, OFF, OFF, OFF }, data.StatusOfPumps);
        }

        [Fact]
        public void Warning_CountsAsFaultOnlyWhenIncludedAndNoFault()
        {
            var data = Convert(Station("01"), 0, 210, 0, 0, 0); // not a pump warning
            Assert.Equal((210, 0), (data.StationFaults, data.SystemFaults));
            // A fault code takes the place of the warning.
            Convert(data, 211, 210, 0, 0, 0);
            Assert.Equal((211, 1), (data.StationFaults, data.SystemFaults));
            // Without this setting, a warning alone counts as no fault.
            Settings.Set(Cfg.GeneralCfg.IncludeWarningsAsFault, "False");
            Convert(data, 0, 210, 0, 0, 0);
            Assert.Equal((0, 0), (data.StationFaults, data.SystemFaults));
        }

        [Fact]
        public void RawReadings_ScaledToUnits_UnavailableGiveEmptyTexts()
        {
            var data = Station("01");
            var raw = new MpcData { Flow = 1234, Setpoint = 5000, Pressure = 45000 };
            MultiPumpController.ConvertSetpointPressureAndFlow(Settings, raw, ref data);
            // 123.4 m3/h in gpm; half of the 10-160 psi sensor range; 45000 mPsi.
            Assert.Equal(("543", "85", "45"), (data.Flow, data.PressureSetpoint, data.Pressure));
            // ushort.MaxValue marks a reading as unavailable.
            raw = new MpcData { Flow = ushort.MaxValue, Setpoint = ushort.MaxValue, Pressure = ushort.MaxValue };
            MultiPumpController.ConvertSetpointPressureAndFlow(Settings, raw, ref data);
            Assert.Equal(("", "", ""), (data.Flow, data.PressureSetpoint, data.Pressure));
        }

        private static PumpingData Convert(PumpingData data, int fault, int warning, int present, int running, int inFault)
        {
            var raw = new MpcData
            {
                FaultCode = (ushort)fault, WarningCode = (ushort)warning, PumpsPresent = new BitArray(new[] { (byte)present }),
                PumpsRunning = new BitArray(new[] { (byte)running }), PumpsFault = new BitArray(new[] { (byte)inFault })
            };
            MultiPumpController.ConvertStationFaultsAndPumpStatus(ConfigurationMode.Valnetra, raw, ref data);
            return data;
        }
    }
}
