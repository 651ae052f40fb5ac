/*
 * Stores a favourite airport in LiteDB with a weather snapshot, keyed by the integer Id. It holds
 * the same kind of values as _favoriteairportapi under longer names, such as WindDirection for
 * wnddir and Cloud0 for cld0. Unlike that class, it keeps Active as a bool, adds a Default flag
 * and has no recid or userid.
 */
namespace belrovex.models
{
    class _favairports
    {
        [LiteDB.BsonId]
        public int Id { get; set; }
        public string Icao { get; set; }
        public string LinkIcao { get; set; }
        public string Airport { get; set; }
        public string Metar { get; set; }
        public string MetarDate { get; set; }
        public string MetarTime { get; set; }
        public string Temp { get; set; }
        public string Dew { get; set; }
        public string WindDirection { get; set; }
        public string WindSpeed { get; set; }
        public string WindGusts { get; set; }
        public string Pressure { get; set; }
        public string WxType { get; set; }
        public string Rate { get; set; }
        /// <summary>
        /// Only cloud layer 0 is kept here, unlike the three layers in _Weather.
        /// </summary>
        public string Cloud0 { get; set; }
        public string CloudCoverage0 { get; set; }
        /// <summary>
        /// Default and Active are bools that start false when a record is created in code.
        /// </summary>
        public bool Default { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Taf { get; set; }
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
        public bool Active { get; set; }
    }
}
