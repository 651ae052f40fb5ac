/*
 * Carries only a bool valid result and a message string.
 */
namespace belrovex.models
{
    public class _uservalidapi
    {
        public bool valid { get; set; }
        public string message { get; set; }
    }
}
