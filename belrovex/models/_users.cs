/*
 * Stores a user's server id, name, email and serial key in LiteDB under the integer Id.
 */
namespace belrovex.models
{
    class _users
    {
        [LiteDB.BsonId]
        public int Id { get; set; }
        public string ServerId { get; set; }
        public string Username { get; set; }
        public string Email { get; set; }
        public string Serialkey { get; set; }
    }

}
