/*
 * Fault flags, each a single bit so that several combine in one value: LowPressureFault |
 * LowLevelFault = 1 | 4 = 5.
 */
namespace IntegrationUtil.Logic.PumpStation
{
    // Bitwise fault status flags
    // ReSharper disable once InconsistentNaming
    public enum SystemFaultCodes   
    {
        /// <summary>
        /// Zero means no flag is set. Test the other flags with a bitwise AND, since an equality
        /// check fails once flags combine.
        /// </summary>
        NoFaultCode = 0,
        LowPressureFault = 1,
        HighPressureFault = 2,
        LowLevelFault = 4,
        IncomingPhaseFault = 8,
        VFDFault = 16,
        PumpFault = 32,
        LossOfPrimeFault = 64,
        LowInletPressureFault = 128,
        OverDemandFault = 256,
        FilterFault = 512,
        SMCFault = 1024,
        LowTempShutdown = 2048,
        ACSFault = 4096,
        SubPumpLowLevel = 8192,
        HardShutdown = 16384,
        OtherFault = 32,
    }
}
