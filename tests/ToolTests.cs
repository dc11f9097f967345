using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IntegrationUtil.Conf;
using IntegrationUtil.Logic.IPC;
using IntegrationUtil.Logic.WebAPI;
using System.IO.MemoryMappedFiles;
using IntegrationUtil.Logic.Utilities;
using Microsoft.Win32;
using PelmeFen.Gui;
using Xunit;

namespace IntegrationSuite.Tests
{
    /// <summary>
    /// One test per job of the tool PelmeFenGui, driven in-process through its own controls and
    /// handlers. Under Mono the service controller and WMI throw NotImplementedException; tests of
    /// the jobs that reach them check how far the tool's own code goes.
    /// </summary>
    public class ToolTests
    {
        /// <summary>
        /// The message of a default NotImplementedException, matched against the status texts that
        /// the tool builds from Mono's exceptions.
        /// </summary>
        private static readonly string NotImplemented = new NotImplementedException().Message;

        [Fact]
        public void LoadSettings_AtStartAndThroughTheLoadDialog()
        {
            // A stationPort of 0 selects RTU on the named device.
            using (var tool = new Tool(Stands.Settings(0, "/dev/pts/77", 8090, "token-a")))
            {
                var stations = tool.Get<ListBox>("listBoxStations");
                Assert.Equal("North", tool.Get<TextBox>("tbName").Text);
                Assert.Equal("http://127.0.0.1:8090/", tool.Get<TextBox>("tbWebApiBaseUrl").Text);
                Assert.Equal("token-a", tool.Get<TextBox>("tbWebApiSecret").Text);
                Assert.True(tool.Get<RadioButton>("rbModbusRtu").Checked);
                Assert.Equal("/dev/pts/77", tool.Get<ComboBox>("cbbComPort").SelectedValue);

                string other = Path.Combine(tool.Dir, "other.ini");
                // TCP on port 1502, with station 07 and the name South, so that every checked
                // control must change.
                File.WriteAllText(other, Stands.Settings(1502, "", 8091, "token-b").Replace("Station_01", "Station_07").Replace("=01", "=07").Replace("North", "South"));
                bool answered = tool.Answer("btnLoadSettings", dialog =>
                {
                    // The file-name box holds the default file name; a full path typed there is
                    // opened as it is.
                    dialog.Controls.OfType<ComboBox>().Single(c => c.Text == CfgDefaults.ValnetraSettingsFileName).Text = other;
                    dialog.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
                });

                Assert.True(answered, "no file dialog");
                Assert.Equal(other + " loaded.", tool.Status);
                // Loading also makes the loaded file the settings path.
                Assert.Equal(other, TextFileCfg.GetFullSettingsPath(true));
                Assert.Equal("07", stations.Items.Cast<PumpingStation>().Single().Id.AsText);
                Assert.Equal("South", tool.Get<TextBox>("tbName").Text);
                Assert.Equal("token-b", tool.Get<TextBox>("tbWebApiSecret").Text);
                Assert.True(tool.Get<RadioButton>("rbModbusTcp").Checked);
            }
        }

        [Fact]
        public void Stations_AddChecksTheId_ApplyChanges_RemoveAfterConfirming()
        {
            using (var tool = new Tool(Stands.Settings(1502, "", 8090, "t")))
            {
                var stations = tool.Get<ListBox>("listBoxStations");
                tool.Get<TextBox>("tbName").Text = "South";
                // The id box still holds "01", so the add is refused.
                tool.Click("btnAddStation");
                Assert.Equal("Failed to add station: Station ID 01 is already used", tool.Status);
                Assert.Single(stations.Items);

                tool.Get<TextBox>("tbPumpStationID").Text = "02";
                tool.Click("btnAddStation");
                Assert.Equal(new[] { "01", "02" }, stations.Items.Cast<PumpingStation>().Select(s => s.Id.AsText).OrderBy(s => s));
                Assert.Equal("02", ((PumpingStation)stations.SelectedItem).Id.AsText);

                tool.Get<TextBox>("tbName").Text = "East";
                tool.Click("btnApplyStation");
                Assert.Equal("East", ((PumpingStation)stations.SelectedItem).Name);

                // Yes in the confirmation removes the selected station, "02".
                Assert.True(tool.Answer("btnRemoveStation", dialog => dialog.DialogResult = DialogResult.Yes), "no confirmation");
                Assert.Equal("01", stations.Items.Cast<PumpingStation>().Single().Id.AsText);
            }
        }

