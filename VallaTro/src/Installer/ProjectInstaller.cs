/*
 * Registers the program as a Windows service at install time: the install tool finds this class
 * through RunInstaller, then runs the LocalSystem process installer and the automatic-start
 * service installer that are added to Installers.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace VallaTro.Installer
{
    [RunInstaller(true)]
    public class ProjectInstaller : System.Configuration.Install.Installer
    {
        private ServiceProcessInstaller ServiceProcessInstaller1;
        private ServiceInstaller ServiceInstaller1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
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
        /// ServiceName must match the name TGservice sets and the name Main gives
        /// ServiceController, or the command-line start and stop look up another service.
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.ServiceInstaller1 = new System.ServiceProcess.ServiceInstaller();
            // 
            // ServiceProcessInstaller1
            // 
            this.ServiceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.ServiceProcessInstaller1.Password = null;
            this.ServiceProcessInstaller1.Username = null;
            // 
            // ServiceInstaller1
            // 
            this.ServiceInstaller1.Description = "Valnetra Lynx and Dorbelia Hydro Multi Pump Controller Integration Service";
            this.ServiceInstaller1.DisplayName = "Valnetra-Dorbelia Integration Service";
            this.ServiceInstaller1.ServiceName = "Valnetra-Dorbelia Integration Service";
            this.ServiceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.ServiceProcessInstaller1,
            this.ServiceInstaller1});

        }
    }
}
