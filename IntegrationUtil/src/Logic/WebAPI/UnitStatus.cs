using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IntegrationUtil.Logic.WebAPI
{
    /// <summary>
    /// Values start at 1, so a default (zero) UnitStatus is none of these members.
    /// Serialized by name, for example "FAULTED", not as a number.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum UnitStatus
    {
        ON = 1, // Active
        STANDBY = 2, // Standing by
        FAULTED = 3 // Faulty
    }
    public static class UnitStatusExtensions
    {
        /// <summary>
        /// Throws for any value outside the three members, including zero.
        /// </summary>
        public static string AsText(this UnitStatus status)
        {
            switch(status)
            {
                case UnitStatus.ON: return "ON";
                case UnitStatus.STANDBY: return "STANDBY";
                case UnitStatus.FAULTED: return "FAULTED";
                default: throw new System.NotImplementedException(status.ToString());
            }
        }
    }
}
