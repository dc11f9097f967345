/*
 * Carries one register-protocol telegram: unit id, type byte, start register, register count,
 * exception code and register values. The constructor sets every field and copies the values, and
 * this class then only reads them back through getters.
 */
using System;

namespace IntegrationUtil.Comm
{
    public class RegisterProtocolTelegram
    {
        #region Types

        #endregion

        #region Types

        #endregion

        #region Constants

        #endregion

        #region Nested Types
        #endregion

        #region Fields

        private Boolean mValid;

        protected Byte mUnitId;

        protected Byte mType;

        protected UInt16 mStartRegister;

        protected UInt16 mNumberOfRegisters;

        protected Byte mExceptionCode;

        /// <summary>
        /// Always 255 slots. Only the first mNumberOfRegisters hold copied values, and with no
        /// source array they all stay zero.
        /// </summary>
        protected UInt16[] mRegisters = new UInt16[255];

        #endregion

        #region Constructors

        /// <summary>
        /// Builds a telegram with no register data and exception code 0.
        /// </summary>
        public RegisterProtocolTelegram(Byte unitId, Byte telegramType, UInt16 startRegister, UInt16 numberOfRegisters) :
            this(unitId, telegramType, startRegister, numberOfRegisters, null, 0) { }

        public RegisterProtocolTelegram(Byte unitId, Byte telegramType, UInt16 startRegister, UInt16 numberOfRegisters, UInt16[] pRegisters, Byte exceptionCode)
        {
            // Save the values

            this.mUnitId = unitId;
            this.mType = telegramType;
            this.mExceptionCode = exceptionCode;

            this.mStartRegister = startRegister;
            this.mNumberOfRegisters = numberOfRegisters;

            // Invalidate the telegram

            this.mValid = false;

            // Start by copying the registers to the telegram

            if (pRegisters != null)
            {
                // If numberOfRegisters is above 255 or above pRegisters.Length, this copy throws
                // IndexOutOfRangeException and no telegram is created.
                for (int ix = 0; ix < this.mNumberOfRegisters; ix++)
                {
                    this.mRegisters[ix] = pRegisters[ix];
                }
            }

            // Validate the telegram

            this.mValid = true;
        }

        #endregion

        #region Private Methods

        #endregion

        #region Private Routines

        #endregion

        #region Public interface

        public Byte GetUnitId() { return this.mUnitId; }

        public Byte GetProtocolType() { return this.mType; }

        public UInt16 GetStartRegister() { return this.mStartRegister; }

        public UInt16 GetNumberOfRegisters() { return this.mNumberOfRegisters; }

        /// <summary>
        /// Returns the internal array itself, always 255 long; use GetNumberOfRegisters for how
        /// many entries apply.
        /// </summary>
        public UInt16[] GetRegisters() { return this.mRegisters; }

        /// <summary>
        /// True for every telegram whose constructor finished.
        /// </summary>
        public Boolean IsValid() { return this.mValid; }

        /// <summary>
        /// Modbus exception replies set the high bit of the function code: 0x83 &amp; 0x80 = 0x80
        /// gives true, and 3 &amp; 0x80 = 0 gives false.
        /// </summary>
        public Boolean IsExceptionType() { return (this.mType & 0x80) == 0x80; }

        public Byte GetExceptionCode() { return this.mExceptionCode; }

        #endregion

        #region Exernal Events

        #endregion

        #region Properties

        #endregion
    }
}