        [Fact]
        public void SaveSettings_WritesTheControlsToTheFile_ThenReachesTheStartModeUpdate()
        {
            using (var tool = new Tool(Stands.Settings(1502, "", 8090, "old")))
            {
                tool.Get<TextBox>("tbWebApiBaseUrl").Text = "http://127.0.0.1:9/api/";
                tool.Get<TextBox>("tbWebApiSecret").Text = "new-token";
                tool.Get<CheckBox>("cbAllowApiToStopStation").Checked = false;
                tool.Get<TextBox>("tbName").Text = "Renamed";
                tool.Click("btnApplySettings");

                // The file is written before the WMI call that sets the start mode, which Mono lacks.
                Assert.Equal("Failed to save: " + NotImplemented, tool.Status);
                string saved = File.ReadAllText(tool.Ini);
                Assert.Contains("WebApiBaseUrl=http://127.0.0.1:9/api/", saved);
                Assert.Contains("WebApiAuthKeyEncrypted=" + SecureString.Encrypt("new-token"), saved);
                Assert.Contains("IsApiAllowedToStopStation=False", saved);
                Assert.Contains("Name=Renamed", saved);
                Assert.Contains("PumpingStationId=01", saved);

                // A new tool on the saved text shows that each value survives a round trip.
                using (var fresh = new Tool(saved))
                {
                    Assert.Equal("http://127.0.0.1:9/api/", fresh.Get<TextBox>("tbWebApiBaseUrl").Text);
                    Assert.Equal("new-token", fresh.Get<TextBox>("tbWebApiSecret").Text);
                    Assert.False(fresh.Get<CheckBox>("cbAllowApiToStopStation").Checked);
                    Assert.Equal("Renamed", fresh.Get<TextBox>("tbName").Text);
                }
            }
        }

        [Fact]
        public void ComPorts_DetectedFromTheRegistry_DefaultComSettingsRestored()
        {
            const string key = @"HARDWARE\DEVICEMAP\SERIALCOMM";
            // A random tag keeps these values apart from real ports; the finally block removes
            // them again.
            string tag = Guid.NewGuid().ToString("N");
            using (var ports = Registry.LocalMachine.CreateSubKey(key))
            {
                ports.SetValue(@"\Device\VCP" + tag, "COM9998");
                ports.SetValue(@"\Device\usbser" + tag, "COM9999");
            }
            try
            {
                // The saved port is a prefix of a detected one, and is kept as it is.
                using (var tool = new Tool(Stands.Settings(0, "COM999", 8090, "t")))
                {
                    Assert.Equal("COM999", tool.Get<ComboBox>("cbbComPort").SelectedValue);
                    var baud = tool.Get<ComboBox>("cbbBaudRate");
                    var parity = tool.Get<ComboBox>("cbbParity");
                    var stopBits = tool.Get<ComboBox>("cbbStopBits");
                    // Non-default values first, so that the default button has something to
                    // restore.
                    baud.SelectedItem = 9600;
                    parity.SelectedValue = 2;
                    stopBits.SelectedValue = 2;
                    tool.Click("btnDefaultComSettings");

                    var portList = tool.Get<ComboBox>("cbbComPort");
                    var labels = portList.Items.Cast<DataRowView>().Select(r => (string)r["display"]).ToList();
                    Assert.Contains("COM9998: PC Tool link", labels);
                    Assert.Contains("COM9999: USB adaptor", labels);
                    // Once the defaults are restored, the saved "COM999" is gone from the list and
                    // the USB adaptor port is selected.
                    Assert.DoesNotContain("COM999", labels);
                    Assert.Equal("COM9999", portList.SelectedValue);
                    Assert.Equal(19200, baud.SelectedItem);
                    Assert.Equal(0, parity.SelectedValue);
                    Assert.Equal(1, stopBits.SelectedValue);
                }
            }
            finally
            {
                using (var ports = Registry.LocalMachine.OpenSubKey(key, true))
                {
                    ports.DeleteValue(@"\Device\VCP" + tag, false);
                    ports.DeleteValue(@"\Device\usbser" + tag, false);
                }
            }
        }

