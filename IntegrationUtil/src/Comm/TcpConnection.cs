/*
 * Wraps a blocking IPv4 TCP socket as an IConnection. Open creates the socket on first use and
 * connects it to the stored host and port. Close disposes it and clears the field, so a later Open
 * starts over with a new socket. ReadByte takes one byte per Receive call through a shared
 * one-byte buffer.
 */
using System.Net.Sockets;

namespace IntegrationUtil.Comm
{
    public class TcpConnection : IConnection
    {
        private Socket mSocket;

        private string mHost;

        private int mPort;

        /// <summary>
        /// Reused by every ReadByte, so single-byte reads do not allocate.
        /// </summary>
        private byte[] mBuffer = new byte[1];

        public TcpConnection(string host, int port)
        {
            mHost = host;
            mPort = port;
        }

        public bool IsOpen
        {
            get { return (mSocket != null && mSocket.Connected); }
        }

        public void Open()
        {
            if (mSocket == null)
            {
                mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                mSocket.Blocking = true;
            }
            mSocket.Connect(mHost, mPort);
        }

        public void Close()
        {
            if (mSocket != null)
            {
                if (mSocket.Connected)
                {
                    mSocket.Disconnect(true);
                }
                mSocket.Dispose();
                mSocket = null;
            }
        }

        public void DiscardInBuffer()
        {
            // Bytes received but not yet read, e.g. a late reply, are read and dropped.
            mBuffer[0] = 0;
            while (mSocket != null && mSocket.Available > 0)
            {
                // Available is re-read on each pass, so bytes that land during the drain are
                // dropped as well.
                mSocket.Receive(new byte[mSocket.Available]);
            }
        }

        public void Write(byte[] buffer, int count)
        {
            if (mSocket != null)
            {
                mSocket.Send(buffer, count, SocketFlags.None);
            }
        }

        public int BytesToRead
        {
            get
            {
                if (mSocket != null)
                {
                    // Available reports bytes already received and not yet read, without blocking.
                    return mSocket.Available;
                }
                return 0;
            }
        }

        public byte ReadByte()
        {
            // On this blocking socket, Receive waits until a byte arrives or the peer closes.
            if (mSocket != null)
            {
                // Zero bytes means the remote side has closed the connection.
                if (0 == mSocket.Receive(mBuffer, 1, SocketFlags.None))
                {
                    throw new System.IO.IOException("The remote side closed the connection.");
                }
                return mBuffer[0];
            }
            // With no socket this returns 0xFF, where SerialConnection returns 0.
            return 0xFF;
        }
    }
}
