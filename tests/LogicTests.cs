using System;
using System.Globalization;
using System.IO;
using System.Linq;
using IntegrationUtil.Conf;
using IntegrationUtil.Logic;
using IntegrationUtil.Logic.IPC;
using Xunit;

namespace IntegrationSuite.Tests
{
    /// <summary>
    /// Logic's web API jobs as the service runs them, in-process against the stand-ins.
    /// </summary>
    public class LogicTests
    {
        /// <summary>
        /// An hour before now, in the invariant MM/dd/yyyy HH:mm:ss form the profile JSON carries,
        /// so a schedule built from it is already in effect. It is computed once per class load,
        /// not once per test.
        /// </summary>
        private static readonly string InEffect = DateTime.Now.AddHours(-1).ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);

        /// <summary>
        /// Runs the body on a fresh web API mode Logic. Stop sits in finally so a failing assertion
        /// still stops the Logic, and it stops before the caller's rig is disposed.
        /// </summary>
        private static void Run(Action<Logic> body)
        {
            var logic = new Logic(ApplicationMode.ValnetraWebApi);
            try
            {
                logic.ReInit();
                body(logic);
            }
            finally
            {
                logic.Stop();
            }
        }

        private static IntegrationUtil.Logic.WebAPI.IpcStationsData.PumpStation IpcCopy()
        {
            IpcReceiver.GetInstance().DisposeStationDataFile();
            Assert.True(IpcReceiver.GetInstance().TryReadStationData(out var data));
            // The rig's settings hold one station, so Single fails on any other count.
            return data.Stations.Single();
        }

        [Fact]
        public void Poll_PostsStationDataAndActiveFaults_AndHandsTheIpcCopyOn()
        {
            using (var rig = new Rig())
            {
                Run(logic =>
                {
                    // A successful poll returns true. A failed one throws, as
                    // FailedPoll_StillReadsTheShutdownRequests shows.
                    Assert.True(logic.TenSecondEvent());
                    string posted = rig.Posted("stationsdata", "\"PumpStationId\":\"01\"");
                    // These values come from Rig.Registers: flow 1234 (123.4 m3/h) is 543 gpm,
                    // 45000 is 45 psi, and the setpoint is 75 psi.
                    Assert.Contains("\"Status\":\"FAULTED\",\"AsBuiltCapacity\":1250,\"PressureSetpoint\":75,\"Pressure\":45,\"Flow\":543,\"Capacity\":1250", posted);
                    Assert.Contains("\"faultnames\":[\"Pump Station Change in Capacity\",\"Pump Station Resumed\",\"Pump Station Shut Down\"]", rig.Posted("activefaults", "\"pumpid\":\"01\""));
                    var ipc = IpcCopy();
                    Assert.StartsWith("Station fault code 211", ipc.ExtendedStatus);
                    Assert.Equal(543, ipc.ApiFlowInGpm);
                });
            }
        }

        [Fact]
        public void ShutdownRequest_WithProfileInEffect_SendsStopToStation()
        {
            using (var rig = new Rig())
            {
                rig.Serve("irrigationprofile", "[{\"pumpid\":\"01\",\"IrrigationSchedules\":[{\"scheduledatetime\":\"" + InEffect + "\",\"flow\":100}]}]");
                rig.Serve("shutdown", "{\"pumpids\":[\"01\"]}");
                Run(logic =>
                {
                    // The hourly read loads the profile first. The stop is expected only while a
                    // profile is in effect.
                    logic.OneHourEvent();
                    logic.TenSecondEvent();
                    logic.TenSecondEvent();
                    // 100=1 is the stop command. A start writes 100=0, as in the demo mode test.
                    rig.Station.WaitFor(@"^write unit 1: 100=1 101=4$", 5);
                });
            }
        }

        [Fact]
        public void FailedPoll_StillReadsTheShutdownRequests()
        {
            // The stand-in answers unit 1 only, so the poll of unit 2 fails.
            using (var rig = new Rig(extraStation: "ModBusAddress=2\n"))
            {
                // The failed poll throws out of TenSecondEvent, yet the shutdown list is still
                // fetched below.
                Run(logic => Assert.Throws<Exception>(() => logic.TenSecondEvent()));
                rig.Api.WaitFor("^GET /api/pump/shutdown 200", 5);
            }
        }