        [Fact]
        public void ModbusConnectionTest_OverRtuAndTcp_ShowsProgressAndResult()
        {
            int port = Stands.FreePort();
            using (Stands.PtyPair(out string stationEnd, out string toolEnd))
            using (var station = new Started(Stands.Exe("stubs/StationStub", "StationStub"), $"--tcp {port} --rtu {stationEnd} --reg 204=7", Stands.MonoEnv()))
            using (var tool = new Tool(Stands.Settings(0, toolEnd, 8090, "t")))
            {
                station.WaitFor("^listening rtu");
                station.WaitFor("^listening tcp");
                var progress = tool.Get<ToolStripProgressBar>("progressBar");
                int progressShown = 0;
                // Counts each time the bar shows; one test run should show it once.
                progress.VisibleChanged += (s, e) => progressShown += progress.Available ? 1 : 0;
                string expected = "Modbus communication test successful. MPC reports alarm code: 7";

                tool.Click("btnTestCom");
                // The button is disabled while a test runs, so its return marks the end.
                Assert.True(tool.Pump(() => tool.Get<Button>("btnTestCom").Enabled, 10), "RTU test did not end");
                Assert.Equal(expected, tool.Status);

                tool.Get<RadioButton>("rbModbusTcp").Checked = true;
                tool.Get<IpAddress>("txtIPAddrForTesting").Value = "127.0.0.1";
                tool.Get<NumericUpDown>("numPortNoForTesting").Value = port;
                tool.Click("btnTestCom");
                // The status is set at once, before the result comes in.
                Assert.Equal("Testing connection...", tool.Status);
                Assert.True(tool.Pump(() => tool.Get<Button>("btnTestCom").Enabled, 10), "TCP test did not end");
                Assert.Equal(expected, tool.Status);
                Assert.True(tool.Pump(() => !progress.Available, 3));
                Assert.Equal(2, progressShown);
            }
        }

        [Fact]
        public void WebApiConnectivityTest_ReadsTheServerClockWithTheEnteredUrlAndToken()
        {
            int port = Stands.FreePort();
            // The saved URL and token point elsewhere, so success proves that the entered values
            // were used.
            using (var tool = new Tool(Stands.Settings(1502, "", Stands.FreePort(), "not-the-key")))
            using (Stands.WebApi(port, "key-c", Path.Combine(tool.Dir, "api")))
            {
                tool.Get<TextBox>("tbWebApiBaseUrl").Text = $"http://127.0.0.1:{port}/";
                tool.Get<TextBox>("tbWebApiSecret").Text = "key-c";
                tool.Click("btnTestWebApi");
                Assert.StartsWith("Connectivity check successful. Lynx timestamp: ", tool.Status);
            }
        }

        [Fact]
        public void WebApiDataTransmitTest_RunsALogicCycleThatPostsTheStation()
        {
            int stationPort = Stands.FreePort(), apiPort = Stands.FreePort();
            using (var tool = new Tool(Stands.Settings(stationPort, "", apiPort, "key-d")))
            using (Stands.Station(stationPort, null, "301=1234"))
            using (Stands.WebApi(apiPort, "key-d", Path.Combine(tool.Dir, "api")))
            {
                tool.Click("btnTestWebApiDataTransmit");
                Assert.Equal("API validation is successful.", tool.Status);
                Assert.Contains("\"North\"", File.ReadAllText(Path.Combine(tool.Dir, "api", "stationsdata.json")));
            }
        }

