/*
 * Writes station data, active faults and simulated pumping data, one JSON line each, into the
 * named shared-memory regions that IpcReceiver reads. Each Write method creates or opens its
 * region on first use and keeps the handle in a field; holding it open keeps the named region
 * alive for readers, and Dispose releases all three. Without administrator rights every write does
 * nothing, and exceptions from writing are not caught here.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Security.Principal;
using Newtonsoft.Json;
using IntegrationUtil.Conf;
using IntegrationUtil.Logic.WebAPI;

namespace IntegrationUtil.Logic.IPC
{
    public class IpcSender : IDisposable
    {
        private static IpcSender _instance;
        private MemoryMappedFile _stationDataFile;
        private MemoryMappedFile _activeFaultsFile;
        private MemoryMappedFile _simulatedPumpingDataFile;
        private readonly bool _hasElevatedRights;

        public static IpcSender GetInstance()
        {
            if (_instance == null)
            {
                _instance = new IpcSender();
            }
            return _instance;
        }

        #region general methods

        private IpcSender()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                WindowsPrincipal principal = new WindowsPrincipal(identity);
                _hasElevatedRights = principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        public void WriteStationsData(IpcStationsData data)
        {
            if (_hasElevatedRights)
            {
                if (_stationDataFile == null)
                {
                    _stationDataFile = MemoryMappedFile.CreateOrOpen(Ipc.StationsDataFile, Ipc.BufferSize, MemoryMappedFileAccess.ReadWrite);
                }
                // The view starts at offset 0, so each write overwrites the start of the region; a
                // longer earlier payload stays behind the new newline, where the reader's ReadLine
                // stops.
                using (StreamWriter writer = new StreamWriter(_stationDataFile.CreateViewStream()))
                {
                    string json = data.AsJson();
                    writer.WriteLine(json);
                    // Flush pushes the buffered text into the view before the writer is disposed;
                    // text past the region's 512000 bytes makes the write throw.
                    writer.Flush();
                }
            }
        }

        public void WriteActiveFaults(ActiveFaults data)
        {
            if (_hasElevatedRights)
            {
                if (_activeFaultsFile == null)
                {
                    _activeFaultsFile = MemoryMappedFile.CreateOrOpen(Ipc.ActiveFaultsFile, Ipc.BufferSize, MemoryMappedFileAccess.ReadWrite);
                }
                // Same scheme as station data: one JSON line at offset 0.
                using (StreamWriter writer = new StreamWriter(_activeFaultsFile.CreateViewStream()))
                {
                    string json = data.AsJson();
                    writer.WriteLine(json);
                    writer.Flush();
                }
            }
        }

        public void WriteSimulatedPumpingData(SimulatedPumpingData data)
        {
            if (_hasElevatedRights)
            {
                if (_simulatedPumpingDataFile == null)
                {
                    _simulatedPumpingDataFile = MemoryMappedFile.CreateOrOpen(Ipc.SimulatedPumpingDataFile, Ipc.BufferSize, MemoryMappedFileAccess.ReadWrite);
                }
                // Same scheme as station data: one JSON line at offset 0.
                using (StreamWriter writer = new StreamWriter(_simulatedPumpingDataFile.CreateViewStream()))
                {
                    string json = data.AsJson();
                    writer.WriteLine(json);
                    writer.Flush();
                }
            }
        }
        #endregion

        #region Dispose methods

        /// <summary>
        /// Once the readers' handles are closed as well, the named regions cease to exist.
        /// </summary>
        public void Dispose()
        {
            if (_stationDataFile != null)
            {
                _stationDataFile.Dispose();
                _stationDataFile = null;
            }
            if (_activeFaultsFile != null)
            {
                _activeFaultsFile.Dispose();
                _activeFaultsFile = null;
            }
            if (_simulatedPumpingDataFile != null)
            {
                _simulatedPumpingDataFile.Dispose();
                _simulatedPumpingDataFile = null;
            }
        }
        #endregion
    }
}
