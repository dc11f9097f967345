using Newtonsoft.Json;
using System.Collections.Generic;

namespace IntegrationUtil.Logic.WebAPI
{
    /// <summary>
    /// Serialized with default property names, unlike StationsData, which renames keys for the
    /// cloud API.
    /// </summary>
    public class IpcStationsData
    {
        public IpcStationsData() { Stations = new List<PumpStation>(); }

        [JsonProperty]
        public List<PumpStation> Stations { get; set; }

        public class PumpStation
        {
            /// <summary>
            /// Each measurement appears twice, as a double and as an int named with an Api prefix;
            /// the int copies are the ones matching StationsData's integer fields.
            /// </summary>
            [JsonProperty] public string PumpStationId { get; set; }
            [JsonProperty] public string Name { get; set; } // Not used in API
            [JsonProperty] public string FormattedTimeStamp { get; set; } // Not used in API
            /// <summary>
            /// Lacks JsonProperty, but public properties are serialized by default anyway, so the
            /// status still appears in the JSON, by name.
            /// </summary>
            public UnitStatus Status { get; set; }
            [JsonProperty] public string ExtendedStatus { get; set; } // Not used in API
            [JsonProperty] public double AsBuiltCapacityInGpm { get; set; }
            [JsonProperty] public int ApiAsBuiltCapacityInGpm { get; set; }
            [JsonProperty] public double PressureSetpointInPsi { get; set; }
            [JsonProperty] public int ApiPressureSetpointInPsi { get; set; }
            [JsonProperty] public double PressureInPsi { get; set; }
            [JsonProperty] public int ApiPressureInPsi { get; set; }
            [JsonProperty] public double FlowInGpm{ get; set; }
            [JsonProperty] public int ApiFlowInGpm { get; set; }
            [JsonProperty] public double CapacityInGpm { get; set; }
            [JsonProperty] public int ApiCapacityInGpm { get; set; }
            [JsonProperty] public bool ShutdownRequest { get; set; }
            [JsonProperty] public List<Pump> Pumps { get; set; }

            public PumpStation() { Pumps = new List<Pump>(); }
        }
        public class Pump
        {
            [JsonProperty] public string OrdinalNumber { get; set; }
            [JsonProperty] public UnitStatus Status { get; set; }
            [JsonProperty] public string ExtendedStatus { get; set; } // Not used in API
            [JsonProperty] public double CapacityInGpm { get; set; }//, Needed to determine if compressor pump is on not.
            [JsonProperty] public int ApiCapacityInGpm { get; set; }//, Needed to determine if compressor pump is on not.
        }
        public string AsJson() { return JsonConvert.SerializeObject(this);}
    }
}
