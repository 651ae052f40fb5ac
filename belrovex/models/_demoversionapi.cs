/*
 * Holds build, product and demo values as text, plus a bool Valid and a Message.
 */
namespace belrovex.models
{
    public class _demoversionapi
    {
        public string BuildNum { get; set; }
        public string ProdNum { get; set; }
        public string Demo { get; set; }
        public bool Valid { get; set; }
        public string Message { get; set; }
    }
}