        /// <summary>
        /// The view reads the IPC copy that a running Logic hands on (the service's; Mono keeps the
        /// shared memory within one process, so Logic runs here). The form's timer refreshes the
        /// view only while the service runs, which it can't here, so its update methods are called.
        /// </summary>
        [Fact]
        public void LatestDataView_ShowsTheStationDataAndFaultsThatLogicHandsOn()
        {
            int stationPort = Stands.FreePort(), apiPort = Stands.FreePort();
            using (var tool = new Tool(Stands.Settings(stationPort, "", apiPort, "key-e")))
            using (Stands.Station(stationPort, null, "207=7", "208=3", "301=1234", "307=5000", "340=45000"))
            using (Stands.WebApi(apiPort, "key-e", Path.Combine(tool.Dir, "api")))
            {
                var logic = new IntegrationUtil.Logic.Logic(IntegrationUtil.Logic.ApplicationMode.ValnetraWebApi);
                try
                {
                    // ReInit reads the settings of the tool; one ten-second cycle reads the
                    // station and hands the data on over IPC.
                    logic.ReInit();
                    logic.TenSecondEvent();
                    // Selects m3/h as the second flow unit shown in the view.
                    tool.Get<ComboBox>("cbbFlowUnit").SelectedIndex = (int)FlowUnitType.m3ph;
                    tool.Call("UpdateStationDataLog");
                    tool.Call("UpdateActiveFaultsLog");
                    string data = tool.Get<RichTextBox>("rtbStationsData").Text;
                    string faults = tool.Get<RichTextBox>("rtbActiveFaults").Text;
                    Assert.Contains("ID\t01", data);
                    Assert.Contains("Name\tNorth", data);
                    // Formatted with F1 in the current culture, as the view does.
                    Assert.Contains($"Flow rate\t543 gpm\t{123.4:F1} m3/h", data);
                    Assert.Contains("Station ID\t01", faults);
                }
                finally
                {
                    // Stopped in finally so that a failed assertion leaves no Logic running.
                    logic.Stop();
                }
            }
        }

        [Fact]
        public void ResetButtons_RestoreUrlTokenAndDateFormat()
        {
            // A non-default format, so that its reset can be seen.
            using (var tool = new Tool(Stands.Settings(1502, "", 8090, "secret", "DateTimeFormat=yyyy-MM-dd\n")))
            {
                tool.Click("btnResetUrl");
                tool.Click("btnResetToken");
                tool.Click("btnResetDateTimeFormat");
                Assert.Equal(CfgDefaults.WebApiBaseUrl, tool.Get<TextBox>("tbWebApiBaseUrl").Text);
                Assert.Equal(SecureString.Decrypt(CfgDefaults.WebApiAuthKeyEncrypted), tool.Get<TextBox>("tbWebApiSecret").Text);
                Assert.Equal("MM/dd/yyyy HH:mm:ss", tool.Get<TextBox>("tbDateTimeFormat").Text);
            }
        }

        /// <summary>
        /// Both commands first read the service state, which Mono's ServiceController can't give:
        /// they stop there with their message, before the settings flag and the station are touched.
        /// </summary>
        [Fact]
        public void ShutdownAndResume_StopAtTheServiceState_BeforeFlagOrStationIsTouched()
        {
            int port = Stands.FreePort();
            using (var station = Stands.Station(port, null))
            using (var tool = new Tool(Stands.Settings(port, "", 8090, "t")))
            {
                tool.Click("btnShutdown");
                Assert.Equal("Failed to execute Shutdown command. " + NotImplemented, tool.Status);
                tool.Click("btnResumeOperation");
                Assert.Equal("Failed to execute Resume command. " + NotImplemented, tool.Status);

                Assert.DoesNotContain("ManualShutdownByTool", File.ReadAllText(tool.Ini));
                Thread.Sleep(500);
                Assert.DoesNotContain(station.Lines, l => l.StartsWith("write"));
            }
        }

