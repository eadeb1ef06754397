/*
 * Holds the fields of an authentication API reply: it extends APIResponse with OTP, SMS, download,
 * redirect and DDC link data, and derives the app mode from the UiType string.
 */
namespace BelreNo
{
    public class AuthResponse: APIResponse
    {
        public string Otp { set; get; }
        public bool IsDownload { set; get; }
        public bool IsSms { set; get; }
        public string SmsTo { set; get; }
        public string SmsKeyword { set; get; }
        public string DownloadUrl { set; get; }
        public string UiType { set; get; }
        public string statuscode { set; get; }

        public Models.User.UserAppMode AppMode {
            get
            {
                // AppMode is computed on every read, not stored. A UiType of "0", in any case,
                // selects Light, while any other string, such as "1", selects Normal.
                if (StringHelpers.CheckNullOrNot(UiType).Equals("0", System.StringComparison.OrdinalIgnoreCase))
                {
                    return Models.User.UserAppMode.Light;
                }
                else
                {
                    return Models.User.UserAppMode.Normal;
                }
            }
        }

        public string RedirectToLink { set; get; }
        public bool isRedirectToLink { set; get; }
        public string DdcUrl { set; get; }
        public bool IsDdcUrl { set; get; }
    }
}
