/*
 * Shows the billing entries of one HybridInvoiceResponse in a list and opens a
 * HybridBillDetailPage for a tapped entry. The constructor stores the response, fills the header
 * and wires pull-to-refresh to InitBillList. OnAppearing loads the list only while no items source
 * is set, so coming back to the page keeps the bound list. The tap handler is attached in
 * OnAppearing and removed in OnDisappearing, so taps navigate only while the page is shown. The
 * constructor, InitBillList and the tap handler catch exceptions and write them to the debug log.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.Localization;
using FFImageLoading.Forms;

using FFImageLoading.Transformations;
using Rg.Plugins.Popup.Extensions;

using System.Diagnostics;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HybridBillListPage : ContentPage
    {
        /// <summary>
        /// Set once in the constructor; InitBillList and the tap handler read its BillingList and
        /// BillingName.
        /// </summary>
        private HybridInvoiceResponse Data;
        public HybridBillListPage(HybridInvoiceResponse _data)
        {
            InitializeComponent();

            try
            {
                NavigationPage.SetHasNavigationBar(this, false);

                activityLayout.SideMenuHeader.IsVisible = true;

                Data = _data;

                Title = TextResources.Bill;
                Icon = "ic_sidemenu_profile";
                BindingContext = this;

                HeaderLabel.Text = Data.BillingName;
                MSISDNLabel.Text = "";

                activityLayout.SideMenuHeader.RefreshVisibility = false;
                activityLayout.LoadingFinish();

                InvoiceListView.RefreshCommand = new Command(() =>
                {
                    InitBillList();
                });

                InvoiceListView.ItemSelected += (sender, e) =>
                {
                    // Clearing the selection at once keeps a tapped row from staying highlighted.
                    InvoiceListView.SelectedItem = null;
                };
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"HybridBillListPage HybridBillListPage() ===> {ex.Message}\n{ex.StackTrace}");
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Paired with the removal in OnDisappearing, so repeated appearances attach only one
            // handler.
            InvoiceListView.ItemTapped += InvoiceListView_ItemTapped;

            Title = TextResources.Bill;

            GoogleAnalyticService.TrackPage(this);

            if (InvoiceListView.ItemsSource == null)
            {
                InitBillList();
            }
        }

        protected override void OnDisappearing()
        {
            InvoiceListView.ItemTapped -= InvoiceListView_ItemTapped;

            base.OnDisappearing();
        }

        private void InitBillList()
        {
            try
            {
                activityLayout.SideMenuHeader.RefreshVisibility = false;

                // Refresh rebinds the same BillingList without fetching new data; EndRefresh stops
                // the pull-to-refresh indicator.
                InvoiceListView.ItemsSource = Data.BillingList;
                InvoiceListView.EndRefresh();
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"HybridBillListPage InitBillList() ===> {ex.Message}\n{ex.StackTrace}");
            }

        }

        private async void InvoiceListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // An item that is not a HybridInvoiceSummary becomes null here and is passed on to
                // the detail page as is.
                var invoice = e.Item as HybridInvoiceSummary;

                await Navigation.PushAsync(new HybridBillDetailPage(invoice, Data.BillingName));
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"HybridBillListPage InvoiceListView_ItemTapped() ===> {ex.Message}\n{ex.StackTrace}");
            }
        }
    }
}
