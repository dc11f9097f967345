using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IntegrationUtil.Comm;
using IntegrationUtil.Conf;
using IntegrationUtil.Logic.PumpStation;
using Xunit;

namespace IntegrationSuite.Tests
{
    /// <summary>
    /// Modbus TCP and RTU framing over an in-memory link whose far end the test plays.
    /// </summary>
    public class ModbusRulesTests : TempSettings
    {
        /// <summary>
        /// Every link made by Link, closed in Dispose so none outlives the test.
        /// </summary>
        private readonly List<IModbusTransceiver> mLinks = new List<IModbusTransceiver>();

        /// <summary>
        /// Uses the RulesTests settings, where station 01 is unit 1.
        /// </summary>
        public ModbusRulesTests() : base(RulesTests.Ini) { }

        [Fact]
        public void Tcp_FramesReadAndWrite_ParsesTheReply()
        {
            // Byte 7 is the function code. Reads get two registers of data. Writes echo unit,
            // function, start and count (bytes 6-11), the normal reply to function 16.
            var link = Link(true, req => req[7] == 3 ? Tcp(req, req[6], 3, 4, 0x12, 0x34, 0xAB, 0xCD) : Tcp(req, req.Skip(6).Take(6).ToArray()), out var conn);
            var reply = Send(link, 5, 3, 204, 2);
            // Skip(2) drops the transaction ID the transceiver picks. The rest is protocol 0,
            // length 6, unit 5, function 3, start 204, count 2.
            Assert.Equal(new byte[] { 0, 0, 0, 6, 5, 3, 0, 204, 0, 2 }, conn.Written[0].Skip(2));
            Assert.Equal(new ushort[] { 0x1234, 0xABCD }, reply.GetRegisters().Take(2));

            var data = Station("01");
            data.StopPumpingStation = true;
            MultiPumpController.UpdatePumpStation(link, data);
            // UpdatePumpStation reads before it writes, so entry 1 is its read and entry 2 the
            // write. Function 16 sets registers 100-101 to 1 and 4 for a stop.
            Assert.Equal(new byte[] { 0, 0, 0, 11, 1, 16, 0, 100, 0, 2, 4, 0, 1, 0, 4 }, conn.Written[2].Skip(2));

            // 100 registers (209 bytes) arrive well within the 400 ms timeout.
            var full = Link(true, req => Tcp(req, new byte[] { req[6], 3, 200 }.Concat(Enumerable.Range(0, 200).Select(i => (byte)i)).ToArray()), out _);
            // Register 99 is data bytes 198 and 199, that is 0xC6 and 0xC7.
            Assert.Equal(0xC6C7, Send(full, 1, 3, 301, 100).GetRegisters()[99]);
        }

        [Fact]
        public void ClosedLink_WorksAgainAfterInit()
        {
            foreach (bool tcp in new[] { true, false })
            {
                var link = Link(tcp, req => tcp ? Tcp(req, req[6], 3, 2, 0, 9) : Rtu(1, 3, 2, 0, 9), out var conn);
                // Init must reopen the same connection after Close, for TCP and RTU alike.
                link.Close();
                Assert.True(link.Init(conn));
                Assert.Equal(9, Send(link, 1, 3, 204, 1).GetRegisters()[0]);
            }
        }

        [Fact]
        public void TcpConnection_DiscardsPendingBytes_AndReportsAClosedPeer()
        {
            // Port 0 lets the system pick a free port.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var conn = new TcpConnection("127.0.0.1", ((System.Net.IPEndPoint)listener.LocalEndpoint).Port);
            try
            {
                conn.Open();
                using (var peer = listener.AcceptSocket())
                {
                    peer.Send(new byte[] { 1, 2, 3 });
                    // Waits until all three bytes have arrived, so the discard below meets them
                    // all.
                    Assert.NotNull(Stands.Until(() => conn.BytesToRead == 3 ? "" : null, 5));
                    conn.DiscardInBuffer();
                    Assert.Equal(0, conn.BytesToRead);
                    peer.Send(new byte[] { 7 });
                }
                // The byte sent before the peer closed is still read. After that, the closed peer
                // shows as an IOException.
                Assert.Equal(7, conn.ReadByte());
                Assert.Throws<System.IO.IOException>(() => conn.ReadByte());
            }
            finally
            {
                conn.Close();
                listener.Stop();
            }
        }

        [Fact]
        public void Rtu_FramesReadAndWriteWithCrc_ParsesTheReply()
        {
            // Registers 204-209: fault 7, warning 3, then pumps present, running and in fault at
            // 207-209.
            byte[] regs204 = { 0, 7, 0, 3, 0, 0, 0, 0b111, 0, 0b110, 0, 0b100 };
            var regs301 = new byte[80];
            regs301[0] = 0x04; regs301[1] = 0xD2;   // flow 1234
            regs301[12] = 0x13; regs301[13] = 0x88; // setpoint 5000
            regs301[78] = 0xAF; regs301[79] = 0xC8; // pressure 45000
            // Writes are answered by echoing the first six bytes. Reads return count × 2 bytes
            // from the table chosen by the low byte of the start register.
            var link = Link(false, req => req[1] == 16 ? Rtu(req.Take(6).ToArray())
                : Rtu(new byte[] { 1, 3, (byte)(req[5] * 2) }.Concat((req[3] == 204 ? regs204 : regs301).Take(req[5] * 2)).ToArray()), out var conn);

            var raw = new MpcData();
            MultiPumpController.FetchStationData(link, 1, ref raw);
            // Start 204 for 6 registers, then start 301 (0x012D) for 40 registers, which reaches
            // register 340.
            Assert.Equal(new byte[] { 1, 3, 0, 204, 0, 6, 0x05, 0xF7 }, conn.Written[0]);
            Assert.Equal(new byte[] { 1, 3, 1, 45, 0, 40, 0xD4, 0x21 }, conn.Written[1]);
            Assert.Equal(new int[] { 7, 3, 1234, 5000, 45000 }, new int[] { raw.FaultCode, raw.WarningCode, raw.Flow, raw.Setpoint, raw.Pressure });
            Assert.Equal(new[] { 0b111, 0b110, 0b100 }, new[] { raw.PumpsPresent, raw.PumpsRunning, raw.PumpsFault }.Select(Bits));

            var data = Station("01"); // not stopped: start
            MultiPumpController.UpdatePumpStation(link, data);
            // Entry 2 is the read UpdatePumpStation makes before this start command.
            Assert.Equal(new byte[] { 1, 16, 0, 100, 0, 2, 4, 0, 0, 0, 4, 0xF5, 0xB7 }, conn.Written[3]);
            // The reply lambda captures regs204, so this change shows in the next read.
            regs204[1] = 159; // GENIbus link down: no command is sent
            MultiPumpController.UpdatePumpStation(link, data);
            // Only the read was added: fetch 2 + update 2 + update 1.
            Assert.Equal(5, conn.Written.Count);
        }

