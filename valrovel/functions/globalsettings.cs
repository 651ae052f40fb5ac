using System.Configuration;

namespace valrovel.functions
{
    /// <summary>
    /// Process-wide static state of the weather engine with no locking; download.cs writes the
    /// weather it fetched here and the engine reads it back to inject it.
    /// </summary>
    class globalsettings
    {
        /// <summary>
        /// Base address of the weather web service, read from the host program's App.config
        /// (appSettings key WxServiceUrl).
        /// </summary>
        public static string WxServiceUrl
        {
            get { return ConfigurationManager.AppSettings["WxServiceUrl"] ?? "https://wxservice.example"; }
        }

        public static string _SerialKey { get; set; }

        //Aircraft Position
        public static string Latitude { get; set; }
        public static string Longitude { get; set; }
        public static string Altitude { get; set; }
        public static string AboveGround { get; set; }

        public static string Icao { get; set; }
        public static string Press { get; set; }
        public static string Metar { get; set; }
        public static string Snow { get; set; }
        public static string WxType { get; set; }
        public static string Rate { get; set; }
        public static string CAPE { get; set; }
        public static string LI { get; set; }

        /// <summary>
        /// Three cloud layers, each a base in feet paired with a coverage in eighths of the same
        /// index.
        /// </summary>
        public static string Cld0 { get; set; }
        public static string CldCov0 { get; set; }
        public static string Cld1 { get; set; }
        public static string CldCov1 { get; set; }
        public static string Cld2 { get; set; }
        public static string CldCov2 { get; set; }

        public static string Vis { get; set; }
        public static string VCTS { get; set; }

        public static string Temp { get; set; }
        public static string Dew { get; set; }

        public static string WindDir { get; set; }
        public static string WindSpd { get; set; }
        public static string WindGust { get; set; }
    }
}
