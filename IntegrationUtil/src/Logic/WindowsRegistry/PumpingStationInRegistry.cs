/*
 * String snapshot of one station's registry values as returned by RegistryLogic.GetStations; each
 * property holds the raw registry text, or null when it could not be read as text.
 */
namespace IntegrationUtil.Logic.WindowsRegistry
{
    public class PumpingStationInRegistry
    {
        public string StationId { get; set; }
        public string ActualFlow { get; set; }
        public string AvailableCapacity { get; set; }
        public string JockeyPresent { get; set; }
        public string NoOfPumps { get; set; }
        public string Pressure { get; set; }
        public string PumpCapacity { get; set; }
        public string PressureSetpoint { get; set; }
        public string SystemFaultCode { get; set; }
        public string StationStop { get; set; }
        public string DataUpdated { get; set; }
        public string AvailableCapacityFromPLC { get; set; }
        /// <summary>
        /// Builds a new twelve-element array on each access, in declaration order starting with
        /// StationId.
        /// </summary>
        public object[] AsItemArray => new object[]
        {
            StationId,
            ActualFlow,
            AvailableCapacity,
            JockeyPresent,
            NoOfPumps,
            Pressure,
            PumpCapacity,
            PressureSetpoint,
            SystemFaultCode,
            StationStop,
            DataUpdated,
            AvailableCapacityFromPLC
        };
    }
}
