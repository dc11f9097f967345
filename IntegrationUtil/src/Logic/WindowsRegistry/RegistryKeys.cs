/*
 * Registry key paths and value names as constants: two full base paths, BaseKey and DemoBaseKey,
 * and shorter subkey and value names.
 */
namespace IntegrationUtil.Logic.WindowsRegistry
{
    internal static class RegistryKeys
    {
        /// <summary>
        /// VB and VBA Program Settings is the key that Visual Basic's SaveSetting and GetSetting
        /// use, so values written that way appear under this path.
        /// </summary>
        internal const string BaseKey = @"SOFTWARE\VB and VBA Program Settings\LorroTo\PumpWatch";
        internal const string Station = @"Pump";

        internal const string AppDataKey = @"AppData";
        internal const string NoOfPumpStationsKey = @"Number of pump stations";
        internal const string AppTitleKey = @"AppTitle";
        /// <summary>
        /// A regular string with an escaped backslash, so the value is Path\exeName: a two-level
        /// path, unlike the other names.
        /// </summary>
        internal const string PathKey = "Path\\exeName";


        internal const string SubKeyStatus = @"Status";
        internal const string SubKeyControl = @"Control";

        internal const string ActualFlowKey = @"Actual Flow";
        internal const string AvailableCapacityKey = @"Available Capacity";
        internal const string JockeyPresentKey = @"Jokey Present";
        internal const string NoOfPumpsKey = @"No of pumps";
        internal const string PressureKey = @"Pressure";
        internal const string PumpCapacityKey = @"Pump Capacity";
        internal const string PressureSetpointKey = @"Pressure Setpoint";
        internal const string SystemFaultCodeKey = @"System Fault Code";
        internal const string DataUpdatedKey = @"Data Updated";

        internal const string StationStopKey = @"Station Stop";
        /// <summary>
        /// The constant's name differs from its text; lookups use the text
        /// AvailableCapacityFromPLC.
        /// </summary>
        internal const string StationConnectedKey = @"AvailableCapacityFromPLC";
        
        internal const string DemoBaseKey = @"SOFTWARE\Dorbelia\LorroToDemo";
        internal const string DemoTimestamp = @"Timestamp";
        /// <summary>
        /// The demo names repeat texts such as Pressure from the main set but are separate
        /// constants.
        /// </summary>
        internal const string DemoPressureKey = @"Pressure";
        internal const string DemoFlowKey = @"Flow";
        internal const string DemoSetpointKey = @"Setpoint";
        internal const string DemoFaultCode = @"FaultCode";
        internal const string DemoPumpsPresent = @"PumpsPresent";
        internal const string DemoPumpsRunning = @"PumpsRunning";
        internal const string DemoPumpsFault = @"PumpsFault";
    }
}