        [Fact]
        public void ServiceControl_ShowsNotAvailable_StartEndsAtTheController_StopIsSkipped()
        {
            using (var tool = new Tool(Stands.Settings(1502, "", 8090, "t")))
            {
                Assert.Equal("Service: N/A", tool.Get<ToolStripStatusLabel>("serviceState").Text);
                Assert.Equal("Failed to get service state: " + NotImplemented, tool.Status);

                string prompt = null;
                // No in the save prompt lets the start go on without saving.
                Assert.True(tool.Answer("btnStartService", dialog => { prompt = dialog.Text; dialog.DialogResult = DialogResult.No; }), "no save prompt");
                Assert.Equal("Save settings?", prompt);
                Assert.Equal("Failed to start service: " + NotImplemented, tool.Status);

                tool.Click("btnStopService");
                // The status still shows the start failure, so the stop set no message of its own.
                Assert.Equal("Failed to start service: " + NotImplemented, tool.Status);
            }
        }

        [Fact]
        public void EventLogView_ShowsTheServiceEntriesOfTheLastDay_AndNewOnes()
        {
            const string service = "Valnetra-Dorbelia Integration Service";
            // The unique tag keeps entries from earlier runs from matching.
            string tag = Guid.NewGuid().ToString("N");
            EventLog.WriteEntry(service, "earlier " + tag);
            using (var tool = new Tool(Stands.Settings(1502, "", 8090, "t")))
            {
                var log = tool.Get<RichTextBox>("rtbLog");
                Assert.True(tool.Pump(() => log.Text.Contains("earlier " + tag), 10), "history not shown:\n" + log.Text);

                // Another source in the same log must not be shown.
                EventLog.WriteEntry("Other Test Source", "foreign " + tag);
                EventLog.WriteEntry(service, "live " + tag, EventLogEntryType.Warning);
                Assert.True(tool.Pump(() => log.Text.Contains("live " + tag), 10), "new entry not shown:\n" + log.Text);
                Assert.Contains("Warning: live " + tag, log.Text);
                Assert.DoesNotContain("foreign " + tag, log.Text);
                Assert.True(log.Text.IndexOf("live " + tag) < log.Text.IndexOf("earlier " + tag), "newest entry not on top");
            }
        }

        [Fact]
        public void Simulator_ShowsAndAppliesValuesInTheStationUnits_ThroughIpc()
        {
            var simulated = SimulatedPumpingData.Instance;
            // 72 m3/h is 20.0 l/s (72 / 3.6), the value the form must show.
            simulated.FlowInM3ph = 72;
            using (var tool = new Tool(Stands.Settings(1502, "", 8090, "t").Replace("FlowUnit=gpm", "FlowUnit=lps").Replace("PressureUnit=psi", "PressureUnit=bar")))
            {
                tool.Click("btnShowSimulatedValues");
                var simulator = tool.Get<PumpingStationSimulatorForm>("mSimulatorForm");
                Assert.True(simulator.Visible);
                T Sim<T>(string name) => Tool.FieldOf<T>(simulator, name);
                Assert.Equal("l/s", Sim<Label>("labelFlowRateUnit").Text);
                Assert.Equal(20.0.ToString("0.0"), Sim<TextBox>("txtFlow").Text);

                // 10 l/s is 36 m3/h. The pressure of 4 bar stays 4 bar. The setpoint of 2 bar is
                // about 29.01 psi, as 2 × 14.5038 is 29.0076. The numbers are written in the
                // current culture, which the form parses.
                Sim<TextBox>("txtFlow").Text = 10.ToString();
                Sim<TextBox>("txtPressure").Text = 4.ToString();
                Sim<TextBox>("txtPressureSetpoint").Text = 2.ToString();
                Sim<TextBox>("txtStationFaultCode").Text = "12";
                Sim<RadioButton>("rb13").Checked = true;
                Sim<Button>("okButton").PerformClick();
                tool.Pump(() => !simulator.Visible, 2);

                // Read here because Mono keeps the shared memory within this process.
                Assert.True(IpcReceiver.GetInstance().TryReadSimulatedPumpingData(out SimulatedPumpingData sent), "nothing sent");
                Assert.InRange(sent.FlowInM3ph, 35.99, 36.01);
                Assert.InRange(sent.PressureInBar, 3.99, 4.01);
                Assert.InRange(sent.PressureSetpointInPsi, 29.0, 29.02);
                Assert.Equal(12, sent.StationFaultCode);
                Assert.Equal(PumpStatusType.FAULT, sent.PumpStatus1);
                Assert.False(simulator.Visible);
            }
        }

