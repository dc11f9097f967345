using System;
using System.Management;

namespace IntegrationUtil.Logic
{
    /// <summary>
    /// Singleton; the first caller's service name is kept and later names passed to GetInstance are
    /// ignored.
    /// </summary>
    public class ServiceUtility
    {
        private static ServiceUtility _instance = null;
        private static String _serviceName = null;

        public static ServiceUtility GetInstance(String serviceName)
        {
            if (_instance == null)
            {
                _instance = new ServiceUtility();
                _serviceName = serviceName;
            }
            return _instance;
        }

        private ServiceUtility()
        {

        }

        /// <summary>
        /// Controls the StartMode of the service (automatic at boot or manual).
        /// </summary>
        /// <param name="automaticStartEnabled">True for automatic start.</param>
        public void UpdateStartMode(bool automaticStartEnabled)
        {
            // The service name is quoted into the WMI object path, so it must match the installed
            // service name exactly.
            using (ManagementObject mng = new ManagementObject(new ManagementPath(String.Format("Win32_Service.Name='{0}'", _serviceName))))
            {
                var targetStartMode = automaticStartEnabled ? "Automatic" : "Manual";

                // get the service start mode
                var serviceStartMode = mng["StartMode"].ToString();

                // Only changes the start mode when it differs, so repeated calls leave an already
                // matching service untouched. The service reports "Auto" for "Automatic".
                if (!targetStartMode.StartsWith(serviceStartMode, StringComparison.OrdinalIgnoreCase))
                    mng.InvokeMethod("ChangeStartMode", new object[] { targetStartMode });
            }
        }
    }
}
