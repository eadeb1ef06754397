/*
 * Shows a web page in a web view: construction queues an async fetch of the page address, shows it
 * and keeps it as the home address. BackToHome reloads that address, and each appearance is
 * reported for analytics.
 */
using BelreNo.Controls.Bases;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Selvirio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelvirioPage : BaseContentPage
    {
        /// <summary>
        /// Stays unset until a fetch returns a result, so BackToHome does nothing before then.
        /// </summary>
        private string selvirioHomeUrl;

        public SelvirioPage()
        {
            InitializeComponent ();
            // Constructors cannot await, so the async load is queued on the main thread.
            MainThread.BeginInvokeOnMainThread(LoadSelvirioUrl);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            AnaltyticsService.TrackScreen("Selvirio", nameof(SelvirioPage));
        }

        private async void LoadSelvirioUrl()
        {
            var selvirioUrl = await SelvirioService.GetSelvirioUrl();

            if(selvirioUrl != null)
            {
                // A null result leaves both the view and the home address unchanged.
                webView.Source = selvirioHomeUrl = selvirioUrl.Endpoint;
            }
        }

        internal void BackToHome()
        {
            if (StringHelper.IsEmpty(selvirioHomeUrl))
                return;

            webView.Source = selvirioHomeUrl;
        }
    }
}
