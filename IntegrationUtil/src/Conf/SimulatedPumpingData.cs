using Newtonsoft.Json;

namespace IntegrationUtil.Conf
{
    /// <summary>
    /// The station values the simulator form edits. The service reads them over IPC in place of
    /// the controller's values while the pumping station demo mode is enabled.
    /// </summary>
    public class SimulatedPumpingData
    {
        public static SimulatedPumpingData Instance { get; } = new SimulatedPumpingData();

        public double FlowInM3ph { get; set; }
        public double PressureInBar { get; set; }
        public double PressureSetpointInPsi { get; set; }
        public int StationFaultCode { get; set; }
        public int SystemFaultCode { get; set; }
        public PumpStatusType PumpStatus1 { get; set; } = PumpStatusType.UNKNOWN;
        public PumpStatusType PumpStatus2 { get; set; } = PumpStatusType.UNKNOWN;
        public PumpStatusType PumpStatus3 { get; set; } = PumpStatusType.UNKNOWN;
        public PumpStatusType PumpStatus4 { get; set; } = PumpStatusType.UNKNOWN;
        public PumpStatusType PumpStatus5 { get; set; } = PumpStatusType.UNKNOWN;
        public PumpStatusType PumpStatus6 { get; set; } = PumpStatusType.UNKNOWN;

        public string AsJson() { return JsonConvert.SerializeObject(this); }
    }
}
