using System;
using System.Threading;

namespace IntegrationUtil.Comm
{
    /// <summary>
    /// Drives a Modbus RTU exchange with one outstanding request at a time. A worker thread sends
    /// the pending telegram as an RTU frame (unit ID, PDU, CRC), then assembles the reply byte by
    /// byte through the State machine.
    /// </summary>
    public class ModbusRtuTelegramTransceiver : RegisterProtocolTelegramTransceiver
    {
        readonly byte[] mIncomingTelegramBuffer = new byte[300];

        private Thread mWorkerThread;
        private UInt16 mIncomingIndex;
        private UInt32 mBytesLeft;
        private byte mFuncCode;
        private Int64 mStartTick;
        private UInt32 mMaxMsToWait;
        private Boolean mWaitingForReply;
        private byte mDestOfOutgoingTelegram;
        private byte mFuncOfOutgoingTelegram;
        private Boolean mValid;
        private Boolean mShutdown;

        private State mState;

        enum State
        {
          STATE_READ_NEXT_TELEGRAM,
          STATE_READ_HEADER,
          STATE_READ_REST,
          STATE_DUMMY
        };

        public ModbusRtuTelegramTransceiver()
        {
            mValid = false;
            mShutdown = false;
            ConnectionId = String.Empty;
            ReInit();
        }

        // Overriding functions
        public override Boolean Init(IConnection connection)
        {
            mValid = false;
            if(base.Init(connection))
            {
                // Parser and pending flags are reset before the new worker starts, so it never
                // sees state from an earlier connection, and a Close before it no longer stops it.
                ReInit();
                mShutdown = false;
                mWorkerThread = new Thread(RealWorkerThreadFunc);
                mWorkerThread.Start();
                mValid = true;
            }

            return mValid;
        }

        public override void Close()
        {
            try
            {
                if (null != mConnection)
                {
                    mConnection.Close();
                }

                if ((null != mWorkerThread) && mWorkerThread.IsAlive)
                {
                    mWorkerThread.Abort();
                }
            }
            catch (ThreadAbortException)
            {
                // Close can run on the worker thread itself from the error path, where aborting
                // throws into this catch.
                Thread.ResetAbort();
            }
            finally
            {
                mValid = false;
                // Ends the worker loop; a later Init clears it again for its new worker.
                mShutdown = true;
            }
        }

        public override Boolean IsValid()
        {
            return mValid && base.IsValid();
        }

        public override byte GetProtocolType()
        {
            return (byte) CommUtil.ModbusProtocolType.PROTOCOL_MODBUS_RTU;
        }

        // Internal functions
        protected void ReInit()
        {
            mMaxNumberOfRegistersInAReadOperation = 100;
            mMaxNumberOfRegistersInAWriteOperation = 100;
            mIncomingIndex = 0;
            mBytesLeft = 0;
            mFuncCode = 0;
            // STATE_DUMMY makes the parser ignore input until a request has been sent.
            mState = State.STATE_DUMMY;
            mStartTick = 0;
            mMaxMsToWait = 0;
            mWaitingForReply = false;
            mIncomingTelegramPending = false;
            mOutgoingTelegramPending = false;
            mDestOfOutgoingTelegram = 0;
            mFuncOfOutgoingTelegram = 0;
        }

        /// <summary>
        /// CRC-16/Modbus (initial value 0xFFFF, reflected polynomial 0xA001) over the first length
        /// bytes. On the wire the low byte goes first.
        /// </summary>
        private static UInt16 ComputeCrc(byte[] buffer, int length)
        {
            UInt16 crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= buffer[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (0 != (crc & 1)) ? (UInt16)((crc >> 1) ^ 0xA001) : (UInt16)(crc >> 1);
                }
            }
            return crc;
        }

        protected void RealWorkerThreadFunc()
        {
            try
            {
                if(!mConnection.IsOpen)
                {
                    mConnection.Open();
                }

                while(Thread.CurrentThread.IsAlive && !mShutdown)
                {
                    RealWorkerThreadFuncInnerLoop();
                    Thread.Sleep(10);
                }
            }
            catch (ThreadAbortException)
            {
                // Close aborts this thread. Resetting the abort lets the thread end normally
                // instead of rethrowing.
                Thread.ResetAbort();
            }
            catch (Exception e)
            {
                // Errors of the port itself are reported, and Close sets mShutdown so the loop
                // does not restart. Bad frames do not come here, see the inner loop.
                FireExceptionOccured(e);
                Close();
            }
        }

