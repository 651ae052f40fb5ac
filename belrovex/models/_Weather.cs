/*
 * Carries weather for one station as strings, with Valid as the only bool. It holds identity and
 * position, observation and forecast text, surface values, three cloud layers and eleven Upr
 * levels. Its members are a subset of _weatherdataapi, which adds record and user ids, a linked
 * station, lat and lont beside latitude and longitude, pseudoicao, hgt and wxcond.
 */
namespace belrovex.models
{
    public class _Weather
    {
        public string Icao { get; set; }
        public string Airport { get; set; }
        public string MetarDate { get; set; }
        public string MetarTime { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Press { get; set; }

        public string Metar { get; set; }
        public string Taf { get; set; }
        public string Notes { get; set; }
        public string Dist { get; set; }
        public string WxType { get; set; }
        public string Rate { get; set; }
        /// <summary>
        /// CAPE, LI and VCTS are raw strings like the rest. Any numeric use needs parsing and a
        /// path for null or empty text.
        /// </summary>
        public string CAPE { get; set; }
        public string LI { get; set; }
        public string Cld0 { get; set; }
        public string CldCov0 { get; set; }
        public string Cld1 { get; set; }
        public string CldCov1 { get; set; }
        public string Cld2 { get; set; }
        public string CldCov2 { get; set; }
        public string Vis { get; set; }
        public string Temp { get; set; }
        public string Dew { get; set; }
        public string WndDir { get; set; }
        public string WndSpd { get; set; }
        public string WndGust { get; set; }
        public string VCTS { get; set; }
        public string Upr1000 { get; set; }
        public string Upr925 { get; set; }
        public string Upr850 { get; set; }
        public string Upr700 { get; set; }
        public string Upr500 { get; set; }
        public string Upr400 { get; set; }
        public string Upr300 { get; set; }
        public string Upr250 { get; set; }
        public string Upr200 { get; set; }
        public string Upr150 { get; set; }
        public string Upr100 { get; set; }
        public string Snow { get; set; }
        /// <summary>
        /// Valid is the only non-string member and starts false, and Message is free text beside
        /// it.
        /// </summary>
        public bool Valid { get; set; }
        public string Message { get; set; }

    }
}
