/*
 * Disables nullable warnings for this file, so the string members raise no warning while they stay
 * null until assigned. The class carries a favourite airport and its weather as lowercase text,
 * with lat and lont, recid and userid, a string active, and a bool valid with message.
 */
#nullable disable warnings

namespace belrovex.models
{
    public class _favoriteairportapi
    {
        /// <summary>
        /// recid and userid are strings, so any numeric comparison needs parsing first.
        /// </summary>
        public string recid { get; set; }
        public string userid { get; set; }
		public string icao { get; set; }
		public string linkedicao { get; set; }
		public string airport { get; set; }
		public string metar { get; set; }
		public string metardate { get; set; }
		public string metartime { get; set; }
		public string temp { get; set; }
		public string dew { get; set; }
		public string wnddir { get; set; }
		public string wndspd { get; set; }
		public string wndgust { get; set; }
		public string press { get; set; }
		public string wxtype { get; set; }
		public string rate { get; set; }
		public string cld0 { get; set; }
		public string cldcov0 { get; set; }
		public string lat { get; set; }
		public string lont { get; set; }
		public string taf { get; set; }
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
