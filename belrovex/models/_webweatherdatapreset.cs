/*
 * Holds two text-based preset shapes: _weatherpresetlistapi describes a whole preset and
 * _weatherpresetsapi describes one of its steps. Both carry presetid and presetcode. The list
 * shape mirrors _presets but keeps presetid and active as strings where _presets uses ints. The
 * step shape matches _PresetWeather member for member in lowercase.
 */
namespace belrovex.models
{
    /// <summary>
    /// Each list entry ends in valid and message like the step shape, and an unset valid reads
    /// false.
    /// </summary>
    public class _weatherpresetlistapi
    {
        public string presetid { get; set; }
        public string presetname { get; set; }
        public string presetcode { get; set; }
        public string presetdesc { get; set; }
        public string flightcond { get; set; }
        public string active { get; set; }
        public bool valid { get; set; }
        public string message { get; set; }
    }

    /// <summary>
    /// presetstep and presetseverity are strings, so ordering steps needs parsing, because plain
    /// string order puts "10" before "2".
    /// </summary>
    public class _weatherpresetsapi
    {
        public string presetdataid { get; set; }
        public string presetid { get; set; }
        public string presetcode { get; set; }
        public string presetstep { get; set; }
        public string presetseverity { get; set; }
        public string icao { get; set; }
        public string metar { get; set; }
        public string temp { get; set; }
        public string dew { get; set; }
        public string vis { get; set; }
        public string wnddir { get; set; }
        public string wndspd { get; set; }
        public string wndgust { get; set; }
        public string press { get; set; }
        public string wxtype { get; set; }
        public string rate { get; set; }
        public string snow { get; set; }
        public string cld0 { get; set; }
        public string cldcov0 { get; set; }
        public string cld1 { get; set; }
        public string cldcov1 { get; set; }
        public string cld2 { get; set; }
        public string cldcov2 { get; set; }
        public string upr1000 { get; set; }
        public string upr925 { get; set; }
        public string upr850 { get; set; }
        public string upr700 { get; set; }
        public string upr500 { get; set; }
        public string upr400 { get; set; }
        public string upr300 { get; set; }
        public string upr250 { get; set; }
        public string upr200 { get; set; }
        public string upr150 { get; set; }
        public string upr100 { get; set; }
        public string active { get; set; }
        public bool valid { get; set; }
        public string message { get; set; }

    }
}
