/*
 * Adds to APIResponse three boolean flags and four strings: a download URL, SMS target and
 * keyword, and a redirect link.
 */
namespace BelreNo
{
    public class RedeemResponse : APIResponse
    {
        public bool IsDownload { get; set; }
        public bool IsSms { get; set; }
        public string SmsTo { get; set; }
        public string SmsKeyword { get; set; }
        public string DownloadUrl { get; set; }
        public string RedirectToLink { get; set; }
        public bool isRedirectToLink { get; set; }
    }
}
