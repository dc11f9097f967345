/*
 * Modbus function codes: 3 reads holding registers, 16 writes multiple registers.
 */
namespace IntegrationUtil.Comm
{
    public enum TelegramType
    {
        Read = 3,
        Write = 16
    }
}
