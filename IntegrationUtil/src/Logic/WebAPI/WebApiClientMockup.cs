/*
 * Stands in for the web client without touching the network. Every post reports status 200, reads
 * return empty or fixed data, and the time comes from the local clock. Only the irrigation profile
 * is generated: built from the station ids in configuration, it gives each station the same
 * per-minute entries for today.
 */
using IntegrationUtil.Conf;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace IntegrationUtil.Logic.WebAPI
{
    public class WebApiClientMockup : IWebApiClient
    {
        public WebApiClientMockup() { }

        #region IWebApiClient

        public int PostStationsData(StationsData stationsData) {
            return 200;
        }

        public SupportedFaults GetSupportedFaults() {
            List<SupportedFaults.Fault> faults = new List<SupportedFaults.Fault>();
            faults.Add(new SupportedFaults.Fault() {
                FaultName = "Dummy fault name #1", Language = "English"
            });
            faults.Add(new SupportedFaults.Fault() {
                FaultName = "Dummy fault name #2",
                Language = "English"
            });
            return new SupportedFaults() { Faults = faults };
        }

        public int PostActiveFaults(ActiveFaults activeFaults) {
            return 200;
        }

        public bool GetLynxDateTimeNow(out DateTime timestamp) {
            timestamp = DateTime.Now;
            return true;
        }

        public List<SiteData> GetSiteData() {
            // Returns an empty list, so a caller that takes the first site gets an exception with
            // this client.
            return new List<SiteData>();
        }

        public int PostPowerProfile(PowerProfile powerProfile) {
            return 200;
        }

        public ShutdownRequest GetShutdown() {
            return new ShutdownRequest() { PumpStationIds = new List<string>() { } };
        }

        public IList<IrrigationProfile> GetIrrigationProfile() {
            List<IrrigationProfile.IrrigationProfileEntry> profileEntries =
               new List<IrrigationProfile.IrrigationProfileEntry>();
            // Formatting the current date and parsing it back strips the time of day, giving
            // today's midnight.
            // The clock is read once, so both ends fall on the same day.
            DateTime now = DateTime.Now;
            DateTime startDateTime = DateTime.ParseExact(now.ToString("yyyy'-'MM'-'dd 00':'00':'00"), "yyyy'-'MM'-'dd HH':'mm':'ss", CultureInfo.InvariantCulture);
            DateTime endDateTime = DateTime.ParseExact(now.ToString("yyyy'-'MM'-'dd 23':'59':'00"), "yyyy'-'MM'-'dd HH':'mm':'ss", CultureInfo.InvariantCulture);
            // Steps one minute at a time from 00:00 to 23:59 inclusive, making 1440 entries. Flow
            // alternates: 100 on even minutes and 0 on odd, so 00:00 is 100 and 00:01 is 0.
            for (DateTime date = startDateTime; date <= endDateTime; date = date.AddMinutes(1)) {
                IrrigationProfile.IrrigationProfileEntry entry = new IrrigationProfile.IrrigationProfileEntry();
                // The seconds are written as a literal 00, which matches the MM/dd/yyyy HH:mm:ss
                // format that IrrigationProfileEntry.TimeStamp parses.
                entry.FormattedTimeStamp = date.ToString("MM'/'dd'/'yyyy HH':'mm':'00");
                entry.FlowInGpm = (date.Minute % 2 == 0) ? 100 : 0;
                profileEntries.Add(entry);
            }
            List<IrrigationProfile> profiles = new List<IrrigationProfile>();
            // Every profile shares one entry list instance, so changing an entry through one
            // station changes it for all of them.
            foreach (var stationId in Cfg.Valnetra().GetStationIds()) {
                profiles.Add( new IrrigationProfile()
                {
                    PumpStationId = stationId.AsText,
                    ProfileEntries = profileEntries
                });
            }
            return profiles;
        }

        #endregion
    }
}
