/*
 * Links pump station readings to a remote web API and to local listeners. ReloadSettings must run
 * first: it reads configuration and creates the client, either a mockup in demo mode or a real one
 * with the decrypted auth key. Any call that reaches the client before that throws
 * NullReferenceException. The Prepare methods turn one station's PumpingData into entries added to
 * caller-owned collections, and the Post methods send those entries and then raise events carrying
 * the data. HourlyAction refreshes the clock offset and the irrigation profiles, which
 * TryReadStationControl reads together with the request stored by CheckForShutdownRequests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IntegrationUtil.Conf;
using IntegrationUtil.Logic.Utilities;

namespace IntegrationUtil.Logic.WebAPI
{
    internal class WebApiLogic
    {
        /// <summary>
        /// Created by ReloadSettings and replaced on every reload; it is null before the first one.
        /// </summary>
        private IWebApiClient _webApiClient;
        /// <summary>
        /// -1 means no site start time has been read yet. ReadSiteData sets it.
        /// </summary>
        private int _startOfIrrigationDayInMinutes;
        /// <summary>
        /// Remote clock minus local clock. It is added to DateTime.Now for every timestamp and for
        /// choosing the current profile entry, and it is reset to zero when the remote clock cannot
        /// be read.
        /// </summary>
        private TimeSpan _clockOffset;
        /// <summary>
        /// Emptied and refilled in place by ReadIrrigationProfile; the list object itself never
        /// changes.
        /// </summary>
        private List<IrrigationProfile> _irrigationProfiles;
        /// <summary>
        /// Holds the last answer from GetShutdown. It stays null until CheckForShutdownRequests
        /// runs, and while null no station is asked to stop.
        /// </summary>
        private ShutdownRequest _shutdownRequest;

        /// <summary>
        /// PrepareActiveFaults adds these names to FaultEntry.FaultNames to tell which change
        /// occurred.
        /// </summary>
        private const string SupportedFault_Shutdown = "Pump Station Shut Down";
        private const string SupportedFault_Paused = "Pump Station Paused";
        private const string SupportedFault_Resumed = "Pump Station Resumed";
        private const string SupportedFault_CapacityChanged = "Pump Station Change in Capacity";

        public delegate void StationDataPostedEventHandler(object sender, StationsDataEventArgs stationData);
        public delegate void ActiveFaultsPostedEventHandler(object sender, ActiveFaultsEventArgs activeFaults);

        public class StationsDataEventArgs : EventArgs
        {
            public StationsDataEventArgs(IpcStationsData data)
            {
                StationsData = data;
            }

            public IpcStationsData StationsData { get; set; }
        }

        public class ActiveFaultsEventArgs : EventArgs
        {
            public ActiveFaultsEventArgs(ActiveFaults activeFaults)
            {
                ActiveFaults = activeFaults;
            }

            public ActiveFaults ActiveFaults { get; set; }
        }

        public event StationDataPostedEventHandler OnStationDataPosted;
        public event ActiveFaultsPostedEventHandler OnActiveFaultsPosted;

        /// <summary>
        /// Format used for every timestamp. The default applies until ReloadSettings reads the
        /// configured one.
        /// </summary>
        string _dateTimeFormat = CfgDefaults.DateTimeFormat;

        public WebApiLogic()
        {
            _clockOffset = TimeSpan.Zero;
            _irrigationProfiles = new List<IrrigationProfile>();
            _startOfIrrigationDayInMinutes = -1;
        }

        public void ReloadSettings()
        {
            var cfg = Cfg.Valnetra();

            string webApiBaseUrl = cfg.Get(Cfg.GeneralCfg.WebApiBaseUrl, CfgDefaults.WebApiBaseUrl);
            string webApiAuthKeyEncrypted = cfg.Get(Cfg.GeneralCfg.WebApiAuthKeyEncrypted, CfgDefaults.WebApiAuthKeyEncrypted);
            _dateTimeFormat = cfg.Get(Cfg.GeneralCfg.DateTimeFormat, CfgDefaults.DateTimeFormat);

            // Demo mode skips decryption, so a missing or bad encrypted key matters only outside
            // demo mode.
            if (cfg.IsWebApiDemoModeEnabled)
            {
                _webApiClient = new WebApiClientMockup();
            }
            else
            {
                // A key that is not valid Base64 or cannot be decrypted throws here. The previous
                // client then stays in place, but the new date format is already applied.
                string webApiAuthKey = SecureString.Decrypt(webApiAuthKeyEncrypted);
                _webApiClient = new WebApiClient(webApiBaseUrl, webApiAuthKey);
            }

            // The supported fault list is fetched and saved on every reload. If this call throws,
            // the new client is already set.
            _webApiClient.GetSupportedFaults().SaveToFile();
        }

        /// <summary>
        /// Builds the integer form sent to the web API. Status priority is fault, then running,
        /// then standby. Example: fault code 0 with 2 running pumps gives ON, while any fault code
        /// above 0 gives FAULTED no matter how many pumps run.
        /// </summary>
        public void PrepareStationData(StationsData stationData, PumpingData pumpingData)
        {
            var pumpStation = new StationsData.PumpStation
            {
                PumpStationId = pumpingData.StationId.AsText,
                Name = pumpingData.Name,
                FormattedTimeStamp = DateTime.Now.Add(_clockOffset).ToString(_dateTimeFormat)
            };

            if (pumpingData.StationFaults > 0)
            {
                pumpStation.Status = UnitStatus.FAULTED;
            }
            else if (pumpingData.NumberOfRunningPumps > 0)
            {
                pumpStation.Status = UnitStatus.ON;
            }
            else
            {
                pumpStation.Status = UnitStatus.STANDBY;
            }

            // Rounds half up by adding 0.5 before truncating, so 1234.6 gpm becomes 1235.
            pumpStation.AsBuiltCapacityInGpm = (int)(0.5 + pumpingData.TotalCapacityInGpm);
            pumpStation.CapacityInGpm = (int)(0.5 + pumpingData.TotalAvailableCapacityInGpm);

            // The rounded readings arrive as text. A value that does not parse leaves its field at
            // the value the new object started with.
            if (int.TryParse(pumpingData.PressureSetPointInPsiRounded, out int pressureSetpointInPsi))
            {
                pumpStation.PressureSetpointInPsi = pressureSetpointInPsi;
            }

            if (int.TryParse(pumpingData.PressureInPsiRounded, out int pressureInPsi))
            {
                pumpStation.PressureInPsi = pressureInPsi;
            }

            if (int.TryParse(pumpingData.FlowInGpmRounded, out int flowInGpm))
            {
                pumpStation.FlowInGpm = flowInGpm;
            }

            pumpStation.ShutdownRequest = pumpingData.StopPumpingStation;

            // Pumps are numbered from 1 in the output but read from the arrays at index i - 1.
            // NumberOfPumps must not exceed the array lengths, or the indexing throws.
            for (int i = 1; i <= pumpingData.NumberOfPumps; i++)
            {
                int j = i - 1;
                var pump = new StationsData.Pump();
                pump.OrdinalNumber = $"{i}";
                pump.Capacity = (int)(0.5 + pumpingData.PumpCapacitiesInGpm[j]);

                // There is no default case, so a status that is not listed leaves the pump's
                // Status at its initial value.
                switch (pumpingData.StatusOfPumps[j])
                {
                    case PumpStatusType.ON: pump.Status = UnitStatus.ON; break;
                    case PumpStatusType.OFF:
                    case PumpStatusType.STANDBY: pump.Status = UnitStatus.STANDBY; break;
                    case PumpStatusType.FAULT: pump.Status = UnitStatus.FAULTED; break;
                }

                pumpStation.Pumps.Add(pump);
            }

            stationData.Stations.Add(pumpStation);
        }

        /// <summary>
        /// Builds the fuller form for IPC listeners: the raw double readings next to the rounded
        /// Api values, plus an ExtendedStatus sentence. Example: fault code 48 gives "Station fault
        /// code 48: Overload.", and no fault with 3 running pumps gives "3 pumps running.".
        /// </summary>
        public void PrepareStationDataForIpc(IpcStationsData stationDataForIpc, PumpingData pumpingData)
        {
            var pumpStation = new IpcStationsData.PumpStation
            {
                PumpStationId = pumpingData.StationId.AsText,
                Name = pumpingData.Name,
                FormattedTimeStamp = DateTime.Now.Add(_clockOffset).ToString(_dateTimeFormat)
            };

            if (pumpingData.StationFaults > 0)
            {
                pumpStation.Status = UnitStatus.FAULTED;
                pumpStation.ExtendedStatus = $"Station fault code {pumpingData.StationFaults}: {IntegrationUtil.Logic.PumpStation.StationFaultCodeExtension.GetText(pumpingData.StationFaults)}.";
            }
            else if (pumpingData.NumberOfRunningPumps == 1)
            {
                pumpStation.Status = UnitStatus.ON;
                pumpStation.ExtendedStatus = "1 pump running.";
            }
            else if (pumpingData.NumberOfRunningPumps > 1)
            {
                pumpStation.Status = UnitStatus.ON;
                pumpStation.ExtendedStatus = $"{pumpingData.NumberOfRunningPumps} pumps running.";
            }
            else
            {
                pumpStation.Status = UnitStatus.STANDBY;
                pumpStation.ExtendedStatus = "No pumps running.";
            }

            pumpStation.AsBuiltCapacityInGpm = pumpingData.TotalCapacityInGpm;
            pumpStation.CapacityInGpm = pumpingData.TotalAvailableCapacityInGpm;
            pumpStation.PressureSetpointInPsi = pumpingData.PressureSetpointInPsi;
            pumpStation.PressureInPsi = pumpingData.PressureInPsi;
            pumpStation.FlowInGpm = pumpingData.FlowInGpm;
            pumpStation.ApiAsBuiltCapacityInGpm = (int)(0.5 + pumpingData.TotalCapacityInGpm);
            pumpStation.ApiCapacityInGpm = (int)(0.5 + pumpingData.TotalAvailableCapacityInGpm);

            // Unlike PrepareStationData, text that does not parse sets the Api value to 0
            // explicitly.
            if (int.TryParse(pumpingData.PressureSetPointInPsiRounded, out int apiPressureSetpointInPsi))
            {
                pumpStation.ApiPressureSetpointInPsi = apiPressureSetpointInPsi;
            }
            else
            {
                pumpStation.ApiPressureSetpointInPsi = 0;
            }

            if (int.TryParse(pumpingData.PressureInPsiRounded, out int apiPressureInPsi))
            {
                pumpStation.ApiPressureInPsi = apiPressureInPsi;
            }
            else
            {
                pumpStation.ApiPressureInPsi = 0;
            }

            if (int.TryParse(pumpingData.FlowInGpmRounded, out int apiFlowInGpm))
            {
                pumpStation.ApiFlowInGpm = apiFlowInGpm;
            }
            else
            {
                pumpStation.ApiFlowInGpm = 0;
            }

            pumpStation.ShutdownRequest = pumpingData.StopPumpingStation;

            for (int i = 1; i <= pumpingData.NumberOfPumps; i++)
            {
                int j = i - 1;
                var pump = new IpcStationsData.Pump();
                pump.OrdinalNumber = $"{i}";
                pump.CapacityInGpm = pumpingData.PumpCapacitiesInGpm[j];
                pump.ApiCapacityInGpm = (int)(0.5 + pumpingData.PumpCapacitiesInGpm[j]);

                switch (pumpingData.StatusOfPumps[j])
                {
                    case PumpStatusType.ON: pump.Status = UnitStatus.ON; pump.ExtendedStatus = "Pump is present and running"; break;
                    // OFF and STANDBY both map to STANDBY and differ only in their ExtendedStatus
                    // text.
                    case PumpStatusType.OFF: pump.Status = UnitStatus.STANDBY; pump.ExtendedStatus = "Pump is not present (out of operation or not installed)"; break;
                    case PumpStatusType.STANDBY: pump.Status = UnitStatus.STANDBY; pump.ExtendedStatus = "Pump is present but stopped"; break;
                    case PumpStatusType.FAULT: pump.Status = UnitStatus.FAULTED; pump.ExtendedStatus = "Pump has a fault or communication with pump is broken"; break;
                    default: pump.Status = UnitStatus.STANDBY; pump.ExtendedStatus = "Unknown status"; break;
                }

                pumpStation.Pumps.Add(pump);
            }

            stationDataForIpc.Stations.Add(pumpStation);
        }

        /// <summary>
        /// Posts the API form, then raises the event with the IPC form. If posting throws, no event
        /// is raised.
        /// </summary>
        public void PostStationData(StationsData stationData, IpcStationsData ipcStationsData)
        {
            _webApiClient.PostStationsData(stationData);
            OnStationDataPosted?.Invoke(this, new StationsDataEventArgs(ipcStationsData));
        }

        /// <summary>
        /// Adds one entry for the station only when at least one change flag is set. Several flags
        /// give several names in the same entry, for example a capacity change together with a
        /// resume.
        /// </summary>
        public void PrepareActiveFaults(ActiveFaults activeFaults, PumpingData pumpingData)
        {
            var faultEntry = new ActiveFaults.FaultEntry
            {
                PumpId = pumpingData.StationId.AsText ?? "",
                FormattedTimeStamp = DateTime.Now.Add(_clockOffset).ToString(_dateTimeFormat)
            };

            if (pumpingData.HasTotalAvailableCapacityChanged)
            {
                faultEntry.FaultNames.Add(SupportedFault_CapacityChanged);
            }

            if (pumpingData.HasNumberOfRunningPumpsChangedToZero)
            {
                faultEntry.FaultNames.Add(SupportedFault_Paused);
            }

            if (pumpingData.HasNumberOfRunningPumpsChangedFromZero)
            {
                faultEntry.FaultNames.Add(SupportedFault_Resumed);
            }

            if (pumpingData.HasStationAlarmAppeared)
            {
                faultEntry.FaultNames.Add(SupportedFault_Shutdown);
            }

            if(faultEntry.FaultNames.Count > 0)
            {
                activeFaults.Faults.Add(faultEntry);
            }
        }

        /// <summary>
        /// Listeners receive the same object that was posted.
        /// </summary>
        public void PostActiveFaults(ActiveFaults activefaults)
        {
            _webApiClient.PostActiveFaults(activefaults);

            OnActiveFaultsPosted?.Invoke(this, new ActiveFaultsEventArgs(activefaults));
        }

        /// <summary>
        /// Each call replaces the stored request, so a station dropped from the latest answer is no
        /// longer stopped.
        /// </summary>
        public void CheckForShutdownRequests()
        {
            _shutdownRequest = _webApiClient.GetShutdown();
        }

        /// <summary>
        /// Returns false, with the outputs left at false and 0, when no profile entry applies.
        /// Otherwise it returns the entry's flow setpoint and sets stopPumpStation when the station
        /// id appears in the last shutdown request.
        /// </summary>
        public bool TryReadStationControl(PumpStationID stationId, out bool stopPumpStation, out double flowSetpointInGpm)
        {
            stopPumpStation = false;
            flowSetpointInGpm = 0;

            string pumpStationId = stationId.AsText;
            var foundProfile = GetSetpoint(pumpStationId);

            if (foundProfile != null)
            {
                flowSetpointInGpm = foundProfile.FlowInGpm;
            }
            else
            {
                return false;
            }

            if (_shutdownRequest != null && _shutdownRequest.PumpStationIds.Any(x => x == pumpStationId))
            {
                stopPumpStation = true;
            }

            return true;
        }

        /// <summary>
        /// Runs the three reads in this order; an exception in one skips the reads after it.
        /// </summary>
        public void HourlyAction()
        {
            ReadLynxClockAndCalculateTimeOffset();
            ReadSiteData();
            ReadIrrigationProfile();
        }

        private void ReadLynxClockAndCalculateTimeOffset()
        {
            if(_webApiClient.GetLynxDateTimeNow(out DateTime lynxDateTimeNow))
            {
                // Example: a remote time of 10:05 and a local time of 10:00 give +5 minutes, and
                // every later timestamp is shifted forward by that amount.
                _clockOffset = lynxDateTimeNow - DateTime.Now;
            }
            else
            {
                _clockOffset = TimeSpan.Zero;
            }
        }

        private void ReadSiteData()
        {
            int siteIdToBeFound = Cfg.Valnetra().SiteId;

            // Filter for our site id and use that - or if that is not found use the first one available
            var siteData = _webApiClient.GetSiteData();

            int startOfIrrigationDayInMinutes = -1;

            foreach(var site in siteData)
            {
                // Every site returned is saved to file, not only the one whose value is chosen.
                site.SaveToFile();

                // The first site's value is taken, then overwritten by every later site whose id
                // matches. The last match therefore wins, the first site is used when none match,
                // and an empty list leaves -1.
                if(startOfIrrigationDayInMinutes == -1 || site.SiteId == siteIdToBeFound)
                {
                    startOfIrrigationDayInMinutes = site.StartOfIrrigationDayInMinutes;
                }
            }

            _startOfIrrigationDayInMinutes = startOfIrrigationDayInMinutes;
        }

        private void ReadIrrigationProfile()
        {
            var irrigationProfiles = _webApiClient.GetIrrigationProfile();

            foreach(var profile in irrigationProfiles)
            {
                profile.SaveToFile();
            }

            // The list is replaced only after all profiles are saved, so an exception while
            // reading or saving keeps the old profiles.
            _irrigationProfiles.Clear();
            _irrigationProfiles.AddRange(irrigationProfiles);
        }

        private IrrigationProfile.IrrigationProfileEntry GetSetpoint(string pumpStationId)
        {
            // SingleOrDefault throws InvalidOperationException if two profiles share this station
            // id. Finding no profile gives null, which TryReadStationControl reports as false.
            var profile = _irrigationProfiles.Where(x => x.PumpStationId == pumpStationId).SingleOrDefault();

            if (profile != null)
            {
                // Picks the newest entry that has already started by the offset-corrected clock.
                // Returns null if every entry is in the future.
                return profile.ProfileEntries.OrderByDescending(x => x.TimeStamp).FirstOrDefault(x => x.TimeStamp < DateTime.Now.Add(_clockOffset));
            }

            return null;
        }
    }
}
