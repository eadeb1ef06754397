/*
 * Shows an insurance product's or history record's service, terms-and-conditions and claim text in
 * a three-tab page, each tab rendered by its own web view. Either data constructor joins the HTML
 * fragments of every detail entry into three strings, sets the banner from the partner logo, then
 * wires the tab control and starts on tab 0. Switching tabs hides every stack and loads only the
 * selected string on the main thread. The parameterless constructor sets back navigation alone,
 * leaving tabs unwired and the strings empty.
 */
using System;
using BelreNo.Pages.BasePages;
using PCLStorage;
using Plugin.GoogleAnalytics;
using Xam.Plugin.TabView;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.Linq;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsuranceProductDetail : NewBasePage
    {
        private InsuranceProductData prodData;
        private InsuranceHistoryData historyData;

        /// <summary>
        /// Tab contents are built once in a constructor and rendered again on every visit to their
        /// tab.
        /// </summary>
        string claims = "";
        string tnc = "";
        string service = "";

        public InsuranceProductDetail() : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();

            BackAction = async () =>
            {
                await Navigation.PopAsync();
            };
        }

        public InsuranceProductDetail(InsuranceHistoryData data) : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
            historyData = data;
            // Each detail's parts are appended straight after the previous detail's, with no
            // separator between details.
            foreach (var detail in historyData.Details)
            {
                claims += string.Join(" ", detail.Claim);
                tnc += string.Join(" ", detail.Tnc);
                service += string.Join(" ", detail.Services);
            }
            bannerImage.Source = data.PartnerLogo;

            ProcessTabAndBackAction();
        }

        public InsuranceProductDetail(InsuranceProductData productdata) : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
            prodData = productdata;
            foreach (var detail in productdata.Details)
            {
                claims += string.Join(" ", detail.Claim);
                tnc += string.Join(" ", detail.Tnc);
                service += string.Join(" ", detail.Services);
            }
            bannerImage.Source = prodData.PartnerLogo;

            ProcessTabAndBackAction();
        }

        void ProcessTabAndBackAction()
        {
            BackAction = async () =>
            {
                await Navigation.PopAsync();
            };
            tabViewControl.PositionChanged += TabViewControl_PositionChanged;
            // The direct ProcessChangeTab(0) call loads the service tab as the starting view.
            tabViewControl.SetPosition(0, false);
            ProcessChangeTab(0);
        }

        void ProcessChangeTab(int position)
        {
            // Hiding all three first keeps at most one stack visible, and a position outside 0 to
            // 2 leaves all of them hidden.
            stackService.IsVisible = false;
            stackTnC.IsVisible = false;
            stackClaim.IsVisible = false;
            if (position == 0)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Backslashes are stripped before rendering, so a fragment like <p
                    // class=\"x\"> becomes <p class="x">. The source is replaced on every visit,
                    // so the page reloads each time.
                    webViewService.Source = new HtmlWebViewSource()
                    {
                        Html = service.Replace("\\", string.Empty)
                    };
                    webViewService.Reload();
                    stackService.IsVisible = true;
                    DebugHelper.WriteLine("Loading service source", true);
                });
            }
            else if (position == 1)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    webViewTnC.Source = new HtmlWebViewSource()
                    {
                        Html = tnc.Replace("\\", string.Empty)
                    };
                    webViewTnC.Reload();
                    stackTnC.IsVisible = true;
                    DebugHelper.WriteLine("Loading tnc source", true);
                });
            }
            else if (position == 2)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    webViewClaim.Source = new HtmlWebViewSource()
                    {
                        Html = claims.Replace("\\", string.Empty)
                    };
                    webViewClaim.Reload();
                    stackClaim.IsVisible = true;
                    DebugHelper.WriteLine("Loading claim source", true);
                });
            }
        }

        /// <summary>
        /// Positions map as 0 service, 1 terms and conditions, 2 claim.
        /// </summary>
        void TabViewControl_PositionChanged(object sender, Xam.Plugin.TabView.PositionChangedEventArgs e)
        {
            ProcessChangeTab(e.NewPosition);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including a return from a page pushed on top of this one.
            GoogleAnalyticService.TrackPage(this);
        }

        private void ButtonBack_OnClicked(object sender, EventArgs e)
        {
            // The pop is not awaited, so the handler returns before the navigation finishes.
            Navigation.PopAsync();
        }
    }
}
