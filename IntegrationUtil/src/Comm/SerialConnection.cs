/*
 * Wraps a SerialPort as an IConnection. Each member checks for a null port, so after Close, or
 * when built with null, calls do nothing and reads give false or 0.
 */
using System.IO.Ports;

namespace IntegrationUtil.Comm
{
    public class SerialConnection : IConnection
    {
        private SerialPort mComPort;

        public SerialConnection(SerialPort comport)
        {
            mComPort = comport;
        }

        public bool IsOpen
        {
            get { return (mComPort != null && mComPort.IsOpen); }
        }

        public void Open()
        {
            if (mComPort != null)
            {
                mComPort.Open();
            }
        }

        public void Close()
        {
            SerialPort port = mComPort;
            if (port != null)
            {
                // Cleared before closing, so this object cannot be reopened and a later Open does
                // nothing.
                mComPort = null;
                if( port.IsOpen)
                    port.Close();
                // Dispose runs whether or not the port was open.
                port.Dispose();
            }
        }

        public void DiscardInBuffer()
        {
            if (mComPort != null)
            {
                mComPort.DiscardInBuffer();
            }
        }

        public void Write(byte[] buffer, int count)
        {
            if (mComPort != null)
            {
                mComPort.Write(buffer, 0, count);
            }
        }

        public int BytesToRead
        {
            get
            {
                if (mComPort != null)
                {
                    return mComPort.BytesToRead;
                }
                return 0;
            }
        }

        public byte ReadByte()
        {
            if (mComPort != null)
            {
                // SerialPort.ReadByte returns an int; the cast keeps the low eight bits.
                return (byte)mComPort.ReadByte();
            }
            return 0;
        }
    }
}
