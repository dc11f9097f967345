/*
 * Polls configured pump stations over Modbus and passes each station's readings on according to
 * the application mode: to the registry in LorroToRegistry mode, to the web API and IPC in
 * ValnetraWebApi mode, and only into a memory cache in ValnetraAccessDatabase mode. Stations are
 * reached either through one shared serial RTU link or through one TCP link per station. The
 * constructor fixes mode and configuration, and ReInit loads settings and rebuilds the links after
 * calling Stop. TenSecondEvent is the periodic poll: it walks the station IDs through
 * UpdateStationData and UpdatePumpStationData and throws all collected failures at the end.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using IntegrationUtil.Comm;
using IntegrationUtil.Conf;
using IntegrationUtil.Logic.PumpStation;
using IntegrationUtil.Logic.WebAPI;
using IntegrationUtil.Logic.IPC;
using IntegrationUtil.Logic.WindowsRegistry;

namespace IntegrationUtil.Logic
{
    public class Logic
    {
        /// <summary>
        /// Set only when TCP is disabled in the configuration; while non-null every station is
        /// polled through this one serial link, told apart by its Modbus unit ID.
        /// </summary>
        private IModbusTransceiver mModbusRtuConnection = null;
        /// <summary>
        /// Maps each station to its TCP transceiver; stations configured with the same host and
        /// port share one instance (see ReuseOrCreateTcpConnection). Filled by ReInit, emptied by
        /// Stop.
        /// </summary>
        private readonly Dictionary<PumpStationID, IModbusTransceiver> mModbusTcpConnections = new Dictionary<PumpStationID, IModbusTransceiver>();
        /// <summary>
        /// Keeps one PumpingData per station across polls so each poll updates the same object;
        /// cleared by ReInit and written to the registry again by RefreshOutputInRegistry.
        /// </summary>
        private readonly Dictionary<PumpStationID, PumpingData> mPumpStationDataRepo = new Dictionary<PumpStationID, PumpingData>();
        private readonly Cfg mConfig = null;
        /// <summary>
        /// Reentrancy guard: while set, TenSecondEvent skips polling; it is reset in a finally
        /// block so a failing poll cannot leave it set.
        /// </summary>
        private bool mUpdateInProgress = false;
        /// <summary>
        /// Last exception reported through any transceiver's ExceptionOccured event; a later report
        /// overwrites an earlier one. TenSecondEvent attaches it as inner exception and clears it
        /// only when it throws.
        /// </summary>
        private Exception mModbusException = null;
        private ApplicationMode mApplicationMode;
        /// <summary>
        /// Derived once from the application mode and passed to PumpingData and to the fault
        /// conversion.
        /// </summary>
        private readonly ConfigurationMode mConfigurationMode;
        private readonly RegistryLogic mRegistryLogic = null;
        private readonly WebApiLogic mWebApiLogic;

        /// <summary>
        /// LorroToRegistry uses the LorroTo configuration, both Valnetra modes share the Valnetra
        /// one, and any other value throws NotSupportedException. No connection is opened here;
        /// ReInit must run before polls can succeed.
        /// </summary>
        public Logic(ApplicationMode applicationMode)
        {
            mApplicationMode = applicationMode;
            mRegistryLogic = new RegistryLogic();
            mWebApiLogic = new WebApiLogic();

            switch (applicationMode)
            {
                case ApplicationMode.LorroToRegistry:
                    mConfigurationMode = ConfigurationMode.LorroTo;
                    mConfig = Cfg.LorroTo();
                    break;
                case ApplicationMode.ValnetraAccessDatabase:
                case ApplicationMode.ValnetraWebApi:
                    mConfigurationMode = ConfigurationMode.Valnetra;
                    mConfig = Cfg.Valnetra();
                    break;
                default:
                    throw new NotSupportedException(String.Format("ApplicationMode {0} is not supported", applicationMode));
            }

            // Web API events are forwarded over IPC only in ValnetraWebApi mode; other modes never
            // subscribe.
            if (applicationMode == ApplicationMode.ValnetraWebApi)
            {
                mWebApiLogic.OnStationDataPosted += MWebApiLogic_OnStationDataPosted;
                mWebApiLogic.OnActiveFaultsPosted += MWebApiLogic_OnActiveFaultsPosted;
            }
                
        }

        /// <summary>
        /// Forwards faults posted by the web API logic to the IPC sender singleton; subscribed only
        /// in ValnetraWebApi mode.
        /// </summary>
        private void MWebApiLogic_OnActiveFaultsPosted(object sender, WebApiLogic.ActiveFaultsEventArgs activeFaults)
        {
            IpcSender.GetInstance().WriteActiveFaults(activeFaults.ActiveFaults);
        }

        /// <summary>
        /// Forwards station data posted by the web API logic to the IPC sender singleton;
        /// subscribed only in ValnetraWebApi mode.
        /// </summary>
        private void MWebApiLogic_OnStationDataPosted(object sender, WebApiLogic.StationsDataEventArgs stationData)
        {
            IpcSender.GetInstance().WriteStationsData(stationData.StationsData);
        }

        #region Public methods

        /// <summary>
        /// Fresh demo data in the registry makes the configuration ready without any connection.
        /// Otherwise TCP connections are checked first, and one invalid or disconnected station
        /// link makes the whole result false. With neither kind of connection, as before ReInit or
        /// after Stop, the result is false.
        /// </summary>
        public bool IsConfigurationReadyForUse
        {
            get
            {
                if (IsInRainBirdDemoMode())
                {
                    return true;
                }

                if (mModbusTcpConnections.Count > 0)
                {
                    // All tcp connection must be valid and connected to ensure ready for use
                    foreach (var connection in mModbusTcpConnections.Values)
                    {
                        if (!connection.IsValid() || !connection.IsConnected())
                        {
                            return false;
                        }
                    }
                    return true;
                }
                // Reached only when no TCP connections exist, which is the serial case because
                // ReInit builds one kind or the other.
                if (mModbusRtuConnection != null)
                {
                    return mModbusRtuConnection.IsValid() && mModbusRtuConnection.IsConnected();
                }
                return false;
            }
        }

        /// <summary>
        /// Reloads the configuration and rebuilds all Modbus connections. Settings are loaded and
        /// the demo check made before anything is torn down, so with fresh demo data the method
        /// returns early and leaves existing connections and the station cache as they were.
        /// Serial-port failures are rethrown with a port-specific hint.
        /// </summary>
        public void ReInit()
        {
            // Declared outside the try so the catch blocks can name the port; it stays empty if
            // the failure happens before the port name is read, which turns off the "does not
            // exist" hint.
            string comPort = String.Empty;
            try
            {
                mConfig.LoadSettings();
                if (mApplicationMode == ApplicationMode.ValnetraWebApi)
                {
                    mWebApiLogic.ReloadSettings();
                }

                if (IsInRainBirdDemoMode())
                {
                    return;
                }

                // Dropping cached station data here means the first poll after ReInit starts every
                // station with a new PumpingData.
                mPumpStationDataRepo.Clear();
                comPort = mConfig.Get(Cfg.ComPortCfg.PortName, CfgDefaults.PortName);
                // int.Parse throws FormatException for a non-numeric setting; that exception
                // bypasses the serial-port handlers and is rethrown by the general catch.
                int modbusTimeOutInSeconds = int.Parse(mConfig.Get(Cfg.ComPortCfg.ModbusTimeOutInSeconds, CfgDefaults.ModbusTimeOutInSeconds.ToString()));

                var modbusTcpEnabled = mConfig.IsModbusTcpEnabled();

                // Stop runs only after the settings above parsed, so a parse failure leaves the
                // previous connections open and in use.
                Stop();

                if (modbusTcpEnabled)
                {
                    // Dictionary.Add throws ArgumentException if a station ID repeats. Because
                    // ReuseOrCreateTcpConnection searches the map being filled here, a second
                    // station at the same host and port gets the first station's transceiver.
                    foreach (var stationId in mConfig.GetStationIds())
                    {
                        string host = mConfig.Get(stationId, Cfg.StationCfg.ModbusTcpIpAddress, "localhost");
                        // A missing host or port falls back to "localhost" or the default port
                        // number.
                        int port = int.Parse(mConfig.Get(stationId, Cfg.StationCfg.ModbusTcpPortNo, CfgDefaults.ModbusTcpPortNo.ToString()));
                        var connection = ReuseOrCreateTcpConnection(host, port, modbusTimeOutInSeconds);
                        mModbusTcpConnections.Add(stationId, connection);
                    }
                }
                else
                {
                    int baudRate = int.Parse(mConfig.Get(Cfg.ComPortCfg.BaudRate, CfgDefaults.BaudRate.ToString()));
                    // Parity and stop bits are stored as the integer values of the .NET enums,
                    // e.g. "2" becomes Parity.Even and "1" becomes StopBits.One.
                    Parity parity = (Parity)int.Parse(mConfig.Get(Cfg.ComPortCfg.Parity, CfgDefaults.Parity.ToString()));
                    StopBits stopBits = (StopBits)int.Parse(mConfig.Get(Cfg.ComPortCfg.StopBits, CfgDefaults.StopBits.ToString()));

                    IModbusTransceiver modbus;
                    // The pumping-station demo setting swaps in a mockup transceiver; the serial
                    // port object is still created and passed to it.
                    if (mConfig.IsPumpingStationDemoModeEnabled)
                        modbus = new ModbusTransceiverMockup();
                    else
                        modbus = new ModbusRtuTelegramTransceiver();

                    // The setting is in seconds and the transceiver takes milliseconds, e.g. 3
                    // becomes 3000.
                    modbus.TimeoutValueInMs = modbusTimeOutInSeconds * 1000;
                    modbus.ExceptionOccured += mModbus_ExceptionOccured;

                    // Data bits are not configurable and always come from the defaults.
                    SerialPort comPortObj = new SerialPort(comPort, baudRate, parity, CfgDefaults.DataBits, stopBits);
                    modbus.Init(new SerialConnection(comPortObj));
                    mModbusRtuConnection = modbus;
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new Exception("Failed to access serial port: " + comPort + Environment.NewLine + "Suggested solution: Unplug the PC Tool Link and use another USB port.", ex);
            }
            catch (System.IO.IOException ex)
            {
                // The missing-port case is recognised only by the exception text containing "does
                // not exist"; other I/O errors are rewrapped with their own message.
                if (comPort.Length > 0 && ex.Message.Contains("does not exist"))
                    throw new Exception("Failed to open serial port: " + comPort + Environment.NewLine + "Suggested solutions: 1.) Verify that the port name exist 2.) Unplug the PC Tool Link and use another USB port.", ex);
                throw new Exception(ex.Message, ex);
            }
            catch (Exception ex)
            {
                throw ex; //rethrow
            }
        }

        /// <summary>
        /// Get a TCP connection where host, port, timeoutInMs matches the supplied parameters.
        /// If no existing connection exists then a new will be created.
        /// </summary>
        private IModbusTransceiver ReuseOrCreateTcpConnection(string host, int port, int timeoutInSec)
        {
            // Matching is on the "host:port" text alone, e.g. "localhost:502", so a reused
            // transceiver keeps the timeout it was created with. Only connections created earlier
            // in the same ReInit can match, since Stop empties the map beforehand.
            foreach (var connection in mModbusTcpConnections.Values)
            {
                if (connection.ConnectionId == $"{host}:{port}")
                    return connection;
            }

            IModbusTransceiver modbus;
            if (mConfig.IsPumpingStationDemoModeEnabled)
                modbus = new ModbusTransceiverMockup();
            else
                modbus = new ModbusTcpTelegramTransceiver();

            // ConnectionId is the key the lookup above compares against.
            modbus.ConnectionId = $"{host}:{port}";  //Set ConnectionId before events handling below are assigned
            modbus.TimeoutValueInMs = timeoutInSec * 1000;
            modbus.ExceptionOccured += mModbus_ExceptionOccured;
            modbus.Init(new TcpConnection(host, port));

            return modbus;
        }

        /// <summary>
        /// Only stores the exception; TenSecondEvent reports it when a poll fails.
        /// </summary>
        void mModbus_ExceptionOccured(Exception ex)
        {
            mModbusException = ex;
        }

        /// <summary>
        /// Unsubscribes and closes every connection, so IsConfigurationReadyForUse turns false
        /// afterward unless demo data is present. In LorroToRegistry mode each configured station
        /// is also marked disconnected in the registry; in ValnetraWebApi mode the IPC sender
        /// singleton is disposed.
        /// </summary>
        public void Stop()
        {
            // A transceiver shared by several stations appears once per station in Values, so it
            // is unsubscribed and closed once for each of them.
            foreach (var tcpConnection in mModbusTcpConnections.Values)
            {
                tcpConnection.ExceptionOccured -= mModbus_ExceptionOccured;
                tcpConnection.Close();
            }
            mModbusTcpConnections.Clear();

            if (mModbusRtuConnection != null)
            {
                mModbusRtuConnection.ExceptionOccured -= mModbus_ExceptionOccured;
                mModbusRtuConnection.Close();
                mModbusRtuConnection = null;
            }

            if (mApplicationMode == ApplicationMode.LorroToRegistry)
            {
                foreach (var stationID in mConfig.GetStationIds())
                {
                    mRegistryLogic.SetStationAsDisconnected(stationID);
                }
            }
                
            if (mApplicationMode == ApplicationMode.ValnetraWebApi)
            {
                IpcSender.GetInstance().Dispose();
            }
        }

        /// <summary>
        /// Runs one poll of all configured stations. Any recorded error, whether the configuration
        /// is not ready, a station is not connected or its read throws, ends in an exception, so a
        /// returned true means at least one station was configured and none failed. It returns
        /// false without error when there are no stations or a poll is already running.
        /// </summary>
        public bool TenSecondEvent()
        {
            string errorMessage = string.Empty;
            bool atLeastOneStationDataUpdated = false;
            if (IsConfigurationReadyForUse)
            {
                if (!mUpdateInProgress)
                {
                    try
                    {
                        mUpdateInProgress = true;

                        var stationIDs = mConfig.GetStationIds();
                        // Starts as true for a non-empty station list and is set back to false
                        // only by a station exception; a station skipped for lack of a TCP entry
                        // does not affect it.
                        atLeastOneStationDataUpdated = stationIDs.Count > 0;

                        StationsData stationsData = new StationsData();
                        IpcStationsData ipcStationsData = new IpcStationsData();
                        ActiveFaults activeFaults = new ActiveFaults();

                        foreach (var stationID in stationIDs)
                        {
                            IModbusTransceiver connection = null;
                            try
                            {
                                // The serial link takes priority: once it exists every station
                                // uses it.
                                if (mModbusRtuConnection != null) // Com-port is used
                                {
                                    connection = mModbusRtuConnection;
                                }
                                else if (mModbusTcpConnections.ContainsKey(stationID))
                                {
                                    connection = mModbusTcpConnections[stationID];
                                }
                                else
                                {
                                    // A station without its own TCP entry is skipped silently,
                                    // without adding to the error message.
                                    continue; // No connection - skip this and continue with next
                                }

                                if (connection.IsConnected())
                                    UpdateStationData(connection, stationID, stationsData, ipcStationsData, activeFaults);
                                else
                                {
                                    if (errorMessage.Length > 0)
                                        errorMessage += Environment.NewLine;
                                    errorMessage += "Modbus connection is not established.";
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure of one station is recorded and the loop continues, so
                                // the other stations are still read and posted.
                                atLeastOneStationDataUpdated = false;

                                if (errorMessage.Length > 0)
                                    errorMessage += Environment.NewLine;
                                errorMessage += String.Format("Failed to handle station ID = {0}.", stationID);

                                // The inner exception is preferred because UpdatePumpStationData
                                // wraps read failures in a generic "Failed to get all data."
                                // message.
                                if (ex.InnerException != null)
                                    errorMessage += Environment.NewLine + ex.InnerException.Message + ex.InnerException.StackTrace;
                                else
                                    errorMessage += Environment.NewLine + ex.Message;
                            }
                        }

                        // Posting happens after the loop even when some stations failed; those
                        // stations added nothing to the collected data, because the prepare calls
                        // in UpdateStationData run only after a successful read.
                        switch (mApplicationMode)
                        {
                            case ApplicationMode.ValnetraWebApi: // Toro Web-Appplication Mode
                                mWebApiLogic.PostStationData(stationsData, ipcStationsData);
                                mWebApiLogic.PostActiveFaults(activeFaults);
                                break;

                            default: // Toro and RainBird Registry Mode
                                //nothing to do
                                break;
                        }
                    }
                    finally
                    {
                        mUpdateInProgress = false;
                    }
                }
            }
            else
            {
                // Without a ready configuration no station is read, and this message makes the
                // method throw below.
                errorMessage = "Modbus connection is not established.";
            }

            // Shutdown requests are read even when the poll failed, before its error is thrown.
            if (mApplicationMode == ApplicationMode.ValnetraWebApi)
            { // Independent of GENIbus/Modbus communication status
                mWebApiLogic.CheckForShutdownRequests();
            }

            if (errorMessage.Length > 0)
            {
                // The stored Modbus exception is cleared as it is attached, so it goes out with
                // only one failed poll; while no error text exists it stays stored until the next
                // failure.
                if (mModbusException != null)
                {
                    Exception modbusEx = mModbusException;
                    mModbusException = null;

                    throw new Exception(errorMessage, modbusEx);
                }
                throw new Exception(errorMessage);
            }

            return atLeastOneStationDataUpdated;
        }

        /// <summary>
        /// This method is used to refresh output after each shutdown/stratup in the Windows Registry.
        /// </summary>
        public void RefreshOutputInRegistry()
        {
            // Writes again only the stations cached since the last ReInit, and passes false so the
            // "Data Updated" flag is not set. Does nothing outside LorroToRegistry mode.
            if (mApplicationMode == ApplicationMode.LorroToRegistry)
            {
                foreach (var pumpingData in mPumpStationDataRepo.Values)
                {
                    mRegistryLogic.SaveInRegistry(pumpingData, false);
                }
            }
        }

        /// <summary>
        /// Reads one station into its cached PumpingData and then hands it on by mode. Registry
        /// mode saves the data and, when the control key holds a valid stop value and no demo data
        /// is active, passes the stop request to the pump controller. Web API mode takes the stop
        /// request from the web API unless a service-tool manual shutdown is set, then adds the
        /// station to the data to be posted. In registry mode a failure marks the station
        /// disconnected before the exception is rethrown to TenSecondEvent.
        /// </summary>
        private void UpdateStationData(IModbusTransceiver connection, PumpStationID stationId, StationsData stationsData, IpcStationsData stationsDataforIpc, ActiveFaults activeFaults)
        {
            PumpingData pumpingData;
            if (mPumpStationDataRepo.ContainsKey(stationId))
            {
                pumpingData = mPumpStationDataRepo[stationId];
            }
            else
            {
                // The new object is stored before the read, so a station whose first read fails
                // still has a cache entry that RefreshOutputInRegistry will write out.
                pumpingData = new PumpingData(stationId, mConfigurationMode);
                mPumpStationDataRepo[stationId] = pumpingData;
            }

            try
            {
                UpdatePumpStationData(connection, ref pumpingData);

                switch (mApplicationMode)
                {
                    case ApplicationMode.LorroToRegistry: // RainBird-Registry Mode
                        // Saved with true so the registry "Data Updated" flag is set after each
                        // successful read.
                        mRegistryLogic.SaveInRegistry(pumpingData, true);
                        {
                            bool stopPumpingStation;
                            if (!IsInRainBirdDemoMode() && mRegistryLogic.TryReadStationControl(pumpingData, out stopPumpingStation))
                            {
                                pumpingData.StopPumpingStation = stopPumpingStation;

                                //check if stopPumpingStation needed
                                MultiPumpController.UpdatePumpStation(connection, pumpingData);
                            }
                        }
                        break;
                    case ApplicationMode.ValnetraWebApi: // Toro Web-Appplication Mode
                        bool stopPumpingStationByStation;
                        double flowSetpointInGpm;
                        if (mWebApiLogic.TryReadStationControl(pumpingData.StationId, out stopPumpingStationByStation, out flowSetpointInGpm))
                        {
                            // A separate Valnetra configuration object is used here, not mConfig.
                            var innerCfg = Cfg.Valnetra();
                            // A manual shutdown set by the service tool forces the stop flag on,
                            // and in that branch the controller is not called.
                            if (innerCfg.IsStationInManualShutdownByServiceTool(pumpingData.StationId))
                            {
                                pumpingData.StopPumpingStation = true;
                            }
                            else
                            {
                                // The web API can stop the station only when the configuration
                                // allows it, e.g. a stop request with
                                // StationStopControlledByWebApi false gives false.
                                pumpingData.StopPumpingStation = stopPumpingStationByStation && innerCfg.StationStopControlledByWebApi;
                                MultiPumpController.UpdatePumpStation(connection, pumpingData);
                            }
                        }
                        // These run whether or not a control value was read, so every successfully
                        // read station is posted.
                        mWebApiLogic.PrepareStationData(stationsData, pumpingData);
                        mWebApiLogic.PrepareStationDataForIpc(stationsDataforIpc, pumpingData);
                        mWebApiLogic.PrepareActiveFaults(activeFaults, pumpingData);
                        break;
                    case ApplicationMode.ValnetraAccessDatabase: // Toro Mode
                        // The data read is kept in the station cache; nothing is written out here.
                        break;

                    default:
                        throw new NotSupportedException(String.Format("ApplicationMode {0} is not supported", mApplicationMode));
                }
            }
            catch (Exception)
            {
                if (mApplicationMode == ApplicationMode.LorroToRegistry)
                {
                    mRegistryLogic.SetStationAsDisconnected(stationId);
                }

                throw;
            }
        }

        /// <summary>
        /// Only ValnetraWebApi mode has an hourly action; in other modes the call does nothing.
        /// </summary>
        public void OneHourEvent()
        {
            if (mApplicationMode == ApplicationMode.ValnetraWebApi)
            {
                mWebApiLogic.HourlyAction();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Demo data counts only in LorroToRegistry mode; IsDemoDataAvailable also clears a stale
        /// demo timestamp as a side effect.
        /// </summary>
        private bool IsInRainBirdDemoMode()
        {
            return mApplicationMode == ApplicationMode.LorroToRegistry
                && mRegistryLogic.IsDemoDataAvailable();
        }

        /// <summary>
        /// Fills the station data from the first source that applies: fresh registry demo data,
        /// then simulated data over IPC when pumping-station demo mode is on, else a live Modbus
        /// read converted by MultiPumpController. Unit IDs outside 1 to 247 return with the data
        /// unchanged and no error, so such a station still counts as read successfully.
        /// </summary>
        private void UpdatePumpStationData(IModbusTransceiver connection, ref PumpingData data)
        {
            MpcData mpcData = new MpcData();

            //if rainbird demo mode
            if (mApplicationMode == ApplicationMode.LorroToRegistry
                && mRegistryLogic.TryGetDemoData(ref mpcData))
            {
                // Demo data is used only when its timestamp is less than 10 seconds old, e.g. 5
                // seconds old is used while 15 seconds old falls through to the live read.
                if (mpcData.Timestamp > DateTime.UtcNow.AddSeconds(-10))
                {
                    MultiPumpController.ConvertSetpointPressureAndFlow(mConfig, mpcData, ref data);
                    MultiPumpController.ConvertStationFaultsAndPumpStatus(mConfigurationMode, mpcData, ref data);
                    return;
                }
            }

            byte modbusUnitId = data.ModbusUnitId;
            // 1 to 247 is the range of Modbus unit addresses; 0 is the broadcast address.
            if (modbusUnitId < 1 || modbusUnitId > 247)
                return;

            // Without a GENIbus connection the station fails with an exception instead of keeping
            // its old values silently.
            if (MultiPumpController.IsGeniConnectionEstablished(connection, modbusUnitId))
            {
                try
                {
                    if (mConfig.IsPumpingStationDemoModeEnabled)
                    {
                        // If no simulated data is available, the station keeps its previous values
                        // and no error is raised.
                        if (IpcReceiver.GetInstance().TryReadSimulatedPumpingData(out SimulatedPumpingData simulatedPumpingData))
                        {
                            data.SetFlow(simulatedPumpingData.FlowInM3ph);
                            data.SetPressure(simulatedPumpingData.PressureInBar);
                            data.SetPressureSetpoint(simulatedPumpingData.PressureSetpointInPsi);
                            // Six pump slots are written, so StatusOfPumps must have at least six
                            // entries.
                            data.StatusOfPumps[0] = simulatedPumpingData.PumpStatus1;
                            data.StatusOfPumps[1] = simulatedPumpingData.PumpStatus2;
                            data.StatusOfPumps[2] = simulatedPumpingData.PumpStatus3;
                            data.StatusOfPumps[3] = simulatedPumpingData.PumpStatus4;
                            data.StatusOfPumps[4] = simulatedPumpingData.PumpStatus5;
                            data.StatusOfPumps[5] = simulatedPumpingData.PumpStatus6;
                            data.StationFaults = simulatedPumpingData.StationFaultCode;
                            data.SystemFaults = simulatedPumpingData.SystemFaultCode;

                            // Recalculate total available capacity since number of powerful pumps and station faults might be different from the simulated settings
                            data.RecalculateTotalAvailableCapacityInGpm();
                            data.RecalculateChangeInNumberOfRunningPumps();
                        }
                    }
                    else
                    {
                        MultiPumpController.FetchStationData(connection, modbusUnitId, ref mpcData);
                        MultiPumpController.ConvertSetpointPressureAndFlow(mConfig, mpcData, ref data);
                        MultiPumpController.ConvertStationFaultsAndPumpStatus(mConfigurationMode, mpcData, ref data);
                    }

                }
                catch (Exception ex)
                {
                    // Wraps every read or conversion failure; TenSecondEvent reports the inner
                    // exception's message and stack trace.
                    throw new Exception("Failed to get all data.", ex);
                }
            }
            else
            {
                throw new Exception("GENIbus connection not established to Modbus unit ID " + modbusUnitId);
            }
        }
        #endregion
    }
}
