namespace IntegrationUtil.Conf
{
    /// <summary>
    /// Status values used for pump stations, with UNKNOWN when none can be given.
    /// </summary>
    public enum PumpStatusType { ON, OFF, FAULT, STANDBY, UNKNOWN };
    public enum PressureUnitType { psi, bar };
    public enum FlowUnitType { gpm, m3ph, lps };
    /// <summary>
    /// Standard sensor ranges in bar; UserDefined takes a range set elsewhere.
    /// </summary>
    public enum PressureSensorType { ZeroTo6bar, ZeroTo10bar, ZeroTo16bar, ZeroTo25bar, UserDefined };

    public static class UnitTypeExtensions
    {
        /// <summary>
        /// The unit texts the tool shows, in the order of the enum.
        /// </summary>
        public static string GetText(this FlowUnitType unit) { return new[] { "gpm (US)", "m3/h", "l/s" }[(int)unit]; }

        public static string GetText(this PressureUnitType unit) { return new[] { "psi", "bar" }[(int)unit]; }
    }
}
