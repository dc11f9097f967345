using System;
using System.Collections;

namespace IntegrationUtil.Conf
{
    /// <summary>
    /// The raw values of one poll of a station controller, before conversion into PumpingData.
    /// The pump bitmaps hold one bit per pump, bit 0 being the first pump.
    /// </summary>
    public class MpcData
    {
        public ushort FaultCode { get; set; }
        public ushort WarningCode { get; set; }
        public ushort Flow { get; set; }
        public ushort Setpoint { get; set; }
        public ushort Pressure { get; set; }
        public BitArray PumpsPresent { get; set; }
        public BitArray PumpsRunning { get; set; }
        public BitArray PumpsFault { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
