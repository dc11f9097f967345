/*
 * Exchanges Modbus TCP holding-register telegrams over an IConnection. A background thread polls
 * every 10 ms. On each pass it frames one pending read or write request behind an MBAP header and
 * sends it, then builds the reply byte by byte in a small state machine. A reply is accepted only
 * if its transaction ID, unit ID and function code match and it arrives before the timeout; it is
 * then stored in mIncomingTelegram and announced by an event. The pending and waiting flags,
 * shared with the base class, carry this handshake: Init starts the worker and Close stops it. A
 * mockup answers every exchange at once with zero registers and does no I/O.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

namespace IntegrationUtil.Comm
{
    /// <summary>
    /// Sends at most one request at a time; the next pending request is taken only after the
    /// current one is answered, rejected or timed out.
    /// </summary>
    public class ModbusTcpTelegramTransceiver : RegisterProtocolTelegramTransceiver
    {
        /// <summary>
        /// Holds one incoming telegram: the MBAP header at 0–6 and the PDU from 7 on. It is never
        /// cleared between telegrams.
        /// </summary>
        readonly byte[] mIncomingTelegramBuffer = new byte[300];

        private Thread mWorkerThread;
        /// <summary>
        /// Write position in the buffer. It is a byte, so the length check in the parser keeps a
        /// telegram at no more than 255 bytes.
        /// </summary>
        private byte mIncomingIndex;
        /// <summary>
        /// PDU bytes still expected after the 7-byte header.
        /// </summary>
        private UInt32 mBytesLeft;
        private byte mFuncCode;
        /// <summary>
        /// Transaction ID of the last request sent. A reply carrying any other ID is read to its
        /// end and dropped.
        /// </summary>
        private UInt16 mTransactionId;
        /// <summary>
        /// DateTime ticks, in 100 ns units, taken when the last request was framed; the timeout is
        /// measured from here.
        /// </summary>
        private Int64 mStartTick;
        /// <summary>
        /// Set to 0 when nothing was sent, so the wait expires on the first pass where more than 0
        /// ms have passed.
        /// </summary>
        private UInt32 mMaxMsToWait;
        /// <summary>
        /// Set from the send until a reply is accepted, a complete reply with the current ID is
        /// rejected, or the timeout expires. While it is set, no further request is framed.
        /// </summary>
        private Boolean mWaitingForReply;
        /// <summary>
        /// Unit ID of the request; an accepted reply must carry the same one.
        /// </summary>
        private byte mDestOfOutgoingTelegram;
        private Boolean mValid;
        private Boolean mShutdown;

        private State mState;

        /// <summary>
        /// READ_NEXT_TELEGRAM expects the first byte of a reply, READ_MBAP collects the 7-byte
        /// header, READ_PDU reads the rest, and DUMMY discards whatever arrives.
        /// </summary>
        enum State
        {
          STATE_READ_NEXT_TELEGRAM,
          STATE_READ_MBAP,
          STATE_READ_PDU,
          STATE_DUMMY
        };

        public ModbusTcpTelegramTransceiver()
        {
            mValid = false;
            mShutdown = false;
            ConnectionId = String.Empty;
            // Sets the same defaults Init applies again once a connection is attached.
            ReInit();
        }

        ~ModbusTcpTelegramTransceiver()
        {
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
                    // When Close runs from the worker's own catch, Abort targets the current
                    // thread. The ThreadAbortException it raises here is reset below, so Close
                    // still finishes.
                    mWorkerThread.Abort();
                }
            }
            catch (ThreadAbortException)
            {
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
            return (byte) CommUtil.ModbusProtocolType.PROTOCOL_MODBUS_TCP;
        }

        // Internal functions
        protected void ReInit()
        {
            // These limits of 100 stay below the 123-register limit checked when a request is
            // framed.
            mMaxNumberOfRegistersInAReadOperation = 100;
            mMaxNumberOfRegistersInAWriteOperation = 100;
            mIncomingIndex = 0;
            mBytesLeft = 0;
            mFuncCode = 0;
            // Starting in DUMMY drops any bytes that arrive before the first request.
            mState = State.STATE_DUMMY;
            mStartTick = 0;
            mMaxMsToWait = 0;
            mWaitingForReply = false;
            mIncomingTelegramPending = false;
            mOutgoingTelegramPending = false;
            mDestOfOutgoingTelegram = 0;
        }

        protected void RealWorkerThreadFunc()
        {
            try
            {
                if(!mConnection.IsOpen)
                {
                    mConnection.Open();
                }

                // Polling every 10 ms; each pass takes all bytes received by then.
                while(Thread.CurrentThread.IsAlive && !mShutdown)
                {
                    RealWorkerThreadFuncInnerLoop();
                    Thread.Sleep(10);
                }
            }
            catch (ThreadAbortException)
            {
                Thread.ResetAbort();
            }
            catch (Exception e)
            {
                // Any other exception, including the parser's protocol checks, is reported and
                // then the connection is closed. After Close returns, the worker method ends.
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
                // A request for more than 123 registers is not sent at all.
                if(mOutgoingTelegram.GetNumberOfRegisters() <= 123)
                {
                    switch (mOutgoingTelegram.GetProtocolType())
                    {
                      case CommUtil.READ_HOLDING_REGISTERS :
                        mTransactionId = ModbusUtil.CreateTransactionId;
                        UInt16 destAddr = mOutgoingTelegram.GetStartRegister();
                        mDestOfOutgoingTelegram = mOutgoingTelegram.GetUnitId();

                        // Request layout: transaction ID big-endian, protocol ID 0, length 6 (unit
                        // ID, function code, 2 bytes of start, 2 bytes of quantity), then the unit
                        // ID and the PDU. That is 12 bytes in all.
                        sendBuf[0] = (byte)(mTransactionId >> 8);
                        sendBuf[1] = (byte)(mTransactionId & 0xFF);
                        sendBuf[2] = 0;
                        sendBuf[3] = 0;
                        sendBuf[4] = 0;
                        sendBuf[5] = 6;
                        sendBuf[6] = mDestOfOutgoingTelegram;
                        sendBuf[7] = CommUtil.READ_HOLDING_REGISTERS;
                        sendBuf[8] = (byte)(destAddr >> 8);
                        sendBuf[9] = (byte)(destAddr & 0xFF);
                        // The high byte of the quantity is 0 because the count is at most 123.
                        sendBuf[10] = 0;
                        sendBuf[11] = (byte)mOutgoingTelegram.GetNumberOfRegisters();
                        lengthToSend = 12;

                        break;
                      case CommUtil.WRITE_HOLDING_REGISTERS :
                        mTransactionId = ModbusUtil.CreateTransactionId;
                        UInt16 startRegister = mOutgoingTelegram.GetStartRegister();
                        mDestOfOutgoingTelegram = mOutgoingTelegram.GetUnitId();
                        // The count covers unit ID, function code, start (2), quantity (2) and
                        // byte count (1), plus 2 bytes per register. For example, 10 registers
                        // give 7 + 20 = 27, and 123 registers give 253, which still fits in the
                        // length field's low byte.
                        byte numberOfBytes = (byte)( 7 + mOutgoingTelegram.GetNumberOfRegisters() * 2);

                        sendBuf[0] = (byte)(mTransactionId >> 8);
                        sendBuf[1] = (byte)(mTransactionId & 0xFF);
                        sendBuf[2] = 0;
                        sendBuf[3] = 0;
                        sendBuf[4] = 0;
                        sendBuf[5] = numberOfBytes;
                        sendBuf[6] = mDestOfOutgoingTelegram;
                        sendBuf[7] = CommUtil.WRITE_HOLDING_REGISTERS;
                        sendBuf[8] = (byte)(startRegister >> 8);
                        sendBuf[9] = (byte)(startRegister & 0xFF);
                        sendBuf[10] = 0;
                        sendBuf[11] = (byte)mOutgoingTelegram.GetNumberOfRegisters();
                        // Byte count of the register data, 2 per register.
                        sendBuf[12] = (byte)(mOutgoingTelegram.GetNumberOfRegisters() * 2);
                        UInt16[] regs = mOutgoingTelegram.GetRegisters();
                        for (int i = 0; i < mOutgoingTelegram.GetNumberOfRegisters(); i++)
                        {
                            // Register values are written big-endian from byte 13; e.g. 0x1234
                            // puts 0x12 at 13 and 0x34 at 14.
                            sendBuf[13 + 2 * i] = (byte)(regs[i] >> 8);
                            sendBuf[14 + 2 * i] = (byte)(regs[i] & 0xff);
                        }
                        // The first 6 MBAP bytes plus the length field's value; 10 registers give
                        // 6 + 27 = 33 bytes.
                        lengthToSend = 6 + numberOfBytes;
                        break;
                      // Any other type sends nothing.
                      default :
                        lengthToSend = 0;
                        break;
                    }
                }
                else
                {
                    lengthToSend = 0;
                }

                if(0 < lengthToSend)
                {
                    // Clearing the input first keeps stale bytes from being taken as the start of
                    // the reply.
                    mConnection.DiscardInBuffer();
                    mMaxMsToWait = (UInt32) mTimeoutValueInMs;
                    mConnection.Write(sendBuf, lengthToSend);
                    // The parser is armed only after a real send.
                    mState = State.STATE_READ_NEXT_TELEGRAM;
                }
                else
                {
                    // Nothing was sent, yet the waiting flag below is still set. With a zero wait,
                    // the timeout check clears it on this pass or the next. The parser state is
                    // left unchanged.
                    mMaxMsToWait = 0;
                }

                mWaitingForReply = true; // to wait reply from destination
                mOutgoingTelegramPending = false;
            }

            // Timeout for receiving?
            if(mWaitingForReply)
            {
                // Example: with a timeout of 1000 ms, the wait ends on the first pass after 1000
                // ms. The parser state is not reset, so a reply arriving later is still parsed,
                // but it no longer fires an event because the waiting flag is clear.
                if(TimeSpan.FromTicks(DateTime.Now.Ticks - mStartTick).TotalMilliseconds > mMaxMsToWait)
                {
                    mIncomingTelegramPending = false;
                    mWaitingForReply = false; // not wanting reply anymore
                }
            }

            // All waiting bytes are consumed in one pass: at one byte per 10 ms a 100-register
            // reply (209 bytes) would outlast the timeout.
            while(0 < mConnection.BytesToRead)
            {
                byte readByte = mConnection.ReadByte();
                switch (mState)
                {
                  // While no request is outstanding, received bytes are read and dropped.
                  case State.STATE_DUMMY :
                      break;
                  case State.STATE_READ_NEXT_TELEGRAM :
                    // The index restarts for each new telegram; older bytes beyond it stay in the
                    // buffer.
                    mIncomingIndex = 0; // ie clear
                    mIncomingTelegramBuffer[mIncomingIndex++] = readByte;
                    mState = State.STATE_READ_MBAP;
                    break;
                  case State.STATE_READ_MBAP :
                    mIncomingTelegramBuffer[mIncomingIndex++] = readByte;
                    // Seven bytes make the full MBAP header, including the unit ID.
                    if(7 == mIncomingIndex)
                    {
                        // The three checks throw, which ends the worker through its general catch
                        // and closes the connection. A telegram with another transaction ID is a
                        // late reply to an earlier request, e.g. one that timed out: it is read to
                        // its end and dropped in STATE_READ_PDU, and the wait goes on.
                        Int32 transactionId = ((mIncomingTelegramBuffer[0] << 8) | mIncomingTelegramBuffer[1]);
                        Int32 protocolId = ((mIncomingTelegramBuffer[2] << 8) | mIncomingTelegramBuffer[3]);
                        Int32 lengthOfTheTelegram = ((mIncomingTelegramBuffer[4] << 8) | mIncomingTelegramBuffer[5]);
                        byte unitId = mIncomingTelegramBuffer[6];
                        bool isLateReply = (transactionId != mTransactionId);

                        if(protocolId != 0)
                        {
                            throw new System.IO.IOException(String.Format("Modbus protocol ID mismatch. Received: {0} Expected: 0", protocolId));
                        }

                        if (!isLateReply && (unitId != mDestOfOutgoingTelegram))
                        {
                            throw new System.IO.IOException(String.Format("Modbus unit ID mismatch. Received: {0} Expected: {1}", unitId, mDestOfOutgoingTelegram));
                        }

                        // Length covers unit ID and at least a function code, and the whole telegram must fit the buffer
                        if ((lengthOfTheTelegram < 2) || (6 + lengthOfTheTelegram > Math.Min(mIncomingTelegramBuffer.Length, byte.MaxValue)))
                        {
                            throw new System.IO.IOException(String.Format("Modbus telegram length out of range. Received: {0}", lengthOfTheTelegram));
                        }

                        // Example: a read reply for 10 registers has length 23 (unit ID, function
                        // code, byte count and 20 data bytes), which leaves 22 bytes for READ_PDU,
                        // 29 in all. The bound above caps the length at 249, so the byte-sized
                        // index ends at most at 255.
                        mBytesLeft = (UInt16)(lengthOfTheTelegram - 1); // Since lengthOfTheTelegram-value includes also unitId
                        mState = State.STATE_READ_PDU;
                    }
                    break;
                  case State.STATE_READ_PDU :
                    mIncomingTelegramBuffer[mIncomingIndex++] = readByte;
                    // The length check guarantees at least one PDU byte, so this countdown ends at
                    // zero rather than wrapping.
                    if(0 == --mBytesLeft)
                    {
                        if(((mIncomingTelegramBuffer[0] << 8) | mIncomingTelegramBuffer[1]) != mTransactionId)
                        {
                            // A late reply is dropped, and the next telegram is parsed as usual.
                            mState = State.STATE_READ_NEXT_TELEGRAM;
                            break;
                        }

                        byte unitId = mIncomingTelegramBuffer[6];
                        mFuncCode = mIncomingTelegramBuffer[7];
                        byte errCode = 0;
                        UInt16 startRegister, numberOfRegisters;

                        // In an exception reply, byte 8 carries the error code instead of data.
                        if(0x80 == (mFuncCode & 0x80))  // MSB is set
                        {
                            errCode = mIncomingTelegramBuffer[8];
                        }

                        if(CommUtil.READ_HOLDING_REGISTERS == (mFuncCode & 0x7F))  // also its exception reply
                        {
                            startRegister = 0;
                            // A read reply carries no start register, so 0 is used. The count
                            // comes from the byte-count field; e.g. 20 gives 10.
                            numberOfRegisters = (UInt16)(mIncomingTelegramBuffer[8] / 2);
                            // All 125 values are always copied from bytes 9 to 258. Entries past
                            // the reply's data come from earlier telegrams in the buffer or are
                            // zero. The 300-byte buffer keeps these reads in range.
                            UInt16[] values = new UInt16[125];
                            for(int i = 0; i < 125; i++)
                            {
                                values[i] = (UInt16)(mIncomingTelegramBuffer[9 + 2 * i] * 256 + mIncomingTelegramBuffer[10 + 2 * i]);
                            }
                            RegisterProtocolTelegram tgm = new RegisterProtocolTelegram(unitId, mFuncCode, startRegister, numberOfRegisters, values, errCode);

                            // The telegram is published only while a reply is still awaited and
                            // only if the unit ID matches. The event fires before the waiting flag
                            // clears.
                            if(tgm.IsValid() && mWaitingForReply && (tgm.GetUnitId() == mDestOfOutgoingTelegram))
                            {
                                mIncomingTelegram = tgm;
                                FireIncommingTelegramEvent();
                                mWaitingForReply = false; // reply received
                            }
                        }
                        else if(CommUtil.WRITE_HOLDING_REGISTERS == (mFuncCode & 0x7F))  // also its exception reply
                        {
                            // A write reply echoes the start register and the quantity,
                            // big-endian, at bytes 8–11.
                            startRegister = (UInt16)((mIncomingTelegramBuffer[8] << 8) + mIncomingTelegramBuffer[9]);
                            numberOfRegisters = (UInt16)((mIncomingTelegramBuffer[10] << 8) + mIncomingTelegramBuffer[11]);

                            RegisterProtocolTelegram tgm = new RegisterProtocolTelegram(unitId, mFuncCode, startRegister, numberOfRegisters, null, errCode);

                            if(tgm.IsValid() && mWaitingForReply && (tgm.GetUnitId() == mDestOfOutgoingTelegram))
                            {
                                mIncomingTelegram = tgm;
                                FireIncommingTelegramEvent();
                                mWaitingForReply = false; // reply received
                            }
                        }

                        // A complete reply with the current ID that was not accepted (another
                        // function code, invalid, or wrong unit) ends the wait at once instead of
                        // waiting for the timeout.
                        if(mWaitingForReply)
                        {
                            mIncomingTelegramPending = false;
                            mWaitingForReply = false; // not waiting for any replies anymore
                        }

                        // After a reply with the current ID, further bytes are dropped until the
                        // next request.
                        mState = State.STATE_DUMMY;
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Stands in for a transceiver without any connection: every call reports success and no
    /// exception event is raised here.
    /// </summary>
    public class ModbusTransceiverMockup : IModbusTransceiver
    {
        private readonly UInt16[] _data;

        public ModbusTransceiverMockup()
        {
            _data = new UInt16[255];
            for (var i = 0; i < 255; i++)
            {
                _data[i] = 0;
            }
        }

        public void Close()
        { }

        public byte GetProtocolType()
        { 
            return (byte)CommUtil.ModbusProtocolType.PROTOCOL_WAGO_MODBUS;
        }

        public Boolean Init(IConnection connection)
        {
            return true;
        }

        public Boolean IsValid()
        { 
            return true;
        }

        public Boolean IsConnected()
        {
            return true;
        }

        public int MaxNumberOfRegistersInAReadOperation()
        { 
            return 100;
        }

        public int MaxNumberOfRegistersInAWriteOperation()
        {
            return 100;
        }

        public Boolean SendTelegram(RegisterProtocolTelegram txTgm)
        {
            return true;
        }

        public RegisterProtocolTelegram SendTelegramAndReceiveReply(ref RegisterProtocolTelegram txTgm, int retryCount)
        {
            // Copies the start register and count from the request. It passes all 255 zero entries
            // of _data, puts the protocol type value in the function-code position with error code
            // 0, and ignores retryCount.
            return new RegisterProtocolTelegram(txTgm.GetUnitId(), GetProtocolType(), txTgm.GetStartRegister(), txTgm.GetNumberOfRegisters(), _data, 0);
        }

        public event RegisterProtocolTelegramTransceiver.ExceptionDelegate ExceptionOccured;

        public string ConnectionId { get; set; }
        public int TimeoutValueInMs { get; set; }
    }

    internal static class ModbusUtil
    {
        private static UInt16 mId;

        /// <summary>
        /// Returns the current value and then increments it, so the first ID is 0. In the default
        /// unchecked context the ID wraps from 65535 back to 0. The counter is static, so all
        /// instances share one sequence.
        /// </summary>
        public static UInt16 CreateTransactionId
        {
          get
          {
            UInt16 r = mId;
            mId++;
            return r;
          }
        }
    }
}
