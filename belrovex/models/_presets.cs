/*
 * Stores a preset's name, code, description and flight condition in LiteDB under an integer Id,
 * with Active held as an int.
 */
namespace belrovex.models
{
    class _presets
    {
        [LiteDB.BsonId]
        public int Id { get; set; }
        public string PresetName { get; set; }
        public string PresetCode { get; set; }
        public string PresetDesc { get; set; }
        public string FlightCond { get; set; }
        public int Active { get; set; }
    }
}
