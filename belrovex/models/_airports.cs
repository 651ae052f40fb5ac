/*
 * Stores one airport record in a LiteDB collection. The BsonId attribute makes the integer Id the
 * document key, while coordinates and elevation stay as text.
 */
namespace belrovex.models
{
    class _airports
    {
        [LiteDB.BsonId]
        public int Id { get; set; }
        public string Icao { get; set; }
        public string Airport { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Elevation { get; set; }
        public string Country { get; set; }
        public string City { get; set; }
        public string State { get; set; }

    }
}