        [Fact]
        public void AboutBox_OpensOnALogoDoubleClick_WithTheToolsTitleAndVersion()
        {
            var assembly = typeof(PelmeFenForm).Assembly;
            string title = assembly.GetCustomAttribute<AssemblyTitleAttribute>().Title;
            // Three parts of the version, as the about box shows it.
            string version = assembly.GetName().Version.ToString(3);
            using (var tool = new Tool(Stands.Settings(1502, "", 8090, "t")))
            {
                string text = null, labels = null;
                var logo = tool.Get<PictureBox>("pictureBox6");
                // OnDoubleClick is protected, so it is reached by reflection; it raises
                // DoubleClick as a user's double click would.
                Assert.True(tool.Answer(() => typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(logo, new object[] { EventArgs.Empty }),
                    about => { text = about.Text; labels = string.Join("|", about.Controls.OfType<Label>().Select(l => l.Text)); about.DialogResult = DialogResult.OK; }), "no about box");
                Assert.Equal("About " + title, text);
                Assert.Equal(title + "|Version " + version, labels);
                Assert.Equal(title + " V" + version, tool.Form.Text);
            }
        }

        /// <summary>
        /// With the service not available (as under Mono) closing offers the save prompt alone; an
        /// error on the way, such as invalid station data, is shown and the user may stay. (After
        /// saving, Mono's missing WMI is such an error.)
        /// </summary>
        [Fact]
        public void Close_OffersToSave_StaysOpenOnInvalidStationData()
        {
            using (var tool = new Tool(Stands.Settings(1502, "", 8090, "t")))
            {
                string caption = null;
                // An empty name is invalid station data; No in the "Close?" prompt keeps the form
                // open.
                tool.Get<TextBox>("tbName").Text = "";
                Assert.True(tool.Answer(() => tool.Form.Close(), dialog => { caption = dialog.Text; dialog.DialogResult = DialogResult.No; }), "no prompt");
                Assert.Equal("Close?", caption);
                Assert.False(tool.Form.IsDisposed);

                tool.Get<TextBox>("tbName").Text = "Changed";
                // With valid data the prompt is the save prompt, and Yes writes the file before
                // the close goes on.
                Assert.True(tool.Answer(() => tool.Form.Close(), dialog => { caption = dialog.Text; dialog.DialogResult = DialogResult.Yes; }), "no prompt");
                Assert.Equal("Save settings?", caption);
                Assert.Contains("Name=Changed", File.ReadAllText(tool.Ini));
            }
        }

        /// <summary>
        /// After a failed IPC read the view shows the same data again when it comes back.
        /// </summary>
        [Fact]
        public void LatestDataView_RedrawsTheSameDataAfterAFailedRead()
        {
            using (var tool = new Tool(Stands.Settings(1502, "", 8090, "t")))
            {
                var stations = new IpcStationsData();
                stations.Stations.Add(new IpcStationsData.PumpStation { PumpStationId = "01" });
                var faults = new ActiveFaults();
                faults.Faults.Add(new ActiveFaults.FaultEntry { PumpId = "01" });
                // Good data, then unreadable text, then the same good data again.
                foreach (string garbage in new[] { null, "x", null })
                {
                    if (garbage == null)
                    {
                        IpcSender.GetInstance().WriteStationsData(stations);
                        IpcSender.GetInstance().WriteActiveFaults(faults);
                    }
                    else
                    {
                        // The text is written straight into both named maps, in place of the
                        // serialized data.
                        foreach (string name in new[] { @"Global\StationsData", @"Global\ActiveFaults" })
                            using (var map = MemoryMappedFile.CreateOrOpen(name, 512000))
                            using (var writer = new StreamWriter(map.CreateViewStream()))
                                writer.WriteLine(garbage);
                    }
                    tool.Call("UpdateStationDataLog");
                    tool.Call("UpdateActiveFaultsLog");
                }
                Assert.Contains("ID\t01", tool.Get<RichTextBox>("rtbStationsData").Text);
                Assert.Contains("Station ID\t01", tool.Get<RichTextBox>("rtbActiveFaults").Text);
            }
        }

