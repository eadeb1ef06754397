/*
 * Loads the subscriber's last three months of postpaid invoice summaries when the page first
 * appears, and shows them as a list, a no-data message or an error state. Tapping an invoice
 * fetches that invoice's payment history and opens a detail page with both. The IsTapped flag and
 * the active spinner are shared by the tap handler so that only one history request runs at a
 * time.
 */
using System;
using BelreNo.Localization;
using BelreNo.ZENLARIX_View;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillSummaryPage : ContentPage
    {
        public BillSummaryPage()
        {
            InitializeComponent();
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                activityLayout.SideMenuHeader.IsVisible = true;
                Title = TextResources.Bill;
                Icon = "ic_sidemenu_profile";
                BindingContext = this;
                HeaderLabel.Text = TextResources.BillSummary;
                MSISDNLabel.Text = App.Identity.Msisdn;
                activityLayout.SideMenuHeader.RefreshVisibility = false;
                // Clearing the selection at once stops rows from staying highlighted and lets the
                // same row be chosen again; taps are handled through ItemTapped instead.
                InvoiceListView.ItemSelected += (sender, e) =>
                {
                    ((ListView)sender).SelectedItem = null;
                };
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"BillSummaryPage BillSummaryPage() ===> {ex.Message}\n{ex.StackTrace}", true);
            }
        }
        /// <summary>
        /// Set while a payment-history request is running, so that further taps are ignored until
        /// it finishes.
        /// </summary>
        bool IsTapped;
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Title = TextResources.Bill;
            HeaderLabel.Text = TextResources.BillSummary;
            // The handler is attached here and detached in OnDisappearing, so it is live only
            // while the page is shown and is never attached twice.
            InvoiceListView.ItemTapped += InvoiceListView_ItemTapped;
            GoogleAnalyticService.TrackPage(this);
            // ItemsSource is set only when invoices exist, so an empty or failed load leaves it
            // null and the list loads again on the next appearance, while a successful load is
            // kept.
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

        private async void InitBillList()
        {
            try
            {
                // Both the list and the empty-state label are hidden first, so results from an
                // earlier load don't show under the loader.
                InvoiceListView.IsVisible = false;
                NotfoundData.IsVisible = false;
                activityLayout.LoadingStart();
                activityLayout.SideMenuHeader.RefreshVisibility = false;
                var res = await BillService.GetLast3MonthInvoices();
                if (res != null)
                {
                    if (res.RptInvoiceSummarys.Count > 0)
                    {
                        InvoiceListView.IsVisible = true;
                        InvoiceListView.ItemsSource = res.RptInvoiceSummarys;
                    }
                    else
                    {
                        // This text is used only when the service sent no responseMessage of its
                        // own.
                        var noData = (App.Identity?.Language).Value == UserLanguage.English ?
                        "No payment information found" : "Không tìm thấy thông tin thanh toán";
                        NotfoundData.IsVisible = true;
                        NotfoundData.Text = res.responseMessage != null ? res.responseMessage : noData; ;
                    }
                    activityLayout.LoadingFinish(1000);

                    // Waits 1100 ms, 100 more than the value passed to LoadingFinish, before
                    // refresh is made visible again.
                    await System.Threading.Tasks.Task.Delay(1100);
                    activityLayout.SideMenuHeader.RefreshVisibility = true;
                }
                else
                {
                    // InitBillList itself is passed as the callback argument.
                    activityLayout.ShowError(TextResources.Message_ConnectionProblem, false, InitBillList);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"BillSummaryPage InitBillList() ===> {ex.Message}\n{ex.StackTrace}", true);
                activityLayout.ShowError(TextResources.Message_ConnectionProblem, false, InitBillList);
            }
         
        }

        private async void InvoiceListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A second tap while a request is running returns here without doing anything.
                if (IsTapped) return;
                IsTapped = true;
                active.IsVisible = true;
                var tappedItem = e.Item as InvoiceSummary;
                var response = await BillService.PostpaidHillhistory(tappedItem.AccountNumber, tappedItem.InvoiceNumber.ToString());
                // Navigation needs status "1" and a non-null history; otherwise the server's
                // message is shown, or a generic one when there is no response at all.
                if (response != null && response.status == "1" && response.postPaidPaymentHistory != null)
                {
                    IsTapped = false;
                    var postPaidNew = response.postPaidPaymentHistory;
                    await Navigation.PushAsync(new BillDetailPage_new(tappedItem, postPaidNew));
                    active.IsVisible = false;
                }
                else
                {
                    active.IsVisible = false;
                    if (response != null)
                    {
                        await DisplayAlert("", response.message, TextResources.Cancel);
                    }
                    else
                    {
                        await DisplayAlert("", TextResources.Somethingwentwrong, TextResources.Cancel);
                    }
                }
            }
            catch (Exception ex)
            {
                IsTapped = false;
                active.IsVisible = false;
                DebugHelper.WriteLine($"BillSummaryPage InvoiceListView_ItemTapped() ===> {ex.Message}\n{ex.StackTrace}", true);
            }
            finally
            {
                // Runs on every path, including after alerts and navigation, so the flag and
                // spinner are always reset.
                IsTapped = false;
                active.IsVisible = false;
            }
        }
    }
}
