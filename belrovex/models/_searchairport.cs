/*
 * Holds an airport's code, name and coordinates, each set once by the constructor. The properties
 * are private, so only this class can read them back.
 */
namespace belrovex.models
{
    class _searchairport
    {
        private string ICAO { get; set; }
        private string Airport { get; set; }
        private string Latitude { get; set; }
        private string Longitude { get; set; }

        public _searchairport(string sIcao, string sAirport, string sLatitude, string sLongitude)
        {
            ICAO = sIcao;
            Airport = sAirport;
            Latitude = sLatitude;
            Longitude = sLongitude;
        }
    }
}