        [Fact]
        public void ExceptionReply_CarriesItsCode()
        {
            // An exception reply sets the top bit of the function code and carries code 2.
            var tcp = Link(true, req => Tcp(req, req[6], (byte)(req[7] | 0x80), 2), out _);
            foreach (byte function in new byte[] { 3, 16 })
            {
                var reply = Send(tcp, 1, function, 100, 1);
                Assert.Equal((true, 2), (reply.IsExceptionType(), (int)reply.GetExceptionCode()));
            }

            var rtu = Link(false, req => Rtu(1, 0x83, 2), out _);
            var raw = new MpcData();
            var error = Assert.Throws<Exception>(() => MultiPumpController.FetchStationData(rtu, 1, ref raw));
            Assert.Equal("Modbus response contains exception code: 2: ILLEGAL DATA ADDRESS", error.Message);
        }

        [Fact]
        public void NoValidReply_TimesOut_ReportingCrcError_LateTcpReplyIsDropped()
        {
            var errors = new List<string>();
            var silent = Link(true, req => null, out _);
            // Byte 5 is the low CRC byte of this five-byte frame. Flipping it fails the CRC check,
            // which is reported by the event, and the request then times out.
            var badCrc = Link(false, req => Rtu(1, 3, 2, 0, 1).Select((b, i) => i == 5 ? (byte)~b : b).ToArray(), out _);
            badCrc.ExceptionOccured += ex => errors.Add(ex.Message);

            foreach (var link in new[] { silent, badCrc })
            {
                Assert.Equal("Modbus response timed out", Assert.Throws<Exception>(() => Send(link, 1, 3, 204, 1)).Message);
            }
            Assert.Contains(errors, e => e.StartsWith("Modbus CRC error"));

            // A late reply to an earlier request (another transaction ID, even of another unit)
            // comes before this request's reply: it is dropped and the link stays up.
            var late = Link(true, req => Tcp(new[] { (byte)~req[0], req[1] }, 9, 3, 2, 0, 1).Concat(Tcp(req, req[6], 3, 2, 0, 5)).ToArray(), out _);
            late.ExceptionOccured += ex => errors.Add(ex.Message);
            Assert.Equal(5, Send(late, 1, 3, 204, 1).GetRegisters()[0]);
            Assert.Equal(5, Send(late, 1, 3, 204, 1).GetRegisters()[0]);
            // The only error is the CRC one. The dropped late reply raised nothing.
            Assert.Single(errors);
        }

        private IModbusTransceiver Link(bool tcp, Func<byte[], byte[]> respond, out MemoryConnection conn)
        {
            var link = tcp ? (IModbusTransceiver)new ModbusTcpTelegramTransceiver() : new ModbusRtuTelegramTransceiver();
            // A short timeout keeps the timing-out tests quick.
            link.TimeoutValueInMs = 400;
            link.Init(conn = new MemoryConnection(respond));
            mLinks.Add(link);
            return link;
        }

        private static RegisterProtocolTelegram Send(IModbusTransceiver link, byte unit, byte function, ushort start, ushort count)
        {
            var request = new RegisterProtocolTelegram(unit, function, start, count);
            return link.SendTelegramAndReceiveReply(ref request, 0);
        }

        /// <summary>A TCP reply: the given transaction ID, protocol 0, the length, then unit ID and PDU.</summary>
        private static byte[] Tcp(byte[] transactionId, params byte[] unitAndPdu)
        {
            return new byte[] { transactionId[0], transactionId[1], 0, 0, 0, (byte)unitAndPdu.Length }.Concat(unitAndPdu).ToArray();
        }

        /// <summary>An RTU frame with its CRC-16/Modbus, low byte first.</summary>
        private static byte[] Rtu(params byte[] frame)
        {
            ushort crc = 0xFFFF;
            foreach (byte b in frame)
            {
                crc ^= b;
                // Reflected polynomial 0xA001 with start value 0xFFFF.
                for (int i = 0; i < 8; i++) crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
            }
            return frame.Concat(new[] { (byte)crc, (byte)(crc >> 8) }).ToArray();
        }

        private static int Bits(BitArray bits)
        {
            // The 8-bit arrays used here fit in one int.
            var value = new int[1];
            bits.CopyTo(value, 0);
            return value[0];
        }

        public override void Dispose()
        {
            mLinks.ForEach(l => l.Close());
            base.Dispose();
        }
    }
}
