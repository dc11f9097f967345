/*
 * Runs a one-shot communication test against a pump controller over Modbus TCP or RTU and reports
 * two outcomes: whether Modbus answered and whether the controller's GENIbus link is up. RunTest
 * works on the caller's thread; it starts the supplied progress thread first and aborts it last.
 * Callers set Connection and ModbusUnitId first, then read Status and the results after RunTest
 * returns or in OnTestCompleted.
 */
using System;
using System.Threading;
using IntegrationUtil.Comm;
using IntegrationUtil.Conf;

namespace IntegrationUtil.Logic.PumpStation
{
    public class ModbusConnectionTester
    {
        public event TestCompletedEventHandler OnTestCompleted;
        private IConnection mConnection;
        private int mModbusUnitId;
        private string mStatusMessage;
        private readonly Thread mProgressThread;
        private TestResult mModbusResult;
        private TestResult mGeniResult;
        private readonly Cfg mConfig;

        /// <summary>
        /// isToro picks which configuration, Valnetra or LorroTo, supplies the timeout;
        /// progressThread must be unstarted, since RunTest starts it.
        /// </summary>
        public ModbusConnectionTester(bool isToro, Thread progressThread)
        {
            mConfig = isToro ? Cfg.Valnetra() : Cfg.LorroTo();
            mConnection = null;
            mModbusUnitId = 0;
            mStatusMessage = "";
            mProgressThread = progressThread;
            mModbusResult = TestResult.NotTested;
            mGeniResult = TestResult.NotTested;
            UseStartUpDelay = false;
        }

        public IConnection Connection
        {
            get {return mConnection;}
            set {mConnection = value;}
        }
        
        public int ModbusUnitId
        {
            get {return mModbusUnitId;}
            set {mModbusUnitId = value;}
        }

        public string Status
        {
            get {return mStatusMessage;}
            set {mStatusMessage = value;}
        }

        public TestResult ModbusResult
        {
            get {return mModbusResult;}
        }

        public TestResult GeniResult
        {
            get {return mGeniResult;}
        }

        public bool UseStartUpDelay { get; set; }

		/// <summary>
		/// A configured value below 1 becomes 1, and unparsable text keeps the default; for
		/// example, "0" gives 1000 ms and "5" gives 5000 ms.
		/// </summary>
		private int TimeoutInMs
		{
			get
			{
				int timeoutInSeconds = CfgDefaults.ModbusTimeOutInSeconds;
				try
				{
                    timeoutInSeconds = int.Parse(mConfig.Get(Cfg.ComPortCfg.ModbusTimeOutInSeconds, CfgDefaults.ModbusTimeOutInSeconds.ToString()));
					if (timeoutInSeconds < 1)
					{
						timeoutInSeconds = 1;
					}
				}
				catch (Exception)
				{} //If the value is invalid we just use the default value.
				return timeoutInSeconds * 1000;
			}
		}

        public void RunTest()
        {
            RegisterProtocolTelegramTransceiver transceiver = null;
            try
            {
                mProgressThread.Start();
                if(UseStartUpDelay)
                    Thread.Sleep(2000);
                // Starting at NotOk means any throw or missing reply leaves the test failed, while
                // GeniResult stays NotTested unless a reply arrives.
                mModbusResult = TestResult.NotOk;
                // Only a TcpConnection gets TCP framing; every other connection is treated as
                // serial and uses RTU.
                if (mConnection is TcpConnection)
                {
                    transceiver = new ModbusTcpTelegramTransceiver();
                }
                else
                {
                    transceiver = new ModbusRtuTelegramTransceiver();   //for serial connections
                }
                transceiver.TimeoutValueInMs = TimeoutInMs;
                transceiver.Init(mConnection);
                var tgm = new RegisterProtocolTelegram((byte)mModbusUnitId, CommUtil.READ_HOLDING_REGISTERS, (ushort)MpcModbusAddress.FaultCode, 1);
                var tgmResponse = transceiver.SendTelegramAndReceiveReply(ref tgm,0);
                if (tgmResponse != null)
                {
                    mStatusMessage = "Modbus communication test successful.";
                    mModbusResult = TestResult.Ok;
                    // An exception reply proves the device answered but still counts as a Modbus
                    // failure, and GeniResult stays NotTested.
                    if (tgmResponse.IsExceptionType())
                    {
                        mStatusMessage = "Communication test failed: Received Modbus exception code: " + tgmResponse.GetExceptionCode();
                        mModbusResult = TestResult.NotOk;
                    }
                    else if (tgmResponse.IsValid())
                    {
                        mGeniResult = TestResult.Ok;
                        int alarmCode = tgmResponse.GetRegisters()[0];
                        // Value 0 means no alarm, 159 is treated as GENIbus down, as
                        // MultiPumpController.IsGeniConnectionEstablished also does, and any other
                        // value is appended while both results stay Ok.
                        if (alarmCode == 0)
                        {
                            mStatusMessage += " MPC reports no alarms present.";
                        }
                        else if (alarmCode == 159)
                        {
                            mGeniResult = TestResult.NotOk;
                            mStatusMessage = "Communication test failed: GENIbus connection not established";
                        }
                        else
                        {
                            mStatusMessage += " MPC reports alarm code: " + alarmCode;
                        }
                    }
                    else
                    {
                        // A reply that is neither an exception nor valid keeps ModbusResult Ok but
                        // fails GENIbus.
                        mGeniResult = TestResult.NotOk;
                        mStatusMessage = "Communication test failed: GENIbus connection not established";
                    }
                }
                else
                {
                    mStatusMessage = "Modbus communication test failed.";
                }
            }
            catch (ThreadAbortException)
            {
                // With the handler cleared, an aborted test notifies no one, and the finally
                // cleanup still runs.
                OnTestCompleted = null;
                Thread.ResetAbort(); //to prevent error ("Thread was being aborted") from being propagated by native methods
            }
            catch (Exception e)
            {
                mStatusMessage = "Test failed. " + e.Message;
            }
            finally
            {
                if (transceiver != null)
                {
                    transceiver.Close();
                }
                if(mConnection != null && mConnection.IsOpen)
                {
                    mConnection.Close();
                }
                // Every failure message lacks "successful", so failures pause one second; success
                // messages, even with an alarm code appended, do not.
                if (!mStatusMessage.Contains("successful"))
                {
                    Thread.Sleep(1000); //shows dialog for a while.
                }
                if (OnTestCompleted != null)
                {
                    OnTestCompleted(this);
                }
                // The progress thread is aborted last, so the progress display stays up through
                // the pause and the handler.
                mProgressThread.Abort();
            }
        }
	}
}
