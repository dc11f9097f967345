using System;
using System.Collections.Generic;
using System.Linq;
using IntegrationUtil.Comm;

namespace IntegrationSuite.Tests
{
    /// <summary>
    /// An in-memory link: every written frame is recorded and handed to the test's responder,
    /// whose reply bytes (none for null) are then there to be read.
    /// </summary>
    public sealed class MemoryConnection : IConnection
    {
        private readonly Func<byte[], byte[]> mRespond;
        private readonly Queue<byte> mIncoming = new Queue<byte>();
        private readonly List<byte[]> mWritten = new List<byte[]>();

        public MemoryConnection(Func<byte[], byte[]> respond) { mRespond = respond; }

        public List<byte[]> Written { get { lock (mWritten) return mWritten.ToList(); } }

        public bool IsOpen { get; private set; }
        public void Open() { IsOpen = true; }
        public void Close() { IsOpen = false; DiscardInBuffer(); }
        public void DiscardInBuffer() { lock (mIncoming) mIncoming.Clear(); }
        public int BytesToRead { get { lock (mIncoming) return mIncoming.Count; } }
        public byte ReadByte() { lock (mIncoming) return mIncoming.Dequeue(); }

        public void Write(byte[] buffer, int count)
        {
            byte[] frame = buffer.Take(count).ToArray();
            lock (mWritten) mWritten.Add(frame);
            byte[] reply = mRespond(frame);
            lock (mIncoming) foreach (byte b in IsOpen ? reply ?? new byte[0] : new byte[0]) mIncoming.Enqueue(b);
        }
    }
}
