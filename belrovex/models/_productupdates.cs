/*
 * Holds build, product and download values for an update. Every member, including Valid, is a
 * string, so validity is compared as text.
 */
namespace belrovex.models
{
    class _productupdates
    {
        public string BuildNum { get; set; }
        public string CurrentBuildNum { get; set; }
        public string ProductNum { get; set; }
        public string DownloadUrl { get; set; }
        public string Beta { get; set; }
        public string BetaCode { get; set; }
        public string Valid { get; set; }
        public string Message { get; set; }
    }
}
