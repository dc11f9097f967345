using System.Net.Sockets;

namespace IntegrationUtil.Comm
{
    public class TcpConnection : IConnection
    {
        private Socket mSocket;

        private string mHost;

        private int mPort;

        /// <summary>
        /// One-byte buffer reused by ReadByte, so reads from several threads would overwrite each
        /// other.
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
                // IPv4 TCP only; blocking mode makes ReadByte wait until a byte arrives.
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
                    // Disconnect(true) allows the socket to be reused, but it is disposed right
                    // after anyway.
                    mSocket.Disconnect(true);
                }
                mSocket.Dispose();
                mSocket = null;
            }
        }

        public void DiscardInBuffer()
        {
            // A socket has no input buffer to flush; this only resets the one-byte read buffer.
            mBuffer[0] = 0;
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
                    return mSocket.Available;
                }
                return 0;
            }
        }

        public byte ReadByte()
        {
            if (mSocket != null)
            {
                mSocket.Receive(mBuffer, 1, SocketFlags.None);
                return mBuffer[0];
            }
            // Without a socket this returns 0xFF instead of throwing.
            return (byte)0xFF;
        }
    }
}
