/*
 * Names and the 512000-byte size shared by IpcSender and IpcReceiver for their three memory-mapped
 * regions.
 */
namespace IntegrationUtil.Logic.IPC
{
    internal class Ipc
    {
        public const int BufferSize = 512000;
        public const string StationsDataFile = @"Global\StationsData";
        public const string ActiveFaultsFile = @"Global\ActiveFaults";
        public const string SimulatedPumpingDataFile = @"Global\SimulatedStation";
    }
}
