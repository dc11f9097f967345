/*
 * Decodes a system fault word in which each of the low 15 bits flags one fault, and joins the
 * names of all set bits with '|' in bit order. Example: 5 has bits 1 and 4 set and gives "Low
 * Pressure Fault|Low Level Fault". An input of 0 gives an empty string.
 */
using System;

namespace IntegrationUtil.Logic.PumpStation
{
    public class SystemFaultCodeExtension
    {
        public static string GetText(int systemFaultsCode)
        {
            string text = string.Empty;

            // Only bits 0 to 14 are tested, so bit 15 and any higher bits are ignored.
            for (int i = 0; i < 15; i++)
            {
                int bitValue = 1 << i;

                if ((systemFaultsCode & bitValue) > 0)
                {
                    string faultText;

                    switch(bitValue)
                    {
                        case 1: faultText = "Low Pressure Fault"; break;
                        case 2: faultText = "High Pressure Fault"; break;
                        case 4: faultText = "Low Level Fault"; break;
                        case 8: faultText = "Incoming Phase Fault"; break;
                        case 16: faultText = "VFD Fault"; break;
                        case 32: faultText = "Pump Fault"; break;
                        case 64: faultText = "Loss Of Prime Fault"; break;
                        case 128: faultText = "Low Inlet Pressure Fault"; break;
                        case 256: faultText = "Over Demand Fault"; break;
                        case 512: faultText = "Filter Fault"; break;
                        case 1024: faultText = "SMC Fault"; break;
                        case 2048: faultText = "Low Temp Shutdown"; break;
                        case 4096: faultText = "ACS Fault"; break;
                        case 8192: faultText = "Sub Pump Low Level"; break;
                        case 16384: faultText = "Hard Shutdown"; break;
                        default: faultText = "";break;
                    }
                    // Each name is prefixed with the separator, and the TrimStart on return cuts
                    // off the leading one.
                    text += "|" + faultText;
                }
            }

            return text.TrimStart('|');
        }
    }
}
