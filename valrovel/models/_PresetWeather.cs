/*
 * Holds one set of weather values as a plain data carrier with no behaviour. Every property is an
 * auto-implemented string except Valid, so numeric-looking entries such as Temp, Press or WndSpd
 * stay as text, and any parsing or range checking falls to whatever reads them. A new instance
 * starts with all strings null and Valid false, and nothing here keeps the fields consistent with
 * one another.
 */
namespace valrovel.models {
    public class _PresetWeather {

        public string Presetdataid { get; set; }
        public string Presetid { get; set; }
        public string Presetcode { get; set; }
        public string Presetstep { get; set; }
        public string Presetseverity { get; set; }
        public string Icao { get; set; }
        public string Metar { get; set; }
        public string Temp { get; set; }
        public string Dew { get; set; }
        public string Vis { get; set; }
        public string WndDir { get; set; }
        public string WndSpd { get; set; }
        public string WndGust { get; set; }
        public string Press { get; set; }
        public string Wxtype { get; set; }
        public string Rate { get; set; }
        public string Snow { get; set; }
        /// <summary>
        /// Cld0 to Cld2 pair with the Cldcov field of the same index, giving three matching layers.
        /// </summary>
        public string Cld0 { get; set; }
        public string Cldcov0 { get; set; }
        public string Cld1 { get; set; }
        public string Cldcov1 { get; set; }
        public string Cld2 { get; set; }
        public string Cldcov2 { get; set; }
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
        public string Active { get; set; }
        /// <summary>
        /// Valid is the only non-string member and stays false until something sets it.
        /// </summary>
        public bool Valid { get; set; }
        public string Message { get; set; }
    }
}
