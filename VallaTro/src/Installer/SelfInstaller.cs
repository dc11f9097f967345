/*
 * Installs or uninstalls the running executable as a Windows service by passing its own path to
 * the framework's install helper.
 */
using System.Reflection;
using System.Configuration.Install;

namespace VallaTro.Installer
{
    public static class SelfInstaller
    {
        private static readonly string mExePath = Assembly.GetExecutingAssembly().Location;

        public static void InstallMe()
        {
            ManagedInstallerClass.InstallHelper(new string[] { mExePath });
        }
        /// <summary>
        /// Unlike InstallMe, whose failure reaches Main's catch, an uninstall failure is swallowed
        /// and reported as false.
        /// </summary>
        public static bool UninstallMe()
        {
            try
            {
                ManagedInstallerClass.InstallHelper(new string[] { "/u", mExePath });
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
