/*
 * Register addresses typed ushort, matching a telegram's UInt16 start register.
 */
namespace IntegrationUtil.Logic.PumpStation
{
    public enum MpcModbusAddress : ushort
    {
        Control = 100,
        FaultCode = 204,
        VolumeFlow = 301,
    }
}
