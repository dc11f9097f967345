/*
 * Turns a numeric station fault code into a short readable description by matching it in a single
 * switch statement. Several codes share one text: 48 to 51, 55, 105 and 106 all read "Overload",
 * and 190 to 195 all read "Limit exceeded". Any code not listed falls to a fixed "n/a" message.
 * The method keeps no state, so it can be called from anywhere. WebApiLogic uses it to build the
 * extended status sentence of a faulted station.
 */
using System.Linq;

namespace IntegrationUtil.Logic.PumpStation
{
    public class StationFaultCodeExtension
    {
        /// <summary>
        /// Always returns a non-null string. A listed code gives its text, and every other value,
        /// including 0 and negative codes, gives the default message. Example: 57 gives "Dry
        /// running", while 58 gives the n/a text.
        /// </summary>
        public static string GetText(int stationFaultCode)
        {
            string text;

            // The cases are not in numeric order; 2, 3, 72 and others come after 241. A switch
            // matches on value alone, so a new code can go anywhere in the list, but each value
            // may appear only once or the code will not compile.
            switch (stationFaultCode)
            {
                case 1: text = "Leakage current"; break;
                case 4: text = "Too many restarts"; break;
                case 7: text = "Too many restarts"; break;
                case 10: text = "Pump communication fault"; break;
                case 32: text = "Overvoltage"; break;
                case 40: text = "Undervoltage"; break;
                case 48: text = "Overload"; break;
                case 49: text = "Overload"; break;
                case 50: text = "Overload"; break;
                case 51: text = "Overload"; break;
                case 55: text = "Overload"; break;
                case 56: text = "Underload"; break;
                case 57: text = "Dry running"; break;
                case 64: text = "Overtemperature"; break;
                case 65: text = "Too high motor temperature"; break;
                case 66: text = "Overtemperature"; break;
                case 70: text = "Too high motor temperature"; break;
                case 73: text = "Undervoltage"; break;
                case 74: text = "Internal supply voltage too high"; break;
                case 75: text = "Internal supply voltage too low"; break;
                case 90: text = "Speed sensor fault"; break;
                case 105: text = "Overload"; break;
                case 106: text = "Overload"; break;
                case 206: text = "Water shortage"; break;
                case 210: text = "Pressure high"; break;
                case 211: text = "Pressure low"; break;
                case 213: text = "VFD not ready"; break;
                case 214: text = "Water shortage"; break;
                case 241: text = "Missing motor phase"; break;
                case 2: text = "Phase failure"; break;
                case 3: text = "External fault"; break;
                case 72: text = "CU 351 internal fault"; break;
                case 80: text = "IO 351 pump module or I/O module hardware fault"; break;
                case 83: text = "FLASH parameter verification error."; break;
                case 88: text = "General (meas.) sensor signal fault"; break;
                case 89: text = "Closed loop feedback sensor signal fault"; break;
                case 157: text = "Internal fault CU 351"; break;
                case 159: text = "Communication interface module fault"; break;
                case 190: text = "Limit exceeded"; break;
                case 191: text = "Limit exceeded"; break;
                case 192: text = "Limit exceeded"; break;
                case 193: text = "Limit exceeded"; break;
                case 194: text = "Limit exceeded"; break;
                case 195: text = "Limit exceeded"; break;
                case 203: text = "All pumps in alarm"; break;
                case 204: text = "Sensor inconsistency"; break;
                case 208: text = "Operation outside duty range"; break;
                case 215: text = "Soft pressure build-up timeout"; break;
                case 216: text = "Pilot pump fault"; break;
                case 219: text = "Pressure relief not adequate"; break;
                case 231: text = "Ethernet: No IP address from DHCP server"; break;
                case 232: text = "Ethernet: Auto disabled due to misuse"; break;
                case 233: text = "Ethernet: IP address conflict"; break;
                case 234: text = "Back-up pump fault"; break;
                case 248: text = "Fault, Battery/UPS"; break;
                // WebApiLogic places this text after the code number in the station's extended
                // status, so an unknown code still yields a complete sentence rather than an empty
                // field.
                default: text = "n/a (fault description not available)"; break;
            }

            return text;
        }
    }
}
