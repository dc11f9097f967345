using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace IntegrationUtil.Logic.PumpStation
{
    /// <summary>
    /// Numeric values are the controller's fault codes read from the fault code register, so they
    /// must not be renumbered; several codes share the same meaning.
    /// </summary>
    public enum StationFaultCodes
    {
        //// <summary> No fault code</summary>
        e0_NoFaultCode = 0,

        //// <summary> Leakage current</summary>
        e1_LeakageCurrent = 1,

        //// <summary> Phase failure</summary>
        e2_PhaseFailure = 2,

        //// <summary> Too many restarts</summary>
        e4_TooManyRestarts = 4,

        //// <summary> Too many restarts</summary>
        e7_TooManyRestarts = 7,

        //// <summary> Pump communication fault</summary>
        e10_PumpCommunicationFault = 10,

        //// <summary> Overvoltage</summary>
        e32_Overvoltage = 32,

        //// <summary> Undervoltage</summary>
        e40_Undervoltage = 40,

        //// <summary> Overload</summary>
        e48_Overload = 48,

        //// <summary> Overload</summary>
        e49_Overload = 49,

        //// <summary> Overload</summary>
        e50_Overload = 50,

        //// <summary> Overload</summary>
        e51_Overload = 51,

        //// <summary> Overload</summary>
        e55_Overload = 55,

        //// <summary> Underload</summary>
        e56_Underload = 56,

        //// <summary> Dry running</summary>
        e57_DryRunning = 57,

        //// <summary> Overtemperature</summary>
        e64_Overtemperature = 64,

        //// <summary> Too high motor temperature</summary>
        e65_TooHighMotorTemperature = 65,

        //// <summary> Overtemperature</summary>
        e66_Overtemperature = 66,

        //// <summary> Too high motor temperature</summary>
        e70_TooHighMotorTemperature = 70,

        //// <summary> Undervoltage</summary>
        e73_Undervoltage = 73,

        //// <summary> Internal supply voltage too high</summary>
        e74_InternalSupplyVoltageTooHigh = 74,

        //// <summary> Internal supply voltage too low</summary>
        e75_InternalSupplyVoltageTooLow = 75,

        //// <summary> Internal fault</summary>
        e80_InternalFault = 80,

        //// <summary> Fault, speed sensor</summary>
        e90_FaultSpeedSensor = 90,

        //// <summary> Overload</summary>
        e105_Overload = 105,

        //// <summary> Overload</summary>
        e106_Overload = 106,

        //// <summary> Water shortage</summary>
        e206_WaterShortage1 = 206,

        //// <summary> Over pressure</summary>
        e210_OverPressure = 210,

        //// <summary> Under pressure</summary>
        e211_UnderPressure = 211,

        //// <summary> VFD not ready</summary>
        e213_VFDNotReady = 213,

        //// <summary> Water shortage</summary>
        e214_WaterShortage2 = 214,

        //// <summary> Missing motor phase</summary>
        e241_MissingMotorPhase = 241,

        //// <summary> External fault</summary>
        e3_ExternalFault = 3,

        //// <summary> CU 351 Internal fault</summary>
        e72_CU351InternalFault = 72,

        //// <summary> Internal fault</summary>
        e83_InternalFault = 83,

        //// <summary> Sensor fault</summary>
        e88_SensorFault = 88,

        //// <summary> Fault, primary sensor</summary>
        e89_FaultPrimarySensor = 89,

        //// <summary> Internal fault CU351</summary>
        e157_InternalFaultCU351 = 157,

        //// <summary> Communication interface module (CIM) Referred fault</summary>
        e159_CommunicationInterfaceModuleCimFault = 159,

        //// <summary> Limit exceeded</summary>
        e190_LimitExceeded = 190,

        //// <summary> Limit exceeded</summary>
        e191_LimitExceeded = 191,

        //// <summary> Limit exceeded</summary>
        e192_LimitExceeded = 192,

        //// <summary> Limit exceeded</summary>
        e193_LimitExceeded = 193,

        //// <summary> Limit exceeded</summary>
        e194_LimitExceeded = 194,

        //// <summary> Limit exceeded</summary>
        e195_LimitExceeded = 195,

        //// <summary> alarm all pumps</summary>
        e203_AlarmAllPumps = 203,

        //// <summary> Inconsistency sensors.</summary>
        e204_InconsistencySensors = 204,

        //// <summary> Pumps outside duty range, operating point is stabilized</summary>
        e208_PumpsOutsideDutyRange = 208,

        //// <summary> Pressure Build-up Fault</summary>
        e215_PressureBuildUpFault = 215,

        //// <summary> Pilot pump not performing as expected (but primary pump compensates). Consider replacing pump anyway.</summary>
        e216_PilotPumpFault = 216,

        //// <summary> Insufficient pressure reduction when feed-level valves are closed (water hammer masked by pilot pump).</summary>
        e219_InsufficientPressureReduction = 219,

        //// <summary> No IP address from DHCP (Ethernet)</summary>
        e231_NoIPAddressFromDHCPEthernet = 231,

        //// <summary> Ethernet auto disabled due to misuse</summary>
        e232_EthernetAutoDisabledDueToMisuse = 232,

        //// <summary> IP address conflict (Ethernet)</summary>
        e233_IPAddressConflictEthernet = 233,
    }
}
