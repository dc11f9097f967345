/*
 * Web API client contract: fetches profiles, site data, supported faults, shutdown requests and
 * the remote time, and posts faults, power and station data, each post returning an int.
 */
using System;
using System.Collections.Generic;

namespace IntegrationUtil.Logic.WebAPI
{
    public interface IWebApiClient
    {
        IList<IrrigationProfile> GetIrrigationProfile();
        bool GetLynxDateTimeNow(out DateTime timestamp);
        ShutdownRequest GetShutdown();
        List<SiteData> GetSiteData();
        SupportedFaults GetSupportedFaults();
        int PostActiveFaults(ActiveFaults activeFaults);
        int PostPowerProfile(PowerProfile powerProfile);
        int PostStationsData(StationsData stationsData);
    }
}
