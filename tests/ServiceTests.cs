using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace IntegrationSuite.Tests
{
    /// <summary>
    /// The service's own jobs, through the real VallaTro.exe under mono-service, and the console harness.
    /// </summary>
    public class ServiceTests
    {
        [Fact]
        public void Service_StartsWithSettings_PollsEveryTenSecondsAndLogs()
        {
            using (var rig = new Rig())
            using (var service = new ServiceRun())
            {
                rig.Posted("stationsdata", "\"Flow\":543", 30);
                // Polls every 10 s: after the first post plus 12 s there are 2 posts, or 3 when
                // timing shifts.
                System.Threading.Thread.Sleep(12000);
                int posts = File.ReadAllLines(Path.Combine(rig.Data, "stationsdata.log")).Length;
                Assert.InRange(posts, 2, 3);
                string log = service.EventLog();
                Assert.Contains("Source: Valnetra-Dorbelia Integration Service", log);
                Assert.Contains("Valnetra-Dorbelia Integration Service is started.", log);
                Assert.Contains("Reloading settings from " + IntegrationUtil.Conf.TextFileCfg.GetFullSettingsPath(true), log);
                Assert.Contains("Periodic update started.", log);
            }
        }

        /// <summary>
        /// A poll of unit 2 (the stand-in answers unit 1 only) outlasts the 1 s tick; the next
        /// tick must not run a poll of its own meanwhile, which would log a success. The failed
        /// poll does not put off the hourly read due on the same tick.
        /// </summary>
        [Fact]
        public void Service_SlowFailingPoll_NeitherOverlapsNorPutsOffTheHourlyRead()
        {
            using (var rig = new Rig(extraStation: "ModBusAddress=2\n"))
            using (var service = new ServiceRun())
            {
                // Waits until the slow failing poll has ended before checking the hourly read.
                Assert.NotNull(Stands.Until(() => service.EventLog().Contains("Periodic update failed.") ? "" : null, 30));
                rig.Api.WaitFor("^GET /api/pump/lynxdatetimenow 200", 5);
                System.Threading.Thread.Sleep(3000);
                Assert.DoesNotContain("Periodic update started.", service.EventLog());
            }
        }

        [Fact]
        public void Service_ReloadsSettingsWhenTheFileChanges()
        {
            using (var rig = new Rig())
            using (new ServiceRun())
            {
                rig.Posted("stationsdata", "\"Name\":\"North\"", 30);
                // The running service must notice the rewritten file and post the new name within
                // 25 s.
                Stands.WriteSettings(rig.Ini.Replace("Name=North", "Name=South"));
                rig.Posted("stationsdata", "\"Name\":\"South\"", 25);
            }
        }

        [Fact]
        public void Service_PollsStationOverModbusRtu()
        {
            using (var socat = Stands.PtyPair(out string stationEnd, out string serviceEnd))
            using (Stands.Station(0, stationEnd, Rig.Registers))
            using (var rig = new Rig(withStation: false, serialDevice: serviceEnd))
            using (new ServiceRun())
            {
                rig.Posted("stationsdata", "\"Flow\":543", 30);
            }
        }

        [Fact]
        public void Service_CommandLineSwitchesEndAtTheServiceControlManager()
        {
            string Run(string option)
            {
                using (var run = new Started(Stands.Exe("VallaTro", "VallaTro"), option, Stands.MonoEnv()))
                {
                    Assert.NotNull(Stands.Until(() => run.HasExited ? "" : null, 30));
                    // Gives the output reader time to take the last lines after exit.
                    System.Threading.Thread.Sleep(200);
                    return run.Output;
                }
            }
            // On Mono the service control calls end in these errors. Switches take - or / in any
            // case.
            Assert.Matches(@"^Installing service\.\.\.\nService error:The method or operation is not implemented\.$", Run("-install"));
            Assert.Matches(@"^Starting service\.\.\.\nService error:The method or operation is not implemented\.$", Run("-START"));
            Assert.Matches(@"^Service error:The method or operation is not implemented\.$", Run("/stop"));
            Assert.Matches(@"^Service error:The service was not uninstalled\.$", Run("-u"));
        }

        [Fact]
        public void ConsoleHarness_PrintsErrorsAndKeepsLooping()
        {
            // The stand-in answers unit 1 only, so every poll of unit 2 times out.
            using (var rig = new Rig(extraStation: "ModBusAddress=2\n"))
            using (var harness = new Started(Stands.Exe("VallaTro/Console", "VallaTroConsole"), "", Stands.MonoEnv()))
            {
                // Two failures show the loop keeps going after the first.
                Assert.NotNull(Stands.Until(() => Regex.Matches(harness.Output, "Failed to handle station ID = 01\\.\nModbus response timed out").Count >= 2 ? "" : null, 30));
                Assert.False(harness.HasExited, harness.Output);
                // The failed station is left out, so an empty list is posted.
                rig.Posted("stationsdata", "\"stationsdata\":[]", 5);
            }
        }
    }

    /// <summary>
    /// The station stand-in (TCP, unless a serial device is given) and the web API stand-in, with
    /// the default settings file pointing at them.
    /// </summary>
    internal sealed class Rig : IDisposable
    {
        /// <summary>Fault 211, pumps 1-3 present, 1-2 running, flow 123.4 m3/h, setpoint 75 psi, 45 psi.</summary>
        public static readonly string[] Registers = { "204=211", "207=7", "208=3", "301=1234", "307=5000", "340=45000" };
        public readonly string Token = "tok" + Guid.NewGuid().ToString("N").Substring(0, 8);
        public readonly string Data = Stands.NewFolder();
        public readonly string Ini;
        public readonly Started Api, Station;

        public Rig(bool withStation = true, string serialDevice = "", string extraGeneral = "", string extraStation = "")
        {
            // A serial rig needs no station port and passes 0.
            int apiPort = Stands.FreePort(), stationPort = serialDevice.Length > 0 ? 0 : Stands.FreePort();
            try
            {
                Api = Stands.WebApi(apiPort, Token, Data);
                Station = withStation ? Stands.Station(stationPort, null, Registers) : null;
            }
            catch
            {
                Dispose();
                throw;
            }
            // extraStation goes at the file end, so it joins whatever section the generated text
            // ends with.
            Ini = Stands.Settings(stationPort, serialDevice, apiPort, Token, extraGeneral) + extraStation;
            Stands.WriteSettings(Ini);
        }

        public void Serve(string name, string json) => File.WriteAllText(Path.Combine(Data, name + ".json"), json);

        /// <summary>The latest body posted to the route, once it contains the text.</summary>
        public string Posted(string route, string text, int seconds = 5)
        {
            return Svc.WaitForFile(Path.Combine(Data, route + ".json"), text, seconds, Api);
        }

        public void Dispose()
        {
            // Either may be null: the station when withStation is false, and both when the
            // constructor failed early.
            Station?.Dispose();
            Api?.Dispose();
        }
    }

    /// <summary>
    /// VallaTro.exe under mono-service with an event log folder of its own; killed by the pid in its lock file.
    /// </summary>
    internal sealed class ServiceRun : IDisposable
    {
        private readonly string mEventLog = Stands.NewFolder();
        private readonly string mLock;
        private readonly Started mLauncher;

        public ServiceRun()
        {
            mLock = Path.Combine(mEventLog, "service.lock");
            var env = Stands.MonoEnv();
            // Each run logs to its own folder, so EventLog reads only this run.
            env["MONO_EVENTLOG_TYPE"] = "local:" + mEventLog;
            mLauncher = new Started(null, $"--debug -l:{mLock} \"{Stands.Exe("VallaTro", "VallaTro")}\"", env, "mono-service");
        }

        public string EventLog()
        {
            return string.Join("\n", Directory.GetFiles(mEventLog, "*.log", SearchOption.AllDirectories).Select(File.ReadAllText));
        }

        public void Dispose()
        {
            // Waits up to 10 s for mono-service to write the pid. The process already having
            // exited is ignored.
            string pid = Stands.Until(() => File.Exists(mLock) && File.ReadAllText(mLock).Trim().Length > 0 ? File.ReadAllText(mLock).Trim() : null, 10);
            try { if (pid != null) Process.GetProcessById(int.Parse(pid)).Kill(); } catch (ArgumentException) { } catch (InvalidOperationException) { }
            mLauncher.Dispose();
        }
    }

    internal static class Svc
    {
        public static string WaitForFile(string path, string text, int seconds, Started context = null)
        {
            // A file caught mid-write reads as empty and is retried.
            string Read() { try { return File.ReadAllText(path); } catch (IOException) { return ""; } }
            string found = Stands.Until(() => Read().Contains(text) ? Read() : null, seconds);
            Assert.True(found != null, $"{path} lacks {text}:\n{Read()}\n{context?.Output}");
            return found;
        }
    }
}
