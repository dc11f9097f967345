/*
 * Reads the JSON that IpcSender writes into three named shared-memory regions: station data,
 * active faults and simulated pumping data. Each Try method opens its region on first use, keeps
 * the handle in a field for later calls, reads the first line and deserializes it. An exception
 * disposes that region's handle and returns false, so the next call opens it again from scratch.
 * Without administrator rights no region is touched and every read returns false.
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
    public class IpcReceiver : IDisposable
    {
        private static IpcReceiver _instance;
        private MemoryMappedFile _stationDataFile;
        private MemoryMappedFile _activeFaultsFile;
        private MemoryMappedFile _simulatedPumpingDataFile;
        private readonly bool _hasElevatedRights;

        public static IpcReceiver GetInstance()
        {
            if (_instance == null)
            {
                _instance = new IpcReceiver();
            }
            return _instance;
        }

        #region general methods

        /// <summary>
        /// The administrator check runs once, when the single instance is built, so a later change
        /// of rights is not seen.
        /// </summary>
        private IpcReceiver()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                WindowsPrincipal principal = new WindowsPrincipal(identity);
                _hasElevatedRights = principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        public bool HasElevatedRights { get { return _hasElevatedRights; } }

        public bool TryReadStationData(out IpcStationsData data)
        {
            try
            {
                // Unlike the other two reads, station data uses CreateOrOpen, so the region exists
                // even before a sender has written it, and a freshly created region is
                // zero-filled.
                if (_hasElevatedRights)
                {
                    //this will be slow, but I've yet to find a faster method to verify if the file is deleted.
                    //Try using "_stationDataFile = MemoryMappedFile.OpenExisting(Ipc.StationsDataFile);" and see how it fails 
                    //following an explicit deletion of the file it opens.
                    if (_stationDataFile == null)
                    {
                        //always try to create the file regardless of whether or not the IntegrationUtilityApp is running
                        //to ensure it is writeable and not deleted.
                        _stationDataFile = MemoryMappedFile.CreateOrOpen(Ipc.StationsDataFile, Ipc.BufferSize, MemoryMappedFileAccess.ReadWrite);
                    }
                    using (StreamReader reader = new StreamReader(_stationDataFile.CreateViewStream(0, Ipc.BufferSize, MemoryMappedFileAccess.Read)))
                    {
                        // A first character of '\0' means nothing has been written yet, so the
                        // method falls through and returns false; for example, right after the
                        // region is created, Peek returns 0.
                        if (reader.Peek() != 0)
                        {
                            // Only the first line is read: the sender writes one JSON line ending
                            // in a newline, so any longer, older payload left after it in the
                            // region is ignored.
                            string json = reader.ReadLine();
                            data = JsonConvert.DeserializeObject<IpcStationsData>(json);
                            // An empty or "null" line deserializes to null and is reported as
                            // false.
                            return (data != null);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Dropping the handle makes the next call run CreateOrOpen again, which re-creates
                // the region if it was deleted.
                DisposeStationDataFile();
            }
            data = null;
            return false;
        }

        public bool TryReadActiveFaults(out ActiveFaults data)
        {
            try
            {
                if (_hasElevatedRights)
                {
                    if (_activeFaultsFile == null)
                    {
                        // OpenExisting fails until a sender has created the region; that exception
                        // is caught and reported as false.
                        _activeFaultsFile = MemoryMappedFile.OpenExisting(Ipc.ActiveFaultsFile, MemoryMappedFileRights.Read);
                    }
                    using (StreamReader reader = new StreamReader(_activeFaultsFile.CreateViewStream(0, Ipc.BufferSize, MemoryMappedFileAccess.Read)))
                    {
                        string json = reader.ReadLine();
                        data = JsonConvert.DeserializeObject<ActiveFaults>(json);
                        // Unlike station data, success here does not depend on data being
                        // non-null.
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                DisposeActiveFaultsFile();
            }
            data = null;
            return false;
        }

        public bool TryReadSimulatedPumpingData(out SimulatedPumpingData data)
        {
            try
            {
                if (_hasElevatedRights)
                {
                    if (_simulatedPumpingDataFile == null)
                    {
                        // Same read-only open-and-read scheme as active faults.
                        _simulatedPumpingDataFile = MemoryMappedFile.OpenExisting(Ipc.SimulatedPumpingDataFile, MemoryMappedFileRights.Read);
                    }
                    using (StreamReader reader = new StreamReader(_simulatedPumpingDataFile.CreateViewStream(0, Ipc.BufferSize, MemoryMappedFileAccess.Read)))
                    {
                        string json = reader.ReadLine();
                        data = JsonConvert.DeserializeObject<SimulatedPumpingData>(json);
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                DisposeSimulatedPumpingDataFile();
            }
            data = null;
            return false;
        }
        #endregion

        #region Dispose methods

        /// <summary>
        /// Nulling the field makes a second call do nothing and makes the next read reopen the
        /// region.
        /// </summary>
        public void DisposeStationDataFile()
        {
            if (_stationDataFile != null)
            {
                _stationDataFile.Dispose();
                _stationDataFile = null;
            }
        }

        public void DisposeActiveFaultsFile()
        {
            if (_activeFaultsFile != null)
            {
                _activeFaultsFile.Dispose();
                _activeFaultsFile = null;
            }
        }

        public void DisposeSimulatedPumpingDataFile()
        {
            if (_simulatedPumpingDataFile != null)
            {
                _simulatedPumpingDataFile.Dispose();
                _simulatedPumpingDataFile = null;
            }
        }

        /// <summary>
        /// Releases the handles but keeps the single instance, so a later Try call opens the
        /// regions again.
        /// </summary>
        public void Dispose()
        {
            DisposeStationDataFile();
            DisposeActiveFaultsFile();
            DisposeSimulatedPumpingDataFile();
        }
        #endregion
    }
}