        [Fact]
        public void ValnetraMode_PollsTheStationsWithoutWebApi()
        {
            using (var rig = new Rig())
            {
                var logic = new Logic(ApplicationMode.ValnetraAccessDatabase);
                try
                {
                    logic.ReInit();
                    Assert.True(logic.TenSecondEvent());
                    // In access-database mode nothing is posted to the web API.
                    Assert.DoesNotContain(rig.Api.Lines, l => l.StartsWith("POST"));
                }
                finally
                {
                    logic.Stop();
                }
            }
        }

        [Fact]
        public void ToolShutdown_KeepsStationStopped_WithoutStartCommand()
        {
            using (var rig = new Rig(extraStation: "ManualShutdownByTool=True\n"))
            {
                rig.Serve("irrigationprofile", "[{\"pumpid\":\"01\",\"IrrigationSchedules\":[{\"scheduledatetime\":\"" + InEffect + "\",\"flow\":100}]}]");
                Run(logic =>
                {
                    logic.OneHourEvent();
                    logic.TenSecondEvent();
                    // Waits until the ShutdownRequest post appears. The check below then allows
                    // 300 ms after Stop for any late write.
                    rig.Posted("stationsdata", "\"ShutdownRequest\":true");
                });
                System.Threading.Thread.Sleep(300);
                Assert.DoesNotContain(rig.Station.Lines, l => l.StartsWith("write"));
            }
        }

        [Fact]
        public void HourlyRead_SavesSiteDataAndIrrigationProfilesBesideTheSettings()
        {
            // A random site ID keeps these file names apart from real ones in the shared settings
            // folder. The finally deletes them.
            int site = new Random().Next(100000, 999999);
            string siteFile = TextFileCfg.DefaultValnetraSettingsPath + "\\SiteData_" + site + ".json";
            string profileFile = TextFileCfg.DefaultValnetraSettingsPath + "\\IrrigationSchedule_h" + site + ".json";
            using (var rig = new Rig())
            {
                rig.Serve("sitedata", "[{\"SiteID\":" + site + ",\"SiteName\":\"Hill\",\"StartOfIrrigationDay\":300}]");
                rig.Serve("irrigationprofile", "[{\"pumpid\":\"h" + site + "\",\"IrrigationSchedules\":[{\"scheduledatetime\":\"" + InEffect + "\",\"flow\":77}]}]");
                try
                {
                    Run(logic => logic.OneHourEvent());
                    rig.Api.WaitFor("^GET /api/pump/lynxdatetimenow 200", 5);
                    Assert.Contains("\"SiteName\":\"Hill\"", File.ReadAllText(siteFile));
                    Assert.Contains("\"flow\":77", File.ReadAllText(profileFile));
                }
                finally
                {
                    File.Delete(siteFile);
                    File.Delete(profileFile);
                }
            }
        }

        [Fact]
        public void WebApiDemoMode_RunsOnTheMockupClientWithoutServer()
        {
            using (var rig = new Rig(extraGeneral: "IsWebApiDemoModeEnabled=True\n"))
            {
                rig.Api.Dispose();
                Run(logic =>
                {
                    logic.OneHourEvent();
                    Assert.True(logic.TenSecondEvent());
                    Assert.Equal(543, IpcCopy().ApiFlowInGpm);
                    // The mock-up's profile is in effect all day and its shutdown list is empty.
                    rig.Station.WaitFor(@"^write unit 1: 100=0 101=4$", 5);
                });
            }
        }

        [Fact]
        public void StationDemoMode_PostsTheSimulatorsIpcData()
        {
            using (var rig = new Rig(withStation: false, extraGeneral: "IsPumpingStationDemoModeEnabled=True\n"))
            {
                Run(logic =>
                {
                    // Discards any simulated data left by an earlier run, so the poll reads only
                    // the values written below.
                    IpcReceiver.GetInstance().DisposeSimulatedPumpingDataFile();
                    IpcSender.GetInstance().WriteSimulatedPumpingData(new SimulatedPumpingData
                    {
                        FlowInM3ph = 100, PressureInBar = 3, PressureSetpointInPsi = 60,
                        PumpStatus1 = PumpStatusType.ON, PumpStatus2 = PumpStatusType.STANDBY
                    });
                    Assert.True(logic.TenSecondEvent());
                    // 100 m3/h is 440 gpm, and 3 bar is 43.5 psi, rounded to 44.
                    Assert.Contains("\"Status\":\"ON\",\"AsBuiltCapacity\":1250,\"PressureSetpoint\":60,\"Pressure\":44,\"Flow\":440,\"Capacity\":1000",
                        rig.Posted("stationsdata", "\"PumpStationId\":\"01\""));
                });
            }
        }
    }
}