        /// <summary>
        /// One polling step: send a pending request if none is in flight, expire the wait on
        /// timeout, then consume all received bytes.
        /// </summary>
        protected void RealWorkerThreadFuncInnerLoop()
        {
            if ((mOutgoingTelegramPending) && !mWaitingForReply)
            {
                mStartTick = DateTime.Now.Ticks;
                int lengthToSend = 0;
                byte[] sendBuf = new byte[300];
                mDestOfOutgoingTelegram = mOutgoingTelegram.GetUnitId();
                mFuncOfOutgoingTelegram = mOutgoingTelegram.GetProtocolType();
                UInt16 startRegister = mOutgoingTelegram.GetStartRegister();
                // Requests over 123 registers are not sent. They fall through with lengthToSend 0,
                // and the wait ends on the next timeout check.
                if(mOutgoingTelegram.GetNumberOfRegisters() <= 123)
                {
                    switch (mFuncOfOutgoingTelegram)
                    {
                      case CommUtil.READ_HOLDING_REGISTERS :
                        // Unit ID, function code, start address (2) and quantity (2). The
                        // quantity's high byte is always 0, because the count is 123 or less.
                        sendBuf[0] = mDestOfOutgoingTelegram;
                        sendBuf[1] = CommUtil.READ_HOLDING_REGISTERS;
                        sendBuf[2] = (byte)(startRegister >> 8);
                        sendBuf[3] = (byte)(startRegister & 0xFF);
                        sendBuf[4] = 0;
                        sendBuf[5] = (byte)mOutgoingTelegram.GetNumberOfRegisters();
                        lengthToSend = 6;
                        break;
                      case CommUtil.WRITE_HOLDING_REGISTERS :
                        // As the read, plus a byte count and 2 bytes per register. For example, 2
                        // registers give 7 + 4 = 11 bytes before the CRC.
                        sendBuf[0] = mDestOfOutgoingTelegram;
                        sendBuf[1] = CommUtil.WRITE_HOLDING_REGISTERS;
                        sendBuf[2] = (byte)(startRegister >> 8);
                        sendBuf[3] = (byte)(startRegister & 0xFF);
                        sendBuf[4] = 0;
                        sendBuf[5] = (byte)mOutgoingTelegram.GetNumberOfRegisters();
                        sendBuf[6] = (byte)(mOutgoingTelegram.GetNumberOfRegisters() * 2);
                        UInt16[] regs = mOutgoingTelegram.GetRegisters();
                        for (int i = 0; i < mOutgoingTelegram.GetNumberOfRegisters(); i++)
                        {
                            sendBuf[7 + 2 * i] = (byte)(regs[i] >> 8);
                            sendBuf[8 + 2 * i] = (byte)(regs[i] & 0xff);
                        }
                        lengthToSend = 7 + mOutgoingTelegram.GetNumberOfRegisters() * 2;
                        break;
                      default :
                        lengthToSend = 0;
                        break;
                    }
                }

                if(0 < lengthToSend)
                {
                    // The CRC follows the frame, low byte first. For example, reading 1 register
                    // at 0 from unit 1 sends 01 03 00 00 00 01 84 0A.
                    UInt16 crc = ComputeCrc(sendBuf, lengthToSend);
                    sendBuf[lengthToSend++] = (byte)(crc & 0xFF);
                    sendBuf[lengthToSend++] = (byte)(crc >> 8);

                    // Stale bytes are dropped before sending, so the parser starts on the reply to
                    // this request.
                    mConnection.DiscardInBuffer();
                    mMaxMsToWait = (UInt32) mTimeoutValueInMs;
                    mConnection.Write(sendBuf, lengthToSend);
                    // The state is armed only after a successful write, so the next received byte
                    // is taken as the first byte of a new telegram.
                    mState = State.STATE_READ_NEXT_TELEGRAM;
                }
                else
                {
                    mMaxMsToWait = 0;
                }

                // This is set even when nothing was sent. In that case mMaxMsToWait is 0, so the
                // timeout check below clears the wait on the same pass.
                mWaitingForReply = true; // to wait reply from destination
                mOutgoingTelegramPending = false;
            }

            // Timeout for receiving?
            if(mWaitingForReply)
            {
                // Ticks are 100 ns units, so the elapsed time is converted to milliseconds before
                // comparing with the timeout.
                if(TimeSpan.FromTicks(DateTime.Now.Ticks - mStartTick).TotalMilliseconds > mMaxMsToWait)
                {
                    mIncomingTelegramPending = false;
                    mWaitingForReply = false; // not wanting reply anymore
                }
            }

            // All waiting bytes are consumed in one pass: at one byte per 10 ms a 40-register
            // reply (85 bytes) would take most of a 1 s timeout.
            while(0 < mConnection.BytesToRead)
            {
                byte readByte = mConnection.ReadByte();
                switch (mState)
                {
                  // While no request is outstanding, received bytes are read and dropped.
                  case State.STATE_DUMMY :
                      break;
                  case State.STATE_READ_NEXT_TELEGRAM :
                    mIncomingIndex = 0; // ie clear
                    mIncomingTelegramBuffer[mIncomingIndex++] = readByte;
                    mState = State.STATE_READ_HEADER;
                    break;
                  case State.STATE_READ_HEADER :
                    mIncomingTelegramBuffer[mIncomingIndex++] = readByte;
                    // Unit ID, function code and one more byte tell the length of the rest:
                    // an exception reply has only its CRC left, a read reply has byte count data
                    // bytes and the CRC, and a write reply has start lo, quantity (2) and the CRC.
                    if(3 == mIncomingIndex)
                    {
                        mFuncCode = mIncomingTelegramBuffer[1];
                        if(0x80 == (mFuncCode & 0x80))
                        {
                            mBytesLeft = 2;
                        }
                        else if(CommUtil.READ_HOLDING_REGISTERS == mFuncCode)
                        {
                            mBytesLeft = (UInt32)(mIncomingTelegramBuffer[2] + 2);
                        }
                        else if(CommUtil.WRITE_HOLDING_REGISTERS == mFuncCode)
                        {
                            mBytesLeft = 5;
                        }
                        else
                        {
                            // The length of an unknown function is unknown, so the frame is
                            // dropped like one with a bad CRC.
                            DropIncomingTelegram(new System.IO.IOException(String.Format("Modbus function code not supported. Received: {0}", mFuncCode)));
                            break;
                        }
                        mState = State.STATE_READ_REST;
                    }
                    break;
                  case State.STATE_READ_REST :
                    mIncomingTelegramBuffer[mIncomingIndex++] = readByte;
                    if(0 == --mBytesLeft)
                    {
                        HandleIncomingTelegram();
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Checks a complete frame in mIncomingTelegramBuffer and fires the incoming-telegram
        /// event when it is the awaited reply.
        /// </summary>
        private void HandleIncomingTelegram()
        {
            byte unitId = mIncomingTelegramBuffer[0];
            UInt16 receivedCrc = (UInt16)(mIncomingTelegramBuffer[mIncomingIndex - 2] | (mIncomingTelegramBuffer[mIncomingIndex - 1] << 8));
            UInt16 computedCrc = ComputeCrc(mIncomingTelegramBuffer, mIncomingIndex - 2);

            // Unlike the TCP transceiver, which throws on header mismatches and so closes the
            // connection, a bad CRC or a foreign unit ID is a line error on a serial bus. The frame
            // is dropped and reported through ExceptionOccured, the worker and port stay up, and
            // the caller's SendTelegramAndReceiveReply times out or retries.
            if(receivedCrc != computedCrc)
            {
                DropIncomingTelegram(new System.IO.IOException(String.Format("Modbus CRC error. Received: 0x{0:X4} Computed: 0x{1:X4}", receivedCrc, computedCrc)));
                return;
            }

            if(unitId != mDestOfOutgoingTelegram)
            {
                DropIncomingTelegram(new System.IO.IOException(String.Format("Modbus unit ID mismatch. Received: {0} Expected: {1}", unitId, mDestOfOutgoingTelegram)));
                return;
            }

            RegisterProtocolTelegram tgm;
            if(0x80 == (mFuncCode & 0x80))  // MSB is set
            {
                // Exception replies keep the function code with bit 7 set, so IsExceptionType()
                // is true, and carry the exception code in the byte after it.
                tgm = new RegisterProtocolTelegram(unitId, mFuncCode, 0, 0, null, mIncomingTelegramBuffer[2]);
            }
            else if(CommUtil.READ_HOLDING_REGISTERS == mFuncCode)
            {
                // The byte count at index 2 counts bytes, and each register is 2 bytes.
                UInt16 numberOfRegisters = (UInt16)(mIncomingTelegramBuffer[2] / 2);
                UInt16[] values = new UInt16[numberOfRegisters];
                for(int i = 0; i < numberOfRegisters; i++)
                {
                    values[i] = (UInt16)(mIncomingTelegramBuffer[3 + 2 * i] * 256 + mIncomingTelegramBuffer[4 + 2 * i]);
                }
                tgm = new RegisterProtocolTelegram(unitId, mFuncCode, 0, numberOfRegisters, values, 0);
            }
            else
            {
                UInt16 startRegister = (UInt16)((mIncomingTelegramBuffer[2] << 8) + mIncomingTelegramBuffer[3]);
                UInt16 numberOfRegisters = (UInt16)((mIncomingTelegramBuffer[4] << 8) + mIncomingTelegramBuffer[5]);
                tgm = new RegisterProtocolTelegram(unitId, mFuncCode, startRegister, numberOfRegisters, null, 0);
            }

            // Only a reply to the function that was sent, read or write, normal or exception,
            // counts as the awaited reply.
            if(tgm.IsValid() && mWaitingForReply && ((mFuncCode & 0x7F) == mFuncOfOutgoingTelegram))
            {
                mIncomingTelegram = tgm;
                FireIncommingTelegramEvent();
                mWaitingForReply = false; // reply received
            }

            DropIncomingTelegram(null);
        }

        /// <summary>
        /// Ends the current frame: reports the error if there is one, stops waiting, and makes
        /// the parser ignore later bytes until the next request is sent.
        /// </summary>
        private void DropIncomingTelegram(Exception error)
        {
            if(null != error)
            {
                FireExceptionOccured(error);
            }

            // Any complete telegram that was not accepted as the reply still ends the wait, so
            // the next retry can be sent at once.
            if(mWaitingForReply)
            {
                mIncomingTelegramPending = false;
                mWaitingForReply = false; // not waiting for any replies anymore
            }

            mState = State.STATE_DUMMY;
        }
    }
}
