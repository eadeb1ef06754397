/*
 * Shows an info popup with a title and an HTML body. The body text is wrapped into a small HTML
 * page with an invokeCSCode script and handed to the web view, whose stop callback hides the
 * loading overlay. The popup is its own binding context, so its title property is reachable from
 * bindings.
 */
using System;
using BelreNo.Localization;
using BelreNo.ViewModels;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace BelreNo.Controls.Popups
{
    public partial class TransfePulsaInfoPopup : BasePopup
    {
        

        private string _messagePopup;
        public string MessageTextPopup
        {
            get => _messagePopup;
            set
            {
                _messagePopup = value;
                OnPropertyChanged(nameof(MessageTextPopup));
            }
        }

        private string _titleTextPopup;
        public string TitleTextPopup
        {
            get => _titleTextPopup;
            set
            {
                _titleTextPopup = value;
                OnPropertyChanged(nameof(TitleTextPopup));
            }
        }

      
        public TransfePulsaInfoPopup(string textTitle , string textBody)
        {
            InitializeComponent();
            TitleTextPopup = textTitle;

            // invokeCSCode forwards data to invokeCSharpAction and swallows any error, so a page
            // without that bridge fails silently.
            var javaScriptCodeMessage = "<html><head></head><body><div>" + textBody + "</div></body><script type='text/javascript'>function invokeCSCode(data){try{invokeCSharpAction(data);}catch (err){}}</script></html> ";
            webView.Uri = javaScriptCodeMessage;
            webView.StopAction(data =>
            {
                this.LoadingView.IsVisible = false;
            });


            BindingContext = this;
        }

    
    }
}
