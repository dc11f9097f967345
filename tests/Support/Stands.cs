using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using IntegrationUtil.Conf;
using IntegrationUtil.Logic.Utilities;
using Xunit;

// The tests share the settings file, the registry, the IPC maps and loopback ports: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IntegrationSuite.Tests
{
    /// <summary>
    /// A program of the suite or a stand-in, started under Mono with its output collected.
    /// </summary>
    public sealed class Started : IDisposable
    {
        private readonly Process mProcess;
        private readonly List<string> mLines = new List<string>();

        public Started(string exe, string args, IDictionary<string, string> env = null, string program = "mono")
        {
            var info = new ProcessStartInfo(program, (program == "mono" ? "--debug \"" + exe + "\" " : "") + args)
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, RedirectStandardInput = true,
                WorkingDirectory = Stands.RepoRoot
            };
            foreach (var pair in env ?? new Dictionary<string, string>())
            {
                info.EnvironmentVariables[pair.Key] = pair.Value;
            }
            mProcess = Process.Start(info);
            mProcess.OutputDataReceived += (s, e) => { if (e.Data != null) lock (mLines) mLines.Add(e.Data); };
            mProcess.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (mLines) mLines.Add(e.Data); };
            mProcess.BeginOutputReadLine();
            mProcess.BeginErrorReadLine();
        }

        public string[] Lines { get { lock (mLines) return mLines.ToArray(); } }

        public string Output => string.Join("\n", Lines);

        /// <summary>
        /// The first output line matching the pattern, or a failed assertion with all output.
        /// </summary>
        public Match WaitFor(string pattern, int seconds = 20)
        {
            var regex = new Regex(pattern);
            var match = Stands.Until(() => Lines.Select(l => regex.Match(l)).FirstOrDefault(m => m.Success), seconds);
            Assert.True(match != null, "No line matching '" + pattern + "' in:\n" + Output);
            return match;
        }

        public bool HasExited => mProcess.HasExited;

        public void Dispose()
        {
            try { if (!mProcess.HasExited) { mProcess.Kill(); mProcess.WaitForExit(5000); } } catch (InvalidOperationException) { }
        }
    }

    /// <summary>
    /// Starts the stand-ins of stubs/ and writes the settings file the programs read.
    /// </summary>
    public static class Stands
    {
        public static readonly string RepoRoot = FindRepoRoot();

        public static string Exe(string project, string name)
        {
            return Path.Combine(RepoRoot, project, "bin", "Debug", "net48", name + ".exe");
        }

        /// <summary>
        /// The environment of every start: the event log folder and the serial-line shim are those
        /// the test run was given.
        /// </summary>
        public static Dictionary<string, string> MonoEnv()
        {
            return new[] { "MONO_IOMAP", "MONO_EVENTLOG_TYPE", "LD_PRELOAD", "DISPLAY" }
                .Where(n => Environment.GetEnvironmentVariable(n) != null)
                .ToDictionary(n => n, n => Environment.GetEnvironmentVariable(n));
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The station controller stand-in on Modbus TCP (tcpPort &gt; 0) or RTU (rtuDevice), unit 1.
        /// </summary>
        public static Started Station(int tcpPort, string rtuDevice, params string[] registers)
        {
            string args = (tcpPort > 0 ? "--tcp " + tcpPort : "--rtu " + rtuDevice) + string.Concat(registers.Select(r => " --reg " + r));
            var station = new Started(Exe("stubs/StationStub", "StationStub"), args, MonoEnv());
            station.WaitFor("^listening");
            return station;
        }

        public static Started WebApi(int port, string key, string dataDir)
        {
            var api = new Started(Exe("stubs/WebApiStub", "WebApiStub"), $"--port {port} --key {key} --data \"{dataDir}\"", MonoEnv());
            api.WaitFor("^listening");
            return api;
        }

        /// <summary>
        /// A linked pty pair made by socat; the two device paths are in its output.
        /// </summary>
        public static Started PtyPair(out string stationEnd, out string programEnd)
        {
            var socat = new Started(null, "-d -d pty,raw,echo=0 pty,raw,echo=0", null, "socat");
            Until(() => socat.Lines.Count(l => l.Contains("/dev/pts/")) >= 2 ? "" : null, 10);
            var ends = socat.Lines.Select(l => Regex.Match(l, @"/dev/pts/\d+")).Where(m => m.Success).Select(m => m.Value).ToArray();
            stationEnd = ends[0];
            programEnd = ends[1];
            return socat;
        }

        public static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "suite-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Writes the Valnetra settings file in its default place, where the service reads it, and
        /// points Cfg.Valnetra() back at it.
        /// </summary>
        public static void WriteSettings(string ini)
        {
            TextFileCfg.SetFullSettingsPath(string.Empty);
            string path = TextFileCfg.GetFullSettingsPath(true);
            Directory.CreateDirectory(TextFileCfg.DefaultValnetraSettingsPath);
            File.WriteAllText(path, ini);
        }

        /// <summary>
        /// Settings for one station "01" on the TCP stand-in or on a serial device, posting to the
        /// web API stand-in with the given token.
        /// </summary>
        public static string Settings(int stationPort, string serialDevice, int apiPort, string token, string extraGeneral = "")
        {
            return "[General]\nPumpingStationId=01\nUseModbusTcp=" + (stationPort > 0) + "\n"
                 + "WebApiBaseUrl=http://127.0.0.1:" + apiPort + "/\nWebApiAuthKeyEncrypted=" + SecureString.Encrypt(token) + "\n"
                 + "IsApiAllowedToStopStation=True\n" + extraGeneral
                 + "[ComPort]\nPortName=" + serialDevice + "\nModbusTimeOutInSeconds=1\n"
                 + "[Station_01]\nName=North\nModBusAddress=1\nModbusTcpIpAddress=127.0.0.1\nModbusTcpPortNo=" + stationPort + "\n"
                 + "Capacity0=500\nCapacity1=500\nCapacity2=250\nFlowUnit=gpm\nPressureUnit=psi\n";
        }

        public static T Until<T>(Func<T> probe, int seconds) where T : class
        {
            var end = DateTime.Now.AddSeconds(seconds);
            T result;
            while ((result = probe()) == null && DateTime.Now < end)
            {
                Thread.Sleep(100);
            }
            return result;
        }

        private static string FindRepoRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "IntegrationSuite.sln")))
            {
                dir = dir.Parent;
            }
            return dir?.FullName;
        }
    }
}
