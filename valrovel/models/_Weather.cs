/*
 * Carries another set of weather fields as a plain data object with no logic; all properties are
 * auto-implemented strings apart from the bool Valid. It repeats many names from _PresetWeather,
 * such as Icao, Metar, Temp and the Cld and Upr series, but spells some differently: CldCov0
 * against Cldcov0, and WxType against Wxtype. Any copy between the two types that matches
 * properties by name therefore needs case-insensitive matching. Fresh instances hold null strings
 * and a false Valid.
 */
namespace valrovel.models {
    public class _Weather {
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
        public string CAPE { get; set; }
        public string LI { get; set; }
        /// <summary>
        /// The cloud fields form three pairs indexed 0 to 2, each Cld value matched with the CldCov
        /// of the same index.
        /// </summary>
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
        /// Valid defaults to false, and Message is free text with no link to it enforced here.
        /// </summary>
        public bool Valid { get; set; }
        public string Message { get; set; }
    }
}
