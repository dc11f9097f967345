/*
 * Receives the shutdown endpoint's pump station ids under the JSON name pumpids; the list starts
 * empty.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace IntegrationUtil.Logic.WebAPI {
    public class ShutdownRequest {
        public ShutdownRequest() { PumpStationIds = new List<string>(); }
        [JsonProperty(PropertyName = "pumpids")]
        public IEnumerable<string> PumpStationIds { get; set; }
    }
}
