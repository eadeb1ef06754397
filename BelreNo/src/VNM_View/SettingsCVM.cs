/*
 * Help links of the call and SMS history page: the customer-care page the app fetched (App.ContactUrl),
 * which serves both languages.
 */
namespace BelreNo.VNM_View
{
    public static class SettingsCVM
    {
        public static string SMSHelpLink => App.ContactUrl;
        public static string SMSHelpLinkVietnamese => App.ContactUrl;
    }
}
