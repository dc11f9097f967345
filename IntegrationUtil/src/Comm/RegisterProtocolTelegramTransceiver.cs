/*
 * Base transceiver that passes telegrams through shared fields instead of writing bytes itself.
 * Init stores and opens the IConnection. Both send methods store the outgoing telegram and set
 * mOutgoingTelegramPending. SendTelegramAndReceiveReply then polls mIncomingTelegramPending, which
 * the handler subscribed in the constructor sets whenever FireIncommingTelegramEvent runs, and it
 * reads the reply from mIncomingTelegram. The constructor is protected, so only derived classes
 * can be created.
 */
using System;
using System.Threading;

namespace IntegrationUtil.Comm
{
    public class RegisterProtocolTelegramTransceiver : IModbusTransceiver
    {
        #region Types

        protected delegate void EventHandler();

        public delegate void ExceptionDelegate(Exception ex);
        #endregion

        #region Constants

        #endregion

        #region Nested Types

        #endregion

        #region Constructors

        /// <summary>
        /// Starts invalid, with both register limits at 0 and a 2000 ms reply timeout.
        /// </summary>
        protected RegisterProtocolTelegramTransceiver()
        {
            this.mValid = false;
            this.mMaxNumberOfRegistersInAReadOperation = 0;
            this.mMaxNumberOfRegistersInAWriteOperation = 0;
            this.mTimeoutValueInMs = 2000;
            this.IncomingTelegramEvent += RegisterProtocolTelegramTransceiver_IncomingTelegramEvent;
        }

        void RegisterProtocolTelegramTransceiver_IncomingTelegramEvent()
        {
            this.mIncomingTelegramPending = true;
        }

        /// <summary>
        /// Closes a still-open connection when the transceiver is finalized.
        /// </summary>
        ~RegisterProtocolTelegramTransceiver()
        {
            if ((this.mConnection != null) && this.mConnection.IsOpen)
            {
                this.mConnection.Close();
            }
        }
        #endregion

        #region Fields

        protected int mMaxNumberOfRegistersInAWriteOperation;

        protected int mMaxNumberOfRegistersInAReadOperation;

        protected IConnection mConnection;

        protected RegisterProtocolTelegram mIncomingTelegram;

        /// <summary>
        /// Set when a telegram is handed over. While it is true both send methods refuse new work,
        /// and nothing in this class clears it.
        /// </summary>
        protected bool mOutgoingTelegramPending;

        /// <summary>
        /// Set by the incoming-event handler and cleared at the start of each reply attempt.
        /// </summary>
        protected bool mIncomingTelegramPending;

        protected RegisterProtocolTelegram mOutgoingTelegram;

        protected volatile int mMaxReplyLength;

        protected int mTimeoutValueInMs;

        private bool mValid;

        #endregion

        #region Private Methods


        #endregion

        #region Private Routines
        #endregion

        #region Public interface

        public virtual bool Init(IConnection connection)
        {
            // Assigned before the null check, so Init(null) drops any earlier connection and
            // returns false with mValid unchanged.
            mConnection = connection;

            // Verify the parameters

            if (this.mConnection == null)
            {
                return false;
            }

            // Open the port

            if (!this.mConnection.IsOpen)
            {
                this.mConnection.Open();
            }

            // Flag the port as OK

            this.mValid = true;

            return true;
        }

        /// <summary>
        /// Empty here; in this class only the finalizer closes the connection.
        /// </summary>
        public virtual void Close()
        { }

        public bool IsConnected()
        {
            return ((this.mConnection != null) && this.mConnection.IsOpen);
        }

