/*
 * Byte transport contract for serial and TCP links, read one byte at a time.
 */
namespace IntegrationUtil.Comm
{
    public interface IConnection
    {
        bool IsOpen { get; }
        void Open();
        void Close();
        void DiscardInBuffer();
        void Write(byte[] buffer, int count);
        int BytesToRead { get; }
        byte ReadByte();
    }
}
