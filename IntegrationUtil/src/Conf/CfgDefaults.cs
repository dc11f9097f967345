namespace IntegrationUtil.Conf
{
    /// <summary>
    /// Values used where the settings file has none.
    /// </summary>
    public static class CfgDefaults
    {
        public const string ValnetraSettingsFileName = "ValnetraSettings.ini";

        public const string PortName = "COM1";
        public const int BaudRate = 19200;
        public const int DataBits = 8;
        /// <summary>
        /// The int values of System.IO.Ports.Parity.None and StopBits.One.
        /// </summary>
        public const int Parity = 0;
        public const int StopBits = 1;
        public const int ModbusTimeOutInSeconds = 3;

        public const int ModbusAddress = 1;
        public const int ModbusTcpPortNo = 502;
        public const string CheckModbusTcpAddr = "192.168.0.42";

        public const double PressureSensorMaxPsiValue = 150;
        public const FlowUnitType FlowUnit = FlowUnitType.gpm;
        public const PressureUnitType PressureUnit = PressureUnitType.psi;

        /// <summary>
        /// Valnetra pumps are indexed from 0 to 5; LorroTo has seven capacity keys and reads pumps 1 to 6.
        /// </summary>
        public const int FirstPumpIndexValnetra = 0;
        public const int LastPumpIndexValnetra = 5;
        public const int FirstPumpIndexLorroTo = 1;
        public const int LastPumpIndexLorroTo = 6;

        public const string WebApiBaseUrl = "http://localhost/";
        /// <summary>
        /// SecureString.Encrypt of an empty token.
        /// </summary>
        public const string WebApiAuthKeyEncrypted = "PNNOjDAlM6c=";
        /// <summary>
        /// The format of the web API's time stamps.
        /// </summary>
        public const string DateTimeFormat = "MM/dd/yyyy HH:mm:ss";
    }
}
