/*
 * Shows HtmlCode as a web page drawn like a label. Setting HtmlCode raises UpdateHtml, which the
 * platform renderer handles by loading the new page; links in the page call InvokeAction and
 * CleanUp drops the handlers when the view goes away.
 */
using System;

namespace BelreNo.Controls
{
    public class LabelHtmlView : HybridWebView
    {
        string htmlCode;
        public string HtmlCode
        {
            get => htmlCode;
            set
            {
                htmlCode = value;
                UpdateHtml?.Invoke();
            }
        }

        public event Action UpdateHtml;

        public void CleanUp()
        {
            Cleanup();
            UpdateHtml = null;
        }
    }
}
