/*
 * A dialog that shows and edits the simulated pumping-station values held in the shared
 * SimulatedPumpingData singleton and sends them out over IPC. On load it copies flow, pressure,
 * setpoint, two fault codes and six pump statuses into text boxes and radio-button groups. The
 * stored m3/h, bar and psi values are converted into the units configured for the first station
 * id. Each unit label's Tag keeps the chosen unit enum so Apply can convert entries back to the
 * stored units. Apply writes the fields into the same singleton and passes it to IpcSender. Close
 * runs Apply first and then closes the form.
 */
using IntegrationUtil.Conf;
using IntegrationUtil.Logic.IPC;
using IntegrationUtil.Logic.Utilities;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace PelmeFen.Gui
{
    public class PumpingStationSimulatorForm : Form
    {
        private IContainer components;
        private Button okButton;
        private Label label1;
        private TextBox txtFlow;
        private Button btnApply;
        /// <summary>
        /// Load sets Text and Tag to the configured unit; with no station configured, Tag stays
        /// null and Apply stores the typed number unconverted.
        /// </summary>
        private Label labelFlowRateUnit;
        private Label labelPressureUnit2;
        private TextBox txtPressure;
        private Label label4;
        /// <summary>
        /// Both pressure unit labels get the same unit and Tag in Load, so either Tag yields the
        /// same conversion in Apply.
        /// </summary>
        private Label labelPressureUnit1;
        private TextBox txtPressureSetpoint;
        private Label label6;
        private TextBox txtStationFaultCode;
        private Label label7;
        private TextBox txtSystemFaultCode;
        private Label label8;
        /// <summary>
        /// In rbXY, X is the pump (1-6) and Y the column: 1 Running, 2 Standby, 3 Faulted, 4 Not
        /// Installed. Each group box holds its own four buttons, so checking one unchecks the other
        /// three.
        /// </summary>
        private RadioButton rb11;
        private RadioButton rb12;
        private RadioButton rb13;
        private RadioButton rb14;
        private GroupBox groupBox1;
        private Label label9;
        private Label label10;
        private Label label11;
        private Label label12;
        private GroupBox groupBox2;
        private RadioButton rb21;
        private RadioButton rb24;
        private RadioButton rb22;
        private RadioButton rb23;
        /// <summary>
        /// Group box numbers skip: groupBox5 is pump 3, groupBox8 pump 4, groupBox11 pump 5,
        /// groupBox14 pump 6.
        /// </summary>
        private GroupBox groupBox5;
        private RadioButton rb31;
        private RadioButton rb34;
        private RadioButton rb32;
        private RadioButton rb33;
        private GroupBox groupBox8;
        private RadioButton rb41;
        private RadioButton rb44;
        private RadioButton rb42;
        private RadioButton rb43;
        private GroupBox groupBox11;
        private RadioButton rb51;
        private RadioButton rb54;
        private RadioButton rb52;
        private RadioButton rb53;
        private GroupBox groupBox14;
        private RadioButton rb61;
        private RadioButton rb64;
        private RadioButton rb62;
        private RadioButton rb63;
        private Label label13;
        private Label label14;
        private TableLayoutPanel tableLayoutPanel1;

        #region Constructors

        public PumpingStationSimulatorForm()
        {
            InitializeComponent();
        }
        #endregion


        /// <summary>
        /// Runs each time the form opens, so it always shows the singleton's current values.
        /// </summary>
        private void PumpingStationSimulatorForm_Load(object sender, EventArgs e)
        {
            SimulatedPumpingData data = SimulatedPumpingData.Instance;

            // Cleared first so they stay blank when no station id exists; Apply then keeps the
            // stored values.
            txtFlow.Text = "";
            txtPressure.Text = "";
            txtPressureSetpoint.Text = "";

            // Zero or negative codes show blank, and Apply turns blank into 0, so -5 comes back as
            // 0.
            txtStationFaultCode.Text = (data.StationFaultCode > 0) ? data.StationFaultCode.ToString() : "";
            txtSystemFaultCode.Text = (data.SystemFaultCode > 0) ? data.SystemFaultCode.ToString() : "";

            UpdateStatus(data.PumpStatus1, rb11, rb12, rb13, rb14);
            UpdateStatus(data.PumpStatus2, rb21, rb22, rb23, rb24);
            UpdateStatus(data.PumpStatus3, rb31, rb32, rb33, rb34);
            UpdateStatus(data.PumpStatus4, rb41, rb42, rb43, rb44);
            UpdateStatus(data.PumpStatus5, rb51, rb52, rb53, rb54);
            UpdateStatus(data.PumpStatus6, rb61, rb62, rb63, rb64);

            // Settings are reloaded on every open; only the units of the first station id are
            // used.
            Cfg cfg = Cfg.Valnetra();
            cfg.LoadSettings();
            var ids = cfg.GetStationIds();
            if (ids.Count > 0)
            {
                // Enum.Parse throws if the configured text is not a name of the enum.
                var unitPressure = (PressureUnitType)Enum.Parse(typeof(PressureUnitType), cfg.Get(ids[0], Cfg.StationCfg.PressureUnit, CfgDefaults.PressureUnit.ToString()));
                var unitFlow = (FlowUnitType)Enum.Parse(typeof(FlowUnitType), cfg.Get(ids[0], Cfg.StationCfg.FlowUnit, CfgDefaults.FlowUnit.ToString()));
                labelPressureUnit1.Text = unitPressure.GetText();
                labelPressureUnit1.Tag = unitPressure;
                labelPressureUnit2.Text = unitPressure.GetText();
                labelPressureUnit2.Tag = unitPressure;
                labelFlowRateUnit.Text = unitFlow.GetText();
                labelFlowRateUnit.Tag = unitFlow;

                // One decimal in the current culture: a setpoint of 45.67 psi shown in psi reads
                // "45.7", so an Apply without edits stores 45.7.
                txtFlow.Text = String.Format("{0:0.0}", UnitConversionUtility.ConvertFlow(data.FlowInM3ph, FlowUnitType.m3ph, unitFlow));
                txtPressure.Text = String.Format("{0:0.0}", UnitConversionUtility.ConvertPressure(data.PressureInBar, PressureUnitType.bar, unitPressure));
                txtPressureSetpoint.Text = String.Format("{0:0.0}", UnitConversionUtility.ConvertPressure(data.PressureSetpointInPsi, PressureUnitType.psi, unitPressure));
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            SimulatedPumpingData data = SimulatedPumpingData.Instance;

            // Parsed with the current culture, which matches the String.Format output on load.
            // A blank box, as shown with no station configured, keeps the stored value; other
            // text that does not parse stores 0.0 with no message.
            if (Double.TryParse(txtFlow.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out double flow))
            {
                // Tag is only an enum when Load found a station.
                if (labelFlowRateUnit.Tag is FlowUnitType)
                {
                    data.FlowInM3ph = UnitConversionUtility.ConvertFlow(flow, (FlowUnitType)labelFlowRateUnit.Tag, FlowUnitType.m3ph);
                }
                else
                {
                    data.FlowInM3ph = flow;
                }
            }
            else if (txtFlow.Text.Length > 0)
            {
                data.FlowInM3ph = 0.0;   
            }

            if (Double.TryParse(txtPressure.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out double pressure))
            {
                if (labelPressureUnit1.Tag is PressureUnitType)
                {
                    data.PressureInBar = UnitConversionUtility.ConvertPressure(pressure, (PressureUnitType)labelPressureUnit1.Tag, PressureUnitType.bar);
                }
                else
                {
                    data.PressureInBar = pressure;
                }
            }
            else if (txtPressure.Text.Length > 0)
            {
                data.PressureInBar = 0.0;
            }

            if (Double.TryParse(txtPressureSetpoint.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out double pressureSetpoint))
            {
                if (labelPressureUnit2.Tag is PressureUnitType)
                {
                    data.PressureSetpointInPsi = UnitConversionUtility.ConvertPressure(pressureSetpoint, (PressureUnitType)labelPressureUnit2.Tag, PressureUnitType.psi);
                }
                else
                {
                    data.PressureSetpointInPsi = pressureSetpoint;
                }
            }
            else if (txtPressureSetpoint.Text.Length > 0)
            {
                data.PressureSetpointInPsi = 0.0;
            }


            // Blank or non-numeric text stores 0 here, unlike the flow and pressure boxes, where a
            // blank keeps the stored value.
            if (Int32.TryParse(txtStationFaultCode.Text, out int faultCode))
            {                
                data.StationFaultCode = faultCode;
            }
            else
            {
                data.StationFaultCode = 0;
            }

            if (Int32.TryParse(txtSystemFaultCode.Text, out int systemCode))
            {
                data.SystemFaultCode = systemCode;
            }
            else
            {
                data.SystemFaultCode = 0;
            }


            // The fourth button of each group is not read; ReadStatus returns OFF
            // whenever none of the first three is checked.
            data.PumpStatus1 = ReadStatus(rb11, rb12, rb13);
            data.PumpStatus2 = ReadStatus(rb21, rb22, rb23);
            data.PumpStatus3 = ReadStatus(rb31, rb32, rb33);
            data.PumpStatus4 = ReadStatus(rb41, rb42, rb43);
            data.PumpStatus5 = ReadStatus(rb51, rb52, rb53);
            data.PumpStatus6 = ReadStatus(rb61, rb62, rb63);


            // The singleton is changed before this send, so the edits stay in it whatever the send
            // does.
            IpcSender.GetInstance().WriteSimulatedPumpingData(data);
        }

        /// <summary>
        /// okButton is also the AcceptButton, so Enter applies and closes too.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // PerformClick raises btnApply's Click handler, so the data is applied and sent before
            // the form closes.
            btnApply.PerformClick();
            Close();
        }


        /// <summary>
        /// Checks exactly one of the four buttons. OFF falls to the default case and shows as Not
        /// Installed, which ReadStatus maps back to OFF.
        /// </summary>
        private void UpdateStatus(PumpStatusType pumpStatus, RadioButton on, RadioButton standby, RadioButton fault, RadioButton notInstalled)
        {
            switch (pumpStatus)
            {
                case PumpStatusType.ON:
                    on.Checked = true;
                    break;
                // FAULT is shown with the Faulted button.
                case PumpStatusType.FAULT:
                    fault.Checked = true;
                    break;
                case PumpStatusType.STANDBY:
                    standby.Checked = true;
                    break;
                // Unknown and any unlisted status show as Not Installed. ReadStatus then returns
                // OFF, so Unknown does not survive an Apply.
                case PumpStatusType.UNKNOWN:
                default:
                    notInstalled.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Checked in order ON, STANDBY, FAULT; only one button per group box can be checked, so at
        /// most one branch matches.
        /// </summary>
        private PumpStatusType ReadStatus(RadioButton on, RadioButton standby, RadioButton fault)
        {
            if (on.Checked)
            {
                return PumpStatusType.ON;
            }
            else if (standby.Checked)
            {
                return PumpStatusType.STANDBY;
            }
            else if (fault.Checked)
            {
                return PumpStatusType.FAULT;
            }

            return PumpStatusType.OFF;
        }      

        /// <summary>
        /// The components container is disposed only on an explicit dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a 5-row, 3-column table of label, text box and unit, then six pump group boxes
        /// under shared column headings. Minimum and maximum size are equal, so the form cannot be
        /// resized. It also wires the Load and button Click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PumpingStationSimulatorForm));
            this.okButton = new Button();
            this.label1 = new Label();
            this.txtFlow = new TextBox();
            this.btnApply = new Button();
            this.labelFlowRateUnit = new Label();
            this.labelPressureUnit2 = new Label();
            this.txtPressure = new TextBox();
            this.label4 = new Label();
            this.labelPressureUnit1 = new Label();
            this.txtPressureSetpoint = new TextBox();
            this.label6 = new Label();
            this.txtStationFaultCode = new TextBox();
            this.label7 = new Label();
            this.txtSystemFaultCode = new TextBox();
            this.label8 = new Label();
            this.rb11 = new RadioButton();
            this.rb12 = new RadioButton();
            this.rb13 = new RadioButton();
            this.rb14 = new RadioButton();
            this.groupBox1 = new GroupBox();
            this.label9 = new Label();
            this.label10 = new Label();
            this.label11 = new Label();
            this.label12 = new Label();
            this.groupBox2 = new GroupBox();
            this.rb21 = new RadioButton();
            this.rb24 = new RadioButton();
            this.rb22 = new RadioButton();
            this.rb23 = new RadioButton();
            this.groupBox5 = new GroupBox();
            this.rb31 = new RadioButton();
            this.rb34 = new RadioButton();
            this.rb32 = new RadioButton();
            this.rb33 = new RadioButton();
            this.groupBox8 = new GroupBox();
            this.rb41 = new RadioButton();
            this.rb44 = new RadioButton();
            this.rb42 = new RadioButton();
            this.rb43 = new RadioButton();
            this.groupBox11 = new GroupBox();
            this.rb51 = new RadioButton();
            this.rb54 = new RadioButton();
            this.rb52 = new RadioButton();
            this.rb53 = new RadioButton();
            this.groupBox14 = new GroupBox();
            this.rb61 = new RadioButton();
            this.rb64 = new RadioButton();
            this.rb62 = new RadioButton();
            this.rb63 = new RadioButton();
            this.label13 = new Label();
            this.label14 = new Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.groupBox14.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.DialogResult = DialogResult.Cancel;
            this.okButton.FlatStyle = FlatStyle.System;
            this.okButton.Location = new Point(545, 734);
            this.okButton.Margin = new Padding(4, 5, 4, 5);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(112, 35);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "&Close";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 88);
            this.label1.Margin = new Padding(3, 6, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(74, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Flow rate";
            // 
            // txtFlow
            // 
            this.txtFlow.Location = new Point(213, 85);
            this.txtFlow.MaxLength = 10;
            this.txtFlow.Name = "txtFlow";
            this.txtFlow.Size = new Size(113, 26);
            this.txtFlow.TabIndex = 6;
            // 
            // btnApply
            // 
            this.btnApply.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnApply.FlatStyle = FlatStyle.System;
            this.btnApply.Location = new Point(409, 734);
            this.btnApply.Margin = new Padding(4, 5, 4, 5);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new Size(112, 35);
            this.btnApply.TabIndex = 12;
            this.btnApply.Text = "&Apply";
            this.btnApply.Click += new EventHandler(this.btnApply_Click);
            // 
            // labelFlowRateUnit
            // 
            this.labelFlowRateUnit.AutoSize = true;
            this.labelFlowRateUnit.Location = new Point(343, 88);
            this.labelFlowRateUnit.Margin = new Padding(3, 6, 3, 0);
            this.labelFlowRateUnit.Name = "labelFlowRateUnit";
            this.labelFlowRateUnit.Size = new Size(44, 20);
            this.labelFlowRateUnit.TabIndex = 7;
            this.labelFlowRateUnit.Text = "m3/h";
            // 
            // labelPressureUnit2
            // 
            this.labelPressureUnit2.AutoSize = true;
            this.labelPressureUnit2.Location = new Point(343, 47);
            this.labelPressureUnit2.Margin = new Padding(3, 6, 3, 0);
            this.labelPressureUnit2.Name = "labelPressureUnit2";
            this.labelPressureUnit2.Size = new Size(32, 20);
            this.labelPressureUnit2.TabIndex = 5;
            this.labelPressureUnit2.Text = "bar";
            // 
            // txtPressure
            // 
            this.txtPressure.Location = new Point(213, 44);
            this.txtPressure.MaxLength = 10;
            this.txtPressure.Name = "txtPressure";
            this.txtPressure.Size = new Size(113, 26);
            this.txtPressure.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(3, 47);
            this.label4.Margin = new Padding(3, 6, 3, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(72, 20);
            this.label4.TabIndex = 3;
            this.label4.Text = "Pressure";
            // 
            // labelPressureUnit1
            // 
            this.labelPressureUnit1.AutoSize = true;
            this.labelPressureUnit1.Location = new Point(343, 6);
            this.labelPressureUnit1.Margin = new Padding(3, 6, 3, 0);
            this.labelPressureUnit1.Name = "labelPressureUnit1";
            this.labelPressureUnit1.Size = new Size(29, 20);
            this.labelPressureUnit1.TabIndex = 2;
            this.labelPressureUnit1.Text = "psi";
            // 
            // txtPressureSetpoint
            // 
            this.txtPressureSetpoint.Location = new Point(213, 3);
            this.txtPressureSetpoint.MaxLength = 10;
            this.txtPressureSetpoint.Name = "txtPressureSetpoint";
            this.txtPressureSetpoint.Size = new Size(113, 26);
            this.txtPressureSetpoint.TabIndex = 1;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(3, 6);
            this.label6.Margin = new Padding(3, 6, 3, 0);
            this.label6.Name = "label6";
            this.label6.Size = new Size(136, 20);
            this.label6.TabIndex = 0;
            this.label6.Text = "Pressure Setpoint";
            // 
            // txtStationFaultCode
            // 
            this.txtStationFaultCode.Location = new Point(213, 126);
            this.txtStationFaultCode.MaxLength = 3;
            this.txtStationFaultCode.Name = "txtStationFaultCode";
            this.txtStationFaultCode.Size = new Size(113, 26);
            this.txtStationFaultCode.TabIndex = 9;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(3, 129);
            this.label7.Margin = new Padding(3, 6, 3, 0);
            this.label7.Name = "label7";
            this.label7.Size = new Size(142, 20);
            this.label7.TabIndex = 8;
            this.label7.Text = "Station Fault Code";
            // 
            // txtSystemFaultCode
            // 
            this.txtSystemFaultCode.Location = new Point(213, 167);
            this.txtSystemFaultCode.MaxLength = 3;
            this.txtSystemFaultCode.Name = "txtSystemFaultCode";
            this.txtSystemFaultCode.Size = new Size(113, 26);
            this.txtSystemFaultCode.TabIndex = 12;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(3, 170);
            this.label8.Margin = new Padding(3, 6, 3, 0);
            this.label8.Name = "label8";
            this.label8.Size = new Size(144, 20);
            this.label8.TabIndex = 11;
            this.label8.Text = "System Fault Code";
            // 
            // rb11
            // 
            this.rb11.AutoSize = true;
            this.rb11.Location = new Point(172, 25);
            this.rb11.Name = "rb11";
            this.rb11.Size = new Size(21, 20);
            this.rb11.TabIndex = 42;
            this.rb11.TabStop = true;
            this.rb11.UseVisualStyleBackColor = true;
            // 
            // rb12
            // 
            this.rb12.AutoSize = true;
            this.rb12.Location = new Point(270, 25);
            this.rb12.Name = "rb12";
            this.rb12.Size = new Size(21, 20);
            this.rb12.TabIndex = 42;
            this.rb12.TabStop = true;
            this.rb12.UseVisualStyleBackColor = true;
            // 
            // rb13
            // 
            this.rb13.AutoSize = true;
            this.rb13.Location = new Point(379, 25);
            this.rb13.Name = "rb13";
            this.rb13.Size = new Size(21, 20);
            this.rb13.TabIndex = 42;
            this.rb13.TabStop = true;
            this.rb13.UseVisualStyleBackColor = true;
            // 
            // rb14
            // 
            this.rb14.AutoSize = true;
            this.rb14.Location = new Point(484, 25);
            this.rb14.Name = "rb14";
            this.rb14.Size = new Size(21, 20);
            this.rb14.TabIndex = 42;
            this.rb14.TabStop = true;
            this.rb14.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rb11);
            this.groupBox1.Controls.Add(this.rb14);
            this.groupBox1.Controls.Add(this.rb12);
            this.groupBox1.Controls.Add(this.rb13);
            this.groupBox1.Location = new Point(31, 301);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(623, 62);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Pump 1";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(199, 278);
            this.label9.Name = "label9";
            this.label9.Size = new Size(69, 20);
            this.label9.TabIndex = 2;
            this.label9.Text = "Running";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new Point(296, 278);
            this.label10.Name = "label10";
            this.label10.Size = new Size(68, 20);
            this.label10.TabIndex = 3;
            this.label10.Text = "Standby";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new Point(406, 278);
            this.label11.Name = "label11";
            this.label11.Size = new Size(63, 20);
            this.label11.TabIndex = 4;
            this.label11.Text = "Faulted";
            // 
            // label12
            // 
            this.label12.Location = new Point(511, 278);
            this.label12.Name = "label12";
            this.label12.Size = new Size(143, 32);
            this.label12.TabIndex = 5;
            this.label12.Text = "Not Installed";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rb21);
            this.groupBox2.Controls.Add(this.rb24);
            this.groupBox2.Controls.Add(this.rb22);
            this.groupBox2.Controls.Add(this.rb23);
            this.groupBox2.Location = new Point(31, 369);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(623, 62);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Pump 2";
            // 
            // rb21
            // 
            this.rb21.AutoSize = true;
            this.rb21.Location = new Point(172, 25);
            this.rb21.Name = "rb21";
            this.rb21.Size = new Size(21, 20);
            this.rb21.TabIndex = 42;
            this.rb21.TabStop = true;
            this.rb21.UseVisualStyleBackColor = true;
            // 
            // rb24
            // 
            this.rb24.AutoSize = true;
            this.rb24.Location = new Point(484, 25);
            this.rb24.Name = "rb24";
            this.rb24.Size = new Size(21, 20);
            this.rb24.TabIndex = 42;
            this.rb24.TabStop = true;
            this.rb24.UseVisualStyleBackColor = true;
            // 
            // rb22
            // 
            this.rb22.AutoSize = true;
            this.rb22.Location = new Point(270, 25);
            this.rb22.Name = "rb22";
            this.rb22.Size = new Size(21, 20);
            this.rb22.TabIndex = 42;
            this.rb22.TabStop = true;
            this.rb22.UseVisualStyleBackColor = true;
            // 
            // rb23
            // 
            this.rb23.AutoSize = true;
            this.rb23.Location = new Point(379, 25);
            this.rb23.Name = "rb23";
            this.rb23.Size = new Size(21, 20);
            this.rb23.TabIndex = 42;
            this.rb23.TabStop = true;
            this.rb23.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.rb31);
            this.groupBox5.Controls.Add(this.rb34);
            this.groupBox5.Controls.Add(this.rb32);
            this.groupBox5.Controls.Add(this.rb33);
            this.groupBox5.Location = new Point(31, 440);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new Size(623, 62);
            this.groupBox5.TabIndex = 8;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Pump 3";
            // 
            // rb31
            // 
            this.rb31.AutoSize = true;
            this.rb31.Location = new Point(172, 25);
            this.rb31.Name = "rb31";
            this.rb31.Size = new Size(21, 20);
            this.rb31.TabIndex = 42;
            this.rb31.TabStop = true;
            this.rb31.UseVisualStyleBackColor = true;
            // 
            // rb34
            // 
            this.rb34.AutoSize = true;
            this.rb34.Location = new Point(484, 25);
            this.rb34.Name = "rb34";
            this.rb34.Size = new Size(21, 20);
            this.rb34.TabIndex = 42;
            this.rb34.TabStop = true;
            this.rb34.UseVisualStyleBackColor = true;
            // 
            // rb32
            // 
            this.rb32.AutoSize = true;
            this.rb32.Location = new Point(270, 25);
            this.rb32.Name = "rb32";
            this.rb32.Size = new Size(21, 20);
            this.rb32.TabIndex = 42;
            this.rb32.TabStop = true;
            this.rb32.UseVisualStyleBackColor = true;
            // 
            // rb33
            // 
            this.rb33.AutoSize = true;
            this.rb33.Location = new Point(379, 25);
            this.rb33.Name = "rb33";
            this.rb33.Size = new Size(21, 20);
            this.rb33.TabIndex = 42;
            this.rb33.TabStop = true;
            this.rb33.UseVisualStyleBackColor = true;
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.rb41);
            this.groupBox8.Controls.Add(this.rb44);
            this.groupBox8.Controls.Add(this.rb42);
            this.groupBox8.Controls.Add(this.rb43);
            this.groupBox8.Location = new Point(31, 511);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new Size(623, 62);
            this.groupBox8.TabIndex = 9;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Pump 4";
            // 
            // rb41
            // 
            this.rb41.AutoSize = true;
            this.rb41.Location = new Point(172, 25);
            this.rb41.Name = "rb41";
            this.rb41.Size = new Size(21, 20);
            this.rb41.TabIndex = 42;
            this.rb41.TabStop = true;
            this.rb41.UseVisualStyleBackColor = true;
            // 
            // rb44
            // 
            this.rb44.AutoSize = true;
            this.rb44.Location = new Point(484, 25);
            this.rb44.Name = "rb44";
            this.rb44.Size = new Size(21, 20);
            this.rb44.TabIndex = 42;
            this.rb44.TabStop = true;
            this.rb44.UseVisualStyleBackColor = true;
            // 
            // rb42
            // 
            this.rb42.AutoSize = true;
            this.rb42.Location = new Point(270, 25);
            this.rb42.Name = "rb42";
            this.rb42.Size = new Size(21, 20);
            this.rb42.TabIndex = 42;
            this.rb42.TabStop = true;
            this.rb42.UseVisualStyleBackColor = true;
            // 
            // rb43
            // 
            this.rb43.AutoSize = true;
            this.rb43.Location = new Point(379, 25);
            this.rb43.Name = "rb43";
            this.rb43.Size = new Size(21, 20);
            this.rb43.TabIndex = 42;
            this.rb43.TabStop = true;
            this.rb43.UseVisualStyleBackColor = true;
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.rb51);
            this.groupBox11.Controls.Add(this.rb54);
            this.groupBox11.Controls.Add(this.rb52);
            this.groupBox11.Controls.Add(this.rb53);
            this.groupBox11.Location = new Point(31, 582);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new Size(623, 62);
            this.groupBox11.TabIndex = 10;
            this.groupBox11.TabStop = false;
            this.groupBox11.Text = "Pump 5";
            // 
            // rb51
            // 
            this.rb51.AutoSize = true;
            this.rb51.Location = new Point(172, 25);
            this.rb51.Name = "rb51";
            this.rb51.Size = new Size(21, 20);
            this.rb51.TabIndex = 42;
            this.rb51.TabStop = true;
            this.rb51.UseVisualStyleBackColor = true;
            // 
            // rb54
            // 
            this.rb54.AutoSize = true;
            this.rb54.Location = new Point(484, 25);
            this.rb54.Name = "rb54";
            this.rb54.Size = new Size(21, 20);
            this.rb54.TabIndex = 42;
            this.rb54.TabStop = true;
            this.rb54.UseVisualStyleBackColor = true;
            // 
            // rb52
            // 
            this.rb52.AutoSize = true;
            this.rb52.Location = new Point(270, 25);
            this.rb52.Name = "rb52";
            this.rb52.Size = new Size(21, 20);
            this.rb52.TabIndex = 42;
            this.rb52.TabStop = true;
            this.rb52.UseVisualStyleBackColor = true;
            // 
            // rb53
            // 
            this.rb53.AutoSize = true;
            this.rb53.Location = new Point(379, 25);
            this.rb53.Name = "rb53";
            this.rb53.Size = new Size(21, 20);
            this.rb53.TabIndex = 42;
            this.rb53.TabStop = true;
            this.rb53.UseVisualStyleBackColor = true;
            // 
            // groupBox14
            // 
            this.groupBox14.Controls.Add(this.rb61);
            this.groupBox14.Controls.Add(this.rb64);
            this.groupBox14.Controls.Add(this.rb62);
            this.groupBox14.Controls.Add(this.rb63);
            this.groupBox14.Location = new Point(31, 653);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Size = new Size(623, 62);
            this.groupBox14.TabIndex = 11;
            this.groupBox14.TabStop = false;
            this.groupBox14.Text = "Pump 6";
            // 
            // rb61
            // 
            this.rb61.AutoSize = true;
            this.rb61.Location = new Point(172, 25);
            this.rb61.Name = "rb61";
            this.rb61.Size = new Size(21, 20);
            this.rb61.TabIndex = 42;
            this.rb61.TabStop = true;
            this.rb61.UseVisualStyleBackColor = true;
            // 
            // rb64
            // 
            this.rb64.AutoSize = true;
            this.rb64.Location = new Point(484, 25);
            this.rb64.Name = "rb64";
            this.rb64.Size = new Size(21, 20);
            this.rb64.TabIndex = 42;
            this.rb64.TabStop = true;
            this.rb64.UseVisualStyleBackColor = true;
            // 
            // rb62
            // 
            this.rb62.AutoSize = true;
            this.rb62.Location = new Point(270, 25);
            this.rb62.Name = "rb62";
            this.rb62.Size = new Size(21, 20);
            this.rb62.TabIndex = 42;
            this.rb62.TabStop = true;
            this.rb62.UseVisualStyleBackColor = true;
            // 
            // rb63
            // 
            this.rb63.AutoSize = true;
            this.rb63.Location = new Point(379, 25);
            this.rb63.Name = "rb63";
            this.rb63.Size = new Size(21, 20);
            this.rb63.TabIndex = 42;
            this.rb63.TabStop = true;
            this.rb63.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new Point(343, 129);
            this.label13.Margin = new Padding(3, 6, 3, 0);
            this.label13.Name = "label13";
            this.label13.Size = new Size(60, 20);
            this.label13.TabIndex = 10;
            this.label13.Text = "(0-255)";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new Point(343, 170);
            this.label14.Margin = new Padding(3, 6, 3, 0);
            this.label14.Name = "label14";
            this.label14.Size = new Size(60, 20);
            this.label14.TabIndex = 13;
            this.label14.Text = "(0-255)";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 210F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.tableLayoutPanel1.Controls.Add(this.label6, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelPressureUnit1, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtPressureSetpoint, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtPressure, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelPressureUnit2, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.label14, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.label13, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelFlowRateUnit, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label7, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.txtSystemFaultCode, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.label8, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.txtStationFaultCode, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.txtFlow, 1, 2);
            this.tableLayoutPanel1.Location = new Point(28, 28);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel1.Size = new Size(626, 206);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // PumpingStationSimulatorForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(684, 783);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.groupBox14);
            this.Controls.Add(this.groupBox11);
            this.Controls.Add(this.groupBox8);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.okButton);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MaximumSize = new Size(706, 839);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(706, 839);
            this.Name = "PumpingStationSimulatorForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Pumping Station Simulator";
            this.Load += new EventHandler(this.PumpingStationSimulatorForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.groupBox14.ResumeLayout(false);
            this.groupBox14.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
