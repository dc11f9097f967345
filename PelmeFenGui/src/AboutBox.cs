namespace PelmeFen.Gui
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// Plain about dialog. Title and version are read from the attributes of this assembly.
    /// </summary>
    public class AboutBox : Form
    {
        private readonly Label labelTitle;
        private readonly Label labelVersion;
        private readonly Button okButton;

        public AboutBox()
        {
            this.labelTitle = new Label();
            this.labelVersion = new Label();
            this.okButton = new Button();
            // Layout is suspended until ResumeLayout and PerformLayout at the end, so the controls
            // are arranged once.
            this.SuspendLayout();

            this.labelTitle.AutoSize = true;
            // Bold variant of the form's own font.
            this.labelTitle.Font = new Font(this.Font, FontStyle.Bold);
            this.labelTitle.Location = new Point(16, 16);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Text = this.AssemblyTitle;

            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new Point(16, 40);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Text = "Version " + this.AssemblyVersionDorbeliaStyle;

            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(197, 72);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";

            // The same button is both Accept and Cancel, so Enter and Esc both close the dialog
            // with DialogResult.OK.
            this.AcceptButton = this.okButton;
            this.CancelButton = this.okButton;
            this.ClientSize = new Size(288, 110);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About " + this.AssemblyTitle;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The AssemblyTitle attribute, or the assembly's name when it has none.
        /// </summary>
        public string AssemblyTitle
        {
            get
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                // This is null when the assembly has no AssemblyTitle attribute.
                AssemblyTitleAttribute title = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute));

                // An empty title also falls back to the assembly name.
                if (title != null && title.Title.Length > 0)
                {
                    return title.Title;
                }

                return assembly.GetName().Name;
            }
        }

        /// <summary>
        /// The assembly version as major.minor.build, e.g. "1.0.0".
        /// </summary>
        public string AssemblyVersionDorbeliaStyle
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
            }
        }
    }
}
