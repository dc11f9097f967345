/*
 * Holds one site's settings as the site-data endpoint returns them, and keeps them as JSON in the
 * settings folder, one file per site id. SaveToFile writes every property. LoadFromFile reads such
 * a file back but copies only the id, name and irrigation-day start into this object, so the other
 * fields keep their current values. When no file exists, only SiteId is set.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using IntegrationUtil.Conf;
using Newtonsoft.Json.Linq;

namespace IntegrationUtil.Logic.WebAPI
{
    public class SiteData {
        [JsonProperty(PropertyName = "SiteID")]
        public int SiteId { get; set; }
        [JsonProperty(PropertyName = "SiteName")]
        public string SiteName { get; set; }
        [JsonProperty(PropertyName = "Latitude")]
        public string Latitude { get; set; }
        [JsonProperty(PropertyName = "Longitude")]
        public string Longitude { get; set; }
        [JsonProperty(PropertyName = "Altitude")]
        public int AltitudeInFeets { get; set; }
        [JsonProperty(PropertyName = "TimeZone")]
        public string TimeZone { get; set; }
        [JsonProperty(PropertyName = "TimeZoneOffset")]
        public float TimeZoneOffset { get; set; }
        [JsonProperty(PropertyName = "StartOfIrrigationDay")]
        public int StartOfIrrigationDayInMinutes { get; set; }

        /// <summary>
        /// These defaults describe an unknown site. StartOfIrrigationDayInMinutes is -1, not 0, and
        /// it stays -1 after LoadFromFile finds no file for a new object.
        /// </summary>
        public SiteData() {
            SiteId = 0;
            SiteName = "undefined";
            Latitude = "0.0";
            Longitude = "0.0";
            AltitudeInFeets = 0;
            TimeZone = "";
            TimeZoneOffset = 0;
            StartOfIrrigationDayInMinutes = -1;
        }

        public string AsJson() { return JsonConvert.SerializeObject(this); }

        /// <summary>
        /// Writes to a file named by SiteId, e.g. "SiteData_12.json"; every exception is swallowed.
        /// </summary>
        public void SaveToFile() {
            try {
                File.WriteAllText(
                        string.Format("{0}\\SiteData_{1}.json", TextFileCfg.DefaultValnetraSettingsPath, SiteId),
                        AsJson());
            }
            catch { }
        }

        public void LoadFromFile(int siteId) {
            string filename = string.Format("{0}\\SiteData_{1}.json", TextFileCfg.DefaultValnetraSettingsPath, siteId);
            if(File.Exists(filename)) {
                // Deserializing into a temporary object lets the lines below pick which fields to
                // copy. A malformed file throws here, because, unlike SaveToFile, nothing in this
                // method catches exceptions.
                SiteData siteData = JsonConvert.DeserializeObject<SiteData>( File.ReadAllText(filename) );
                SiteId = siteData.SiteId;
                SiteName = siteData.SiteName;
                StartOfIrrigationDayInMinutes = siteData.StartOfIrrigationDayInMinutes;
            }
            else { SiteId = siteId; }
        }
    }
}
