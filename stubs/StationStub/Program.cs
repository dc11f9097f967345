// StationStub: a stand-in for the pumping-station controller, for running and testing the suite
// without the device. It is not a rebuild of the device: it keeps a table of 16-bit holding
// registers and serves Modbus function 3 (read) and 16 (write) on them over TCP and/or RTU.
// This file: command line, register table and the Modbus PDU handling shared by both transports.
using System;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace StationStub
{
    public static class Program
    {
        const string Usage =
@"usage: mono StationStub.exe [--tcp PORT] [--rtu DEVICE [--baud 19200] [--parity None|Odd|Even]
                             [--stopbits 1|2]] [--unit N] [--reg ADDR=VALUE]... [--file FILE]
  --tcp PORT       Modbus TCP server on 127.0.0.1:PORT (several clients at once)
  --rtu DEVICE     Modbus RTU server on a serial device, e.g. one end of
                   socat -d -d pty,raw,echo=0 pty,raw,echo=0  (8 data bits); a pty,
                   which Mono's SerialPort cannot open, is read and written as a plain file
  --unit N         unit ID to answer (default 1); requests to other units get no answer
  --reg A=V        initial register value (decimal or 0x hex), may be repeated
  --file FILE      initial register values, lines 'A=V' ('#' starts a comment)
At least one of --tcp / --rtu is needed; both may be given and serve the same table.
Register addresses are the Modbus PDU addresses (no offset). Unset registers read 0.
Supported: function 3 (read holding registers) and 16 (write multiple registers); other
functions get exception 1, addresses beyond 65535 exception 2, bad counts exception 3.
Prints 'listening tcp 127.0.0.1:PORT' / 'listening rtu DEVICE' when ready and each write as
'write unit N: A=V ...'. Runs until killed (SIGTERM / Ctrl+C); stdin is not read.";

        static readonly ushort[] mRegisters = new ushort[65536];
        static readonly object mLock = new object();

        public static byte UnitId { get; private set; } = 1;

        public static int Main(string[] args)
        {
            int tcpPort = 0;
            string rtuDevice = null;
            int baud = 19200;
            Parity parity = Parity.None;
            StopBits stopBits = StopBits.One;
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    string value = (i + 1 < args.Length) ? args[i + 1] : null;
                    switch (args[i])
                    {
                        case "--tcp": tcpPort = int.Parse(value); i++; break;
                        case "--rtu": rtuDevice = value ?? throw new ArgumentException("--rtu needs a device"); i++; break;
                        case "--baud": baud = int.Parse(value); i++; break;
                        case "--parity": parity = (Parity)Enum.Parse(typeof(Parity), value, true); i++; break;
                        case "--stopbits": stopBits = value == "2" ? StopBits.Two : value == "1.5" ? StopBits.OnePointFive : StopBits.One; i++; break;
                        case "--unit": UnitId = byte.Parse(value); i++; break;
                        case "--reg": SetRegister(value); i++; break;
                        case "--file":
                            foreach (string line in File.ReadAllLines(value))
                            {
                                string text = line.Split('#')[0].Trim();
                                if (text.Length > 0)
                                {
                                    SetRegister(text);
                                }
                            }
                            i++;
                            break;
                        default: throw new ArgumentException("unknown argument " + args[i]);
                    }
                }
                if (tcpPort == 0 && rtuDevice == null)
                {
                    throw new ArgumentException("give --tcp and/or --rtu");
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine(Usage);
                return 2;
            }

            if (tcpPort != 0)
            {
                Transports.StartTcp(tcpPort);
            }
            if (rtuDevice != null)
            {
                Transports.StartRtu(rtuDevice, baud, parity, stopBits);
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        static void SetRegister(string assignment)
        {
            string[] parts = assignment.Split('=');
            if (parts.Length != 2)
            {
                throw new ArgumentException("expected ADDR=VALUE, got " + assignment);
            }
            mRegisters[ParseNumber(parts[0])] = ParseNumber(parts[1]);
        }

        static ushort ParseNumber(string text)
        {
            text = text.Trim();
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                return ushort.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return ushort.Parse(text, CultureInfo.InvariantCulture);
        }

        public static void Print(string line)
        {
            lock (mLock)
            {
                Console.Out.WriteLine(line);
                Console.Out.Flush();
            }
        }

        /// <summary>
        /// Handles one request PDU (function code and data) addressed to this unit and returns the
        /// reply PDU: register values, write echo, or an exception (function | 0x80, code).
        /// </summary>
        public static byte[] HandlePdu(byte[] pdu)
        {
            byte function = pdu[0];
            if (function != 3 && function != 16)
            {
                return new byte[] { (byte)(function | 0x80), 1 };
            }
            if (pdu.Length < 5)
            {
                return new byte[] { (byte)(function | 0x80), 3 };
            }
            int start = (pdu[1] << 8) | pdu[2];
            int count = (pdu[3] << 8) | pdu[4];
            if (function == 3)
            {
                if (count < 1 || count > 125 || pdu.Length != 5)
                {
                    return new byte[] { 0x83, 3 };
                }
                if (start + count > mRegisters.Length)
                {
                    return new byte[] { 0x83, 2 };
                }
                byte[] reply = new byte[2 + 2 * count];
                reply[0] = 3;
                reply[1] = (byte)(2 * count);
                lock (mLock)
                {
                    for (int i = 0; i < count; i++)
                    {
                        reply[2 + 2 * i] = (byte)(mRegisters[start + i] >> 8);
                        reply[3 + 2 * i] = (byte)(mRegisters[start + i] & 0xFF);
                    }
                }
                return reply;
            }

            if (count < 1 || count > 123 || pdu.Length < 6 || pdu[5] != 2 * count || pdu.Length != 6 + 2 * count)
            {
                return new byte[] { 0x90, 3 };
            }
            if (start + count > mRegisters.Length)
            {
                return new byte[] { 0x90, 2 };
            }
            StringBuilder text = new StringBuilder("write unit " + UnitId + ":");
            lock (mLock)
            {
                for (int i = 0; i < count; i++)
                {
                    mRegisters[start + i] = (ushort)((pdu[6 + 2 * i] << 8) | pdu[7 + 2 * i]);
                    text.Append(" " + (start + i) + "=" + mRegisters[start + i]);
                }
            }
            Print(text.ToString());
            return new byte[] { 16, pdu[1], pdu[2], pdu[3], pdu[4] };
        }
    }
}
