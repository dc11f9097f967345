/*
 * Main window of a configuration tool that edits the shared Cfg.Valnetra() settings, controls the
 * integration Windows service, tests Modbus and Pump API links, and sends manual shutdown or
 * resume commands to pumping stations. Settings flow in one direction at a time.
 * LoadSettingsFromFile copies cfg into the controls. ApplyAllSettings copies the controls back
 * into cfg, validating the selected station on the way. SaveSettingsToFile writes cfg to disk and
 * updates the service start mode. Three UI timers poll the service state (500 ms), the live
 * station and fault data read over IPC (1 s) and the clock (250 ms). The log loader, the
 * connection test and the progress animation run off the UI thread and reach controls only through
 * the private events, which they raise with Control.Invoke.
 */
namespace PelmeFen.Gui
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.IO.Ports;
    using System.Net;
    using System.ServiceProcess;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    using IntegrationUtil.Comm;
    using IntegrationUtil.Conf;
    using IntegrationUtil.Logic;
    using IntegrationUtil.Logic.IPC;
    using IntegrationUtil.Logic.PumpStation;
    using IntegrationUtil.Logic.Utilities;
    using IntegrationUtil.Logic.WebAPI;

    public partial class PelmeFenForm : Form
    {
        /// <summary>
        /// Values are positions in tabControl's page collection, in the order the pages are added:
        /// Introduction 0, stations 1, Dorbelia 2, Valnetra 3, service control 4, latest data 5.
        /// The pages' own TabIndex properties differ from these positions and are not what
        /// SelectedIndex uses.
        /// </summary>
        private const int TabPageIndexPumpingStations = 1;
        private const int TabPageIndexDorbeliaIf = 2;
        private const int TabPageIndexValnetraIf = 3;

        /// <summary>
        /// Thread that runs the Modbus connection test. It is kept so that closing the form can
        /// abort a test that is still alive.
        /// </summary>
        private Thread mTestThread = null;
        /// <summary>
        /// Set on every station selection change and consumed once by GetLatestModbusAddress, so
        /// the test unit ID is prefilled only after the selection has actually changed.
        /// </summary>
        private bool mStationSelectionChanged = false;
        /// <summary>
        /// Created lazily and reused. It is recreated once it has been disposed, which happens when
        /// the non-modal window is closed.
        /// </summary>
        private PumpingStationSimulatorForm mSimulatorForm = null;

        /// <summary>
        /// The status-strip text doubles as the "service unavailable" flag. FormClosing,
        /// StopService and UpdateServiceState all compare serviceState.Text against this exact
        /// string, so changing it or the label text changes their behaviour.
        /// </summary>
        private readonly string ServiceNotAvailable = "Service: N/A";
        private readonly string NoStationData = "No station data.";
        private readonly string NoActiveFaults = "No changes to report.";
        private readonly string ElevatedRightsIsRequired = "Run this tool as Administrator to monitor the current station data.";

        /// <summary>
        /// The position of each unit in these arrays becomes the combo index, and the code
        /// elsewhere treats that index as the FlowUnitType or PressureUnitType value
        /// (SelectedFlowUnit, LoadSelectedStation). Reordering an array without reordering the enum
        /// would mislabel units.
        /// </summary>
        private readonly string[] mFlowUnits    = new string[] { "gpm (US)", "m3/h", "l/s" };
        private readonly string[] mPressureUnits = new string[] { "psi"    , "bar"   };

        public PelmeFenForm()
        {
            // InitializeComponent must run first because every later step touches controls that it
            // creates.
            this.InitializeComponent();
            this.InitializeComboBoxes();

            // Identifies this process as the owner of the settings and hooks the change
            // notification that turns "Save settings" bold.
            Cfg.Valnetra().SettingsOwnerName = "Tool";
            Cfg.Valnetra().SettingsChangedSinceLastSaved += frmTool_SettingsChangedSinceLastSaved;

            AboutBox about = new AboutBox();
            // Replaces the designer's placeholder title with the assembly title and version.
            this.Text = about.AssemblyTitle + " V" + about.AssemblyVersionDorbeliaStyle;

            // These events are the only path by which worker threads touch the UI. Each is invoked
            // through Control.Invoke, so all of them must be subscribed here before any thread
            // starts.
            this.AddLogEntry += this.frmTool_AddLogEntry;
            this.SetLogContents += this.frmTool_SetLogContents;
            this.ProgressTick += this.frmTool_ProgressTick;
            this.ProgressReset += this.frmTool_ProgressReset;
            this.TestCompleted += this.frmTool_TestCompleted;

            // Tab stops at 200 and 350 pixels turn the tab-separated lines built by
            // ComposeLatestStationData and UpdateActiveFaultsLog into three aligned columns.
            rtbStationsData.SelectionTabs = new int[] { 200, 350 };
            rtbActiveFaults.SelectionTabs = new int[] { 200, 350 };

            // Without elevated rights, the simulator window and the auto-start option are
            // disabled. The demo-mode checkbox stays enabled and only gets an explanatory tooltip.
            if (!IpcReceiver.GetInstance().HasElevatedRights)
            {
                toolTip1.SetToolTip(
                    cbStationDemoModeEnabled
                  , "Simulator is only available to administrators.");

                btnShowSimulatedValues.Enabled = false;
                cbAutoStartService.Enabled = false;
            }
        }

        /// <summary>
        /// Baud rates are added as boxed ints. Later code selects them with SelectedItem = int and
        /// reads them back with an (int) cast, so the items must stay ints and must not become
        /// strings.
        /// </summary>
        private void InitializeComboBoxes()
        {
            cbbBaudRate.Items.Add(2400);
            cbbBaudRate.Items.Add(9600);
            cbbBaudRate.Items.Add(19200);
            cbbBaudRate.Items.Add(38400);
            cbbBaudRate.SelectedIndex = 2; // Default: 19200

            // The stop-bit values 1 and 2 equal StopBits.One and StopBits.Two in System.IO.Ports.
            // TestSerialCommunication unboxes SelectedValue straight to StopBits.
            DataTable stopTable = new DataTable();
            stopTable.Columns.Add("display", typeof(string));
            stopTable.Columns.Add("value", typeof(int));
            stopTable.Rows.Add("1", 1);
            stopTable.Rows.Add("2", 2);
            cbbStopBits.DataSource = stopTable;
            cbbStopBits.DisplayMember = "display";
            cbbStopBits.ValueMember = "value";
            cbbStopBits.SelectedValue = CfgDefaults.StopBits;

            DataTable parityTable = new DataTable();
            parityTable.Columns.Add("display", typeof(string));
            parityTable.Columns.Add("value", typeof(int));
            // 0, 1 and 2 equal Parity.None, Odd and Even in System.IO.Ports, which lets
            // TestSerialCommunication cast SelectedValue directly to Parity.
            parityTable.Rows.Add("None", 0);
            parityTable.Rows.Add("Odd", 1);
            parityTable.Rows.Add("Even", 2);
            cbbParity.DataSource = parityTable;
            cbbParity.DisplayMember = "display";
            cbbParity.ValueMember = "value";
            cbbParity.SelectedValue = CfgDefaults.Parity;

            // This DataTable stays bound for the form's lifetime. DetectComPortsAndSelectDefault
            // and LoadSettingsFromFile edit its rows in place rather than rebinding it.
            DataTable comPortTable = new DataTable();
            comPortTable.Columns.Add("display", typeof(string));
            comPortTable.Columns.Add("value", typeof(string));
            ComPortHelperUtility.GetPortNames(ref comPortTable);
            cbbComPort.DataSource = comPortTable;
            cbbComPort.DisplayMember = "display";
            cbbComPort.ValueMember = "value";
            // Picks the last detected port. If no port is found, nothing is selected.
            this.SelectDefaultComport();

            cbbFlowUnit.Items.Add(mFlowUnits[0]);
            cbbFlowUnit.Items.Add(mFlowUnits[1]);
            cbbFlowUnit.Items.Add(mFlowUnits[2]);
            cbbFlowUnit.SelectedIndex = 0;

            cbbPressueUnit.Items.Add(mPressureUnits[0]);
            cbbPressueUnit.Items.Add(mPressureUnits[1]);
            cbbPressueUnit.SelectedIndex = 0;
        }

        /// <summary>
        /// Runs on every settings change and builds a new Font from the current one, choosing bold
        /// while cfg reports unsaved changes and regular once it no longer does.
        /// </summary>
        private void frmTool_SettingsChangedSinceLastSaved(object sender, EventArgs e)
        {
            // Mark "Save settings" with bold text if anything is changed
            btnApplySettings.Font = Cfg.Valnetra().IsChanged ? new System.Drawing.Font(btnApplySettings.Font, System.Drawing.FontStyle.Bold) : new System.Drawing.Font(btnApplySettings.Font, System.Drawing.FontStyle.Regular);
        }

        /// <summary>
        /// Shows only entries whose source starts with "Valnetra". Each new entry is put in front of
        /// the existing text, so the newest entries appear at the top.
        /// </summary>
        private void AddEventLogEntry(EventLogEntry e)
        {
            if(!e.Source.StartsWith("Valnetra"))
            {
                return;
            }

            // Produces one line per entry, for example "date time Error: message". The short date
            // and long time follow the current culture.
            String line = String.Format(
                "{0} {1} {2}: {3}", 
                e.TimeGenerated.ToShortDateString(), 
                e.TimeGenerated.ToLongTimeString(), 
                e.EntryType.ToString(), 
                e.Message);
            
            // The second newline leaves a blank line between entries.
            line += Environment.NewLine;
            line += Environment.NewLine;

            String oldText = rtbLog.Text;

            // Prepending works by writing the new line and then appending the previous text, so
            // each call rewrites the whole box. The cost grows with the length of the log.
            rtbLog.Text = line;
            rtbLog.AppendText(oldText);
        }

        /// <summary>
        /// Settings load first so that the controls are populated. The historic log is loaded
        /// afterwards on a background worker whether or not loading succeeded.
        /// </summary>
        private void frmTool_Load(object sender, EventArgs e)
        {
            try
            {
                if (!this.LoadSettingsFromFile())
                {
                    // A false result means cfg could not load its default file. An exception, for
                    // example an unparsable number, is reported separately below.
                    statusMessage.Text = "Failed to load settings: Can't find " + CfgDefaults.ValnetraSettingsFileName + " in its default location.";
                }
            }
            catch (Exception ex)
            {
                statusMessage.Text = "Failed to load settings: " + ex.Message;
            }

            // Loads the last day of event-log entries without blocking the form while it opens.
            workerLoadLogs.RunWorkerAsync();
        }

        private void frmTool_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // StartPending counts as running here, so a service that is still starting gets
                // the stop prompt rather than the start prompt.
                // An unavailable service gets neither prompt, and its state is not read.
                bool isServiceAvailable = !serviceState.Text.Equals(ServiceNotAvailable);
                bool isServiceStopped = isServiceAvailable
                 && mServiceController.Status != ServiceControllerStatus.StartPending
                 && mServiceController.Status != ServiceControllerStatus.Running;
                // The prompts run in a fixed order: unsaved settings first, then the service start
                // or stop question. Cancel at any prompt sets e.Cancel and returns, which keeps
                // the form open.
                DialogResult answer;

                // Copies the controls into cfg so that IsChanged reflects edits not yet applied.
                // This can throw, for example when the selected station fails validation, and the
                // catch below then asks whether to close anyway.
                this.ApplyAllSettings();

                if (Cfg.Valnetra().IsChanged)
                {
                    answer = MessageBox.Show(
                        this, 
                        "Some settings are changed.\r\nDo you want to save your settings?", 
                        "Save settings?",
                        MessageBoxButtons.YesNoCancel, 
                        MessageBoxIcon.Question, 
                        MessageBoxDefaultButton.Button1);

                    if (answer == DialogResult.Yes)
                    {
                        // No skips saving. The pending cfg changes are simply not written to the
                        // file.
                        this.SaveSettingsToFile();
                    }
                    else if (answer == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                // isServiceStopped was computed before the prompts, so the choice between the
                // start and stop questions reflects the state when closing began.
                if (isServiceStopped)
                {
                    answer = MessageBox.Show(
                        this, 
                        "The Integration Service is currently stopped. " + Environment.NewLine + "Should it be started?",
                        "Start service?", 
                        MessageBoxButtons.YesNoCancel, 
                        MessageBoxIcon.Question, 
                        MessageBoxDefaultButton.Button1);

                    if (answer == DialogResult.Yes)
                    {
                        // Start does not wait for the service to reach Running.
                        mServiceController.Start();
                    }
                    else if (answer == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                else if (isServiceAvailable)
                {
                    answer = MessageBox.Show(
                        this, 
                        "The Integration Service is currently running. " + Environment.NewLine + "Should it be stopped?", 
                        "Stop service?",
                        MessageBoxButtons.YesNoCancel, 
                        MessageBoxIcon.Question, 
                        MessageBoxDefaultButton.Button1);

                    if (answer == DialogResult.Yes)
                    {
                        mServiceController.Stop();
                    }
                    else if (answer == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                // Stop timers to prevent launching threads when the form is closed.
                mServiceStateTimer.Stop();
                // A connection test still running on its own thread is aborted, so it cannot
                // invoke TestCompleted on a closing form.
                if (mTestThread != null)
                {
                    if (mTestThread.IsAlive)
                    {
                        mTestThread.Abort();
                    }
                }
            }
            catch (Exception ex)
            {
                // E.g. invalid station data: the user decides whether to close all the same.
                e.Cancel = DialogResult.Yes != MessageBox.Show(
                    this,
                    ex.Message + Environment.NewLine + "Close anyway? Settings that are not saved are lost.",
                    "Close?",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button2);
            }
            finally
            {
                // The singleton IPC receiver is disposed in finally, so this also runs when an
                // exception reached the catch above.
                IpcReceiver.GetInstance().Dispose();
            }
        }

        /// <summary>
        /// Called through Invoke every 200 ms by RunProgressBarInThread. With the default Maximum
        /// of 100, ten ticks fill the bar in steps of 10 and the eleventh resets it to 0, so the
        /// animation loops every 2.2 s.
        /// </summary>
        private void frmTool_ProgressTick()
        {
            if (progressBar.Value < progressBar.Maximum)
            {
                // Showing the bar raises VisibleChanged, which shrinks the status message to make
                // room for it.
                progressBar.Visible = true;
                progressBar.Increment(10);
            }
            else
            {
                progressBar.Value = 0;
            }
        }

        private void frmTool_ProgressReset()
        {
            progressBar.Visible = false;
            progressBar.Value = 0;
        }

        /// <summary>
        /// Runs on the UI thread through Invoke. It shows the tester's status, sets the two step
        /// icons and re-enables the test button that TestSerialCommunication disabled.
        /// </summary>
        private void frmTool_TestCompleted(ModbusConnectionTester test)
        {
            statusMessage.Text = test.Status;
            this.UpdateTestGraphic(test.ModbusResult, test.GeniResult);
            btnTestCom.Enabled = true;
        }

        private void test_OnTestCompleted(ModbusConnectionTester test)
        {
            // The tester raises its completion on the test thread. Invoke marshals the call to the
            // UI thread and blocks the test thread until the handler has returned.
            this.Invoke(this.TestCompleted, test);
        }

        private void mServiceStateTimer_Tick(object sender, EventArgs e)
        {
            this.UpdateServiceState();
        }

        /// <summary>
        /// Fires every second. It reads Status as last refreshed by UpdateServiceState and polls
        /// the IPC data only while the service is Running.
        /// </summary>
        private void mGridTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (mServiceController.Status == ServiceControllerStatus.Running)
                {
                    this.UpdateStationDataLog();
                    this.UpdateActiveFaultsLog();
                }
            }
            catch (Exception ex)
            {
                this.rtbStationsData.Text = $"ERROR: {ex.Message}";
                this.rtbActiveFaults.Text = string.Empty;
                // Clearing both Tags makes the next successful read redraw even if its text equals
                // what was shown before the error.
                this.rtbStationsData.Tag = this.rtbActiveFaults.Tag = null;
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnLoadSettings_Click(object sender, EventArgs e)
        {
            this.LoadSettings();
        }

        private void btnApplySettings_Click(object sender, EventArgs e)
        {
            this.ApplySettings(); 
        }

        private void btnTestCom_Click(object sender, EventArgs e)
        {
            this.TestSerialCommunication();
        }

        private void btnDefaultComSettings_Click(object sender, EventArgs e)
        {
            this.DetectComPortsAndSelectDefault();
            this.UseDefaultComSettings();
        }

        private void btnDetectComports_Click(object sender, EventArgs e)
        {
            this.DetectComPortsAndSelectDefault();
        }

        private void listBoxStations_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Set before loading so that the next switch to the Dorbelia tab prefills the test
                // unit ID.
                mStationSelectionChanged = true;
                this.LoadSelectedStation();
                this.UpdateStationButtons();
            }
            catch (Exception ex)
            {
                statusMessage.Text = "Station load failed: " + ex.Message;
            }
        }

        private void btnAddStation_Click(object sender, EventArgs e)
        {
            try
            {
                // A validation or parse exception from AddOrApplyStation becomes the status text.
                // The list is left unchanged because validation runs before any station is
                // touched.
                this.AddOrApplyStation(false);
                statusMessage.Text = "";
            }
            catch (Exception ex)
            {
                statusMessage.Text = "Failed to add station: " + ex.Message;
            }
        }

        private void btnRemoveStation_Click(object sender, EventArgs e)
        {
            try
            {
                this.RemoveStationIfConfirmed();
                statusMessage.Text = "";
            }
            catch (Exception ex)
            {
                statusMessage.Text = "Failed to remove station: " + ex.Message;
            }
        }

        private void btnApplyStation_Click(object sender, EventArgs e)
        {
            try
            {
                this.AddOrApplyStation(true);
                statusMessage.Text = "";
            }
            catch (Exception ex)
            {
                statusMessage.Text = "Failed to change station: " + ex.Message;
            }
        }

        private void statusStrip_SizeChanged(object sender, EventArgs e)
        {
            this.UpdateStatusMessageWidth();
        }

        private void progressBar_VisibleChanged(object sender, EventArgs e)
        {
            this.UpdateStatusMessageWidth();
        }

        /// <summary>
        /// mEventLog has its SynchronizingObject set to this form, so this handler already runs on
        /// the UI thread and needs no Invoke.
        /// </summary>
        private void mEventLog_EntryWritten(object sender, EntryWrittenEventArgs e)
        {
            this.AddEventLogEntry(e.Entry);
        }

        private void btnStopService_Click(object sender, EventArgs e)
        {
            this.StopService();
        }

        private void btnStartService_Click(object sender, EventArgs e)
        {
            // Forecfully apply settings to get a warning if anything is changed
            this.ApplyAllSettings();

            // No starts the service with the file as it is. Cancel leaves the service untouched.
            if (Cfg.Valnetra().IsChanged) 
            {
                DialogResult answer = MessageBox.Show(
                    this, 
                    "Some settings are changed.\r\nDo you want to save your settings first?", 
                    "Save settings?",
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                if (answer == DialogResult.Yes)
                {
                    this.SaveSettingsToFile();
                }
                else if (answer == DialogResult.Cancel)
                {
                    return;
                }
            }

            // Returns once the start request is issued. The state label catches up on the next 500
            // ms timer tick.
            StartService();
        }

        private void btnClearLog_Click(object sender, EventArgs e)
        {
            rtbLog.Clear();
        }

        /// <summary>
        /// Keeps the "Clear log" button enabled only while the log has text.
        /// </summary>
        private void rtbLog_TextChanged(object sender, EventArgs e)
        {
            UpdateClearLogButton();
        }

        /// <summary>
        /// The three small icons on the Introduction diagram act as shortcuts to the numbered tabs.
        /// </summary>
        private void pictureBoxTab1_Click(object sender, EventArgs e)
        {
            tabControl.SelectedIndex = TabPageIndexPumpingStations;
        }

        private void pictureBoxTab2_Click(object sender, EventArgs e)
        {
            tabControl.SelectedIndex = TabPageIndexDorbeliaIf;
        }

        private void pictureBoxTab3_Click(object sender, EventArgs e)
        {
            tabControl.SelectedIndex = TabPageIndexValnetraIf;
        }

        private void pictureBox6_DoubleClick(object sender, EventArgs e)
        {
            AboutBox dlgAbout = new AboutBox();
            dlgAbout.ShowDialog(this);
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                statusMessage.Text = "";

                // Prefills the test unit ID when the Dorbelia tab is opened. The test box accepts
                // only 1 to 255, so a value outside that range, such as a station with unit ID 0,
                // throws. The empty catch then keeps the previous value.
                if (tabControl.SelectedIndex == TabPageIndexDorbeliaIf)
                {
                    numModbusUnitIdForTesting.Value = GetLatestModbusAddress(numModbusUnitIdForTesting.Value);
                }
            }
            catch (Exception)
            {
            }
        }

        private void rbModbusProtocol_CheckedChanged(object sender, EventArgs e)
        {
            this.ModbusProtocolChanged();
        }

        /// <summary>
        /// Runs on the worker thread. It first clears the log box, then walks the whole Application
        /// log and forwards each entry newer than 24 hours through Invoke. Entries are enumerated
        /// oldest first and each one is prepended, so the newest ends up at the top.
        /// </summary>
        private void workerLoadLogs_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                this.Invoke(this.SetLogContents, "");

                // The cut-off is "now minus one day" in local time. For example, opening the tool
                // at 09:00 shows entries from 09:00 the previous day onward.
                DateTime limit = DateTime.Now - TimeSpan.FromDays(1);

                // log entries are added one by one to avoid disabling the dialog.
                foreach (EventLogEntry entry in mEventLog.Entries)
                {
                    if (entry.TimeGenerated > limit)
                    {
                        this.Invoke(this.AddLogEntry, entry);
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the box holds only this message, and any entries already added are
                // replaced.
                this.Invoke(this.SetLogContents, "Unable to load historic events. " + ex.Message);
            }
        }

        private void frmTool_AddLogEntry(EventLogEntry entry)
        {
            this.AddEventLogEntry(entry);
        }

        private void frmTool_SetLogContents(string contents)
        {
            rtbLog.Text = contents;
        }

        private void rbWebApi_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateValnetraGui();
        }

        private void rbWebApiSimulated_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateValnetraGui();
        }

        private void btnTestWebApi_Click(object sender, EventArgs e)
        {
            this.TestWebApiConnection();
        }

        private void btnTestWebApiDataTransmit_Click(object sender, EventArgs e)
        {
            this.TestWebApiMethods();
        }

        private void btnShutdown_Click(object sender, EventArgs e)
        {
            this.ShutdownSelectedPumpingStation();
        }

        private void btnResumeOperation_Click(object sender, EventArgs e)
        {
            this.ResumeSelectedPumpingStation();
        }

        private void btnResetUrl_Click(object sender, EventArgs e)
        {
            tbWebApiBaseUrl.Text = CfgDefaults.WebApiBaseUrl;
        }

        private void btnResetToken_Click(object sender, EventArgs e)
        {
            // Refills the token box with the decrypted default that the configuration defaults
            // ship with. cfg is not touched until ApplyAllSettings runs.
            tbWebApiSecret.Text = SecureString.Decrypt(CfgDefaults.WebApiAuthKeyEncrypted);
        }

        private void btnResetDateTimeFormat_Click(object sender, EventArgs e)
        {
            tbDateTimeFormat.Text = CfgDefaults.DateTimeFormat;
        }

        /// <summary>
        /// Unlike the other settings, this flag is written to the file as soon as it changes. While
        /// LoadSettingsFromFile sets Checked, cfg already holds the same value, so the comparison
        /// below prevents a save during loading.
        /// </summary>
        private void cbStationDemoModeEnabled_CheckedChanged(object sender, EventArgs e)
        {
            // Manual shutdown and resume are disabled while the simulated pumping station
            // interface is on.
            UpdateManualControlOfPumpingStation();
            Cfg cfg = Cfg.Valnetra();
            if (cfg.IsPumpingStationDemoModeEnabled != cbStationDemoModeEnabled.Checked)
            {
                cfg.Set(Cfg.GeneralCfg.IsPumpingStationDemoModeEnabled, cbStationDemoModeEnabled.Checked.ToString());
                SaveSettingsToFile();
            }
        }

        private void timerClock_Tick(object sender, EventArgs e)
        {
            // Quoting the colons makes them literal, so the output is always in HH:mm:ss form,
            // such as 14:05:09, whatever time separator the culture uses.
            labelClock.Text = DateTime.Now.ToString("HH':'mm':'ss", CultureInfo.InvariantCulture);
        }

        private void label21_Click(object sender, EventArgs e)
        {

        }

        private void btnShowSimulatedValues_Click(object sender, EventArgs e)
        {
            try
            {
                // A closed non-modal form is disposed, so a new instance is created whenever the
                // previous one was closed.
                if (mSimulatorForm == null || mSimulatorForm.IsDisposed)
                {
                    mSimulatorForm = new PumpingStationSimulatorForm();
                }

                if (!mSimulatorForm.Visible)
                {
                    // Shown with this form as owner, so it stays in front of the main window. A
                    // form that is already visible is left as it is.
                    mSimulatorForm.Show(this);
                }
            }
            catch (Exception ex)
            {
                statusMessage.Text = $"Simulation failure. {ex.Message}";
            }
        }
    
        private void StartService()
        {
            try
            {
                // A service that is already starting or running is left alone, and no message is
                // shown.
                if (mServiceController.Status != ServiceControllerStatus.StartPending &&
                    mServiceController.Status != ServiceControllerStatus.Running)
                {
                    statusMessage.Text = "Starting service ... please wait";
                    // ServiceController.Start returns without waiting, so the message is cleared
                    // almost at once. Progress shows up in the state label through the timer.
                    mServiceController.Start();

                    statusMessage.Text = "";
                }
            }
            catch (Exception ex)
            {
                statusMessage.Text = "Failed to start service: " + ex.Message;
            }
        }

        private void StopService()
        {
            try
            {
                // Stops only when the service was found and reports that it can stop. Otherwise
                // nothing happens and no message is shown.
                if (!serviceState.Text.Equals(ServiceNotAvailable) && mServiceController.CanStop)
                {
                    statusMessage.Text = "Stopping service ... please wait";
                    mServiceController.Stop();

                    statusMessage.Text = "";
                    this.rtbStationsData.Text = string.Empty; // Remove content to indicate that the log is not updated anymore
                    this.rtbActiveFaults.Text = string.Empty; // Remove content to indicate that the log is not updated anymore
                    // Clearing both Tags makes the next data read after a restart redraw the
                    // boxes.
                    this.rtbStationsData.Tag = this.rtbActiveFaults.Tag = null;
                }
            }
            catch (Exception ex)
            {
                statusMessage.Text = "Failed to stop service: " + ex.Message;
            }
        }

        /// <summary>
        /// Called every 500 ms. Refresh reloads the cached status, which mGridTimer_Tick and the
        /// close and start checks then read. States such as StartPending or StopPending fall to the
        /// default branch, which shows " - " and disables both buttons.
        /// </summary>
        private void UpdateServiceState()
        {
            try
            {
                bool isEnableStopBtn = false;
                bool isEnableStartBtn = false;
                bool isServiceRunning = false;

                mServiceController.Refresh();

                switch (mServiceController.Status)
                {
                    case ServiceControllerStatus.Running:
                        serviceState.Text = "Service: Running.";
                        isServiceRunning = true;
                        isEnableStopBtn = true;
                        break;

                    // In the paused state both buttons are enabled, so the service can be resumed
                    // by starting it or stopped outright.
                    case ServiceControllerStatus.Paused:
                        serviceState.Text = "Service: Paused.";
                        isEnableStopBtn = true;
                        isEnableStartBtn = true;
                        break;

                    case ServiceControllerStatus.Stopped:
                        serviceState.Text = "Service: Stopped.";
                        isEnableStartBtn = true;
                        break;

                    default:
                        serviceState.Text = " - ";
                        break;
                }

                btnStopService.Enabled = isEnableStopBtn;
                btnStartService.Enabled = isEnableStartBtn;

                string latestStationsDataHeadline = "Pumping stations data" + (isServiceRunning ? " - Service running, updated every 10 s" : " -  Service stopped");
                this.labelLatestStationDataHeadline.Text = latestStationsDataHeadline;
            }
            catch (Exception ex)
            {
                // The message and the N/A text are set only on the first failure. Later failures
                // find N/A already shown and stay silent. The next successful refresh overwrites
                // N/A with the real state.
                if (!serviceState.Text.Equals(ServiceNotAvailable))
                {
                    statusMessage.Text = "Failed to get service state: " + ex.Message;
                    serviceState.Text = ServiceNotAvailable;
                }
            }
        }

        private void ModbusProtocolChanged()
        {
            // RTU enables the serial-port controls, TCP enables the IP address and port fields.
            // The unit-ID boxes are used by both protocols and stay enabled.
            bool useModbusRTU = rbModbusRtu.Checked;

            cbbComPort.Enabled = useModbusRTU;
            cbbBaudRate.Enabled = useModbusRTU;
            cbbParity.Enabled = useModbusRTU;
            cbbStopBits.Enabled = useModbusRTU;
            btnDetectComports.Enabled = useModbusRTU;
            btnDefaultComSettings.Enabled = useModbusRTU;
            numModbusUnitId.Enabled = true;
            numModbusUnitIdForTesting.Enabled = true;
            
            txtModbusTcpIpAddr.Enabled = !useModbusRTU;
            numPortNumber.Enabled = !useModbusRTU;
            txtIPAddrForTesting.Enabled = !useModbusRTU;
            numPortNoForTesting.Enabled = !useModbusRTU;
        }

        private void UpdateStatusMessageWidth()
        {
            // The message takes whatever width is left. For example, with the strip at 860 and the
            // service label at 95, the message gets 860 - 95 - 30 = 735 with the progress bar
            // hidden and 635 with the 100-pixel bar shown.
            int w = 
                statusStrip.Width - serviceState.Width
              - (progressBar.Visible ? progressBar.Width : 0)
              - 30;

            statusMessage.Width = w;
        }

        /// <summary>
        /// Fills the manual-control combo with the same PumpingStation objects as the list box, in
        /// the list's sorted order, and selects the last one. An empty list gives index -1, meaning
        /// no selection.
        /// </summary>
        private void UpdateStationsCombo()
        {
            cbbPumpingStations.Items.Clear();
            for (int i = 0; i < listBoxStations.Items.Count; ++i)
            {
                PumpingStation ps = listBoxStations.Items[i] as PumpingStation;
                cbbPumpingStations.Items.Add(ps);
            }
            cbbPumpingStations.SelectedIndex = cbbPumpingStations.Items.Count - 1;
        }

        private void LoadSettings()
        {
            try
            {
                // Ctrl+click reloads the current file without a dialog. If that reload fails, the
                // file dialog is offered instead.
                if ((ModifierKeys & Keys.Control) == Keys.Control)
                {
                    if (this.LoadSettingsFromFile())
                    {
                        return;
                    }
                }

                // This code section is invoked if 1) Ctrl is not held down or 2) the settings file could not be loaded
                OpenFileDialog openFileDlg = new OpenFileDialog();

                openFileDlg.Title = "Locate settings file";
                openFileDlg.Filter = "Settings file (*.ini)|*.ini";
                // CheckFileExists restricts the choice to existing .ini files, starting in the
                // default settings folder.
                openFileDlg.CheckFileExists = true;
                openFileDlg.Multiselect = false;
                openFileDlg.InitialDirectory = TextFileCfg.DefaultValnetraSettingsPath;
                openFileDlg.FileName = CfgDefaults.ValnetraSettingsFileName;

                if (openFileDlg.ShowDialog(this) == DialogResult.OK)
                {
                    // The chosen path is set before loading. If loading fails, the path is reset
                    // to empty so that a path that could not be loaded is not kept.
                    TextFileCfg.SetFullSettingsPath(openFileDlg.FileName);
                
                    if (!this.LoadSettingsFromFile())
                    {
                        TextFileCfg.SetFullSettingsPath(string.Empty);
                        statusMessage.Text = "Failed to load settings.";
                    }
                }
            }
            catch (Exception ex)
            {
                statusMessage.Text = "Failed to load settings: " + ex.Message;
            }
        }

        private void ApplySettings()
        {
            try
            {
                // Ctrl+click first asks which existing file to save to. Cancelling the dialog
                // saves nothing. A plain click saves to the current path.
                if ((ModifierKeys & Keys.Control) == Keys.Control)
                {
                    OpenFileDialog openFileDlg = new OpenFileDialog();

                    openFileDlg.Title = "Locate settings file";
                    openFileDlg.Filter = "Settings file (*.ini)|*.ini";
                    openFileDlg.CheckFileExists = true;
                    openFileDlg.Multiselect = false;
                    openFileDlg.InitialDirectory = TextFileCfg.DefaultValnetraSettingsPath;
                    openFileDlg.FileName = CfgDefaults.ValnetraSettingsFileName;

                    if (openFileDlg.ShowDialog(this) == DialogResult.OK)
                    {
                        TextFileCfg.SetFullSettingsPath(openFileDlg.FileName);
                        this.ApplyAllSettings();
                        this.SaveSettingsToFile();
                    }
                }
                else
                {
                    this.ApplyAllSettings();
                    this.SaveSettingsToFile();
                }
            }
            catch (Exception ex)
            {
                statusMessage.Text = "Failed to save: " + ex.Message;
            }
        }

        /// <summary>
        /// Returns false only when cfg cannot load. In that case the Pump API fields get their
        /// defaults and all other controls keep their values. The enable-state updates at the end
        /// run in both cases. A malformed number in the file makes int.Parse throw to the caller.
        /// </summary>
        private bool LoadSettingsFromFile()
        {
            bool success = true;
            Cfg cfg = Cfg.Valnetra();

            if (cfg.LoadSettings())
            {
                this.cbAutoStartService.Checked = cfg.IsAutoStartAfterRebootEnabled;

                // SelectedItem is matched against the boxed int items. A rate that is not in the
                // list, such as 4800, leaves the previous selection in place.
                int baudRate = int.Parse(cfg.Get(Cfg.ComPortCfg.BaudRate, CfgDefaults.BaudRate.ToString()));
                cbbBaudRate.SelectedItem = baudRate;

                int parity = int.Parse(cfg.Get(Cfg.ComPortCfg.Parity, CfgDefaults.Parity.ToString()));
                cbbParity.SelectedValue = parity;

                // Falls back to the currently selected port when the file names none.
                string comPort = cfg.Get(Cfg.ComPortCfg.PortName, cbbComPort.SelectedValue?.ToString() ?? "");
                // FindString is a case-insensitive prefix search. A port counts as present if a
                // display text equals its name or begins with the name followed by a colon. A port
                // that is missing now, for example an unplugged adapter, is added as a row so that
                // the saved setting stays selectable.
                if ( cbbComPort.FindStringExact(comPort) < 0 && cbbComPort.FindString(comPort + ":") < 0)
                {
                    ((DataTable)cbbComPort.DataSource).Rows.Add(new object[] { comPort, comPort });
                }
                cbbComPort.SelectedValue = comPort;

                int stopBits = int.Parse(cfg.Get(Cfg.ComPortCfg.StopBits, CfgDefaults.StopBits.ToString()));
                cbbStopBits.SelectedValue = stopBits;

                // Setting these radio buttons raises CheckedChanged, which enables the matching
                // RTU or TCP controls through ModbusProtocolChanged.
                bool isModbusTcpEnabled = cfg.IsModbusTcpEnabled();

                // modbusTcp section
                rbModbusTcp.Checked = isModbusTcpEnabled;
                rbModbusRtu.Checked = !isModbusTcpEnabled;
                txtIPAddrForTesting.Value = cfg.Get(Cfg.GeneralCfg.CheckModbusTcpAddr, CfgDefaults.CheckModbusTcpAddr);

                // The list box is sorted, so stations appear in text order and not in the order of
                // the ID list in the file.
                listBoxStations.Items.Clear();

                foreach (PumpStationID id in cfg.GetStationIds())
                {
                    PumpingStation ps = new PumpingStation(id, ConfigurationMode.Valnetra);
                    ps.LoadFromConfig();
                    listBoxStations.Items.Add(ps);
                }

                // Selecting the last item raises SelectedIndexChanged, which loads that station
                // into the editor fields and sets mStationSelectionChanged. With no stations the
                // index becomes -1 and the fields are left as they were.
                listBoxStations.SelectedIndex = listBoxStations.Items.Count - 1;
                UpdateStationsCombo();

                if (cfg.IsWebApiDemoModeEnabled)
                {
                    rbWebApiSimulated.Checked = true;
                }
                else
                {
                    rbWebApi.Checked = true;
                }

                string baseUrl = cfg.Get(Cfg.GeneralCfg.WebApiBaseUrl, CfgDefaults.WebApiBaseUrl);
                tbWebApiBaseUrl.Text = baseUrl;

                // The token is stored encrypted in the file and decrypted only for display in the
                // masked text box.
                string secret = SecureString.Decrypt(cfg.Get(Cfg.GeneralCfg.WebApiAuthKeyEncrypted, CfgDefaults.WebApiAuthKeyEncrypted));
                tbWebApiSecret.Text = secret;

                tbDateTimeFormat.Text = cfg.Get(Cfg.GeneralCfg.DateTimeFormat, CfgDefaults.DateTimeFormat);

                this.cbAllowApiToStopStation.Checked = cfg.StationStopControlledByWebApi;

                this.cbIncludeWarningsInFaultMessage.Checked = cfg.IncludeWarningsAsFault;

                // This raises the demo-mode handler. Since cfg already matches, the handler only
                // updates the manual-control group.
                cbStationDemoModeEnabled.Checked = cfg.IsPumpingStationDemoModeEnabled;

                statusMessage.Text = TextFileCfg.GetFullSettingsPath(true) + " loaded.";
            }
            else
            {
                tbWebApiBaseUrl.Text = CfgDefaults.WebApiBaseUrl;
                tbWebApiSecret.Text  = SecureString.Decrypt(CfgDefaults.WebApiAuthKeyEncrypted);
                tbDateTimeFormat.Text = CfgDefaults.DateTimeFormat;
                success = false;
            }

            this.UpdateStationButtons();
            this.UpdateClearLogButton();
            this.UpdateValnetraGui();
            this.UpdateManualControlOfPumpingStation();

            return success;
        }

        private void UpdateStationButtons()
        {
            bool stationIsSelected = listBoxStations.SelectedIndex >= 0;

            btnRemoveStation.Enabled = stationIsSelected;
            btnApplyStation.Enabled = stationIsSelected;
        }

        private void UpdateClearLogButton()
        {
            btnClearLog.Enabled = (rtbLog.TextLength > 0);
        }

        private void UpdateValnetraGui()
        {
            bool useWebApi = rbWebApi.Checked;

            groupBoxValnetraPumpApiAccess.Enabled = useWebApi;
        }

        private void UpdateManualControlOfPumpingStation()
        {
            groupBoxManualControlOfPumpingStation.Enabled = !(cbStationDemoModeEnabled.Checked);
        }

        /// <summary>
        /// Copies every control into cfg in a fixed order. If AddOrApplyStation throws a validation
        /// error, the values set before it stay in cfg and the ones after it are not set. Callers
        /// catch that exception.
        /// </summary>
        private void ApplyAllSettings()
        {
            Cfg cfg = Cfg.Valnetra();
            cfg.Set(Cfg.GeneralCfg.IsAutoStartAfterRebootEnabled, cbAutoStartService.Checked.ToString());

            // Stored as text, such as "19200" for the baud rate and "0" for no parity, the same
            // forms that LoadSettingsFromFile and CreateRtuConnection parse back.
            cfg.Set(Cfg.ComPortCfg.BaudRate, cbbBaudRate.SelectedItem.ToString());
            cfg.Set(Cfg.ComPortCfg.Parity, cbbParity.SelectedValue.ToString());

            // Workaround for reported bug: Nothing to save if all com ports are disconnected
            if (this.cbbComPort.Items.Count > 0)
            {
                cfg.Set(Cfg.ComPortCfg.PortName, cbbComPort.SelectedValue.ToString());
            }
            cfg.Set(Cfg.ComPortCfg.StopBits, cbbStopBits.SelectedValue.ToString());

            // ModbusTcp section
            cfg.Set(Cfg.GeneralCfg.UseModbusTcp, rbModbusTcp.Checked.ToString());
            // Only the IP address used for the connection test is kept. The test port and unit ID
            // are not saved.
            cfg.Set(Cfg.GeneralCfg.CheckModbusTcpAddr, txtIPAddrForTesting.Value);

            bool isStationSelected = listBoxStations.SelectedIndex >= 0;
            if (isStationSelected)
            {
                // Pending edits in the station fields are applied to the selected station first,
                // so closing or saving does not lose them.
                this.AddOrApplyStation(true);
            }

            string idList;
            this.ApplyAllStations(out idList);

            // This is the safety procedure: If stations has been deleted from settings file but not in this tool, the obsolete stations are removed now.
            if (cfg.StationCfgCount != listBoxStations.Items.Count)
            {
                // Make sure that deleted stations are removed from settings file too
                cfg.ClearStationCfg();
                // For example, if cfg still holds 3 stations while the list shows 2, cfg is
                // cleared and only the 2 listed stations are written back.
                this.ApplyAllStations(out idList);
            }

            cfg.Set(Cfg.GeneralCfg.PumpingStationId, idList);

            bool useWebApiSimulator = rbWebApiSimulated.Checked;
            cfg.Set(Cfg.GeneralCfg.IsWebApiDemoModeEnabled, useWebApiSimulator.ToString());
            cfg.Set(Cfg.GeneralCfg.WebApiBaseUrl, tbWebApiBaseUrl.Text);
            // The token is encrypted before it reaches cfg, so the settings file never receives
            // the plain text from this box.
            cfg.Set(Cfg.GeneralCfg.WebApiAuthKeyEncrypted, SecureString.Encrypt(tbWebApiSecret.Text));
            cfg.Set(Cfg.GeneralCfg.DateTimeFormat, tbDateTimeFormat.Text);

            cfg.Set(Cfg.GeneralCfg.IsApiAllowedToStopStation, this.cbAllowApiToStopStation.Checked.ToString());
            cfg.Set(Cfg.GeneralCfg.IncludeWarningsAsFault, this.cbIncludeWarningsInFaultMessage.Checked.ToString());
            cfg.Set(Cfg.GeneralCfg.IsPumpingStationDemoModeEnabled, cbStationDemoModeEnabled.Checked.ToString());
            // Both flags take their value from the same radio button and are always written as a
            // pair.
            cfg.Set(Cfg.GeneralCfg.IsWebApiSimulatorEnabled, rbWebApiSimulated.Checked.ToString());
        }

        /// <summary>
        /// Writes each listed station to cfg and returns their IDs joined by commas. For example,
        /// stations "10" and "12" give "10,12," and the trim below turns that into "10,12". An
        /// empty list gives "".
        /// </summary>
        private void ApplyAllStations(out string stationIdList)
        {
            stationIdList = "";

            foreach (PumpingStation ps in listBoxStations.Items)
            {
                stationIdList = stationIdList + ps.Id.AsText + ",";
                ps.SaveToConfig();
            }

            if (stationIdList.Length > 0)
            {
                stationIdList = stationIdList.Remove(stationIdList.Length - 1);
            }

            // Rebuilds the manual-control combo so that it shows the stations just written.
            this.UpdateStationsCombo();
        }

        private void SaveSettingsToFile()
        {
            Cfg cfg = Cfg.Valnetra();
            // Writes cfg to the settings file first. After that, the service start mode is brought
            // in line with the auto-start flag now in cfg.
            cfg.SaveSettings();

            statusMessage.Text = $"Settings saved to: {TextFileCfg.GetFullSettingsPath(true)}";

            // Update start mode as set up in configuration in ini-file
            ServiceUtility su = ServiceUtility.GetInstance("Valnetra-Dorbelia Integration Service");
            su.UpdateStartMode(cfg.IsAutoStartAfterRebootEnabled);
        }

        /// <summary>
        /// Fills the editor from the selected station. Values larger than a box allows, such as
        /// more than 6 pumps, make the Value setter throw, and listBoxStations_SelectedIndexChanged
        /// reports that.
        /// </summary>
        private void LoadSelectedStation()
        {
            if (listBoxStations.SelectedIndex >= 0)
            {
                PumpingStation ps = (PumpingStation)listBoxStations.SelectedItem;
                tbName.Text = ps.Name;
                tbPumpStationID.Text = ps.Id.AsText;

                numModbusUnitId.Value = ps.ModbusUnitId;

                txtModbusTcpIpAddr.Value = ps.ModbusTcpIpAddr;
                numPortNumber.Value = ps.ModbusTcpPortNo;

                // The unit combos are set before the conversions below because
                // SelectedPressureUnit and SelectedFlowUnit read them. Otherwise values would be
                // shown in the previous station's units.
                cbbPressueUnit.SelectedIndex = (int)ps.PressureUnitType;
                cbbFlowUnit.SelectedIndex = (int)ps.FlowUnitType;

                // The stored maximum is in psi and is shown in the station's unit, rounded to the
                // nearest whole number by adding 0.5 and truncating. For example, 10.34 becomes 10
                // and 10.6 becomes 11.
                numPressureSensor.Value = (int)(0.5 + UnitConversionUtility.ConvertPressure(ps.PressureSensor.MaxInPsi, PressureUnitType.psi, this.SelectedPressureUnit()));

                // numberOfPumps == number of pumps with non-zero capacity
                int numberOfPumps = 0;
                foreach (double pumpCapacity in ps.CapacitiesInGpm)
                {
                    // The truncating cast means a capacity below 1 gpm, such as 0.5, counts as no
                    // pump.
                    if ((int)pumpCapacity > 0)
                    {
                        ++numberOfPumps;
                    }
                }
                numNumberOfPumps.Value = numberOfPumps;

                if (numberOfPumps > 0)
                {
                    // The per-pump figure is the total divided by the pump count. For example, a
                    // total of 900 gpm over 3 pumps shows 300, converted to the selected flow unit
                    // and rounded like the pressure.
                    double pumpCapacity = ps.TotalCapacityInGpm / numberOfPumps;
                    numPumpCapacity.Value = (int)(0.5 + UnitConversionUtility.ConvertFlow(pumpCapacity, FlowUnitType.gpm, this.SelectedFlowUnit()));
                }
                else
                {
                    numPumpCapacity.Value = 0;
                }
            }
        }

        /// <summary>
        /// With applyStation true it edits the selected station in place, and with false it appends
        /// a new one. Every field is parsed and validated before any station changes, so an
        /// exception leaves the list as it was.
        /// </summary>
        private void AddOrApplyStation(bool applyStation)
        {
            // This check comes first so that Apply with nothing selected fails with a clear
            // message before any parsing.
            if (applyStation && listBoxStations.SelectedIndex < 0)
            {
                throw new Exception("You must select a station to change.");
            }

            PumpStationID id = new PumpStationID(tbPumpStationID.Text.Trim());
            string name = tbName.Text;

            int modbus = int.Parse(numModbusUnitId.Value.ToString());
            // The sensor maximum is entered in the selected pressure unit and stored in psi.
            PressureSensor pressureSensor = new PressureSensor(UnitConversionUtility.ConvertPressure(int.Parse(numPressureSensor.Value.ToString()), this.SelectedPressureUnit(), PressureUnitType.psi));
            int pumpCnt = int.Parse(numNumberOfPumps.Value.ToString());

            string modbusTcpIpAddr = this.txtModbusTcpIpAddr.Value;
            // An address that does not parse, including an empty box, is stored as empty.
            // ValidateStationData treats a station without an address as serial-connected.
            if (!IPAddress.TryParse(modbusTcpIpAddr, out _))
            {
                modbusTcpIpAddr = string.Empty;
            }

            ushort modbusTcpPortNo = ushort.Parse(numPortNumber.Value.ToString());

            // The capacity entered is per pump, in the selected flow unit, and is converted to gpm
            // for storage.
            double capacity = UnitConversionUtility.ConvertFlow(int.Parse(numPumpCapacity.Value.ToString()), this.SelectedFlowUnit(), FlowUnitType.gpm);

            int firstPumpIndex = PumpingStation.GetFirstPumpIndex(ConfigurationMode.Valnetra);
            int lastPumpIndex = PumpingStation.GetLastPumpIndex(ConfigurationMode.Valnetra);

            // The array is sized to the last pump index plus one. Slots below the first
            // pump index stay zero, and then the first pumpCnt slots get the per-pump capacity.
            // Example: with first index 1, last index 6 and 3 pumps, the result is [0, c, c, c, 0,
            // 0, 0].
            double[] capacities = new double[lastPumpIndex + 1];
            for (int i = 0; i < lastPumpIndex + 1; ++i)
            {
                if (i < firstPumpIndex)
                {
                    capacities[i] = 0;
                }
                else
                {
                    capacities[i] = (i - firstPumpIndex < pumpCnt) ? capacity : 0;
                }
            }

            // Validation runs only after all parsing has succeeded and before any station is
            // modified.
            this.ValidateStationData(applyStation, id, name, modbus, pumpCnt, capacity);

            if (applyStation)
            {
                // Apply to selected row
                PumpingStation ps = (PumpingStation)listBoxStations.SelectedItem;
                ps.Id = id;

                ps.Name = name;
                ps.ModbusUnitId = modbus;
                ps.PressureSensor = pressureSensor;
                ps.CapacitiesInGpm = capacities;

                ps.ModbusTcpIpAddr = modbusTcpIpAddr;
                ps.ModbusTcpPortNo = modbusTcpPortNo;

                ps.FlowUnitType = this.SelectedFlowUnit();
                ps.PressureUnitType = this.SelectedPressureUnit();

                // Removing and re-adding the item lets the sorted list put it at the right place
                // if its ID or name changed. The selection events raised by these steps are
                // settled by the reselect loop below.
                listBoxStations.Items.RemoveAt(listBoxStations.SelectedIndex);
                listBoxStations.Items.Add(ps);
            }
            else
            {
                // Add new row
                PumpingStation ps = new PumpingStation(id, ConfigurationMode.Valnetra);
                ps.Name = name;
                ps.ModbusUnitId = modbus;
                ps.PressureSensor = pressureSensor;
                ps.CapacitiesInGpm = capacities;

                ps.ModbusTcpIpAddr = modbusTcpIpAddr;
                ps.ModbusTcpPortNo = modbusTcpPortNo;

                ps.FlowUnitType = this.SelectedFlowUnit();
                ps.PressureUnitType = this.SelectedPressureUnit();

                // New stations start with no pilot pump and a total pressure capacity of 0. Apply
                // leaves both values of an existing station untouched.
                ps.IsPilotPumpInstalled = false;
                ps.TotalPressureCapacityInBar = 0;

                listBoxStations.Items.Add(ps);
            }

            // Always select the selected or added station
            for (int i = 0; i < listBoxStations.Items.Count; ++i)
            {
                // Selecting by ID raises SelectedIndexChanged, which reloads the editor from the
                // stored station and shows the values after unit conversion and rounding.
                PumpingStation ps = (PumpingStation)listBoxStations.Items[i];
                if (ps.Id == id)
                {
                    listBoxStations.SelectedIndex = i;
                    break;  // Faster
                }
            }
        }

        /// <summary>
        /// Maps the combo index to a unit. Any other index, including -1 for no selection, gives
        /// gpm.
        /// </summary>
        private FlowUnitType SelectedFlowUnit()
        {
            if (cbbFlowUnit.SelectedIndex == (int)FlowUnitType.m3ph)
            {
                return FlowUnitType.m3ph;
            }

            if (cbbFlowUnit.SelectedIndex == (int)FlowUnitType.lps)
            {
                return FlowUnitType.lps;
            }

            return FlowUnitType.gpm;
        }

        private string SelectedFlowUnitAsText()
        {
            return this.SelectedFlowUnit().GetText();
        }

        /// <summary>
        /// Index 1 (bar) gives bar. Any other index gives psi.
        /// </summary>
        private PressureUnitType SelectedPressureUnit()
        {
            if (cbbPressueUnit.SelectedIndex == (int)PressureUnitType.bar)
            {
                return PressureUnitType.bar;
            }

            return PressureUnitType.psi;
        }

        private string SelectedPressureUnitAsText()
        {
            return this.SelectedPressureUnit().GetText();
        }

        /// <summary>
        /// The checks run in order: duplicate ID, duplicate serial unit ID, pump count, name,
        /// capacity. The first failure throws and its message is shown in the status strip.
        /// </summary>
        private void ValidateStationData(bool applyStation, PumpStationID id, string name, int modbus, int pumpCnt, double capacity)
        {
            // Validate data
            foreach (PumpingStation ps in listBoxStations.Items)
            {
                // When applying, the station being edited is skipped, so keeping its own ID or
                // unit ID is not reported as a clash.
                if (applyStation && listBoxStations.SelectedItem == ps)
                {
                    continue;
                }

                if (ps.Id == id)
                {
                    throw new Exception(string.Format("Station ID {0} is already used", id));
                }

                // Duplicate addresses are OK for stations interconnected via Modbus over Ethernet
                bool isModbusOverComOverlap = ps.ModbusUnitId == modbus && string.IsNullOrEmpty(ps.ModbusTcpIpAddr);
                // A clash is reported only when an existing station has the same unit ID and no IP
                // address. For example, two stations with unit ID 1 are accepted if the existing
                // one has an IP address, and rejected if it has none.
                if (isModbusOverComOverlap)
                {
                    throw new Exception($"Modbus address {modbus} is already used. Duplicated addresses are only allowed for Modbus over Ethernet.");
                }
            }

            if (pumpCnt == 0)
            {
                throw new Exception("Please select number of pumps.");
            }

            // Only an empty name is rejected. A name of spaces passes.
            if (name.Length == 0)
            {
                throw new Exception("Please enter a station name.");
            }

            // The capacity box starts at 0, so leaving it unchanged fails here.
            if (capacity <= 0)
            {
                throw new Exception("Please enter the pump capacity.");
            }
        }

        private void RemoveStationIfConfirmed()
        {
            if (listBoxStations.SelectedIndex >= 0)
            {
                PumpStationID id = ((PumpingStation)(listBoxStations.Items[listBoxStations.SelectedIndex])).Id;
                if (MessageBox.Show(this, "Remove station with ID = " + id + " from the list?", "Confirm removal", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Only the list changes here. cfg drops the station on the next
                    // ApplyAllSettings, when the count mismatch triggers a rewrite.
                    listBoxStations.Items.RemoveAt(listBoxStations.SelectedIndex);
                }
            }
        }

        /// <summary>
        /// After a selection change it returns the unit ID of the last station in list order, which
        /// may differ from the selected station, and clears the flag. With no stations it returns
        /// the configured default. Otherwise the current value is kept. For example, stations with
        /// unit IDs 3 and 5 in list order give 5.
        /// </summary>
        private decimal GetLatestModbusAddress(decimal currentValue)
        {
            int stationCount = listBoxStations.Items.Count;

            if (mStationSelectionChanged && stationCount > 0)
            {
                mStationSelectionChanged = false;
                return new decimal(((PumpingStation)listBoxStations.Items[stationCount - 1]).ModbusUnitId);
            }
            else if (stationCount == 0)
            {
                return new decimal(CfgDefaults.ModbusAddress);
            }

            return currentValue;
        }

        private void UseDefaultComSettings()
        {
            try
            {
                // Resetting also switches to Modbus RTU, and that enables the serial controls. Any
                // failure leaves the remaining fields unchanged.
                this.rbModbusRtu.Checked = true;
                cbbBaudRate.SelectedItem = CfgDefaults.BaudRate;
                cbbParity.SelectedValue = CfgDefaults.Parity;
                cbbStopBits.SelectedValue = CfgDefaults.StopBits;
            }
            catch (Exception)
            {
            }
        }

        private void DetectComPortsAndSelectDefault()
        {
            try
            {
                DataTable portTable = (DataTable)cbbComPort.DataSource;
                // The bound table is emptied and refilled in place, so the combo keeps its
                // binding.
                portTable.Rows.Clear();
                ComPortHelperUtility.GetPortNames(ref portTable);

                this.SelectDefaultComport();
            }
            catch (Exception)
            {
            }
        }

        private void SelectDefaultComport()
        {
            if (cbbComPort.Items.Count > 0)
            {
                // The last port in the list becomes the default. An empty list leaves nothing
                // selected.
                cbbComPort.SelectedIndex = cbbComPort.Items.Count - 1;
            }
        }

        /// <summary>
        /// Builds a ModbusConnectionTester for the chosen protocol and runs it on mTestThread. The
        /// UI is updated again only through test_OnTestCompleted. Setup errors are shown at once
        /// and re-enable the button.
        /// </summary>
        private void TestSerialCommunication()
        {
            try
            {
                bool forceServiceRestarted = false;

                // Let operator decide to stop service if it's running:  Testing isn't possible if service is running
                if (this.rbModbusRtu.Checked)
                {
                    // If reading the service status fails, the service is treated as not running
                    // and the test goes ahead without a prompt.
                    bool isServiceRunning = false;

                    try
                    {
                        if (mServiceController.Status == ServiceControllerStatus.StartPending ||
                            mServiceController.Status == ServiceControllerStatus.Running)
                        {
                            isServiceRunning = true;
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // Only RTU testing asks to stop the service. TCP tests run with the service
                    // left as it is.
                    if (isServiceRunning)
                    {
                        DialogResult answer = MessageBox.Show(this,
                            "The Integration Service is currently running. " + Environment.NewLine + "It needs to be stopped to run the test.", "Stop service and run test?",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                        if (answer == DialogResult.No)
                        {
                            return;
                        }

                        // Records that the service was stopped here, which later makes the tester
                        // use its start-up delay.
                        forceServiceRestarted = true;
                        this.StopService();
                    }
                }

                this.UpdateTestGraphic(TestResult.NotTested, TestResult.NotTested);
                
                statusMessage.Text = "Testing connection...";

                // The progress thread is created but not started here. It is handed to the tester
                // together with the test.
                Thread progress = new Thread(new ThreadStart(RunProgressBarInThread));
                ModbusConnectionTester sct = new ModbusConnectionTester(true, progress);

                if (this.rbModbusRtu.Checked)
                {
                    string comPort = cbbComPort.SelectedValue.ToString();
                    // These casts depend on the combo items built in InitializeComboBoxes. The
                    // baud rates are boxed ints, and parity and stop-bit values are ints that
                    // match the System.IO.Ports enums.
                    int baudRate = (int)cbbBaudRate.SelectedItem;
                    Parity parity = (Parity)cbbParity.SelectedValue;
                    StopBits stopBits = (StopBits)cbbStopBits.SelectedValue;

                    Console.WriteLine($"Creating serial port: {comPort},{baudRate},{parity},{stopBits}");

                    SerialPort serialPort = new SerialPort(
                        comPort, 
                        baudRate, 
                        parity, 
                        CfgDefaults.DataBits, 
                        stopBits);
                    sct.Connection = new SerialConnection(serialPort);
                }
                else
                {
                    // The TCP test uses the test fields on this tab and not the IP address or port
                    // of any configured station.
                    string ipAddr = txtIPAddrForTesting.Value;
                    int port = int.Parse(numPortNoForTesting.Value.ToString());
                    sct.Connection = new TcpConnection(ipAddr, port);
                }

                sct.ModbusUnitId = Decimal.ToInt32(numModbusUnitIdForTesting.Value);
                sct.OnTestCompleted += this.test_OnTestCompleted;
                sct.UseStartUpDelay = forceServiceRestarted;

                // Disabled until frmTool_TestCompleted, so a second test cannot start while one is
                // running.
                btnTestCom.Enabled = false;

                mTestThread = new Thread(new ThreadStart(sct.RunTest));
                mTestThread.Start();
            }
            catch (Exception ex)
            {
                statusMessage.Text = "Failed to perform test. " + ex.Message;
                btnTestCom.Enabled = true;
            }
        }

        private void UpdateTestGraphic(TestResult modbus, TestResult geni)
        {
            try
            {
                // Casting the result to int picks the icon: 0 is ComTestNotTested, 1 is ComTestOk
                // and 2 is ComTestNotOk, in the order the designer names them.
                pictureBoxTestStep1.Image = imageListTestIcons.Images[(int)modbus];
                pictureBoxTestStep2.Image = imageListTestIcons.Images[(int)geni];
            }
            catch (Exception)
            {
            }
        }

        private void RunProgressBarInThread()
        {
            try
            {
                // The current thread is alive for as long as this loop runs, so the loop ends only
                // through an exception, such as an abort.
                while (Thread.CurrentThread.IsAlive)
                {
                    this.Invoke(ProgressTick);
                    // 200 ms per tick. Together with steps of 10, this sets the speed of the
                    // animation worked out in frmTool_ProgressTick.
                    Thread.Sleep(200);
                }
            }
            catch (ThreadAbortException)
            {
                // Resetting the abort lets the thread leave normally through finally, which hides
                // the bar.
                Thread.ResetAbort();
            }
            catch (Exception)
            {
                // Ignore invoke exceptions
            }
            finally
            {
                try
                {
                    // Hides and zeros the bar whatever ended the loop. If the form is already
                    // gone, the Invoke failure is ignored.
                    this.Invoke(this.ProgressReset);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Records the forced shutdown in cfg and saves it, then writes a stop to the station's
        /// controller. For RTU, the service is stopped first so the tool can open the COM port.
        /// </summary>
        private void ShutdownSelectedPumpingStation()
        {
            // Declared outside try so that finally can close whichever connection was opened.
            RegisterProtocolTelegramTransceiver transceiver = null;

            try
            {
                Cfg cfg = Cfg.Valnetra();

                // With no station selected, nothing happens and no message is shown.
                PumpingStation selectedPS = cbbPumpingStations.SelectedItem as PumpingStation;
                if (selectedPS != null)
                {
                    bool isServiceRunning = 
                        mServiceController.Status == ServiceControllerStatus.StartPending ||
                        mServiceController.Status == ServiceControllerStatus.Running;
                    bool isModbusOverTcp = 
                        cfg.IsModbusTcpEnabled();

                    // Over TCP the service can keep running. Over RTU it holds the serial port, so
                    // the user must agree to stop it.
                    if (isServiceRunning && !isModbusOverTcp)
                    {
                        switch (MessageBox.Show(
                            this,
                            "The Integration Service is currently running. " + Environment.NewLine
                          + "Press OK to stop the service and get required control of COM port.",
                            "Stop service?",
                            MessageBoxButtons.OKCancel, 
                            MessageBoxIcon.Question, 
                            MessageBoxDefaultButton.Button1))
                        {
                            case DialogResult.OK:
                            {
                                mServiceController.Stop();
                                break;
                            }

                            // Cancel, or closing the box, returns before any connection is opened
                            // or any setting is changed.
                            case DialogResult.Cancel:
                            default:
                            {
                                return;
                            }
                        }
                    }

                    if (isModbusOverTcp)
                    {
                        // The TCP connection uses the address and port saved in cfg for this
                        // station, so unsaved edits in the station fields are not used.
                        transceiver = this.CreateTcpConnection(selectedPS.Id);
                    }
                    else
                    {
                        transceiver = this.CreateRtuConnection();
                    }

                    // The shutdown is stored in the file before the command is sent, so the
                    // shutdown state is kept even if sending fails.
                    cfg.ForceShutdownByTool(selectedPS.Id);
                    cfg.SaveSettings();
                    PumpingData pd = new PumpingData(selectedPS.Id, ConfigurationMode.Valnetra);
                    pd.ForcePumpingStationStop();
                    // Writes the stop request from the PumpingData to the controller over the open
                    // connection. A communication error goes to the catch and is shown in the
                    // status strip.
                    MultiPumpController.UpdatePumpStation(transceiver, pd);

                    transceiver.Close();
                    statusMessage.Text = $"Shutdown command issued for ID {selectedPS.Id}.";
                }
            }
            catch (Exception ex)
            {
                statusMessage.Text = $"Failed to execute Shutdown command. {ex.Message}";
                return;
            }
            finally
            {
                if (transceiver != null)
                {
                    transceiver.Close();
                }
            }
        }

        /// <summary>
        /// Does the reverse of ShutdownSelectedPumpingStation: it clears the tool's shutdown mark
        /// in cfg, saves it and writes a run request. The service start is offered only for RTU,
        /// when the service is stopped and no other station is still held by the tool.
        /// </summary>
        private void ResumeSelectedPumpingStation()
        {
            RegisterProtocolTelegramTransceiver transceiver = null;

            try
            {
                Cfg cfg = Cfg.Valnetra();

                PumpingStation selectedPS = cbbPumpingStations.SelectedItem as PumpingStation;
                if (selectedPS != null)
                {
                    bool isServiceRunning     = mServiceController.Status == ServiceControllerStatus.StartPending
                                             || mServiceController.Status == ServiceControllerStatus.Running;
                    bool isModbusOverTcp      = cfg.IsModbusTcpEnabled();
                    // The selected station is released below, so only the others count.
                    bool isNoOtherStationHeld = cfg.IsNoStationInManualShutdownByServiceTool(selectedPS.Id);
                    bool restartService       = false;

                    // If another station is still held, the start prompt is skipped and the
                    // service is not started here.
                    if ((!isServiceRunning) && (!isModbusOverTcp) && isNoOtherStationHeld)
                    {
                        switch (MessageBox.Show(
                            this,
                            "The Integration Service is currently stopped. " + Environment.NewLine
                          + "Should it be started?",
                            "Start service?",
                            MessageBoxButtons.YesNoCancel, 
                            MessageBoxIcon.Question, 
                            MessageBoxDefaultButton.Button1))
                        {
                            // No goes on with the resume but leaves the service stopped. Cancel
                            // aborts before anything is sent.
                            case DialogResult.Cancel : return;
                            case DialogResult.Yes    : restartService = true; break;
                        }
                    }


                    if (cfg.IsModbusTcpEnabled())
                    {
                        transceiver = this.CreateTcpConnection(selectedPS.Id);
                    }
                    else
                    {
                        transceiver = this.CreateRtuConnection();
                    }

                    cfg.ReleaseShutdownByTool(selectedPS.Id);
                    cfg.SaveSettings();
                    PumpingData pd = new PumpingData(selectedPS.Id, ConfigurationMode.Valnetra);
                    // Clearing the stop request is what releases the station. The data is sent
                    // exactly as in shutdown.
                    pd.StopPumpingStation = false;
                    MultiPumpController.UpdatePumpStation(transceiver, pd);

                    transceiver.Close();
                    statusMessage.Text = $"Resume command issued for ID {selectedPS.Id}.";

                    // The service is started only after the command has been sent and the
                    // connection closed, so the tool is done with the COM port before the service
                    // starts.
                    if (restartService)
                    {
                        mServiceController.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                statusMessage.Text = $"Failed to execute Resume command. {ex.Message}";
                return;
            }
            finally
            {
                if (transceiver != null)
                {
                    transceiver.Close();
                }
            }
        }

        /// <summary>
        /// Reads the station's saved address and port from cfg. A missing address gives "", and a
        /// missing port gives the configured default. Replies time out after 1000 ms.
        /// </summary>
        private RegisterProtocolTelegramTransceiver CreateTcpConnection(PumpStationID id)
        {
            Cfg cfg = Cfg.Valnetra();

            string ipAddr = cfg.Get(id, Cfg.StationCfg.ModbusTcpIpAddress, "");
            int ipPort = int.Parse(cfg.Get(id, Cfg.StationCfg.ModbusTcpPortNo, CfgDefaults.ModbusTcpPortNo.ToString()));

            ModbusTcpTelegramTransceiver transceiver = new ModbusTcpTelegramTransceiver();
            transceiver.TimeoutValueInMs = 1000;
            transceiver.Init(new TcpConnection(ipAddr, ipPort));

            return transceiver;
        }
        
        /// <summary>
        /// Builds the serial transceiver from the saved COM settings, not from the unsaved combo
        /// values. The timeout is stored in seconds and scaled to milliseconds, so a value of 3
        /// gives 3000 ms.
        /// </summary>
        private RegisterProtocolTelegramTransceiver CreateRtuConnection()
        {
            Cfg cfg = Cfg.Valnetra();

            string comPort = cfg.Get(Cfg.ComPortCfg.PortName, CfgDefaults.PortName);
            int baudRate = int.Parse(cfg.Get(Cfg.ComPortCfg.BaudRate, CfgDefaults.BaudRate.ToString()));
            Parity parity = (Parity)int.Parse(cfg.Get(Cfg.ComPortCfg.Parity, CfgDefaults.Parity.ToString()));
            StopBits stopBits = (StopBits)int.Parse(cfg.Get(Cfg.ComPortCfg.StopBits, CfgDefaults.StopBits.ToString()));
            int responseTimeout = int.Parse(cfg.Get(Cfg.ComPortCfg.ModbusTimeOutInSeconds, CfgDefaults.ModbusTimeOutInSeconds.ToString()));

            ModbusRtuTelegramTransceiver transceiver = new ModbusRtuTelegramTransceiver();
            transceiver.TimeoutValueInMs = 1000 * responseTimeout;

            SerialPort serialPort = new SerialPort(comPort, baudRate, parity, CfgDefaults.DataBits, stopBits);
            transceiver.Init(new SerialConnection(serialPort));

            return transceiver;
        }

        /// <summary>
        /// Tests the URL and token currently typed in, even if they have not been saved.
        /// </summary>
        private void TestWebApiConnection()
        {
            string baseUrl = tbWebApiBaseUrl.Text;
            string authKey = tbWebApiSecret.Text;

            WebApiClient client = new WebApiClient(baseUrl, authKey);

            DateTime dt;

            try
            {
                if (client.GetLynxDateTimeNow(out dt))
                {
                    // The format after the colon starts with a space, so the timestamp is preceded
                    // by one extra space in the message.
                    statusMessage.Text = $"Connectivity check successful. Lynx timestamp: {dt: MM/dd/yyyy HH:mm:ss}.";
                }
                else
                {
                    statusMessage.Text = "Connectivity check failed. Unable to read timestamp from Lynx server.";
                }
            }
            catch (Exception ex)
            {
                // For an AggregateException, the message of its first inner exception is shown
                // instead of the generic wrapper text.
                string messageText = ex is AggregateException ? ex.InnerException.Message : ex.Message;
                statusMessage.Text = $"Failed to read timestamp from Lynx server. {messageText}";
            }
        }

        /// <summary>
        /// Runs one cycle of the service logic against the Pump API: reinitialize, then the hourly
        /// step, then the 10-second step. The first step that throws ends the run, and the message
        /// names that failure.
        /// </summary>
        private void TestWebApiMethods()
        {
            Logic logic = new Logic(ApplicationMode.ValnetraWebApi);

            try
            {
                statusMessage.Text = "Attemping to read supported faults...";
                logic.ReInit();

                statusMessage.Text = "Executing hourly event...";
                logic.OneHourEvent();

                statusMessage.Text = "Executing 10 second event...";
                logic.TenSecondEvent();

                statusMessage.Text = "API validation is successful.";
            }
            catch (Exception ex)
            {
                string messageText = ex is AggregateException ? ex.InnerException.Message : ex.Message;
                statusMessage.Text = $"API validation failed. { messageText }";
            }
            finally
            {
                // The logic instance is stopped whether the run succeeded or failed.
                logic.Stop();
            }
        }

        /// <summary>
        /// Live station data can be read only with elevated rights. Without them, the box shows an
        /// explanation.
        /// </summary>
        private void UpdateStationDataLog()
        {
            IpcReceiver ipcReceiver = IpcReceiver.GetInstance();

            if (ipcReceiver.HasElevatedRights)
            {
                if (ipcReceiver.TryReadStationData(out IpcStationsData data))
                {
                    string dataText = this.ComposeLatestStationData(data);

                    // Tag keeps the text last shown. Equal text is not written again, so the box
                    // does not rewrite its contents and reset its scroll position every second. A
                    // null Tag never equals, so the first read after a reset redraws.
                    if (!dataText.Equals(rtbStationsData.Tag))
                    {
                        // Tab stops belong to the selection, so they are set again before the text
                        // is replaced.
                        rtbStationsData.SelectionTabs = new int[] { 200, 350 };
                        rtbStationsData.Text = dataText;
                        rtbStationsData.Tag = dataText;
                    }
                }
                else
                {
                    // No data clears Tag, so the next successful read is drawn even if it matches
                    // older text.
                    this.rtbStationsData.Text = this.NoStationData;
                    this.rtbStationsData.Tag = null;
                }
            }
            else
            {
                rtbStationsData.Text = ElevatedRightsIsRequired;
                rtbStationsData.Tag = null;
            }
        }

        /// <summary>
        /// Each station gets a block of tab-separated "Tag, API value, Details" rows followed by
        /// one row per pump and a blank line. The Details column converts gpm and psi to the units
        /// selected in the station editor, with one decimal for flow and two for pressure. Every
        /// station therefore uses those same units.
        /// </summary>
        private string ComposeLatestStationData(IpcStationsData data)
        {
            string flowUnit = this.SelectedFlowUnitAsText();
            string pressUnit = this.SelectedPressureUnitAsText();

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Tag\tAPI value\tDetails");

            foreach (IpcStationsData.PumpStation ps in data.Stations)
            {
                sb.AppendLine($"ID\t{ps.PumpStationId}");
                sb.AppendLine($"Name\t{ps.Name}");
                sb.AppendLine($"Timestamp\t{ps.FormattedTimeStamp}");
                sb.AppendLine($"Status\t{ps.Status}\t{ps.ExtendedStatus}");
                // For example, a station built for 900 gpm shows "900 gpm" in the API column, and
                // the Details column shows the same value converted to m3/h if that unit is
                // selected in the editor.
                sb.AppendLine($"Built capacity\t{ps.ApiAsBuiltCapacityInGpm} gpm\t{UnitConversionUtility.ConvertFlow(ps.AsBuiltCapacityInGpm, FlowUnitType.gpm, this.SelectedFlowUnit()):F1} {flowUnit}");
                sb.AppendLine($"Pressure setpoint\t{ps.ApiPressureSetpointInPsi} psi\t{UnitConversionUtility.ConvertPressure(ps.PressureSetpointInPsi, PressureUnitType.psi, this.SelectedPressureUnit()):F2} {pressUnit}");
                sb.AppendLine($"Pressure\t{ps.ApiPressureInPsi} psi\t{UnitConversionUtility.ConvertPressure(ps.PressureInPsi, PressureUnitType.psi, this.SelectedPressureUnit()):F2} {pressUnit}");
                sb.AppendLine($"Flow rate\t{ps.ApiFlowInGpm} gpm\t{UnitConversionUtility.ConvertFlow(ps.FlowInGpm, FlowUnitType.gpm, this.SelectedFlowUnit()):F1} {flowUnit}");
                sb.AppendLine($"Available capacity\t{ps.ApiCapacityInGpm} gpm\t{UnitConversionUtility.ConvertFlow(ps.CapacityInGpm, FlowUnitType.gpm, this.SelectedFlowUnit()):F1} {flowUnit}");
                sb.AppendLine($"Shutdown requested\t{(ps.ShutdownRequest ? "Yes" : "No")}");

                foreach (IpcStationsData.Pump pump in ps.Pumps)
                {
                    sb.AppendLine($"Pump #{pump.OrdinalNumber} - Capacity {pump.ApiCapacityInGpm} gpm\t{pump.Status}\t{pump.ExtendedStatus}");
                }

                sb.AppendLine("");
            }

            return sb.ToString();
        }

        private void UpdateActiveFaultsLog()
        {
            IpcReceiver ipcReceiver = IpcReceiver.GetInstance();

            if (ipcReceiver.TryReadActiveFaults(out ActiveFaults data))
            {
                StringBuilder sb = new StringBuilder();

                // Each entry gives a station ID line and a timestamp line, then its fault names
                // numbered from #1. The numbering restarts for each entry.
                foreach (ActiveFaults.FaultEntry entry in data.Faults)
                {
                    sb.AppendLine("Station ID\t" + entry.PumpId);
                    sb.AppendLine("Timestamp\t" + entry.FormattedTimeStamp);
                    
                    int eventIndex = 1;
                    foreach (var item in entry.FaultNames)
                    {
                        sb.AppendLine($"Event #{eventIndex++}\t{item}");
                    }
                }

                string dataText = sb.ToString();

                // An empty fault list produces no text and is shown as "No changes to report.".
                if (string.IsNullOrEmpty(dataText))
                {
                    dataText = this.NoActiveFaults;
                }

                // The Tag comparison works as in UpdateStationDataLog, so the box is rewritten
                // only when the text changes.
                if (!dataText.Equals(rtbActiveFaults.Tag))
                {
                    rtbActiveFaults.SelectionTabs = new int[] { 200, 350 };
                    rtbActiveFaults.Text = dataText;
                    rtbActiveFaults.Tag = dataText;
                }
            }
            else
            {
                // A failed read shows "N/A" and clears Tag, so the next successful read always
                // redraws.
                this.rtbActiveFaults.Text = "N/A";
                this.rtbActiveFaults.Tag = null;
            }
        }

        /// <summary>
        /// Signatures of the events that the log worker raises through Invoke to reach rtbLog.
        /// </summary>
        public delegate void AddLogEntryEventHandler(EventLogEntry entry);
        public delegate void SetLogContentsEventHandler(string contents);

        /// <summary>
        /// Raised only through Invoke from worker threads. The constructor subscribes every one of
        /// them, and an unsubscribed event would be null when invoked.
        /// </summary>
        private event Signal ProgressTick;
        private event Signal ProgressReset;
        private event TestCompletedEventHandler TestCompleted;
        private event AddLogEntryEventHandler AddLogEntry;
        private event SetLogContentsEventHandler SetLogContents;

        /// <summary>
        /// Parameterless signature for the two progress-bar events.
        /// </summary>
        private delegate void Signal();
    }
}
