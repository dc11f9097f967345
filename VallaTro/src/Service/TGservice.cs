/*
 * Runs the integration Logic as a Windows service driven by a one-second timer. The constructor
 * loads settings and builds the Logic, OnStart watches the settings file and starts the timer, and
 * OnStop stops it, saves changed settings and stops the Logic. Each tick reloads settings when
 * flagged, then uses two countdown counters to call TenSecondEvent every ten ticks and
 * OneHourEvent every 3600. Main handles install, uninstall, start and stop switches, or else runs
 * the service.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using IntegrationUtil.Conf;
using IntegrationUtil.Logic;
using System.Timers;
using VallaTro.Installer;

namespace VallaTro.Service
{
    public class TGservice : ServiceBase
    {

        FileSystemWatcher mSettingsWatcher;
        private System.Timers.Timer timer1sec;
        private System.ComponentModel.IContainer components;
        readonly Logic mLogic;

        /// <summary>
        /// Last text passed to WriteToEventLog; a message equal to it is not written again, so
        /// repeated identical messages appear once until another one intervenes.
        /// </summary>
        private string mPreviousLoggedMessage = "";
        /// <summary>
        /// Starts true so the first tick after start calls ReInit before any periodic event; the
        /// watcher sets it again on each settings-file write.
        /// </summary>
        private  bool mReloadSettings = true;
        /// <summary>
        /// Held through a tick; a poll can outlast the second, and the next tick is then skipped.
        /// </summary>
        private readonly object mTickLock = new object();
        /// <summary>
        /// Countdown counters decremented once per tick; an event fires when its counter is at or
        /// below 1, so starting at 0 fires both on the first tick.
        /// </summary>
        private int m_tenSecondEventCounter = 0;
        private int m_hourlyEventCounter = 0;
        private const int TenSecondsEventCounterStartValue = 10;
        private const int HourlyEventCounterStartValue = 3600;

        public TGservice()
        {
            InitializeComponent();

            timer1sec.Elapsed += new ElapsedEventHandler(timer1sec_Elapsed);
            Cfg cfg = Cfg.Valnetra();
            cfg.SettingsOwnerName = "Service";
            cfg.LoadSettings();

            mLogic = new Logic(ApplicationMode.ValnetraWebApi);
        }
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.timer1sec = new System.Timers.Timer();

            this.timer1sec.Interval = 1000;
            this.CanPauseAndContinue = true;
            this.ServiceName = "Valnetra-Dorbelia Integration Service";
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        protected override void OnStart(string[] args)
        {
            try
            {
                if (mSettingsWatcher == null)
                {
                    string path = TextFileCfg.GetFullSettingsPath(true);
                    // Splits the settings path at its last backslash, e.g. C:\Cfg\app.ini gives
                    // directory C:\Cfg and filter app.ini; with no backslash the next Substring
                    // throws and the service stops.
                    string filter = path.Substring(path.LastIndexOf('\\') + 1);
                    path = path.Substring(0, path.LastIndexOf('\\'));
                    mSettingsWatcher = new FileSystemWatcher();
                    mSettingsWatcher.Path = path.Replace('\\', Path.DirectorySeparatorChar);
                    mSettingsWatcher.Filter = filter;
                    mSettingsWatcher.NotifyFilter = NotifyFilters.LastWrite;
                    mSettingsWatcher.Changed += new FileSystemEventHandler(settingsWatcher_Changed);
                    mSettingsWatcher.EnableRaisingEvents = true;
                }
                // Cleared so the start message is written even if it equals the last text logged
                // before a stop.
                mPreviousLoggedMessage = "";
                timer1sec.Start();
                this.WriteToEventLog(this.ServiceName + " is started.", EventLogEntryType.Information);
            }
            catch (Exception ex)
            {
                this.WriteToEventLog("Failed to start "+this.ServiceName+"." + Environment.NewLine + ex.Message, EventLogEntryType.Error);
                this.Stop();
            }
        }
        
        protected override void OnStop()
        {
            try
            {
                timer1sec.Stop();
                if (Cfg.Valnetra().IsChanged)
                    Cfg.Valnetra().SaveSettings();
                mLogic.Stop();
                // Zeroed so the next start fires both events on its first tick.
                m_tenSecondEventCounter = 0;
                m_hourlyEventCounter = 0;
            }
            catch (Exception ex)
            {
                this.WriteToEventLog("Failed to stop " + this.ServiceName+ Environment.NewLine + ex.Message, EventLogEntryType.Error);
            }
        }

        private void settingsWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            // Only sets a flag; the reload itself happens on the next timer tick, inside the tick
            // lock.
            mReloadSettings = true;
        }

        private void timer1sec_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!System.Threading.Monitor.TryEnter(mTickLock))
                return;
            // The hourly event stays due until a tick reaches it, so a failed reload or poll
            // before it does not put it off for another hour.
            bool isHourlyEventReached = false;
            try
            {
                // The flag is cleared before ReInit, so a ReInit that throws is not retried on the
                // next tick; the catch retries it only when the ten-second event is due.
                if (mReloadSettings)
                {
                    mReloadSettings = false;
                    this.WriteToEventLog("Reloading settings from " + TextFileCfg.GetFullSettingsPath(true), EventLogEntryType.Information);
                    mLogic.ReInit();
                }

                if (m_tenSecondEventCounter <= 1)
                {
                    mLogic.TenSecondEvent();
                    if (Cfg.Valnetra().IsChanged)
                        Cfg.Valnetra().SaveSettings();
                    // WriteToEventLog drops this while it is still the last message, so it shows
                    // once after each different message such as a failure.
                    this.WriteToEventLog("Periodic update started.", EventLogEntryType.Information);
                }
                if (m_hourlyEventCounter <= 1)
                {
                    isHourlyEventReached = true;
                    mLogic.OneHourEvent();
                }

            }
            catch (Exception ex)
            {
                string errorText = ex.Message;
                // Adds the inner message on a new line unless the outer text already contains it.
                if (ex.InnerException != null && !errorText.Contains(ex.InnerException.Message))
                    errorText = errorText + Environment.NewLine + ex.InnerException.Message;
                this.WriteToEventLog("Periodic update failed. " + Environment.NewLine + errorText, EventLogEntryType.Warning);
                // With the counter at 1, a throw from TenSecondEvent lands here, ReInit runs, and
                // finally resets the counter to 10, so the next attempt is ten ticks later.
                if (m_tenSecondEventCounter <= 1)
                {
                    //Re-initialize connections, as communication has failed
                    mLogic.ReInit();
                }
            }
            finally
            {
                // After a reset to 10, the next nine ticks bring it down to 1 and the tenth fires
                // and resets it, so the event runs every ten ticks.
                if (m_tenSecondEventCounter <= 1)
                    m_tenSecondEventCounter = TenSecondsEventCounterStartValue;
                else
                    m_tenSecondEventCounter--;

                if (m_hourlyEventCounter <= 1)
                {
                    if (isHourlyEventReached)
                        m_hourlyEventCounter = HourlyEventCounterStartValue;
                }
                else
                    m_hourlyEventCounter--;
                System.Threading.Monitor.Exit(mTickLock);
            }
        }

        protected void WriteToEventLog(string message, EventLogEntryType severity)
        {
            try
            {
                if (!this.mPreviousLoggedMessage.Equals(message))
                    EventLog.WriteEntry(message, severity, 1);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Recorded even when writing fails, so a failed message is not retried on its next
                // identical call.
                this.mPreviousLoggedMessage = message;
            }
        }

        static void Main(string[] args)
        {
            try
            {
                // A single argument of at least two characters starting with - or / is a command;
                // the rest, lower-cased, selects it, so /I and -install both install.
                if (args != null && args.Length == 1 && args[0].Length > 1 && (args[0][0] == '-' || args[0][0] == '/'))
                {
                    System.ServiceProcess.ServiceController sc = new System.ServiceProcess.ServiceController("Valnetra-Dorbelia Integration Service");
                    switch (args[0].Substring(1).ToLower())
                    {
                        case "install":
                        case "i":
                            Console.WriteLine("Installing service...");
                            SelfInstaller.InstallMe();
                            Console.WriteLine("Service installed.");
                            break;
                        case "uninstall":
                        case "u":
                            if (!SelfInstaller.UninstallMe())
                                Console.WriteLine("Service error:The service was not uninstalled.");
                            break;
                        case "start":
                            Console.WriteLine("Starting service...");
                            sc.Start();
                            Console.WriteLine("Service started.");
                            break;
                        case "stop":
                            sc.Stop();
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Any other arguments, including none, hand the service to the service control
                    // manager.
                    ServiceBase.Run(new TGservice()); 
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Service error:" + ex.Message);
            }
        }
    }
}
