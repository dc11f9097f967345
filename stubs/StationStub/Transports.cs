// StationStub: a stand-in for the pumping-station controller, for running and testing the suite
// without the device. This file: the Modbus TCP server (MBAP framing, one thread per client) and
// the Modbus RTU server on a serial device (CRC-16/Modbus framing). Both pass PDUs to
// Program.HandlePdu, so they serve the same register table.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace StationStub
{
    public static class Transports
    {
        public static void StartTcp(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Program.Print("listening tcp 127.0.0.1:" + port);
            StartThread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    StartThread(() => ServeTcpClient(client));
                }
            });
        }

        static void ServeTcpClient(TcpClient client)
        {
            try
            {
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    byte[] mbap = new byte[7];
                    while (ReadExactly(stream, mbap, 7))
                    {
                        int protocolId = (mbap[2] << 8) | mbap[3];
                        int length = (mbap[4] << 8) | mbap[5];
                        if (length < 2 || length > 254)
                        {
                            Program.Print("tcp: bad MBAP length " + length + ", closing connection");
                            return;
                        }
                        byte[] pdu = new byte[length - 1];
                        if (!ReadExactly(stream, pdu, pdu.Length))
                        {
                            return;
                        }
                        if (protocolId != 0 || mbap[6] != Program.UnitId)
                        {
                            continue;
                        }
                        byte[] reply = Program.HandlePdu(pdu);
                        byte[] frame = new byte[7 + reply.Length];
                        frame[0] = mbap[0];
                        frame[1] = mbap[1];
                        frame[4] = (byte)((reply.Length + 1) >> 8);
                        frame[5] = (byte)((reply.Length + 1) & 0xFF);
                        frame[6] = mbap[6];
                        Array.Copy(reply, 0, frame, 7, reply.Length);
                        stream.Write(frame, 0, frame.Length);
                    }
                }
            }
            catch (IOException)
            {
                // The client went away; its connection simply ends.
            }
        }

        static bool ReadExactly(Stream stream, byte[] buffer, int count)
        {
            int done = 0;
            while (done < count)
            {
                int n = stream.Read(buffer, done, count - done);
                if (n <= 0)
                {
                    return false;
                }
                done += n;
            }
            return true;
        }

        public static void StartRtu(string device, int baud, Parity parity, StopBits stopBits)
        {
            Stream stream;
            try
            {
                SerialPort port = new SerialPort(device, baud, parity, 8, stopBits);
                port.Handshake = Handshake.None;
                port.Open();
                stream = port.BaseStream;
            }
            catch (IOException e)
            {
                // Mono's SerialPort sets DTR/RTS on open, which a pty refuses ("Inappropriate
                // ioctl"). A pty from socat is already raw and has no line settings, so it is
                // used as a plain file instead.
                Program.Print("rtu: SerialPort cannot open " + device + " (" + e.Message + "), using it as a plain file");
                stream = new FileStream(device, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            }
            Program.Print("listening rtu " + device);
            StartThread(() => ServeRtu(stream));
        }

        static void ServeRtu(Stream stream)
        {
            List<byte> pending = new List<byte>();
            byte[] buffer = new byte[256];
            Task<int> reading = null;
            while (true)
            {
                // A pause of 100 ms ends a frame whose length is not known from its function
                // code, and drops a partial frame so the next request starts clean.
                reading = reading ?? stream.ReadAsync(buffer, 0, buffer.Length);
                if (!reading.Wait(100))
                {
                    if (pending.Count > 0)
                    {
                        HandleRtuFrame(stream, pending.ToArray());
                        pending.Clear();
                    }
                    continue;
                }
                int n = reading.Result;
                reading = null;
                if (n <= 0)
                {
                    throw new EndOfStreamException("rtu device closed");
                }
                pending.AddRange(buffer.Take(n));
                int needed;
                while ((needed = RtuFrameLength(pending)) > 0 && pending.Count >= needed)
                {
                    HandleRtuFrame(stream, pending.Take(needed).ToArray());
                    pending.RemoveRange(0, needed);
                }
            }
        }

        /// <summary>
        /// Full request length for function 3 and 16; 0 while unknown yet, -1 for other functions
        /// (those end at the next pause).
        /// </summary>
        static int RtuFrameLength(List<byte> frame)
        {
            if (frame.Count < 2)
            {
                return 0;
            }
            if (frame[1] == 3)
            {
                return 8;
            }
            if (frame[1] == 16)
            {
                return frame.Count < 7 ? 0 : 9 + frame[6];
            }
            return -1;
        }

        static void HandleRtuFrame(Stream stream, byte[] frame)
        {
            if (frame.Length < 4 || Crc16(frame, frame.Length - 2) != (frame[frame.Length - 2] | (frame[frame.Length - 1] << 8)))
            {
                Program.Print("rtu: bad crc or short frame, dropped: " + BitConverter.ToString(frame).Replace('-', ' '));
                return;
            }
            if (frame[0] != Program.UnitId)
            {
                return;
            }
            byte[] reply = Program.HandlePdu(frame.Skip(1).Take(frame.Length - 3).ToArray());
            byte[] answer = new byte[reply.Length + 3];
            answer[0] = frame[0];
            Array.Copy(reply, 0, answer, 1, reply.Length);
            ushort crc = Crc16(answer, answer.Length - 2);
            answer[answer.Length - 2] = (byte)(crc & 0xFF);
            answer[answer.Length - 1] = (byte)(crc >> 8);
            stream.Write(answer, 0, answer.Length);
            stream.Flush();
        }

        /// <summary>
        /// CRC-16/Modbus: polynomial 0xA001 (reflected 0x8005), initial value 0xFFFF.
        /// </summary>
        static ushort Crc16(byte[] data, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (ushort)(((crc & 1) != 0) ? ((crc >> 1) ^ 0xA001) : (crc >> 1));
                }
            }
            return crc;
        }

        static void StartThread(ThreadStart work)
        {
            Thread thread = new Thread(work);
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
