/*
 * Shows the invoice dates of one hybrid account's bills, all taken from the response passed to the
 * constructor and kept in Data. The list is filled on first appearance and again on
 * pull-to-refresh, both from that same object with no new request. While the page is visible,
 * tapping a bill opens a detail page with that bill and the billing name.
 */
using BelreNo.Models.Account;
using BelreNo.Models.Account.BillPayment;
using BelreNo.Utils;
using BelreNo.Localization;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HybridBillListPage : Controls.Bases.BaseContentPage
    {
        /// <summary>
        /// Only source for the list, the header and the detail pages.
        /// </summary>
        private HybridInvoiceResponse Data;

        private bool isLoading;
        public bool IsLoading { get { return isLoading; } set { isLoading = value; OnPropertyChanged("IsLoading"); } }

        public HybridBillListPage(HybridInvoiceResponse _data)
        {
            InitializeComponent();
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                Data = _data;
                Title = TextResources.Bill;
                Icon = "ic_sidemenu_profile";
                BindingContext = this;
                IsLoading = false;

                // Replaces the translated text set in XAML with the account's billing name.
                HeaderLabel.Text = Data.BillingName;
                MSISDNLabel.Text = "";

                InvoiceListView.RefreshCommand = new Command(() => { InitBillList(); });
                // Clearing the selection removes the row highlight, and taps still reach
                // ItemTapped.
                InvoiceListView.ItemSelected += (sender, e) => { ((ListView)sender).SelectedItem = null; };
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, nameof(HybridBillListPage), true);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Added here and removed in OnDisappearing, so coming back from a detail page doesn't
            // add a second handler that would push two pages per tap.
            InvoiceListView.ItemTapped += InvoiceListView_ItemTapped;
            Title = TextResources.Bill;

            // Fills the list only the first time, so coming back keeps the list as it was.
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
                InvoiceListView.ItemsSource = Data.BillingList;
                // Ends a pull-to-refresh, which would otherwise keep its indicator spinning.
                InvoiceListView.EndRefresh();
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, nameof(InitBillList), true);
            }
        }

        private async void InvoiceListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                HybridInvoiceSummary _selectedBill = e.Item as HybridInvoiceSummary;
                await Navigation.PushAsync(new BelreNo.HybridBillDetailPage(_selectedBill, Data.BillingName));
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, nameof(InvoiceListView_ItemTapped), true);
            }
        }

        private void OnBackClicked(object sender, EventArgs e)
        {
            Utils.NavigationService.Pop();
        }
        private void HomeIconClicekd(object sender, EventArgs e)
        {
            Utils.NavigationService.BackToHome();
        }
    }
}
