/*
 * Converts pressure between psi and bar, and flow between gpm, m3ph and lps, each with a fixed
 * factor. Any pair not listed in the switch, including the same unit on both sides, returns the
 * value unchanged. The int overloads convert through the double ones and round by adding 0.5 and
 * truncating. Example: 2 bar gives 29.014 psi, which becomes 29.514 and then 29.
 */
using IntegrationUtil.Conf;

namespace IntegrationUtil.Logic.Utilities
{
    public static class UnitConversionUtility
    {
        /// <summary>
        /// Example: 100 psi to bar is 6.893, which becomes 7.393 and then 7. The 0.5 added before
        /// truncation gives half-up rounding for non-negative results.
        /// </summary>
        public static int ConvertPressure(int pressureValue, PressureUnitType from, PressureUnitType to)
        {
            return (int)(0.5f + ConvertPressure((double)pressureValue, from, to));
        }

        public static double ConvertPressure(double pressureValue, PressureUnitType from, PressureUnitType to)
        {
            switch (to)
            {
                case PressureUnitType.psi:
                    if (from == PressureUnitType.bar)
                        pressureValue *= 14.507f;
                    break;

                case PressureUnitType.bar:
                    if (from == PressureUnitType.psi)
                        pressureValue /= 14.507f;
                    break;
            }

            return pressureValue;
        }

        public static int ConvertFlow(int flowValue, FlowUnitType from, FlowUnitType to)
        {
            return (int)(0.5f + ConvertFlow((double)flowValue, from, to));
        }

        public static double ConvertFlow(double flowValue, FlowUnitType from, FlowUnitType to)
        {
            switch (to)
            {
                case FlowUnitType.gpm:
                    if (from == FlowUnitType.m3ph)
                        flowValue *= 4.40287;
                    else if (from == FlowUnitType.lps)
                        flowValue *= 15.8503;
                    break;

                case FlowUnitType.m3ph:
                    // Example: 100 gpm times 0.22712 gives 22.712 m3ph. The factors in each
                    // direction are separate constants and are not computed from one another.
                    if (from == FlowUnitType.gpm)
                        flowValue *= 0.22712;
                    else if (from == FlowUnitType.lps)
                        flowValue *= 3.6;
                    break;

                case FlowUnitType.lps:
                    if (from == FlowUnitType.gpm)
                        flowValue *= 0.06309;
                    else if(from == FlowUnitType.m3ph)
                        flowValue *= 0.27778;
                    break;
            }

            return flowValue;
        }
    }
}