        public bool SendTelegram(RegisterProtocolTelegram txTgm)
        {
            // Serialize the transmission

            if (!this.mOutgoingTelegramPending && txTgm.IsValid())
            {
                // Save a reference to the telegram

                this.mOutgoingTelegram = txTgm;

                // Signal a transmission operation

                this.mOutgoingTelegramPending = true;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null without sending when a telegram is already pending or txTgm is invalid. It
        /// throws only when no attempt ever saw the incoming flag. If replies arrived but none was
        /// valid, the last one is returned as it is.
        /// </summary>
        public RegisterProtocolTelegram SendTelegramAndReceiveReply(ref RegisterProtocolTelegram txTgm, int retryCount)
        {
            RegisterProtocolTelegram rxTgm = null;
            bool replyIsValid = false;
            bool startOutOfRetryCounts = true;

            // Serialize the transceiver operation

            if (!this.mOutgoingTelegramPending && txTgm.IsValid())
            {
                do
                {

                    // Clear the incoming telegram

                    mIncomingTelegramPending = false;

                    // Save a reference to the outgoing telegram

                    this.mOutgoingTelegram = txTgm;

                    // Signal a transmission operation

                    this.mOutgoingTelegramPending = true;

                    // Wait for the response

                    int totalWaitMs = 0;
                    // Sleeps in slices of up to 500 ms (50 × 10 ms) and continues while bytes
                    // remain unread or totalWaitMs is below the timeout. With the 2000 ms default
                    // and an idle line, that is four slices. Only time spent sleeping counts
                    // toward the timeout.
                    do
                    {
                        int waitInterVal = 0;
                        while (!this.mIncomingTelegramPending && (waitInterVal < 50))
                        {
                            // Wait for 10ms in order to make the thread spin, rather than sleep for a long period
                            Thread.Sleep(10);
                            waitInterVal++;
                            totalWaitMs += 10;
                        }

                        // Verify the response

                        if (mIncomingTelegramPending)
                        {
                            startOutOfRetryCounts = false;
                            // mIncomingTelegram must be assigned before the incoming event fires,
                            // because it is read as soon as the flag is seen.
                            rxTgm = this.mIncomingTelegram;
                            replyIsValid = this.mIncomingTelegram.IsValid();
                        }
                    } while (!replyIsValid
                        && ((this.mConnection.BytesToRead > 0) || (totalWaitMs < this.mTimeoutValueInMs)));
                    // A valid reply ends the loop early. Otherwise retryCount-- > 0 grants
                    // retryCount more attempts, so 2 means three attempts in all.
                    if (replyIsValid) break;
                } while (retryCount-- > 0);

                if (startOutOfRetryCounts)
                {
                    // Error: The other party didn't respond!

                    throw new Exception("Modbus response timed out");
                }

            }
            return rxTgm;
        }
        #endregion

        #region Exernal Events

        protected event EventHandler IncomingTelegramEvent;

        public event ExceptionDelegate ExceptionOccured;
        #endregion

        #region Properties

        public string ConnectionId { get; set; }

        public int TimeoutValueInMs {
            get { return mTimeoutValueInMs; }
            set { mTimeoutValueInMs = value; }
        }

        #endregion

        #region IModbusTransceiver Members


        public virtual bool IsValid()
        {
            return this.mValid;
        }

        public virtual Byte GetProtocolType()
        {
            return 1;
        }

        /// <summary>
        /// Both limits return the protected fields, which the constructor sets to 0.
        /// </summary>
        public int MaxNumberOfRegistersInAWriteOperation()
        {
            return this.mMaxNumberOfRegistersInAWriteOperation;
        }

        public int MaxNumberOfRegistersInAReadOperation()
        {
            return this.mMaxNumberOfRegistersInAReadOperation;
        }

        #endregion

        protected void FireIncommingTelegramEvent()
        {
            // The local copy keeps the null check and the call on the same delegate, even if a
            // handler is removed in between.
            var handler = IncomingTelegramEvent;
            if (handler != null)
                handler();
        }
        protected void FireExceptionOccured(Exception exception)
        {
            // With no subscriber, the exception is dropped silently.
            ExceptionOccured?.Invoke(exception);
        }
    }
}
