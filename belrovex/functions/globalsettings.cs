/*
 * Holds the program's process-wide settings, user profile, connection flags and the current
 * airport's weather readings as static properties, so one copy per process is shared by every
 * caller and the last write wins. No locking is done here. The two service URLs are the only
 * computed members: each read looks up App.config again and falls back to a built-in address.
 * Build and product identifiers are compile-time constants, and registry.SetTELRETIAPath writes
 * BuildNumber as the registry Version value.
 */
using System.Configuration;
using System.Data;

namespace belrovex.functions
{
    class globalsettings
    {
        /// <summary>
        /// Because this is a const, other assemblies copy the literal into their own code when they
        /// compile, so they only see a new value once they are rebuilt.
        /// </summary>
        public const string BuildNumber = "6.0.2022.1115";

        public const string Product64 = "27";

        /// <summary>
        /// Base addresses of the web services, read from the program's App.config (appSettings
        /// keys ApiUrl and WxServiceUrl, the latter the same key the weather engine reads).
        /// </summary>
        public static string ApiUrl
        {
            // The ?? fallback applies only when the key is absent, because AppSettings then
            // returns null; a key present with an empty value is returned as an empty string.
            get { return ConfigurationManager.AppSettings["ApiUrl"] ?? "https://api.example"; }
        }
        public static string WxServiceUrl
        {
            // The config is read on every access, so an edited App.config takes effect only after
            // ConfigurationManager reloads it, not on each call.
            get { return ConfigurationManager.AppSettings["WxServiceUrl"] ?? "http://wxservice.example"; }
        }
        public static string BetaCode { get; set; }
        public static bool ReqBetaCode { get; set; }
        public static string UpdateBuildNumber { get; set; }
        public static string DownloadUrl { get; set; }
        public static string TELRETIAFolder { get; set; }

        //App Settings
        public static bool InitialStartup { get; set; }
        public static bool EnableLiveWeather { get; set; }
        public static bool EnableImmediateWeatherLoad { get; set; }
        public static bool EnableWeatherPreset { get; set; }
        public static bool EnablePresistentWeatherLoad { get; set; }
        public static string WeatherPreset { get; set; }
        public static bool EnableAutoUpdates { get; set; }
        public static bool EnableCelcius { get; set; }
        public static bool EnableLog { get; set; }
        public static bool EnableSounds { get; set; }

        //Advanced Settings
        public static bool EnableAerosol { get; set; }
        public static bool EnableExports { get; set; }
        public static int WeatherUpdate { get; set; }
        public static int CloudTransitionRate { get; set; }
        public static bool EnableFPSClouds { get; set; }
        public static bool EnableVatsim { get; set; }
        public static bool EnableFollowAircraft { get; set; }

        public static bool WeatherEngineOn { get; set; }
        public static string UserID { get; set; }
        public static string ServerUserID { get; set; }
        public static string UserName { get; set; }
        public static string Email { get; set; }
        public static string SerialKey { get; set; }
        public static bool DemoVersion { get; set; }
        public static bool ServerValidProfile { get; set; }
        public static bool ServerConnectionIssue { get; set; }
        public static bool LocalValidProfile { get; set; }
        public static string NavBar { get; set; }
        public static string SubNavBar { get; set; }
        public static string WxVersionNav { get; set; }
        public static bool ShowWxStartup { get; set; }
        /// <summary>
        /// The setter stores the DataSet reference, so a change a caller makes to its tables is
        /// seen by every other reader of this property.
        /// </summary>
        public static DataSet AirportData { get; set; }
        public static string WeatherEngineStatus { get; set; }

        /// <summary>
        /// Like AirportData, this holds one shared DataSet reference that is replaced as a whole by
        /// the setter.
        /// </summary>
        public static DataSet WeatherData { get; set; }

        /// <summary>
        /// Many of the weather values below are plain strings, so each consumer does its own
        /// parsing and must cope with null before the first assignment.
        /// </summary>
        public static string Icao { get; set; }
        /// <summary>
        /// The favourite airport whose delete waits for confirmation; only its DELETE button
        /// sets it, so the weather timer's writes to Icao cannot change which one goes.
        /// </summary>
        public static string DeleteIcao { get; set; }
        public static string Latitude { get; set; }
        public static string Longitude { get; set; }
        public static string Airport { get; set; }
        public static string Press { get; set; }
        public static string Metar { get; set; }
        public static string MetarDate { get; set; }
        public static string MetarTime { get; set; }
        public static string Taf { get; set; }
        public static string WxType { get; set; }
        public static string Rate { get; set; }
        public static string CAPE { get; set; }
        public static string LI { get; set; }

        /// <summary>
        /// Cloud layers come in pairs indexed 0 to 2, with Cld and CldCov sharing a suffix; a
        /// reader must take both members of a pair to describe one layer.
        /// </summary>
        public static string Cld0 { get; set; }
        public static string CldCov0 { get; set; }
        public static string Cld1 { get; set; }
        public static string CldCov1 { get; set; }
        public static string Cld2 { get; set; }
        public static string CldCov2 { get; set; }

        public static string Vis { get; set; }

        public static string Temp { get; set; }
        public static string Dew { get; set; }

        public static string WindDir { get; set; }
        public static string WindSpd { get; set; }
        public static string WindGust { get; set; }

        public static string VCTS { get; set; }

        //Upar Varaible
        public static string Upr1000 { get; set; }
        /// <summary>
        /// Each Upr member is independent text keyed by its numeric suffix; nothing here checks
        /// that the set is filled together.
        /// </summary>
        public static string Upr925 { get; set; }
        public static string Upr850 { get; set; }
        public static string Upr700 { get; set; }
        public static string Upr500 { get; set; }
        public static string Upr400 { get; set; }
        public static string Upr300 { get; set; }
        public static string Upr250 { get; set; }
        public static string Upr200 { get; set; }
        public static string Upr150 { get; set; }
        public static string Upr100 { get; set; }

    }
}
