/*
 * Holds the fault list posted to the web API's active-faults endpoint. Each entry pairs a pump id
 * with a timestamp string and the names of its faults, and Newtonsoft serializes the entries under
 * lowercase wire names in a fixed order.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace IntegrationUtil.Logic.WebAPI {
    public class ActiveFaults {
        [JsonProperty(PropertyName = "activefaults")]
        public List<FaultEntry> Faults { get; set; }
        /// <summary>
        /// Starting with an empty list makes a fresh object serialize as an empty array rather than
        /// null.
        /// </summary>
        public ActiveFaults() {
            Faults = new List<FaultEntry>();
        }
        public class FaultEntry {
            [JsonProperty(Order = 0, PropertyName = "pumpid")]
            public string PumpId { get; set; }

            [JsonProperty(Order = 1, PropertyName = "TimeStamp")]
            public string FormattedTimeStamp { get; set; }
            [JsonProperty(Order = 2, PropertyName = "faultnames")]
            public List<string> FaultNames { get; set; }
            public FaultEntry() { FaultNames = new List<string>(); }
        }
        public string AsJson() {
            return JsonConvert.SerializeObject(this);
        }
    }
}
