/*
 * Enums selecting one of three application modes and one of two configuration modes.
 */
using IntegrationUtil.Comm;
using System.IO.Ports;
using System.Xml.Serialization;

namespace IntegrationUtil.Logic
{
    public enum ApplicationMode { LorroToRegistry, ValnetraAccessDatabase, ValnetraWebApi }

    public enum ConfigurationMode { LorroTo, Valnetra }

}
