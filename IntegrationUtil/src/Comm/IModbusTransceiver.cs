/*
 * Contract for a transceiver that Init binds to an IConnection. It sends register telegrams either
 * alone or with a blocking wait for the reply, reports how many registers one read or write may
 * carry, and reports errors through ExceptionOccured.
 */
using IntegrationUtil.Conf;
using IntegrationUtil.Logic.PumpStation;

namespace IntegrationUtil.Comm
{
    public interface IModbusTransceiver
    {
        string ConnectionId { get; set; }

        int TimeoutValueInMs { get; set; }

        void Close();

        byte GetProtocolType();

        bool Init(IConnection connection);

        bool IsValid();

        bool IsConnected();

        int MaxNumberOfRegistersInAReadOperation();

        int MaxNumberOfRegistersInAWriteOperation();

        bool SendTelegram(RegisterProtocolTelegram txTgm);

        RegisterProtocolTelegram SendTelegramAndReceiveReply(ref RegisterProtocolTelegram txTgm, int retryCount);

        event RegisterProtocolTelegramTransceiver.ExceptionDelegate ExceptionOccured;
    }
}
