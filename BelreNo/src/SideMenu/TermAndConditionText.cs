/*
 * The terms-and-conditions pages shown in a web view. The terms' own wording is not part of the
 * app's sources, so each page carries the localized title: Html on the popup's background,
 * HtmlWhite on white; EnglishHtml, which WebViewPage shows while the culture is English, on white.
 */
using BelreNo.Localization;

namespace BelreNo.SideMenu
{
    public static class TermAndConditionText
    {
        public static string Html => Page(TextResources.TermsAndConditions, "transparent");

        public static string HtmlWhite => Page(TextResources.TermsAndConditions, "#ffffff");

        public static string EnglishHtml => Page(TextResources.TermsAndConditions, "#ffffff");

        static string Page(string title, string background)
        {
            return "<html><head><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\"/></head>"
                   + "<body style=\"background-color:" + background + ";color:#4a4a4a;font-family:Helvetica,Arial;padding:10px\">"
                   + "<h3>" + System.Net.WebUtility.HtmlEncode(title) + "</h3></body></html>";
        }
    }
}
