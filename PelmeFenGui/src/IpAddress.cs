namespace PelmeFen.Gui
{
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Text box for an IP address. Value is the address as text, without surrounding blanks; it is
    /// not checked here, the callers parse it where they need an address.
    /// </summary>
    public class IpAddress : TextBox
    {
        [DefaultValue("")]
        public string Value
        {
            get
            {
                return this.Text.Trim();
            }
            set
            {
                this.Text = value ?? string.Empty;
            }
        }
    }
}
