using System;
using System.Collections;
using System.IO;
using System.Linq;
using IntegrationUtil.Conf;
using IntegrationUtil.Logic;
using IntegrationUtil.Logic.WindowsRegistry;
using Microsoft.Win32;
using Xunit;

namespace IntegrationSuite.Tests
{
    /// <summary>
    /// The library's registry mode for the PumpWatch program (LorroToSettings.ini, HKCU as Mono emulates it).
    /// </summary>
    public class RegistryTests
    {
        private const string PumpWatchKey = @"SOFTWARE\VB and VBA Program Settings\LorroTo\PumpWatch";
        private readonly RegistryLogic mRegistry = new RegistryLogic();

        /// <summary>
        /// Runs the body with a registry-mode Logic polling one station "7" on the TCP stand-in.
        /// </summary>
        private void WithLogic(Action<Logic, Started> body)
        {
            // The file name and folder the registry mode reads its settings from.
            string ini = TextFileCfg.DefaultValnetraSettingsPath + "\\LorroToSettings.ini";
            int port = Stands.FreePort();
            // Clears demo data an earlier test may have left, since live demo data replaces the
            // polled values.
            mRegistry.EndDemoMode();
            using (var station = Stands.Station(port, null, Rig.Registers))
            {
                Directory.CreateDirectory(TextFileCfg.DefaultValnetraSettingsPath);
                // A one-second Modbus timeout keeps failing polls short. The capacities add up to
                // 1250.
                File.WriteAllText(ini, "[General]\nPumpingStationId=7\nUseModbusTcp=True\n[ComPort]\nModbusTimeOutInSeconds=1\n[Station_7]\n"
                    + "ModBusAddress=1\nModbusTcpIpAddress=127.0.0.1\nModbusTcpPortNo=" + port + "\nCapacity1=500\nCapacity2=500\nCapacity3=250\n");
                var logic = new Logic(ApplicationMode.LorroToRegistry);
                try
                {
                    logic.ReInit();
                    body(logic, station);
                }
                finally
                {
                    logic.Stop();
                    mRegistry.EndDemoMode();
                    File.Delete(ini);
                }
            }
        }

        private PumpingStationInRegistry Station7 => mRegistry.GetStations().Single(s => s.StationId == "7");

        [Fact]
        public void RegistryMode_PollWritesStationData_AndSendsTheStopReadBack()
        {
            try
            {
                WithLogic((logic, station) =>
                {
                    // The stop value written here must reach the station as the stop command
                    // below.
                    mRegistry.UpdateStationStopValue("7", "1");
                    Assert.True(logic.TenSecondEvent());
                    var row = Station7;
                    Assert.Equal(new object[] { "7", "543", "1250", "0", "3", "45", "0", "75", "2", "1", "1", "1" }, row.AsItemArray);
                    station.WaitFor(@"^write unit 1: 100=1 101=4$", 5);
                });
                // After Stop, the available capacity left in the registry reads 0.
                Assert.Equal("0", Station7.AvailableCapacityFromPLC);
            }
            finally
            {
                // only where the body got as far as writing it, so a failing body shows its own cause
                if (mRegistry.GetStations().Any(s => s.StationId == "7")) mRegistry.RemoveStation("7");
            }
        }

        [Fact]
        public void RegistryMode_FreshDemoDataReplacesTheStationsUntilEnded()
        {
            try
            {
                WithLogic((logic, station) =>
                {
                    mRegistry.SetDemoData(new MpcData
                    {
                        Timestamp = DateTime.UtcNow, Flow = 500, Pressure = 30000, Setpoint = 4000,
                        PumpsPresent = new BitArray(new byte[] { 1 }), PumpsRunning = new BitArray(new byte[] { 1 }), PumpsFault = new BitArray(new byte[] { 0 })
                    });
                    Assert.True(logic.TenSecondEvent());
                    Assert.Equal("220", Station7.ActualFlow);
                    mRegistry.EndDemoMode();
                    Assert.False(mRegistry.IsDemoDataAvailable());
                    Assert.True(logic.TenSecondEvent());
                    Assert.Equal("543", Station7.ActualFlow);
                });
            }
            finally
            {
                // only where the body got as far as writing it, so a failing body shows its own cause
                if (mRegistry.GetStations().Any(s => s.StationId == "7")) mRegistry.RemoveStation("7");
            }
        }

        [Fact]
        public void RegistryLogic_AppDataForPumpWatch_AndStationRemoval()
        {
            // A random number makes the values differ from earlier runs, so the reads prove these
            // writes.
            int run = new Random().Next(1000, 9999);
            mRegistry.SaveAppPathAndTitle(@"C:\PumpWatch\PumpWatch" + run + ".exe", "PumpWatch " + run);
            mRegistry.SetNumberOfPumpStations(run);
            using (var appData = Registry.CurrentUser.OpenSubKey(PumpWatchKey + @"\AppData"))
            {
                // "Path\exeName" is a single value name, not a subkey.
                Assert.Equal(@"C:\PumpWatch\PumpWatch" + run + ".exe", appData.GetValue(@"Path\exeName"));
                Assert.Equal("PumpWatch " + run, appData.GetValue("AppTitle"));
                Assert.Equal(run.ToString(), appData.GetValue("Number of pump stations"));
            }
            mRegistry.UpdateStationStopValue("8", "0");
            try
            {
                Assert.Equal("0", mRegistry.GetStations().Single(s => s.StationId == "8").StationStop);
            }
            finally
            {
                mRegistry.RemoveStation("8");
            }
            Assert.DoesNotContain(mRegistry.GetStations(), s => s.StationId == "8");
        }
    }
}
