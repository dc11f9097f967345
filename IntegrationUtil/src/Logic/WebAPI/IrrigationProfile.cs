using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using IntegrationUtil.Conf;
using Newtonsoft.Json;

namespace IntegrationUtil.Logic.WebAPI {
    /// <summary>
    /// One pump station's schedule as returned by the cloud; the mock client fills every profile
    /// with the same entry list.
    /// </summary>
    public class IrrigationProfile {
        public IrrigationProfile() {
            ProfileEntries = new List<IrrigationProfileEntry>();
        }

        /// <summary>
        /// "pumpid": "01", Pump Station ID number for the Cloud to identify to which pump station this profile is related to.
        /// </summary>        
        [JsonProperty(Order = 0, PropertyName = "pumpid")]
        public string PumpStationId { get; set; }

        [JsonProperty(PropertyName = "IrrigationSchedules")]
        public IList<IrrigationProfileEntry> ProfileEntries { get; set; }

        /// <summary>
        /// Stored as text so JSON keeps the server's date format; parsing happens only when
        /// TimeStamp is read.
        /// </summary>
        public class IrrigationProfileEntry {
            /// <summary>
            /// NOTE: "IrrigationSchedules.scheduledatetime" has the format "MM/dd/yyyy HH:mm:ss"
            /// 
            /// "scheduledatetime": "06/23/2017 00:00:00", The local date and time that the schedule should start (MM/dd/yyyy HH:mm:ss Format)
            /// </summary>
            [JsonProperty(Order = 0, PropertyName = "scheduledatetime")]
            public string FormattedTimeStamp { get; set; }
            [JsonProperty(Order = 1, PropertyName = "flow")]
            public int FlowInGpm { get; set; }
            /// <summary>
            /// Returns a local DateTime representation of FormattedTimeStamp.
            /// Format "MM/dd/yyyy HH:mm:ss"
            /// </summary>
            public DateTime TimeStamp {
                // Throws FormatException on any other layout or a null value, e.g. "2017-06-23
                // 00:00:00" fails while "06/23/2017 00:00:00" parses.
                get {
                    // SpecifyKind marks the parsed time as local without shifting the clock value.
                    return DateTime.SpecifyKind(
                        DateTime.ParseExact(FormattedTimeStamp, "MM'/'dd'/'yyyy HH':'mm':'ss",
                            CultureInfo.InvariantCulture),
                        DateTimeKind.Local);
                }
            }
        }

        public string AsJson() {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// The file name embeds the station ID, e.g. "IrrigationSchedule_01.json"; any write error
        /// is swallowed, so a failed save leaves no trace.
        /// </summary>
        public void SaveToFile() {
            try {
                File.WriteAllText(
                    TextFileCfg.DefaultValnetraSettingsPath + "\\IrrigationSchedule_" + PumpStationId + ".json",
                    AsJson());

            }
            catch {
            }
        }
    }
}
