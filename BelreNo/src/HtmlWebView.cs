/*
 * Shows an HTML string in a Xamarin.Forms web view, driven by a one-way bindable property.
 * Whenever a non-null value is bound, HtmlAgilityPack parses it, and the resulting markup becomes
 * the view's Source.
 */
using System;
using System.Collections.Generic;
using HtmlAgilityPack;
using Xamarin.Forms;

namespace BelreNo
{
    public class HtmlWebView : WebView
    {
        /// <summary>
        /// Markup most recently handed to Source, either as given or wrapped.
        /// </summary>
        string htmlString;
        public Action<string> Init { get; set; }
        public Action Clean { get; set; }

        //========================//
        // Bindable properties    //
        //========================//

        public static readonly BindableProperty HTMLStringProperty =
            BindableProperty.Create(propertyName: "HTMLString",
                                    returnType: typeof(string),
                                    declaringType: typeof(HtmlWebView),
                                    defaultValue: default(string),
                                    defaultBindingMode: BindingMode.OneWay,
                                    propertyChanged: HTMLStringPropertyChanged);


        //========================//
        // Properties accessors   //
        //========================//

        public string HTMLString
        {
            get
            {
                return (string)GetValue(HTMLStringProperty);
            }
            set
            {
                SetValue(HTMLStringProperty, value);
            }
        }

        static void HTMLStringPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null value leaves the previously loaded page showing.
            if (newValue == null)
                return;
            var webView = (HtmlWebView)bindable;

            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml((string)newValue);
            List<HtmlParseError> parseErrors = new List<HtmlParseError>(doc.ParseErrors);

            // Any HtmlAgilityPack parse error makes the value be treated as a fragment. It is
            // wrapped in a full document whose styles size html and body to the whole view, hide
            // overflow and remove the body's margin and padding.
            if (parseErrors.Count > 0)
            {
                webView.htmlString = "<!DOCTYPE html><html><head><style type=\"text/css\">html, body { height : 100%; width : 100%; overflow: hidden;}" +
                                   "body { margin: 0px; padding: 0px; }</style></head><body>" + newValue + "</body></html>";
            }
            else
            {
                // Markup that parses without errors is used exactly as given.
                webView.htmlString = (string)newValue;
            }
            // Each change replaces Source with a new HtmlWebViewSource, so the view reloads the
            // page.
            webView.Source = new HtmlWebViewSource { Html = webView.htmlString };
        }
    }
}
