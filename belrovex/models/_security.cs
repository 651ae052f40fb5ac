/*
 * Keeps three bool flags in one LiteDB document keyed by Id, and all three start false.
 */
namespace belrovex.models
{
    class _security
    {
        [LiteDB.BsonId]
        public int Id { get; set; }
        public bool DemoVersion { get; set; }
        public bool ServerValidProfile { get; set; }
        public bool LocalValidProfile { get; set; }
    }
}
