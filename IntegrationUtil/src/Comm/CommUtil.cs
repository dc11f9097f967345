namespace IntegrationUtil.Comm
{
    /// <summary>
    /// Modbus function codes and protocol types shared by the transceivers.
    /// </summary>
    public static class CommUtil
    {
        public const byte READ_HOLDING_REGISTERS = 3;
        public const byte WRITE_HOLDING_REGISTERS = 16;

        /// <summary>
        /// Values stay below 0x80 and differ from the function codes 3 and 16, because the mock-up
        /// transceiver replies with its protocol type as the function code, and bit 7 there would
        /// mark an exception reply.
        /// </summary>
        public enum ModbusProtocolType : byte
        {
            PROTOCOL_MODBUS_TCP = 1,
            PROTOCOL_WAGO_MODBUS = 2,
            PROTOCOL_MODBUS_RTU = 4
        }
    }
}
