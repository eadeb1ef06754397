// Stands in for HtmlLabel.Forms.Plugin's HtmlLabel: a label whose Text is HTML; a tap opens the link it holds.
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace LabelHtml.Forms.Plugin.Abstractions
{
    public class HtmlLabel : Label
    {
        public static readonly BindableProperty LinkColorProperty = BindableProperty.Create(nameof(LinkColor), typeof(Color), typeof(HtmlLabel), Color.Default);

        public HtmlLabel()
        {
            TextType = TextType.Html;
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OpenLink) });
        }

        public Color LinkColor { get => (Color)GetValue(LinkColorProperty); set => SetValue(LinkColorProperty, value); }

        void OpenLink()
        {
            var link = Regex.Match(Text ?? "", "href\\s*=\\s*[\"']([^\"']+)[\"']", RegexOptions.IgnoreCase);
            if (link.Success && Uri.TryCreate(link.Groups[1].Value, UriKind.Absolute, out var uri))
                Device.OpenUri(uri);
        }
    }
}
