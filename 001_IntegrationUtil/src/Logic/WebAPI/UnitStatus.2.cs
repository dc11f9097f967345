using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IntegrationUtil.Logic.WebAPI
{
    /// <summary>
    /// Serialized by name, for example "FAULTED", not as a number.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum UnitStatus
    {
        ON,
        STANDBY,
        FAULTED
    };
}
