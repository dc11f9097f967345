namespace PelmeFen.Gui
{
    public partial class PelmeFenForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PelmeFenForm));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageIntro = new System.Windows.Forms.TabPage();
            this.pictureBoxTab1 = new System.Windows.Forms.PictureBox();
            this.pictureBoxTab2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBoxTab3 = new System.Windows.Forms.PictureBox();
            this.pictureBox10 = new System.Windows.Forms.PictureBox();
            this.pictureBox13 = new System.Windows.Forms.PictureBox();
            this.pictureBox9 = new System.Windows.Forms.PictureBox();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.labelValnetraInterface = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.pictureBoxService = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBoxValnetraInterface = new System.Windows.Forms.PictureBox();
            this.pictureBoxValnetraApp = new System.Windows.Forms.PictureBox();
            this.tabPageStations = new System.Windows.Forms.TabPage();
            this.listBoxStations = new System.Windows.Forms.ListBox();
            this.gbStations = new System.Windows.Forms.GroupBox();
            this.numPressureSensor = new System.Windows.Forms.NumericUpDown();
            this.cbbPressueUnit = new System.Windows.Forms.ComboBox();
            this.tbPumpStationID = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtModbusTcpIpAddr = new IpAddress();
            this.label24 = new System.Windows.Forms.Label();
            this.numPortNumber = new System.Windows.Forms.NumericUpDown();
            this.numModbusUnitId = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.numPumpCapacity = new System.Windows.Forms.NumericUpDown();
            this.numNumberOfPumps = new System.Windows.Forms.NumericUpDown();
            this.cbbFlowUnit = new System.Windows.Forms.ComboBox();
            this.tbName = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.btnRemoveStation = new System.Windows.Forms.Button();
            this.btnAddStation = new System.Windows.Forms.Button();
            this.btnApplyStation = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.tabPageCom = new System.Windows.Forms.TabPage();
            this.groupBoxManualControlOfPumpingStation = new System.Windows.Forms.GroupBox();
            this.label28 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cbbPumpingStations = new System.Windows.Forms.ComboBox();
            this.btnResumeOperation = new System.Windows.Forms.Button();
            this.btnShutdown = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtIPAddrForTesting = new IpAddress();
            this.numModbusUnitIdForTesting = new System.Windows.Forms.NumericUpDown();
            this.numPortNoForTesting = new System.Windows.Forms.NumericUpDown();
            this.pictureBoxTestStep2 = new System.Windows.Forms.PictureBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.pictureBoxTestStep1 = new System.Windows.Forms.PictureBox();
            this.btnTestCom = new System.Windows.Forms.Button();
            this.pictureBox12 = new System.Windows.Forms.PictureBox();
            this.pictureBoxComTest = new System.Windows.Forms.PictureBox();
            this.pictureBox11 = new System.Windows.Forms.PictureBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbModbusTcp = new System.Windows.Forms.RadioButton();
            this.rbModbusRtu = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnDetectComports = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cbbComPort = new System.Windows.Forms.ComboBox();
            this.cbbBaudRate = new System.Windows.Forms.ComboBox();
            this.cbbStopBits = new System.Windows.Forms.ComboBox();
            this.cbbParity = new System.Windows.Forms.ComboBox();
            this.btnDefaultComSettings = new System.Windows.Forms.Button();
            this.tabPageValnetra = new System.Windows.Forms.TabPage();
            this.cbAllowApiToStopStation = new System.Windows.Forms.CheckBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.btnResetDateTimeFormat = new System.Windows.Forms.Button();
            this.tbDateTimeFormat = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.rbWebApiSimulated = new System.Windows.Forms.RadioButton();
            this.rbWebApi = new System.Windows.Forms.RadioButton();
            this.groupBoxValnetraPumpApiAccess = new System.Windows.Forms.GroupBox();
            this.label17 = new System.Windows.Forms.Label();
            this.tbWebApiSecret = new System.Windows.Forms.TextBox();
            this.btnResetToken = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.btnTestWebApiDataTransmit = new System.Windows.Forms.Button();
            this.btnTestWebApi = new System.Windows.Forms.Button();
            this.btnResetUrl = new System.Windows.Forms.Button();
            this.tbWebApiBaseUrl = new System.Windows.Forms.TextBox();
            this.tabPageLog = new System.Windows.Forms.TabPage();
            this.cbAutoStartService = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.rtbLog = new System.Windows.Forms.RichTextBox();
            this.btnStartService = new System.Windows.Forms.Button();
            this.btnStopService = new System.Windows.Forms.Button();
            this.btnClearLog = new System.Windows.Forms.Button();
            this.tabPageLatestData = new System.Windows.Forms.TabPage();
            this.rtbActiveFaults = new System.Windows.Forms.RichTextBox();
            this.rtbStationsData = new System.Windows.Forms.RichTextBox();
            this.labelClock = new System.Windows.Forms.Label();
            this.labelLatestStationDataHeadline = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.cbStationDemoModeEnabled = new System.Windows.Forms.CheckBox();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.serviceState = new System.Windows.Forms.ToolStripStatusLabel();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.statusMessage = new System.Windows.Forms.ToolStripStatusLabel();
            this.btnLoadSettings = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnApplySettings = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnShowSimulatedValues = new System.Windows.Forms.Button();
            this.mServiceController = new System.ServiceProcess.ServiceController("Valnetra-Dorbelia Integration Service");
            this.mServiceStateTimer = new System.Windows.Forms.Timer(this.components);
            this.mEventLog = new System.Diagnostics.EventLog();
            this.imageListTestIcons = new System.Windows.Forms.ImageList(this.components);
            this.imageListAppIcons = new System.Windows.Forms.ImageList(this.components);
            this.mGridTimer = new System.Windows.Forms.Timer(this.components);
            this.workerLoadLogs = new System.ComponentModel.BackgroundWorker();
            this.timerClock = new System.Windows.Forms.Timer(this.components);
            this.cbIncludeWarningsInFaultMessage = new System.Windows.Forms.CheckBox();
            this.tabControl.SuspendLayout();
            this.tabPageIntro.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTab1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTab2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTab3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxService)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxValnetraInterface)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxValnetraApp)).BeginInit();
            this.tabPageStations.SuspendLayout();
            this.gbStations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPressureSensor)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPortNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numModbusUnitId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPumpCapacity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNumberOfPumps)).BeginInit();
            this.tabPageCom.SuspendLayout();
            this.groupBoxManualControlOfPumpingStation.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numModbusUnitIdForTesting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPortNoForTesting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTestStep2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTestStep1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxComTest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPageValnetra.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBoxValnetraPumpApiAccess.SuspendLayout();
            this.tabPageLog.SuspendLayout();
            this.tabPageLatestData.SuspendLayout();
            this.statusStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mEventLog)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabPageIntro);
            this.tabControl.Controls.Add(this.tabPageStations);
            this.tabControl.Controls.Add(this.tabPageCom);
            this.tabControl.Controls.Add(this.tabPageValnetra);
            this.tabControl.Controls.Add(this.tabPageLog);
            this.tabControl.Controls.Add(this.tabPageLatestData);
            this.tabControl.Location = new System.Drawing.Point(12, 12);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(824, 566);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabPageIntro
            // 
            this.tabPageIntro.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageIntro.Controls.Add(this.pictureBoxTab1);
            this.tabPageIntro.Controls.Add(this.pictureBoxTab2);
            this.tabPageIntro.Controls.Add(this.pictureBox1);
            this.tabPageIntro.Controls.Add(this.pictureBoxTab3);
            this.tabPageIntro.Controls.Add(this.pictureBox10);
            this.tabPageIntro.Controls.Add(this.pictureBox13);
            this.tabPageIntro.Controls.Add(this.pictureBox9);
            this.tabPageIntro.Controls.Add(this.pictureBox8);
            this.tabPageIntro.Controls.Add(this.label23);
            this.tabPageIntro.Controls.Add(this.label22);
            this.tabPageIntro.Controls.Add(this.label21);
            this.tabPageIntro.Controls.Add(this.labelValnetraInterface);
            this.tabPageIntro.Controls.Add(this.label19);
            this.tabPageIntro.Controls.Add(this.label18);
            this.tabPageIntro.Controls.Add(this.label7);
            this.tabPageIntro.Controls.Add(this.pictureBox7);
            this.tabPageIntro.Controls.Add(this.pictureBox6);
            this.tabPageIntro.Controls.Add(this.pictureBoxService);
            this.tabPageIntro.Controls.Add(this.pictureBox2);
            this.tabPageIntro.Controls.Add(this.pictureBoxValnetraInterface);
            this.tabPageIntro.Controls.Add(this.pictureBoxValnetraApp);
            this.tabPageIntro.Location = new System.Drawing.Point(4, 22);
            this.tabPageIntro.Name = "tabPageIntro";
            this.tabPageIntro.Size = new System.Drawing.Size(816, 540);
            this.tabPageIntro.TabIndex = 3;
            this.tabPageIntro.Text = "Introduction";
            // 
            // pictureBoxTab1
            // 
            this.pictureBoxTab1.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBoxTab1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBoxTab1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxTab1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTab1.Image")));
            this.pictureBoxTab1.ImageLocation = "";
            this.pictureBoxTab1.InitialImage = null;
            this.pictureBoxTab1.Location = new System.Drawing.Point(271, 335);
            this.pictureBoxTab1.Name = "pictureBoxTab1";
            this.pictureBoxTab1.Size = new System.Drawing.Size(12, 12);
            this.pictureBoxTab1.TabIndex = 1;
            this.pictureBoxTab1.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxTab1, "Dorbelia interface");
            this.pictureBoxTab1.Click += new System.EventHandler(this.pictureBoxTab1_Click);
            // 
            // pictureBoxTab2
            // 
            this.pictureBoxTab2.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBoxTab2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBoxTab2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxTab2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTab2.Image")));
            this.pictureBoxTab2.ImageLocation = "";
            this.pictureBoxTab2.InitialImage = null;
            this.pictureBoxTab2.Location = new System.Drawing.Point(299, 335);
            this.pictureBoxTab2.Name = "pictureBoxTab2";
            this.pictureBoxTab2.Size = new System.Drawing.Size(12, 12);
            this.pictureBoxTab2.TabIndex = 1;
            this.pictureBoxTab2.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxTab2, "Valnetra interface");
            this.pictureBoxTab2.Click += new System.EventHandler(this.pictureBoxTab2_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.ImageLocation = "";
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Location = new System.Drawing.Point(271, 344);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(41, 18);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBoxTab3
            // 
            this.pictureBoxTab3.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBoxTab3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBoxTab3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxTab3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTab3.Image")));
            this.pictureBoxTab3.ImageLocation = "";
            this.pictureBoxTab3.InitialImage = null;
            this.pictureBoxTab3.Location = new System.Drawing.Point(398, 335);
            this.pictureBoxTab3.Name = "pictureBoxTab3";
            this.pictureBoxTab3.Size = new System.Drawing.Size(12, 12);
            this.pictureBoxTab3.TabIndex = 1;
            this.pictureBoxTab3.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxTab3, "Pumping stations");
            this.pictureBoxTab3.Click += new System.EventHandler(this.pictureBoxTab3_Click);
            // 
            // pictureBox10
            // 
            this.pictureBox10.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox10.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox10.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox10.Image")));
            this.pictureBox10.ImageLocation = "";
            this.pictureBox10.InitialImage = null;
            this.pictureBox10.Location = new System.Drawing.Point(337, 176);
            this.pictureBox10.Name = "pictureBox10";
            this.pictureBox10.Size = new System.Drawing.Size(17, 40);
            this.pictureBox10.TabIndex = 1;
            this.pictureBox10.TabStop = false;
            // 
            // pictureBox13
            // 
            this.pictureBox13.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox13.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox13.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox13.Image")));
            this.pictureBox13.ImageLocation = "";
            this.pictureBox13.InitialImage = null;
            this.pictureBox13.Location = new System.Drawing.Point(337, 278);
            this.pictureBox13.Name = "pictureBox13";
            this.pictureBox13.Size = new System.Drawing.Size(17, 40);
            this.pictureBox13.TabIndex = 1;
            this.pictureBox13.TabStop = false;
            // 
            // pictureBox9
            // 
            this.pictureBox9.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox9.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox9.Image")));
            this.pictureBox9.ImageLocation = "";
            this.pictureBox9.InitialImage = null;
            this.pictureBox9.Location = new System.Drawing.Point(369, 344);
            this.pictureBox9.Name = "pictureBox9";
            this.pictureBox9.Size = new System.Drawing.Size(41, 18);
            this.pictureBox9.TabIndex = 1;
            this.pictureBox9.TabStop = false;
            // 
            // pictureBox8
            // 
            this.pictureBox8.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox8.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox8.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox8.Image")));
            this.pictureBox8.ImageLocation = "";
            this.pictureBox8.InitialImage = null;
            this.pictureBox8.Location = new System.Drawing.Point(478, 344);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new System.Drawing.Size(41, 18);
            this.pictureBox8.TabIndex = 1;
            this.pictureBox8.TabStop = false;
            // 
            // label23
            // 
            this.label23.BackColor = System.Drawing.SystemColors.Control;
            this.label23.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label23.Location = new System.Drawing.Point(239, 140);
            this.label23.Name = "label23";
            this.label23.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.label23.Size = new System.Drawing.Size(75, 26);
            this.label23.TabIndex = 0;
            this.label23.Text = "This tool";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label22
            // 
            this.label22.BackColor = System.Drawing.SystemColors.Control;
            this.label22.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label22.Location = new System.Drawing.Point(204, 211);
            this.label22.Name = "label22";
            this.label22.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.label22.Size = new System.Drawing.Size(110, 54);
            this.label22.TabIndex = 0;
            this.label22.Text = "Settings file";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label21
            // 
            this.label21.BackColor = System.Drawing.SystemColors.Control;
            this.label21.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label21.Location = new System.Drawing.Point(489, 376);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(125, 88);
            this.label21.TabIndex = 0;
            this.label21.Text = "Valnetra\nSCADA System\nLynx";
            this.label21.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.label21.Click += new System.EventHandler(this.label21_Click);
            // 
            // labelValnetraInterface
            // 
            this.labelValnetraInterface.BackColor = System.Drawing.SystemColors.Control;
            this.labelValnetraInterface.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelValnetraInterface.Location = new System.Drawing.Point(400, 376);
            this.labelValnetraInterface.Name = "labelValnetraInterface";
            this.labelValnetraInterface.Size = new System.Drawing.Size(87, 88);
            this.labelValnetraInterface.TabIndex = 0;
            this.labelValnetraInterface.Text = "Valnetra Pump API";
            this.labelValnetraInterface.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.toolTip1.SetToolTip(this.labelValnetraInterface, "The Pump API of Valnetra SCADA System Lynx");
            // 
            // label19
            // 
            this.label19.BackColor = System.Drawing.SystemColors.Control;
            this.label19.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label19.Location = new System.Drawing.Point(295, 376);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(98, 44);
            this.label19.TabIndex = 0;
            this.label19.Text = "Integration Service";
            this.label19.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label18
            // 
            this.label18.BackColor = System.Drawing.SystemColors.Control;
            this.label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label18.Location = new System.Drawing.Point(173, 376);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(116, 66);
            this.label18.TabIndex = 0;
            this.label18.Text = "Dorbelia Hydro MPC";
            this.label18.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.SystemColors.Control;
            this.label7.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label7.Location = new System.Drawing.Point(14, 17);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(683, 63);
            this.label7.TabIndex = 0;
            this.label7.Text = resources.GetString("label7.Text");
            // 
            // pictureBox7
            // 
            this.pictureBox7.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox7.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox7.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox7.Image")));
            this.pictureBox7.ImageLocation = "";
            this.pictureBox7.InitialImage = null;
            this.pictureBox7.Location = new System.Drawing.Point(306, 200);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new System.Drawing.Size(82, 82);
            this.pictureBox7.TabIndex = 1;
            this.pictureBox7.TabStop = false;
            this.pictureBox7.Tag = "";
            this.toolTip1.SetToolTip(this.pictureBox7, "Service settings file (VallaTro.ini).\r\nThe file is reloaded by service whenever the file is changed.");
            // 
            // pictureBox6
            // 
            this.pictureBox6.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox6.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6.Image")));
            this.pictureBox6.ImageLocation = "";
            this.pictureBox6.InitialImage = null;
            this.pictureBox6.Location = new System.Drawing.Point(306, 111);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(82, 72);
            this.pictureBox6.TabIndex = 1;
            this.pictureBox6.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox6, "This integration tool.\r\nEdits the settings file and tests connections to pumping stations and database");
            this.pictureBox6.DoubleClick += new System.EventHandler(this.pictureBox6_DoubleClick);
            // 
            // pictureBoxService
            // 
            this.pictureBoxService.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBoxService.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBoxService.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxService.Image")));
            this.pictureBoxService.ImageLocation = "";
            this.pictureBoxService.InitialImage = null;
            this.pictureBoxService.Location = new System.Drawing.Point(302, 278);
            this.pictureBoxService.Name = "pictureBoxService";
            this.pictureBoxService.Size = new System.Drawing.Size(82, 105);
            this.pictureBoxService.TabIndex = 1;
            this.pictureBoxService.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxService, "The Valnetra-Dorbelia Integration Service (Windows service).\r\nEach pumping station is polled several times a minute using Modbus");
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.ImageLocation = "";
            this.pictureBox2.InitialImage = null;
            this.pictureBox2.Location = new System.Drawing.Point(204, 278);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(81, 105);
            this.pictureBox2.TabIndex = 1;
            this.pictureBox2.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox2, "One or more Multi Pump Controllers (CU 35x)");
            // 
            // pictureBoxValnetraInterface
            // 
            this.pictureBoxValnetraInterface.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBoxValnetraInterface.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBoxValnetraInterface.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxValnetraInterface.Image")));
            this.pictureBoxValnetraInterface.ImageLocation = "";
            this.pictureBoxValnetraInterface.InitialImage = null;
            this.pictureBoxValnetraInterface.Location = new System.Drawing.Point(406, 278);
            this.pictureBoxValnetraInterface.Name = "pictureBoxValnetraInterface";
            this.pictureBoxValnetraInterface.Size = new System.Drawing.Size(73, 105);
            this.pictureBoxValnetraInterface.TabIndex = 1;
            this.pictureBoxValnetraInterface.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxValnetraInterface, "The Valnetra Pump API");
            // 
            // pictureBoxValnetraApp
            // 
            this.pictureBoxValnetraApp.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBoxValnetraApp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBoxValnetraApp.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxValnetraApp.Image")));
            this.pictureBoxValnetraApp.ImageLocation = "";
            this.pictureBoxValnetraApp.InitialImage = null;
            this.pictureBoxValnetraApp.Location = new System.Drawing.Point(516, 278);
            this.pictureBoxValnetraApp.Name = "pictureBoxValnetraApp";
            this.pictureBoxValnetraApp.Size = new System.Drawing.Size(69, 105);
            this.pictureBoxValnetraApp.TabIndex = 1;
            this.pictureBoxValnetraApp.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxValnetraApp, "The Valnetra application ");
            // 
            // tabPageStations
            // 
            this.tabPageStations.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageStations.Controls.Add(this.listBoxStations);
            this.tabPageStations.Controls.Add(this.gbStations);
            this.tabPageStations.Location = new System.Drawing.Point(4, 22);
            this.tabPageStations.Name = "tabPageStations";
            this.tabPageStations.Size = new System.Drawing.Size(816, 540);
            this.tabPageStations.TabIndex = 2;
            this.tabPageStations.Text = "1. Pumping Stations";
            // 
            // listBoxStations
            // 
            this.listBoxStations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxStations.FormattingEnabled = true;
            this.listBoxStations.Location = new System.Drawing.Point(14, 17);
            this.listBoxStations.Name = "listBoxStations";
            this.listBoxStations.Size = new System.Drawing.Size(787, 186);
            this.listBoxStations.Sorted = true;
            this.listBoxStations.TabIndex = 0;
            this.listBoxStations.SelectedIndexChanged += new System.EventHandler(this.listBoxStations_SelectedIndexChanged);
            // 
            // gbStations
            // 
            this.gbStations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbStations.Controls.Add(this.numPressureSensor);
            this.gbStations.Controls.Add(this.cbbPressueUnit);
            this.gbStations.Controls.Add(this.tbPumpStationID);
            this.gbStations.Controls.Add(this.groupBox3);
            this.gbStations.Controls.Add(this.numPumpCapacity);
            this.gbStations.Controls.Add(this.numNumberOfPumps);
            this.gbStations.Controls.Add(this.cbbFlowUnit);
            this.gbStations.Controls.Add(this.tbName);
            this.gbStations.Controls.Add(this.label10);
            this.gbStations.Controls.Add(this.btnRemoveStation);
            this.gbStations.Controls.Add(this.btnAddStation);
            this.gbStations.Controls.Add(this.btnApplyStation);
            this.gbStations.Controls.Add(this.label14);
            this.gbStations.Controls.Add(this.label11);
            this.gbStations.Controls.Add(this.label16);
            this.gbStations.Controls.Add(this.label8);
            this.gbStations.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbStations.Location = new System.Drawing.Point(14, 232);
            this.gbStations.Name = "gbStations";
            this.gbStations.Size = new System.Drawing.Size(787, 303);
            this.gbStations.TabIndex = 1;
            this.gbStations.TabStop = false;
            this.gbStations.Text = "Station Parameters";
            this.gbStations.UseCompatibleTextRendering = true;
            // 
            // numPressureSensor
            // 
            this.numPressureSensor.Location = new System.Drawing.Point(114, 141);
            this.numPressureSensor.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            this.numPressureSensor.Name = "numPressureSensor";
            this.numPressureSensor.Size = new System.Drawing.Size(65, 20);
            this.numPressureSensor.TabIndex = 10;
            this.toolTip1.SetToolTip(this.numPressureSensor, "Enter the maximum rating of pressure sensor");
            // 
            // cbbPressueUnit
            // 
            this.cbbPressueUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbPressueUnit.FormattingEnabled = true;
            this.cbbPressueUnit.Location = new System.Drawing.Point(185, 140);
            this.cbbPressueUnit.Name = "cbbPressueUnit";
            this.cbbPressueUnit.Size = new System.Drawing.Size(105, 21);
            this.cbbPressueUnit.TabIndex = 11;
            this.toolTip1.SetToolTip(this.cbbPressueUnit, "Select the engineering unit used for pressure");
            // 
            // tbPumpStationID
            // 
            this.tbPumpStationID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbPumpStationID.Location = new System.Drawing.Point(114, 23);
            this.tbPumpStationID.MaxLength = 50;
            this.tbPumpStationID.Name = "tbPumpStationID";
            this.tbPumpStationID.Size = new System.Drawing.Size(141, 20);
            this.tbPumpStationID.TabIndex = 1;
            this.toolTip1.SetToolTip(this.tbPumpStationID, "Enter ID of the pumping station");
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.txtModbusTcpIpAddr);
            this.groupBox3.Controls.Add(this.label24);
            this.groupBox3.Controls.Add(this.numPortNumber);
            this.groupBox3.Controls.Add(this.numModbusUnitId);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Location = new System.Drawing.Point(11, 174);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(381, 122);
            this.groupBox3.TabIndex = 12;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Communication";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 84);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(87, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "TCP port number";
            // 
            // txtModbusTcpIpAddr
            // 
            this.txtModbusTcpIpAddr.Location = new System.Drawing.Point(107, 54);
            this.txtModbusTcpIpAddr.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtModbusTcpIpAddr.Name = "txtModbusTcpIpAddr";
            this.txtModbusTcpIpAddr.Size = new System.Drawing.Size(136, 25);
            this.txtModbusTcpIpAddr.TabIndex = 3;
            this.toolTip1.SetToolTip(this.txtModbusTcpIpAddr, "This address is only needed if pumping stations are connected via Modbus TCP (Ethernet).");
            this.txtModbusTcpIpAddr.Value = "";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(6, 56);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(57, 13);
            this.label24.TabIndex = 2;
            this.label24.Text = "IP address";
            // 
            // numPortNumber
            // 
            this.numPortNumber.Location = new System.Drawing.Point(107, 83);
            this.numPortNumber.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numPortNumber.Name = "numPortNumber";
            this.numPortNumber.Size = new System.Drawing.Size(51, 20);
            this.numPortNumber.TabIndex = 4;
            this.toolTip1.SetToolTip(this.numPortNumber, "This port number  is only needed if pumping stations are connected via Ethernet. (default is 502)");
            this.numPortNumber.Value = new decimal(new int[] { 502, 0, 0, 0 });
            // 
            // numModbusUnitId
            // 
            this.numModbusUnitId.Location = new System.Drawing.Point(107, 25);
            this.numModbusUnitId.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numModbusUnitId.Name = "numModbusUnitId";
            this.numModbusUnitId.Size = new System.Drawing.Size(42, 20);
            this.numModbusUnitId.TabIndex = 1;
            this.toolTip1.SetToolTip(this.numModbusUnitId, "The default Modbus address for the first MPC is 1");
            this.numModbusUnitId.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 27);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(79, 13);
            this.label9.TabIndex = 0;
            this.label9.Text = "Modbus unit ID";
            // 
            // numPumpCapacity
            // 
            this.numPumpCapacity.Location = new System.Drawing.Point(114, 113);
            this.numPumpCapacity.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            this.numPumpCapacity.Name = "numPumpCapacity";
            this.numPumpCapacity.Size = new System.Drawing.Size(65, 20);
            this.numPumpCapacity.TabIndex = 7;
            this.toolTip1.SetToolTip(this.numPumpCapacity, "Enter the maximum flow each pump generate");
            // 
            // numNumberOfPumps
            // 
            this.numNumberOfPumps.Location = new System.Drawing.Point(114, 83);
            this.numNumberOfPumps.Maximum = new decimal(new int[] { 6, 0, 0, 0 });
            this.numNumberOfPumps.Name = "numNumberOfPumps";
            this.numNumberOfPumps.Size = new System.Drawing.Size(42, 20);
            this.numNumberOfPumps.TabIndex = 5;
            this.toolTip1.SetToolTip(this.numNumberOfPumps, "Enter number of pumps controlled by the pumping station");
            // 
            // cbbFlowUnit
            // 
            this.cbbFlowUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbFlowUnit.FormattingEnabled = true;
            this.cbbFlowUnit.Location = new System.Drawing.Point(185, 113);
            this.cbbFlowUnit.Name = "cbbFlowUnit";
            this.cbbFlowUnit.Size = new System.Drawing.Size(105, 21);
            this.cbbFlowUnit.TabIndex = 8;
            this.toolTip1.SetToolTip(this.cbbFlowUnit, "Select the engineering unit used for flow rates and capacity");
            // 
            // tbName
            // 
            this.tbName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbName.Location = new System.Drawing.Point(114, 52);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(260, 20);
            this.tbName.TabIndex = 3;
            this.toolTip1.SetToolTip(this.tbName, "Enter a name or short description that identifies the pumping station in Valnetra Lynx");
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 55);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(69, 13);
            this.label10.TabIndex = 2;
            this.label10.Text = "Station name";
            // 
            // btnRemoveStation
            // 
            this.btnRemoveStation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemoveStation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnRemoveStation.Location = new System.Drawing.Point(569, 274);
            this.btnRemoveStation.Name = "btnRemoveStation";
            this.btnRemoveStation.Size = new System.Drawing.Size(101, 23);
            this.btnRemoveStation.TabIndex = 14;
            this.btnRemoveStation.Text = "Remove";
            this.toolTip1.SetToolTip(this.btnRemoveStation, "Remove the selected pumping station from the list");
            this.btnRemoveStation.UseVisualStyleBackColor = true;
            this.btnRemoveStation.Click += new System.EventHandler(this.btnRemoveStation_Click);
            // 
            // btnAddStation
            // 
            this.btnAddStation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddStation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAddStation.Location = new System.Drawing.Point(463, 274);
            this.btnAddStation.Name = "btnAddStation";
            this.btnAddStation.Size = new System.Drawing.Size(101, 23);
            this.btnAddStation.TabIndex = 13;
            this.btnAddStation.Text = "Add";
            this.toolTip1.SetToolTip(this.btnAddStation, "Add a new pumping station to the list");
            this.btnAddStation.UseVisualStyleBackColor = true;
            this.btnAddStation.Click += new System.EventHandler(this.btnAddStation_Click);
            // 
            // btnApplyStation
            // 
            this.btnApplyStation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApplyStation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnApplyStation.Location = new System.Drawing.Point(676, 274);
            this.btnApplyStation.Name = "btnApplyStation";
            this.btnApplyStation.Size = new System.Drawing.Size(101, 23);
            this.btnApplyStation.TabIndex = 15;
            this.btnApplyStation.Text = "Apply";
            this.toolTip1.SetToolTip(this.btnApplyStation, "Apply parameters of selected pumping station.\r\nNote: Click 'Save settings' to apply changes to settings file.");
            this.btnApplyStation.UseVisualStyleBackColor = true;
            this.btnApplyStation.Click += new System.EventHandler(this.btnApplyStation_Click);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(8, 145);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(107, 13);
            this.label14.TabIndex = 9;
            this.label14.Text = "Pressure sensor max.";
            this.toolTip1.SetToolTip(this.label14, "Maximum rating of pressure sensor");
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(8, 115);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(95, 13);
            this.label11.TabIndex = 6;
            this.label11.Text = "Capacity per pump";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(8, 25);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(54, 13);
            this.label16.TabIndex = 0;
            this.label16.Text = "Station ID";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(8, 85);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(90, 13);
            this.label8.TabIndex = 4;
            this.label8.Text = "Number of pumps";
            // 
            // tabPageCom
            // 
            this.tabPageCom.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageCom.Controls.Add(this.groupBoxManualControlOfPumpingStation);
            this.tabPageCom.Controls.Add(this.groupBox4);
            this.tabPageCom.Controls.Add(this.groupBox2);
            this.tabPageCom.Controls.Add(this.groupBox1);
            this.tabPageCom.Location = new System.Drawing.Point(4, 22);
            this.tabPageCom.Name = "tabPageCom";
            this.tabPageCom.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCom.Size = new System.Drawing.Size(816, 540);
            this.tabPageCom.TabIndex = 1;
            this.tabPageCom.Text = "2. Dorbelia Interface";
            // 
            // groupBoxManualControlOfPumpingStation
            // 
            this.groupBoxManualControlOfPumpingStation.Controls.Add(this.label28);
            this.groupBoxManualControlOfPumpingStation.Controls.Add(this.label27);
            this.groupBoxManualControlOfPumpingStation.Controls.Add(this.label6);
            this.groupBoxManualControlOfPumpingStation.Controls.Add(this.cbbPumpingStations);
            this.groupBoxManualControlOfPumpingStation.Controls.Add(this.btnResumeOperation);
            this.groupBoxManualControlOfPumpingStation.Controls.Add(this.btnShutdown);
            this.groupBoxManualControlOfPumpingStation.Location = new System.Drawing.Point(15, 386);
            this.groupBoxManualControlOfPumpingStation.Margin = new System.Windows.Forms.Padding(2);
            this.groupBoxManualControlOfPumpingStation.Name = "groupBoxManualControlOfPumpingStation";
            this.groupBoxManualControlOfPumpingStation.Padding = new System.Windows.Forms.Padding(2);
            this.groupBoxManualControlOfPumpingStation.Size = new System.Drawing.Size(785, 107);
            this.groupBoxManualControlOfPumpingStation.TabIndex = 3;
            this.groupBoxManualControlOfPumpingStation.TabStop = false;
            this.groupBoxManualControlOfPumpingStation.Text = "Manual Control of Pumping Station";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label28.Location = new System.Drawing.Point(327, 55);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(48, 13);
            this.label28.TabIndex = 12;
            this.label28.Text = "Notice!\r\n";
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(327, 70);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(333, 26);
            this.label27.TabIndex = 11;
            this.label27.Text = "To make use of shutdown from bus the control source of the CU 352 \r\ncontroller must have been set to \"Bus\" at the CU 352 HMI\r\n";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 24);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(82, 13);
            this.label6.TabIndex = 7;
            this.label6.Text = "Pumping station";
            // 
            // cbbPumpingStations
            // 
            this.cbbPumpingStations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbPumpingStations.FormattingEnabled = true;
            this.cbbPumpingStations.Location = new System.Drawing.Point(106, 22);
            this.cbbPumpingStations.Name = "cbbPumpingStations";
            this.cbbPumpingStations.Size = new System.Drawing.Size(526, 21);
            this.cbbPumpingStations.TabIndex = 10;
            // 
            // btnResumeOperation
            // 
            this.btnResumeOperation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnResumeOperation.Location = new System.Drawing.Point(213, 55);
            this.btnResumeOperation.Name = "btnResumeOperation";
            this.btnResumeOperation.Size = new System.Drawing.Size(101, 23);
            this.btnResumeOperation.TabIndex = 3;
            this.btnResumeOperation.Text = "Resume operation";
            this.toolTip1.SetToolTip(this.btnResumeOperation, "Resume operation of selected pumping station. Releases control to Integration Service.");
            this.btnResumeOperation.UseVisualStyleBackColor = true;
            this.btnResumeOperation.Click += new System.EventHandler(this.btnResumeOperation_Click);
            // 
            // btnShutdown
            // 
            this.btnShutdown.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnShutdown.Location = new System.Drawing.Point(106, 55);
            this.btnShutdown.Name = "btnShutdown";
            this.btnShutdown.Size = new System.Drawing.Size(101, 23);
            this.btnShutdown.TabIndex = 2;
            this.btnShutdown.Text = "Shutdown";
            this.toolTip1.SetToolTip(this.btnShutdown, "Shut down operation of selected pumping station. Overrules the control by Integration Service");
            this.btnShutdown.UseVisualStyleBackColor = true;
            this.btnShutdown.Click += new System.EventHandler(this.btnShutdown_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label13);
            this.groupBox4.Controls.Add(this.txtIPAddrForTesting);
            this.groupBox4.Controls.Add(this.numModbusUnitIdForTesting);
            this.groupBox4.Controls.Add(this.numPortNoForTesting);
            this.groupBox4.Controls.Add(this.pictureBoxTestStep2);
            this.groupBox4.Controls.Add(this.label20);
            this.groupBox4.Controls.Add(this.label26);
            this.groupBox4.Controls.Add(this.pictureBoxTestStep1);
            this.groupBox4.Controls.Add(this.btnTestCom);
            this.groupBox4.Controls.Add(this.pictureBox12);
            this.groupBox4.Controls.Add(this.pictureBoxComTest);
            this.groupBox4.Controls.Add(this.pictureBox11);
            this.groupBox4.Location = new System.Drawing.Point(418, 101);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(381, 266);
            this.groupBox4.TabIndex = 16;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Connection Test";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(13, 32);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(79, 13);
            this.label13.TabIndex = 5;
            this.label13.Text = "Modbus unit ID";
            // 
            // txtIPAddrForTesting
            // 
            this.txtIPAddrForTesting.Location = new System.Drawing.Point(109, 64);
            this.txtIPAddrForTesting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtIPAddrForTesting.Name = "txtIPAddrForTesting";
            this.txtIPAddrForTesting.Size = new System.Drawing.Size(148, 22);
            this.txtIPAddrForTesting.TabIndex = 8;
            this.txtIPAddrForTesting.Value = "192.168.0.42";
            // 
            // numModbusUnitIdForTesting
            // 
            this.numModbusUnitIdForTesting.Location = new System.Drawing.Point(109, 29);
            this.numModbusUnitIdForTesting.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numModbusUnitIdForTesting.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numModbusUnitIdForTesting.Name = "numModbusUnitIdForTesting";
            this.numModbusUnitIdForTesting.Size = new System.Drawing.Size(55, 20);
            this.numModbusUnitIdForTesting.TabIndex = 6;
            this.toolTip1.SetToolTip(this.numModbusUnitIdForTesting, "This address is only used for the connection test.");
            this.numModbusUnitIdForTesting.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // numPortNoForTesting
            // 
            this.numPortNoForTesting.Location = new System.Drawing.Point(109, 99);
            this.numPortNoForTesting.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numPortNoForTesting.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numPortNoForTesting.Name = "numPortNoForTesting";
            this.numPortNoForTesting.Size = new System.Drawing.Size(55, 20);
            this.numPortNoForTesting.TabIndex = 9;
            this.toolTip1.SetToolTip(this.numPortNoForTesting, "This port is only used for the connection test.");
            this.numPortNoForTesting.Value = new decimal(new int[] { 502, 0, 0, 0 });
            // 
            // pictureBoxTestStep2
            // 
            this.pictureBoxTestStep2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTestStep2.Image")));
            this.pictureBoxTestStep2.Location = new System.Drawing.Point(258, 162);
            this.pictureBoxTestStep2.Name = "pictureBoxTestStep2";
            this.pictureBoxTestStep2.Size = new System.Drawing.Size(100, 50);
            this.pictureBoxTestStep2.TabIndex = 15;
            this.pictureBoxTestStep2.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxTestStep2, "GENIbus connection");
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(13, 101);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(87, 13);
            this.label20.TabIndex = 7;
            this.label20.Text = "TCP port number";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(13, 66);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(57, 13);
            this.label26.TabIndex = 7;
            this.label26.Text = "IP address";
            // 
            // pictureBoxTestStep1
            // 
            this.pictureBoxTestStep1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTestStep1.Image")));
            this.pictureBoxTestStep1.Location = new System.Drawing.Point(258, 60);
            this.pictureBoxTestStep1.Name = "pictureBoxTestStep1";
            this.pictureBoxTestStep1.Size = new System.Drawing.Size(100, 50);
            this.pictureBoxTestStep1.TabIndex = 15;
            this.pictureBoxTestStep1.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxTestStep1, "Modbus connection");
            // 
            // btnTestCom
            // 
            this.btnTestCom.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnTestCom.Location = new System.Drawing.Point(109, 127);
            this.btnTestCom.Name = "btnTestCom";
            this.btnTestCom.Size = new System.Drawing.Size(101, 23);
            this.btnTestCom.TabIndex = 10;
            this.btnTestCom.Text = "Check connectivity";
            this.toolTip1.SetToolTip(this.btnTestCom, "Uses the settings on this page to read alarm code register of a MPC.\r\nNote: Service will be stopped if Modbus RTU selected.");
            this.btnTestCom.UseVisualStyleBackColor = true;
            this.btnTestCom.Click += new System.EventHandler(this.btnTestCom_Click);
            // 
            // pictureBox12
            // 
            this.pictureBox12.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox12.Image")));
            this.pictureBox12.Location = new System.Drawing.Point(258, 207);
            this.pictureBox12.Name = "pictureBox12";
            this.pictureBox12.Size = new System.Drawing.Size(68, 55);
            this.pictureBox12.TabIndex = 14;
            this.pictureBox12.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox12, "Dorbelia MPC");
            // 
            // pictureBoxComTest
            // 
            this.pictureBoxComTest.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxComTest.Image")));
            this.pictureBoxComTest.Location = new System.Drawing.Point(258, 10);
            this.pictureBoxComTest.Name = "pictureBoxComTest";
            this.pictureBoxComTest.Size = new System.Drawing.Size(68, 55);
            this.pictureBoxComTest.TabIndex = 14;
            this.pictureBoxComTest.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxComTest, "Integration Service");
            // 
            // pictureBox11
            // 
            this.pictureBox11.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox11.Image")));
            this.pictureBox11.Location = new System.Drawing.Point(258, 109);
            this.pictureBox11.Name = "pictureBox11";
            this.pictureBox11.Size = new System.Drawing.Size(68, 55);
            this.pictureBox11.TabIndex = 14;
            this.pictureBox11.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox11, "Dorbelia CIM");
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbModbusTcp);
            this.groupBox2.Controls.Add(this.rbModbusRtu);
            this.groupBox2.Location = new System.Drawing.Point(15, 16);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(381, 72);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Modbus Protocol";
            // 
            // rbModbusTcp
            // 
            this.rbModbusTcp.AutoSize = true;
            this.rbModbusTcp.Location = new System.Drawing.Point(15, 42);
            this.rbModbusTcp.Name = "rbModbusTcp";
            this.rbModbusTcp.Size = new System.Drawing.Size(136, 17);
            this.rbModbusTcp.TabIndex = 1;
            this.rbModbusTcp.TabStop = true;
            this.rbModbusTcp.Text = "Modbus TCP (Ethernet)";
            this.rbModbusTcp.UseVisualStyleBackColor = true;
            this.rbModbusTcp.CheckedChanged += new System.EventHandler(this.rbModbusProtocol_CheckedChanged);
            // 
            // rbModbusRtu
            // 
            this.rbModbusRtu.AutoSize = true;
            this.rbModbusRtu.Location = new System.Drawing.Point(15, 19);
            this.rbModbusRtu.Name = "rbModbusRtu";
            this.rbModbusRtu.Size = new System.Drawing.Size(124, 17);
            this.rbModbusRtu.TabIndex = 0;
            this.rbModbusRtu.TabStop = true;
            this.rbModbusRtu.Text = "Modbus RTU (Serial)";
            this.rbModbusRtu.UseVisualStyleBackColor = true;
            this.rbModbusRtu.CheckedChanged += new System.EventHandler(this.rbModbusProtocol_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.btnDetectComports);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.cbbComPort);
            this.groupBox1.Controls.Add(this.cbbBaudRate);
            this.groupBox1.Controls.Add(this.cbbStopBits);
            this.groupBox1.Controls.Add(this.cbbParity);
            this.groupBox1.Controls.Add(this.btnDefaultComSettings);
            this.groupBox1.Location = new System.Drawing.Point(15, 101);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(381, 266);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Serial Interface";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Serial port";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 66);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Baud rate";
            // 
            // btnDetectComports
            // 
            this.btnDetectComports.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnDetectComports.Location = new System.Drawing.Point(241, 29);
            this.btnDetectComports.Name = "btnDetectComports";
            this.btnDetectComports.Size = new System.Drawing.Size(49, 23);
            this.btnDetectComports.TabIndex = 15;
            this.btnDetectComports.Text = "Detect";
            this.toolTip1.SetToolTip(this.btnDetectComports, "Detect available serial ports");
            this.btnDetectComports.UseVisualStyleBackColor = true;
            this.btnDetectComports.Click += new System.EventHandler(this.btnDetectComports_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 101);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(33, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Parity";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 137);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(48, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Stop bits";
            // 
            // cbbComPort
            // 
            this.cbbComPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbComPort.DropDownWidth = 103;
            this.cbbComPort.FormattingEnabled = true;
            this.cbbComPort.Location = new System.Drawing.Point(106, 29);
            this.cbbComPort.Name = "cbbComPort";
            this.cbbComPort.Size = new System.Drawing.Size(129, 21);
            this.cbbComPort.TabIndex = 1;
            // 
            // cbbBaudRate
            // 
            this.cbbBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbBaudRate.FormattingEnabled = true;
            this.cbbBaudRate.Location = new System.Drawing.Point(106, 64);
            this.cbbBaudRate.Name = "cbbBaudRate";
            this.cbbBaudRate.Size = new System.Drawing.Size(129, 21);
            this.cbbBaudRate.TabIndex = 3;
            // 
            // cbbStopBits
            // 
            this.cbbStopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbStopBits.FormattingEnabled = true;
            this.cbbStopBits.Location = new System.Drawing.Point(106, 135);
            this.cbbStopBits.Name = "cbbStopBits";
            this.cbbStopBits.Size = new System.Drawing.Size(129, 21);
            this.cbbStopBits.TabIndex = 9;
            // 
            // cbbParity
            // 
            this.cbbParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbParity.FormattingEnabled = true;
            this.cbbParity.Location = new System.Drawing.Point(106, 98);
            this.cbbParity.Name = "cbbParity";
            this.cbbParity.Size = new System.Drawing.Size(129, 21);
            this.cbbParity.TabIndex = 5;
            // 
            // btnDefaultComSettings
            // 
            this.btnDefaultComSettings.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnDefaultComSettings.Location = new System.Drawing.Point(106, 165);
            this.btnDefaultComSettings.Name = "btnDefaultComSettings";
            this.btnDefaultComSettings.Size = new System.Drawing.Size(101, 23);
            this.btnDefaultComSettings.TabIndex = 7;
            this.btnDefaultComSettings.Text = "Reset to default";
            this.toolTip1.SetToolTip(this.btnDefaultComSettings, "Load default communication settings");
            this.btnDefaultComSettings.UseVisualStyleBackColor = true;
            this.btnDefaultComSettings.Click += new System.EventHandler(this.btnDefaultComSettings_Click);
            // 
            // tabPageValnetra
            // 
            this.tabPageValnetra.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageValnetra.Controls.Add(this.cbIncludeWarningsInFaultMessage);
            this.tabPageValnetra.Controls.Add(this.cbAllowApiToStopStation);
            this.tabPageValnetra.Controls.Add(this.groupBox7);
            this.tabPageValnetra.Controls.Add(this.groupBox5);
            this.tabPageValnetra.Controls.Add(this.groupBoxValnetraPumpApiAccess);
            this.tabPageValnetra.Location = new System.Drawing.Point(4, 22);
            this.tabPageValnetra.Name = "tabPageValnetra";
            this.tabPageValnetra.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageValnetra.Size = new System.Drawing.Size(816, 540);
            this.tabPageValnetra.TabIndex = 0;
            this.tabPageValnetra.Text = "3. Valnetra Interface";
            // 
            // cbAllowApiToStopStation
            // 
            this.cbAllowApiToStopStation.AutoSize = true;
            this.cbAllowApiToStopStation.Location = new System.Drawing.Point(30, 346);
            this.cbAllowApiToStopStation.Name = "cbAllowApiToStopStation";
            this.cbAllowApiToStopStation.Size = new System.Drawing.Size(238, 17);
            this.cbAllowApiToStopStation.TabIndex = 0;
            this.cbAllowApiToStopStation.Text = "Allow Valnetra Pump API to stop pumping station";
            this.toolTip1.SetToolTip(this.cbAllowApiToStopStation, "Stop station when Valnetra Pump API recommends no water flow or commands a shutdown");
            this.cbAllowApiToStopStation.UseVisualStyleBackColor = true;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.btnResetDateTimeFormat);
            this.groupBox7.Controls.Add(this.tbDateTimeFormat);
            this.groupBox7.Controls.Add(this.label25);
            this.groupBox7.Location = new System.Drawing.Point(15, 237);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(381, 89);
            this.groupBox7.TabIndex = 3;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Time and Date Format";
            // 
            // btnResetDateTimeFormat
            // 
            this.btnResetDateTimeFormat.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnResetDateTimeFormat.Location = new System.Drawing.Point(320, 31);
            this.btnResetDateTimeFormat.Name = "btnResetDateTimeFormat";
            this.btnResetDateTimeFormat.Size = new System.Drawing.Size(49, 23);
            this.btnResetDateTimeFormat.TabIndex = 3;
            this.btnResetDateTimeFormat.Text = "Reset";
            this.toolTip1.SetToolTip(this.btnResetDateTimeFormat, "Reset date time format to factory settings");
            this.btnResetDateTimeFormat.UseVisualStyleBackColor = true;
            this.btnResetDateTimeFormat.Click += new System.EventHandler(this.btnResetDateTimeFormat_Click);
            // 
            // tbDateTimeFormat
            // 
            this.tbDateTimeFormat.Location = new System.Drawing.Point(127, 31);
            this.tbDateTimeFormat.Name = "tbDateTimeFormat";
            this.tbDateTimeFormat.Size = new System.Drawing.Size(178, 20);
            this.tbDateTimeFormat.TabIndex = 2;
            this.toolTip1.SetToolTip(this.tbDateTimeFormat, "Enter the format required by Valnetra Pump API. Example: yyyy-MM-dd HH:mm:ss");
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(13, 34);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(93, 13);
            this.label25.TabIndex = 1;
            this.label25.Text = "Timestamp Format";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.rbWebApiSimulated);
            this.groupBox5.Controls.Add(this.rbWebApi);
            this.groupBox5.Location = new System.Drawing.Point(15, 16);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(381, 72);
            this.groupBox5.TabIndex = 0;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Valnetra Interface";
            // 
            // rbWebApiSimulated
            // 
            this.rbWebApiSimulated.AutoSize = true;
            this.rbWebApiSimulated.Location = new System.Drawing.Point(15, 41);
            this.rbWebApiSimulated.Name = "rbWebApiSimulated";
            this.rbWebApiSimulated.Size = new System.Drawing.Size(115, 17);
            this.rbWebApiSimulated.TabIndex = 1;
            this.rbWebApiSimulated.TabStop = true;
            this.rbWebApiSimulated.Text = "Simulate Pump API";
            this.toolTip1.SetToolTip(this.rbWebApiSimulated, "Run service towards mockup of Valnetra Pump API");
            this.rbWebApiSimulated.UseVisualStyleBackColor = true;
            this.rbWebApiSimulated.CheckedChanged += new System.EventHandler(this.rbWebApiSimulated_CheckedChanged);
            // 
            // rbWebApi
            // 
            this.rbWebApi.AutoSize = true;
            this.rbWebApi.Location = new System.Drawing.Point(15, 19);
            this.rbWebApi.Name = "rbWebApi";
            this.rbWebApi.Size = new System.Drawing.Size(97, 17);
            this.rbWebApi.TabIndex = 0;
            this.rbWebApi.TabStop = true;
            this.rbWebApi.Text = "Valnetra Pump API";
            this.rbWebApi.UseVisualStyleBackColor = true;
            this.rbWebApi.CheckedChanged += new System.EventHandler(this.rbWebApi_CheckedChanged);
            // 
            // groupBoxValnetraPumpApiAccess
            // 
            this.groupBoxValnetraPumpApiAccess.Controls.Add(this.label17);
            this.groupBoxValnetraPumpApiAccess.Controls.Add(this.tbWebApiSecret);
            this.groupBoxValnetraPumpApiAccess.Controls.Add(this.btnResetToken);
            this.groupBoxValnetraPumpApiAccess.Controls.Add(this.label15);
            this.groupBoxValnetraPumpApiAccess.Controls.Add(this.btnTestWebApiDataTransmit);
            this.groupBoxValnetraPumpApiAccess.Controls.Add(this.btnTestWebApi);
            this.groupBoxValnetraPumpApiAccess.Controls.Add(this.btnResetUrl);
            this.groupBoxValnetraPumpApiAccess.Controls.Add(this.tbWebApiBaseUrl);
            this.groupBoxValnetraPumpApiAccess.Location = new System.Drawing.Point(15, 101);
            this.groupBoxValnetraPumpApiAccess.Margin = new System.Windows.Forms.Padding(2);
            this.groupBoxValnetraPumpApiAccess.Name = "groupBoxValnetraPumpApiAccess";
            this.groupBoxValnetraPumpApiAccess.Padding = new System.Windows.Forms.Padding(2);
            this.groupBoxValnetraPumpApiAccess.Size = new System.Drawing.Size(381, 131);
            this.groupBoxValnetraPumpApiAccess.TabIndex = 1;
            this.groupBoxValnetraPumpApiAccess.TabStop = false;
            this.groupBoxValnetraPumpApiAccess.Text = "Valnetra Pump API Access";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(13, 27);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(56, 13);
            this.label17.TabIndex = 0;
            this.label17.Text = "Base URL";
            // 
            // tbWebApiSecret
            // 
            this.tbWebApiSecret.Location = new System.Drawing.Point(127, 57);
            this.tbWebApiSecret.Name = "tbWebApiSecret";
            this.tbWebApiSecret.PasswordChar = '*';
            this.tbWebApiSecret.Size = new System.Drawing.Size(178, 20);
            this.tbWebApiSecret.TabIndex = 3;
            this.toolTip1.SetToolTip(this.tbWebApiSecret, "Enter the authentication token for Pump API ");
            // 
            // btnResetToken
            // 
            this.btnResetToken.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnResetToken.Location = new System.Drawing.Point(320, 55);
            this.btnResetToken.Name = "btnResetToken";
            this.btnResetToken.Size = new System.Drawing.Size(49, 23);
            this.btnResetToken.TabIndex = 4;
            this.btnResetToken.Text = "Reset";
            this.toolTip1.SetToolTip(this.btnResetToken, "Reset token to factory settings");
            this.btnResetToken.UseVisualStyleBackColor = true;
            this.btnResetToken.Click += new System.EventHandler(this.btnResetToken_Click);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(13, 64);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(105, 13);
            this.label15.TabIndex = 4;
            this.label15.Text = "Authentication token";
            // 
            // btnTestWebApiDataTransmit
            // 
            this.btnTestWebApiDataTransmit.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnTestWebApiDataTransmit.Location = new System.Drawing.Point(233, 93);
            this.btnTestWebApiDataTransmit.Name = "btnTestWebApiDataTransmit";
            this.btnTestWebApiDataTransmit.Size = new System.Drawing.Size(101, 23);
            this.btnTestWebApiDataTransmit.TabIndex = 6;
            this.btnTestWebApiDataTransmit.Text = "Check Pump API";
            this.toolTip1.SetToolTip(this.btnTestWebApiDataTransmit, "Call every GET method in Valnetra Pump API");
            this.btnTestWebApiDataTransmit.UseVisualStyleBackColor = true;
            this.btnTestWebApiDataTransmit.Click += new System.EventHandler(this.btnTestWebApiDataTransmit_Click);
            // 
            // btnTestWebApi
            // 
            this.btnTestWebApi.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnTestWebApi.Location = new System.Drawing.Point(127, 93);
            this.btnTestWebApi.Name = "btnTestWebApi";
            this.btnTestWebApi.Size = new System.Drawing.Size(101, 23);
            this.btnTestWebApi.TabIndex = 5;
            this.btnTestWebApi.Text = "Check connectivity";
            this.toolTip1.SetToolTip(this.btnTestWebApi, "Test connection by reading current time from Valnetra Pump API");
            this.btnTestWebApi.UseVisualStyleBackColor = true;
            this.btnTestWebApi.Click += new System.EventHandler(this.btnTestWebApi_Click);
            // 
            // btnResetUrl
            // 
            this.btnResetUrl.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnResetUrl.Location = new System.Drawing.Point(320, 23);
            this.btnResetUrl.Name = "btnResetUrl";
            this.btnResetUrl.Size = new System.Drawing.Size(49, 23);
            this.btnResetUrl.TabIndex = 2;
            this.btnResetUrl.Text = "Reset";
            this.toolTip1.SetToolTip(this.btnResetUrl, "Reset base URL to factory settings");
            this.btnResetUrl.UseVisualStyleBackColor = true;
            this.btnResetUrl.Click += new System.EventHandler(this.btnResetUrl_Click);
            // 
            // tbWebApiBaseUrl
            // 
            this.tbWebApiBaseUrl.Location = new System.Drawing.Point(127, 24);
            this.tbWebApiBaseUrl.Name = "tbWebApiBaseUrl";
            this.tbWebApiBaseUrl.Size = new System.Drawing.Size(178, 20);
            this.tbWebApiBaseUrl.TabIndex = 1;
            this.toolTip1.SetToolTip(this.tbWebApiBaseUrl, "Enter the base URL for the Pump API (default: localhost)");
            // 
            // tabPageLog
            // 
            this.tabPageLog.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageLog.Controls.Add(this.cbAutoStartService);
            this.tabPageLog.Controls.Add(this.label12);
            this.tabPageLog.Controls.Add(this.rtbLog);
            this.tabPageLog.Controls.Add(this.btnStartService);
            this.tabPageLog.Controls.Add(this.btnStopService);
            this.tabPageLog.Controls.Add(this.btnClearLog);
            this.tabPageLog.Location = new System.Drawing.Point(4, 22);
            this.tabPageLog.Name = "tabPageLog";
            this.tabPageLog.Size = new System.Drawing.Size(816, 540);
            this.tabPageLog.TabIndex = 4;
            this.tabPageLog.Text = "4. Service Control";
            // 
            // cbAutoStartService
            // 
            this.cbAutoStartService.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cbAutoStartService.AutoSize = true;
            this.cbAutoStartService.Location = new System.Drawing.Point(428, 509);
            this.cbAutoStartService.Name = "cbAutoStartService";
            this.cbAutoStartService.Size = new System.Drawing.Size(202, 17);
            this.cbAutoStartService.TabIndex = 19;
            this.cbAutoStartService.Text = "Always start service when PC restarts";
            this.toolTip1.SetToolTip(this.cbAutoStartService, "Check this to set service start up mode to Automatic");
            this.cbAutoStartService.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(17, 17);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(205, 13);
            this.label12.TabIndex = 0;
            this.label12.Text = "Status messages from Integration Service:";
            // 
            // rtbLog
            // 
            this.rtbLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbLog.BackColor = System.Drawing.SystemColors.Control;
            this.rtbLog.Location = new System.Drawing.Point(20, 33);
            this.rtbLog.Name = "rtbLog";
            this.rtbLog.ReadOnly = true;
            this.rtbLog.Size = new System.Drawing.Size(784, 468);
            this.rtbLog.TabIndex = 1;
            this.rtbLog.Text = "";
            this.rtbLog.TextChanged += new System.EventHandler(this.rtbLog_TextChanged);
            // 
            // btnStartService
            // 
            this.btnStartService.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStartService.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnStartService.Location = new System.Drawing.Point(730, 507);
            this.btnStartService.Name = "btnStartService";
            this.btnStartService.Size = new System.Drawing.Size(74, 23);
            this.btnStartService.TabIndex = 4;
            this.btnStartService.Text = "Start service";
            this.btnStartService.UseVisualStyleBackColor = true;
            this.btnStartService.Click += new System.EventHandler(this.btnStartService_Click);
            // 
            // btnStopService
            // 
            this.btnStopService.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStopService.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnStopService.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnStopService.Location = new System.Drawing.Point(645, 507);
            this.btnStopService.Name = "btnStopService";
            this.btnStopService.Size = new System.Drawing.Size(74, 23);
            this.btnStopService.TabIndex = 3;
            this.btnStopService.Text = "Stop service";
            this.btnStopService.UseVisualStyleBackColor = true;
            this.btnStopService.Click += new System.EventHandler(this.btnStopService_Click);
            // 
            // btnClearLog
            // 
            this.btnClearLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClearLog.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnClearLog.Location = new System.Drawing.Point(20, 507);
            this.btnClearLog.Name = "btnClearLog";
            this.btnClearLog.Size = new System.Drawing.Size(74, 23);
            this.btnClearLog.TabIndex = 2;
            this.btnClearLog.Text = "Clear log";
            this.toolTip1.SetToolTip(this.btnClearLog, "Remove all entries from the log above.\r\nNote: The entries will still be present in Windows Application Log");
            this.btnClearLog.UseVisualStyleBackColor = true;
            this.btnClearLog.Click += new System.EventHandler(this.btnClearLog_Click);
            // 
            // tabPageLatestData
            // 
            this.tabPageLatestData.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageLatestData.Controls.Add(this.rtbActiveFaults);
            this.tabPageLatestData.Controls.Add(this.rtbStationsData);
            this.tabPageLatestData.Controls.Add(this.labelClock);
            this.tabPageLatestData.Controls.Add(this.labelLatestStationDataHeadline);
            this.tabPageLatestData.Controls.Add(this.label40);
            this.tabPageLatestData.Location = new System.Drawing.Point(4, 22);
            this.tabPageLatestData.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageLatestData.Name = "tabPageLatestData";
            this.tabPageLatestData.Padding = new System.Windows.Forms.Padding(2);
            this.tabPageLatestData.Size = new System.Drawing.Size(816, 540);
            this.tabPageLatestData.TabIndex = 5;
            this.tabPageLatestData.Text = "5. Latest Data";
            // 
            // rtbActiveFaults
            // 
            this.rtbActiveFaults.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbActiveFaults.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rtbActiveFaults.Location = new System.Drawing.Point(20, 368);
            this.rtbActiveFaults.Name = "rtbActiveFaults";
            this.rtbActiveFaults.ReadOnly = true;
            this.rtbActiveFaults.Size = new System.Drawing.Size(766, 152);
            this.rtbActiveFaults.TabIndex = 3;
            this.rtbActiveFaults.Text = "";
            // 
            // rtbStationsData
            // 
            this.rtbStationsData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbStationsData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rtbStationsData.Location = new System.Drawing.Point(20, 33);
            this.rtbStationsData.Name = "rtbStationsData";
            this.rtbStationsData.ReadOnly = true;
            this.rtbStationsData.Size = new System.Drawing.Size(766, 298);
            this.rtbStationsData.TabIndex = 1;
            this.rtbStationsData.Text = "";
            // 
            // labelClock
            // 
            this.labelClock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelClock.Location = new System.Drawing.Point(691, 17);
            this.labelClock.Name = "labelClock";
            this.labelClock.Size = new System.Drawing.Size(94, 13);
            this.labelClock.TabIndex = 0;
            this.labelClock.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelLatestStationDataHeadline
            // 
            this.labelLatestStationDataHeadline.AutoSize = true;
            this.labelLatestStationDataHeadline.Location = new System.Drawing.Point(17, 17);
            this.labelLatestStationDataHeadline.Name = "labelLatestStationDataHeadline";
            this.labelLatestStationDataHeadline.Size = new System.Drawing.Size(106, 13);
            this.labelLatestStationDataHeadline.TabIndex = 0;
            this.labelLatestStationDataHeadline.Text = "Pumping station data";
            // 
            // label40
            // 
            this.label40.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label40.AutoSize = true;
            this.label40.Location = new System.Drawing.Point(17, 352);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(79, 13);
            this.label40.TabIndex = 2;
            this.label40.Text = "Event reporting";
            // 
            // cbStationDemoModeEnabled
            // 
            this.cbStationDemoModeEnabled.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbStationDemoModeEnabled.AutoSize = true;
            this.cbStationDemoModeEnabled.Location = new System.Drawing.Point(16, 591);
            this.cbStationDemoModeEnabled.Name = "cbStationDemoModeEnabled";
            this.cbStationDemoModeEnabled.Size = new System.Drawing.Size(187, 17);
            this.cbStationDemoModeEnabled.TabIndex = 18;
            this.cbStationDemoModeEnabled.Text = "Simulate pumping station interface";
            this.toolTip1.SetToolTip(this.cbStationDemoModeEnabled, "Run service towards a mockup of pump station interface");
            this.cbStationDemoModeEnabled.UseVisualStyleBackColor = true;
            this.cbStationDemoModeEnabled.CheckedChanged += new System.EventHandler(this.cbStationDemoModeEnabled_CheckedChanged);
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "Dorbelia.mdb";
            // 
            // statusStrip
            // 
            this.statusStrip.AllowMerge = false;
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.serviceState,
            this.progressBar,
            this.statusMessage});
            this.statusStrip.Location = new System.Drawing.Point(0, 623);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.statusStrip.ShowItemToolTips = true;
            this.statusStrip.Size = new System.Drawing.Size(860, 32);
            this.statusStrip.TabIndex = 1;
            this.statusStrip.Text = "statusStrip1";
            this.statusStrip.SizeChanged += new System.EventHandler(this.statusStrip_SizeChanged);
            // 
            // serviceState
            // 
            this.serviceState.AutoSize = false;
            this.serviceState.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.serviceState.Name = "serviceState";
            this.serviceState.Size = new System.Drawing.Size(95, 27);
            this.serviceState.Text = "<service state>";
            this.serviceState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBar
            // 
            this.progressBar.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.progressBar.AutoSize = false;
            this.progressBar.Margin = new System.Windows.Forms.Padding(8, 3, 1, 3);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(100, 26);
            this.progressBar.Visible = false;
            this.progressBar.VisibleChanged += new System.EventHandler(this.progressBar_VisibleChanged);
            // 
            // statusMessage
            // 
            this.statusMessage.AutoSize = false;
            this.statusMessage.AutoToolTip = true;
            this.statusMessage.BackColor = System.Drawing.Color.FromArgb(212, 208, 200);
            this.statusMessage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.statusMessage.Margin = new System.Windows.Forms.Padding(8, 3, 0, 2);
            this.statusMessage.Name = "statusMessage";
            this.statusMessage.Size = new System.Drawing.Size(600, 27);
            this.statusMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.statusMessage.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            // 
            // btnLoadSettings
            // 
            this.btnLoadSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLoadSettings.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnLoadSettings.Location = new System.Drawing.Point(516, 584);
            this.btnLoadSettings.Name = "btnLoadSettings";
            this.btnLoadSettings.Size = new System.Drawing.Size(98, 27);
            this.btnLoadSettings.TabIndex = 1;
            this.btnLoadSettings.Text = "Load settings...";
            this.toolTip1.SetToolTip(this.btnLoadSettings, "Load settings from settings file\r\n(hold down Ctrl to reload the current file)");
            this.btnLoadSettings.UseVisualStyleBackColor = true;
            this.btnLoadSettings.Click += new System.EventHandler(this.btnLoadSettings_Click);
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnExit.Location = new System.Drawing.Point(734, 584);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(98, 27);
            this.btnExit.TabIndex = 3;
            this.btnExit.Text = "Close";
            this.toolTip1.SetToolTip(this.btnExit, "Exit");
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnApplySettings
            // 
            this.btnApplySettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApplySettings.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnApplySettings.Location = new System.Drawing.Point(625, 584);
            this.btnApplySettings.Name = "btnApplySettings";
            this.btnApplySettings.Size = new System.Drawing.Size(98, 27);
            this.btnApplySettings.TabIndex = 2;
            this.btnApplySettings.Text = "Save settings";
            this.toolTip1.SetToolTip(this.btnApplySettings, "Save all settings to the settings file\r\n(hold down Ctrl to select file destination)");
            this.btnApplySettings.UseVisualStyleBackColor = true;
            this.btnApplySettings.Click += new System.EventHandler(this.btnApplySettings_Click);
            // 
            // btnShowSimulatedValues
            // 
            this.btnShowSimulatedValues.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnShowSimulatedValues.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnShowSimulatedValues.Location = new System.Drawing.Point(214, 584);
            this.btnShowSimulatedValues.Name = "btnShowSimulatedValues";
            this.btnShowSimulatedValues.Size = new System.Drawing.Size(98, 27);
            this.btnShowSimulatedValues.TabIndex = 19;
            this.btnShowSimulatedValues.Text = "Simulator setup...";
            this.toolTip1.SetToolTip(this.btnShowSimulatedValues, "Enter simulated pumping station values ");
            this.btnShowSimulatedValues.UseVisualStyleBackColor = true;
            this.btnShowSimulatedValues.Click += new System.EventHandler(this.btnShowSimulatedValues_Click);
            // 
            // mServiceStateTimer
            // 
            this.mServiceStateTimer.Enabled = true;
            this.mServiceStateTimer.Interval = 500;
            this.mServiceStateTimer.Tick += new System.EventHandler(this.mServiceStateTimer_Tick);
            // 
            // mEventLog
            // 
            this.mEventLog.EnableRaisingEvents = true;
            this.mEventLog.Log = "Application";
            this.mEventLog.Source = "Valnetra-Dorbelia Integration Service";
            this.mEventLog.SynchronizingObject = this;
            this.mEventLog.EntryWritten += new System.Diagnostics.EntryWrittenEventHandler(this.mEventLog_EntryWritten);
            // 
            // imageListTestIcons
            // 
            this.imageListTestIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTestIcons.ImageStream")));
            this.imageListTestIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTestIcons.Images.SetKeyName(0, "ComTestNotTested.gif");
            this.imageListTestIcons.Images.SetKeyName(1, "ComTestOk.gif");
            this.imageListTestIcons.Images.SetKeyName(2, "ComTestNotOk.gif");
            // 
            // imageListAppIcons
            // 
            this.imageListAppIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListAppIcons.ImageStream")));
            this.imageListAppIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListAppIcons.Images.SetKeyName(0, "Valnetra.gif");
            this.imageListAppIcons.Images.SetKeyName(1, "sitepro.gif");
            this.imageListAppIcons.Images.SetKeyName(2, "Lynx.gif");
            // 
            // mGridTimer
            // 
            this.mGridTimer.Enabled = true;
            this.mGridTimer.Interval = 1000;
            this.mGridTimer.Tick += new System.EventHandler(this.mGridTimer_Tick);
            // 
            // workerLoadLogs
            // 
            this.workerLoadLogs.DoWork += new System.ComponentModel.DoWorkEventHandler(this.workerLoadLogs_DoWork);
            // 
            // timerClock
            // 
            this.timerClock.Enabled = true;
            this.timerClock.Interval = 250;
            this.timerClock.Tick += new System.EventHandler(this.timerClock_Tick);
            // 
            // cbIncludeWarningsInFaultMessage
            // 
            this.cbIncludeWarningsInFaultMessage.AutoSize = true;
            this.cbIncludeWarningsInFaultMessage.Location = new System.Drawing.Point(30, 380);
            this.cbIncludeWarningsInFaultMessage.Name = "cbIncludeWarningsInFaultMessage";
            this.cbIncludeWarningsInFaultMessage.Size = new System.Drawing.Size(276, 17);
            this.cbIncludeWarningsInFaultMessage.TabIndex = 4;
            this.cbIncludeWarningsInFaultMessage.Text = "Include pumping station warnings in FAULT message";
            this.toolTip1.SetToolTip(this.cbIncludeWarningsInFaultMessage, "Include both alarms and warnings when FAULT status is reported to Valnetra Pump API");
            this.cbIncludeWarningsInFaultMessage.UseVisualStyleBackColor = true;
            // 
            // PelmeFenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(860, 655);
            this.Controls.Add(this.btnShowSimulatedValues);
            this.Controls.Add(this.cbStationDemoModeEnabled);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.btnApplySettings);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnLoadSettings);
            this.Controls.Add(this.statusStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(855, 667);
            this.Name = "PelmeFenForm";
            this.Text = "<title + version from assemblyinfo>";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmTool_FormClosing);
            this.Load += new System.EventHandler(this.frmTool_Load);
            this.tabControl.ResumeLayout(false);
            this.tabPageIntro.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTab1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTab2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTab3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxService)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxValnetraInterface)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxValnetraApp)).EndInit();
            this.tabPageStations.ResumeLayout(false);
            this.gbStations.ResumeLayout(false);
            this.gbStations.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPressureSensor)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPortNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numModbusUnitId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPumpCapacity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNumberOfPumps)).EndInit();
            this.tabPageCom.ResumeLayout(false);
            this.groupBoxManualControlOfPumpingStation.ResumeLayout(false);
            this.groupBoxManualControlOfPumpingStation.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numModbusUnitIdForTesting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPortNoForTesting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTestStep2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTestStep1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxComTest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPageValnetra.ResumeLayout(false);
            this.tabPageValnetra.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBoxValnetraPumpApiAccess.ResumeLayout(false);
            this.groupBoxValnetraPumpApiAccess.PerformLayout();
            this.tabPageLog.ResumeLayout(false);
            this.tabPageLog.PerformLayout();
            this.tabPageLatestData.ResumeLayout(false);
            this.tabPageLatestData.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mEventLog)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageValnetra;
        private System.Windows.Forms.TabPage tabPageCom;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tabPageStations;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox gbStations;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripProgressBar progressBar;
        private System.Windows.Forms.Button btnLoadSettings;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Button btnApplySettings;
        private System.Windows.Forms.Button btnTestCom;
        private System.Windows.Forms.Button btnApplyStation;
        private System.Windows.Forms.Button btnAddStation;
        private System.Windows.Forms.ToolStripStatusLabel serviceState;
        private System.Windows.Forms.ToolStripStatusLabel statusMessage;
        private System.Windows.Forms.ComboBox cbbStopBits;
        private System.Windows.Forms.ComboBox cbbParity;
        private System.Windows.Forms.ComboBox cbbBaudRate;
        private System.Windows.Forms.ComboBox cbbComPort;
        private System.Windows.Forms.Button btnRemoveStation;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.ComboBox cbbFlowUnit;
        private System.Windows.Forms.ListBox listBoxStations;
        private System.Windows.Forms.NumericUpDown numPumpCapacity;
        private System.Windows.Forms.NumericUpDown numNumberOfPumps;
        private System.Windows.Forms.NumericUpDown numModbusUnitId;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnDefaultComSettings;
        private System.Windows.Forms.TabPage tabPageIntro;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.ServiceProcess.ServiceController mServiceController;
        private System.Windows.Forms.Timer mServiceStateTimer;
        private System.Windows.Forms.TabPage tabPageLog;
        private System.Windows.Forms.RichTextBox rtbLog;
        private System.Windows.Forms.Label label12;
        private System.Diagnostics.EventLog mEventLog;
        private System.Windows.Forms.Button btnStartService;
        private System.Windows.Forms.Button btnStopService;
        private System.Windows.Forms.Button btnClearLog;
        private System.Windows.Forms.PictureBox pictureBoxValnetraApp;
        private System.Windows.Forms.PictureBox pictureBoxValnetraInterface;
        private System.Windows.Forms.PictureBox pictureBoxService;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBoxTab2;
        private System.Windows.Forms.PictureBox pictureBoxTab1;
        private System.Windows.Forms.NumericUpDown numModbusUnitIdForTesting;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.PictureBox pictureBoxComTest;
        private System.Windows.Forms.PictureBox pictureBoxTestStep2;
        private System.Windows.Forms.ImageList imageListTestIcons;
        private System.Windows.Forms.PictureBox pictureBoxTestStep1;
        private System.Windows.Forms.PictureBox pictureBox12;
        private System.Windows.Forms.PictureBox pictureBox11;
        private System.Windows.Forms.PictureBox pictureBoxTab3;
        private System.Windows.Forms.PictureBox pictureBox13;
        private System.Windows.Forms.PictureBox pictureBox9;
        private System.Windows.Forms.PictureBox pictureBox8;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label labelValnetraInterface;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Button btnDetectComports;
        private System.Windows.Forms.ImageList imageListAppIcons;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rbModbusTcp;
        private System.Windows.Forms.RadioButton rbModbusRtu;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.NumericUpDown numPortNumber;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.NumericUpDown numPortNoForTesting;
        private IpAddress txtModbusTcpIpAddr;
        private IpAddress txtIPAddrForTesting;
        private System.Windows.Forms.PictureBox pictureBox10;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Timer mGridTimer;
        private System.ComponentModel.BackgroundWorker workerLoadLogs;
        private System.Windows.Forms.RadioButton rbWebApi;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox tbWebApiSecret;
        private System.Windows.Forms.TextBox tbWebApiBaseUrl;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Button btnTestWebApi;
        private System.Windows.Forms.Button btnTestWebApiDataTransmit;
        private System.Windows.Forms.TextBox tbPumpStationID;
        private System.Windows.Forms.Button btnResumeOperation;
        private System.Windows.Forms.Button btnShutdown;
        private System.Windows.Forms.TabPage tabPageLatestData;
        private System.Windows.Forms.RichTextBox rtbActiveFaults;
        private System.Windows.Forms.RichTextBox rtbStationsData;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label labelLatestStationDataHeadline;
        private System.Windows.Forms.CheckBox cbAllowApiToStopStation;
        private System.Windows.Forms.CheckBox cbStationDemoModeEnabled;
        private System.Windows.Forms.RadioButton rbWebApiSimulated;
        private System.Windows.Forms.Button btnResetToken;
        private System.Windows.Forms.Button btnResetUrl;
        private System.Windows.Forms.GroupBox groupBoxValnetraPumpApiAccess;
        private System.Windows.Forms.NumericUpDown numPressureSensor;
        private System.Windows.Forms.ComboBox cbbPressueUnit;
        private System.Windows.Forms.GroupBox groupBoxManualControlOfPumpingStation;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbbPumpingStations;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label labelClock;
        private System.Windows.Forms.Timer timerClock;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnShowSimulatedValues;
        private System.Windows.Forms.CheckBox cbAutoStartService;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.Button btnResetDateTimeFormat;
        private System.Windows.Forms.TextBox tbDateTimeFormat;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.CheckBox cbIncludeWarningsInFaultMessage;
    }
}
