/*
 * Lists the serial ports that Windows records under HKLM\HARDWARE\DEVICEMAP\SERIALCOMM and appends
 * them as rows to a caller's DataTable. Each registry value name is a device path and its data is
 * the port name, and the path picks a label appended to the display text. Ports are collected in a
 * SortedList ordered by PortComparer, so COM2 comes before COM10, and rows are added in that
 * order. Any exception is written to the console and swallowed, so the table may be left empty or
 * only partly filled.
 */
using System.Collections.Generic;
using System.Data;
using Microsoft.Win32;

namespace IntegrationUtil.Logic.Utilities
{
    public class ComPortHelperUtility
    {
        private static readonly string SerialComRegKey = @"HARDWARE\DEVICEMAP\SERIALCOMM";
        
        /// <summary>
        /// dt must already have columns for the display text and the port name, in that order. A
        /// table with fewer columns makes Rows.Add throw, and the catch only logs that.
        /// </summary>
        public static void GetPortNames(ref DataTable dt)
        {
            try
            {
                SortedList<string, string> ports = new SortedList<string, string>(new PortComparer());

                RegistryKey rk = Registry.LocalMachine.OpenSubKey(SerialComRegKey);
                if (rk != null)
                {
                    foreach (string s in rk.GetValueNames())
                    {
                        string port = (string)rk.GetValue(s);
                        string localPort = port;

                        if (s.Contains("mxuport"))
                        {
                            localPort += ": MOXA UPort";
                        }
                        else if (s.Contains(@"\Device\VCP"))
                        {
                            localPort += ": PC Tool link";
                        }
                        else if (s.Contains("usb"))
                        {
                            localPort += ": USB adaptor";
                        }

                        // The indexer overwrites an existing key, so if two registry values hold
                        // the same port name, only the last one read is kept.
                        ports[port] = localPort;
                    }
                    rk.Close();
                }

                for (int i = 0; i < ports.Keys.Count; i++)
                {
                    dt.Rows.Add(ports.Values[i], ports.Keys[i]);
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
        }

        class PortComparer : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                // Equal numbers, e.g. of names without one, are ordered by name, so no port is lost.
                int result = GetValue(x).CompareTo(GetValue(y));
                return (result != 0) ? result : string.CompareOrdinal(x, y);
            }

            /// <summary>
            /// Example: "COM12" gives 12, and "COM3: USB adaptor" gives 3. The first three
            /// characters are skipped as the prefix.
            /// </summary>
            private int GetValue(string port)
            {
                int ret = -1;
                if (port.Contains(":"))
                {
                    // Text after a colon is ignored.
                    port = port.Substring(0, port.IndexOf(":"));
                }
                // Names that are not numeric after the prefix give -1.
                if (port.Length <= 3 || !int.TryParse(port.Substring(3), out ret))
                {
                    ret = -1;
                }
                return ret;
            }
        }
    }
}
