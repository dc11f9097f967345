using Flurl;
using Flurl.Http;
using IntegrationUtil.Conf;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace IntegrationUtil.Logic.WebAPI
{
    /// <summary>
    /// Each call blocks on .Result, so network and HTTP errors surface as AggregateException on the
    /// calling thread.
    /// </summary>
    public class WebApiClient : IWebApiClient
    {
        private readonly string _baseUrl;
        private readonly string _authKey;

        public WebApiClient(string baseUrl, string authKey) {
            _baseUrl = baseUrl;
            _authKey = authKey;
        }

        #region IWebApiClient

        /// <summary>
        /// Returns the HTTP status code; Flurl by default throws on non-success statuses rather
        /// than returning them.
        /// </summary>
        public int PostStationsData(StationsData stationsData) {
            return _baseUrl.AppendPathSegment("api/pump/stationsdata")
                .WithHeader("Authorization", _authKey)
                .PostJsonAsync(stationsData).Result.StatusCode;
        }

        public SupportedFaults GetSupportedFaults() {
            return _baseUrl.AppendPathSegment("api/pump/supportedfaults")
                .WithHeader("Authorization", _authKey)
                .GetJsonAsync<SupportedFaults>().Result;
        }

        public int PostActiveFaults(ActiveFaults activeFaults) {
            return _baseUrl.AppendPathSegment("api/pump/activefaults")
                .WithHeader("Authorization", _authKey)
                .PostJsonAsync(activeFaults).Result.StatusCode;
        }

        /// <summary>
        /// Gets current time from api. The time may differ much from
        /// UTC-time. Server timezone can be defined in service config file.
        /// </summary>
        /// <param name="timestamp">Timestamp read from response to given request.</param>
        /// <returns>True if success else false if failed or response text was invalid.</returns>
        public bool GetLynxDateTimeNow(out DateTime timestamp) {
            // The server sends the time as a JSON string; a result in any other format returns
            // false, and the timestamp becomes DateTime.MinValue.
            if (DateTime.TryParseExact(_baseUrl.AppendPathSegment("api/pump/lynxdatetimenow")
                .WithHeader("Authorization", _authKey)
                .GetJsonAsync<string>().Result, "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out timestamp)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get all the sites available to Integration-user. With token. Generic.
        /// </summary>
        /// <returns>List of SiteData-items. NOTE: must have at least one site available.</returns>
        public List<SiteData> GetSiteData () {
            return _baseUrl.AppendPathSegment("api/pump/sitedata")
                .WithHeader("Authorization", _authKey)
                .GetJsonAsync<List<SiteData>>().Result;        
        }

        public int PostPowerProfile(PowerProfile powerProfile) {
            return _baseUrl.AppendPathSegment("api/pump/powerprofile")
                .WithHeader("Authorization", _authKey)
                .PostJsonAsync(powerProfile).Result.StatusCode;
        }

        public ShutdownRequest GetShutdown() {
            return _baseUrl.AppendPathSegment("api/pump/shutdown")
                .WithHeader("Authorization", _authKey)
                .GetJsonAsync<ShutdownRequest>().Result;
        }

        public IList<IrrigationProfile> GetIrrigationProfile() {
            return _baseUrl.AppendPathSegment("api/pump/irrigationprofile")
                .WithHeader("Authorization", _authKey)
                .GetJsonAsync<IList<IrrigationProfile>>().Result;
        }

        #endregion
    }
}