        /// <summary>
        /// The tool's form shown on a settings file of its own in a new folder.
        /// </summary>
        private sealed class Tool : IDisposable
        {
            public readonly string Dir = Stands.NewFolder();
            public readonly string Ini;
            public readonly PelmeFenForm Form;

            public Tool(string settings)
            {
                // The path is set before the form is made, as the form reads the settings when it
                // starts.
                Ini = Path.Combine(Dir, "tool.ini");
                File.WriteAllText(Ini, settings);
                TextFileCfg.SetFullSettingsPath(Ini);
                Form = new PelmeFenForm();
                Form.Show();
                // The first service-state tick (500 ms) writes its failure into the status bar.
                Pump(() => Get<ToolStripStatusLabel>("serviceState").Text == "Service: N/A", 3);
            }

            public string Status => Get<ToolStripStatusLabel>("statusMessage").Text;

            public T Get<T>(string name) => FieldOf<T>(Form, name);

            public static T FieldOf<T>(object o, string name)
            {
                // A wrong name makes GetField return null, so this throws and the test fails
                // there.
                return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
            }

            public void Call(string method)
            {
                typeof(PelmeFenForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, null);
            }

            /// <summary>
            /// Clicks a button as a user would: its tab page is brought to front first.
            /// </summary>
            public void Click(string button)
            {
                var control = Get<Button>(button);
                // Controls on a page that isn't shown can't be selected, and then PerformClick
                // does nothing.
                var page = Ancestors(control).OfType<TabPage>().FirstOrDefault();
                if (page != null)
                {
                    Get<TabControl>("tabControl").SelectedTab = page;
                }
                // Lets the page change take effect before CanSelect is checked.
                Application.DoEvents();
                Assert.True(control.CanSelect, button + " can't be clicked");
                control.PerformClick();
            }

            public bool Answer(string button, Action<Form> answer) => Answer(() => Click(button), answer);

            /// <summary>
            /// Runs the action and answers the first modal dialog it opens from inside the dialog's
            /// own loop (any later one is cancelled, so a test can't hang); false when none opened.
            /// </summary>
            public bool Answer(Action action, Action<Form> answer)
            {
                bool answered = false;
                using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
                {
                    // The tick runs inside the dialog's own message loop, since a modal dialog
                    // blocks action until it closes.
                    timer.Tick += (s, e) =>
                    {
                        var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                        if (dialog != null && !answered)
                        {
                            answered = true;
                            answer(dialog);
                        }
                        else if (dialog != null)
                        {
                            dialog.DialogResult = DialogResult.Cancel;
                        }
                    };
                    timer.Start();
                    action();
                    // Waits up to half a second for a dialog that opens only after action has
                    // returned.
                    Pump(() => answered, 0.5);
                }
                return answered;
            }

            public bool Pump(Func<bool> done, double seconds)
            {
                var end = DateTime.Now.AddSeconds(seconds);
                // DoEvents runs the form's timers and any invoked work, all on this thread.
                while (!done() && DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                // Checked once more so that a condition met on the last pass counts.
                return done();
            }

            private static System.Collections.Generic.IEnumerable<Control> Ancestors(Control control)
            {
                for (var parent = control.Parent; parent != null; parent = parent.Parent)
                {
                    yield return parent;
                }
            }

            public void Dispose()
            {
                try
                {
                    if (!Form.IsDisposed)
                    {
                        // A prompt on close is answered so that the form closes without saving.
                        using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
                        {
                            // "Close?" is confirmed and any other prompt, such as the save prompt,
                            // is declined, so nothing is written.
                            timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()
                                .ForEach(f => f.DialogResult = f.Text == "Close?" ? DialogResult.Yes : DialogResult.No);
                            timer.Start();
                            Form.Close();
                        }
                        Form.Dispose();
                    }
                }
                finally
                {
                    // Reset so that no later test reads settings from the deleted folder.
                    TextFileCfg.SetFullSettingsPath(string.Empty);
                    Directory.Delete(Dir, true);
                }
            }
        }
    }
}
