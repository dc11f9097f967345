/*
 * Describes the body for the power-profile endpoint. Each entry pairs a pump id with a flow, a
 * timestamp string and a usage in kW, written in that fixed JSON order.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace IntegrationUtil.Logic.WebAPI {
    public class PowerProfile {
        /// <summary>
        /// No constructor sets this, so it stays null and serializes as null until a caller assigns
        /// a sequence.
        /// </summary>
        [JsonProperty(PropertyName = "powerprofiles")]
        public IEnumerable<PowerProfileEntry> ProfileEntries { get; set; }

        public class PowerProfileEntry {
            [JsonProperty(Order = 0, PropertyName = "pumpid")]
            public string PumpId { get; set; }

            [JsonProperty(Order = 1, PropertyName = "flow")]
            public int FlowInGpm { get; set; }

            [JsonProperty(Order = 2, PropertyName = "TimeStamp")]
            public string FormattedTimeStamp { get; set; }

            [JsonProperty(Order = 3, PropertyName = "usage")]
            public int PowerInkW { get; set; }
        }
    }
}
