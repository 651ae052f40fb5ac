/*
 * Carries weather for one station as text fields with a bool valid and a message. It covers every
 * member of _Weather under lowercase names and adds recid, userid, linkedicao, pseudoicao, hgt and
 * wxcond. Position appears twice, as lat and lont and as latitude and longitude, and nothing in
 * the class keeps the two pairs in step.
 */
namespace belrovex.models
{
    public class _weatherdataapi
    {
        public string recid { get; set; }
        public string userid { get; set; }
        public string icao { get; set; }
        public string linkedicao { get; set; }
        public string airport { get; set; }
        public string metardate { get; set; }
        public string metartime { get; set; }
        /// <summary>
        /// lat and latitude, like lont and longitude, are separate members. A reader must know
        /// which one a given source fills, since the other may be null.
        /// </summary>
        public string lat { get; set; }
        public string latitude { get; set; }
        public string lont { get; set; }
        public string longitude { get; set; }
        public string press { get; set; }
        public string dist { get; set; }
        public string pseudoicao { get; set; }
        public string hgt { get; set; }
        public string metar { get; set; }
        public string wxtype { get; set; }
        public string rate { get; set; }
        public string cape { get; set; }
        /// <summary>
        /// LI is upper case here, while every other member of this class is lower case.
        /// </summary>
        public string LI { get; set; }
        public string cld0 { get; set; }
        public string cldcov0 { get; set; }
        public string cld1 { get; set; }
        public string cldcov1 { get; set; }
        public string cld2 { get; set; }
        public string cldcov2 { get; set; }
        public string vis { get; set; }
        public string temp { get; set; }
        public string dew { get; set; }
        public string wnddir { get; set; }
        public string wndspd { get; set; }
        public string wndgust { get; set; }
        public string vcts { get; set; }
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
        public string taf { get; set; }
        public string notes { get; set; }
        public string snow { get; set; }
        public string wxcond { get; set; }
        public bool valid { get; set; }
        public string message { get; set; }

    }
}
