/*
 * Models the payload posted to the stations-data endpoint: a list of pump stations, each with a
 * status, readings, a shutdown flag and its pumps. Unlike IpcStationsData, capacity, pressure and
 * flow are whole numbers here. The Order values fix each property's position in the output. Wire
 * names often differ from property names: FormattedTimeStamp goes out as TimeStamp, Pumps as
 * motors, and Capacity as capacity.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace IntegrationUtil.Logic.WebAPI
{
    public class StationsData
    {
        /// <summary>
        /// Both constructors create empty lists, so stations and motors serialize as [] when
        /// nothing has been added.
        /// </summary>
        public StationsData() { Stations = new List<PumpStation>(); }
        /// <summary>
        /// The root key is stationsdata, so the body is a JSON object wrapping the array, not a
        /// bare array.
        /// </summary>
        [JsonProperty(PropertyName = "stationsdata")]
        public List<PumpStation> Stations { get; set; }

        public class PumpStation
        {
            public PumpStation() { Pumps = new List<Pump>(); }

            [JsonProperty(PropertyName = "PumpStationId", Order = 0)]            
            public string PumpStationId { get; set; }
            [JsonProperty(PropertyName = "Name", Order = 1)]
            public string Name { get; set; }
            [JsonProperty(PropertyName = "TimeStamp", Order = 2)] // "TimeStamp": "05/26/2017 01:15:58",
            public string FormattedTimeStamp { get; set; }
            /// <summary>
            /// UnitStatus carries a string converter, so the enum is sent by name, e.g. "FAULTED".
            /// </summary>
            [JsonProperty(PropertyName = "Status", Order = 3)]
            public UnitStatus Status { get; set; }
            [JsonProperty(PropertyName = "AsBuiltCapacity", Order = 4)]
            public int AsBuiltCapacityInGpm { get; set; }
            [JsonProperty(PropertyName = "PressureSetpoint", Order = 5)]
            public int PressureSetpointInPsi { get; set; }
            [JsonProperty(PropertyName = "Pressure", Order = 6)]
            public int PressureInPsi { get; set; }
            [JsonProperty(PropertyName = "Flow", Order = 7)]
            public int FlowInGpm { get; set; }
            [JsonProperty(PropertyName = "Capacity", Order = 8)]
            public int CapacityInGpm { get; set; }
            [JsonProperty(PropertyName = "ShutdownRequest", Order = 9)]
            public bool ShutdownRequest { get; set; }
            [JsonProperty(PropertyName = "motors", Order = 10)]
            public List<Pump> Pumps { get; set; }
        }
        public class Pump
        {
            /// <summary>
            /// Pump fields use lowercase wire names, while station fields are capitalized; the
            /// receiver sees exactly these keys.
            /// </summary>
            [JsonProperty(PropertyName = "ordinalnumber", Order = 0)]
            public string OrdinalNumber { get; set; }
            [JsonProperty(PropertyName = "status", Order = 1)]
            public UnitStatus Status { get; set; }
            [JsonProperty(PropertyName = "capacity", Order = 2)]
            public int Capacity { get; set; }  // Needed to determine if compressor pump is on or not
        }
        public string AsJson() { return JsonConvert.SerializeObject(this); }
    }
}
