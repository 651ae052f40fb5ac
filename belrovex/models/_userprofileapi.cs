/*
 * Carries a user profile as text fields for ids, product key, install counts, contact and entry
 * details, with a bool valid and a message.
 */
namespace belrovex.models
{
    public class _userprofileapi
    {
        public string userid { get; set; }
        public string prodkey { get; set; }
        public string validkey { get; set; }
        /// <summary>
        /// maxinstall and actuallinstall are strings, so counting or comparing them requires
        /// parsing.
        /// </summary>
        public string maxinstall { get; set; }
        public string actuallinstall { get; set; }
        public string username { get; set; }
        public string email { get; set; }
        public string ipadd { get; set; }
        public string store { get; set; }
        public string dateentered { get; set; }
        public string timeentered { get; set; }
        public string active { get; set; }
        public string notes { get; set; }
        public bool valid { get; set; }
        public string message { get; set; }

    }
}
