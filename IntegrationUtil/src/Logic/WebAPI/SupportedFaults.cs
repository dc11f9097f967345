/*
 * Holds the fault names and languages fetched from the supported-faults endpoint and can store
 * them as SupportedFaults.json in the settings folder. Each Fault serializes faultname before
 * language.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using IntegrationUtil.Conf;

namespace IntegrationUtil.Logic.WebAPI {
    /// <summary>
    /// SupportedFaults
    /// {
    ///  "supportedfaults": [
    ///    {
    ///    "faultname": "1.0",
    ///    "language": "2.1"
    ///    },  
    ///    {
    ///    "faultname": "1.0",
    ///    "language": "2.1"
    ///    }
    ///    ]
    /// }
    /// </summary>
    public sealed class SupportedFaults {
        public SupportedFaults() { Faults = new List<Fault>(); }

        [JsonProperty(PropertyName = "supportedfaults")]
        public IEnumerable<Fault> Faults { get; set; }

        public class Fault
        {
            [JsonProperty(Order = 0, PropertyName = "faultname")]
            public string FaultName { get; set; }
            [JsonProperty(Order = 1, PropertyName = "language")]
            public string Language { get; set; }
        }

        public string AsJson() {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Every save overwrites the same file. Any failure, such as a missing folder, is
        /// swallowed, so the caller gets no sign that nothing was written.
        /// </summary>
        public void SaveToFile() {
            try {
                File.WriteAllText(
                    TextFileCfg.DefaultValnetraSettingsPath + "\\SupportedFaults.json",
                    AsJson());
            }
            catch {
            }
        }
    }
}
