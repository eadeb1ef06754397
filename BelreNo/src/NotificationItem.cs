/*
 * Holds one notification's fields for display and JSON handling with Newtonsoft.Json. Its Source
 * property wraps Message in a styled HTML page, with links added by StringHelpers. If that link
 * processing throws, Source falls back to the raw Message text. Reload is a callback slot that is
 * kept out of the JSON.
 */
using System;
using Newtonsoft.Json;

namespace BelreNo
{
    public class NotificationItem
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string Link { get; set; }
        public string Image { get; set; }
        public short IsRead { get; set; }
        public string Product { get; set; }
        public bool IsExpanded { get; set; }

        /// <summary>
        /// JsonIgnore keeps this delegate out of serialized JSON, since a callback has no JSON
        /// form.
        /// </summary>
        [JsonIgnore]
        public Action<NotificationItem> Reload { get; set; }
        public string Source
        {
            get
            {
                // Inline CSS forces 12px Helvetica or Arial grey text on white, and shows buttons
                // as teal text without background or border.
                string style = "<style type=\"text/css\">"
                               + "@font-face {font-family: 'Helvetica' , 'Arial';src: url('HelveticaNeueLTCom-lt.ttf');}"
                               + "* {word-wrap: normal;font-family: 'Helvetica' , 'Arial' !important;font-size: 12px !important;padding: 0;margin: 0;color:#4a4a4a !important;}"
                                + "Button {font-family: 'Helvetica' , 'Arial' !important;background-color: Transparent;border: none;color: #00a8a5 !important;}"
                               + "Body {background-color: #FFFFFF !important;border: none;font-family: 'Helvetica' , 'Arial' !important;font-size: 12px !important;}"
                               + "</style>";
                try
                {
                    // Message passes through ReplaceAllHyperLink first, then AddLinkToText, before
                    // being placed in a single paragraph.
                    var source = "<html><head>" + style + "</head><body>"
                                + "<p>" + StringHelpers.AddLinkToText(StringHelpers.ReplaceAllHyperLink(Message)) + "</p>"
                                + "</body></html>";
                    return source;
                }
                catch (Exception ex)
                {
                    // If either helper throws, the error is logged and the unprocessed Message is
                    // embedded under the same style.
                    DebugHelper.WriteLineError(ex, false);
                    var source = "<html><head>" + style + "</head><body>"
                                + "<p>" + Message + "</p>"
                                + "</body></html>";
                    return source;
                }
            }
        }
    }
}
