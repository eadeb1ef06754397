/*
 * Shows one hybrid invoice's summary. The constructor fills localized captions and invoice values
 * into the XAML-defined labels, binds the invoice's usage list to a list view, and wires a pay
 * button that pushes a payment page with the same invoice and package name. Any exception during
 * setup is logged instead of thrown, so a failure leaves the page partly filled. OnAppearing sets
 * the title again and reports the page to analytics each time the page is shown.
 */
using System;
using BelreNo.Localization;
using Xamarin.Forms;

namespace BelreNo
{
    public partial class HybridBillDetailPage : ContentPage
    {
        /// <summary>
        /// Kept so the pay handler passes on the invoice given at construction.
        /// </summary>
        HybridInvoiceSummary _invoice;
        public HybridBillDetailPage(HybridInvoiceSummary invoice, string packageName)
        {
            // Must run first, because the named controls used below are created here.
            InitializeComponent();
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                this.Title = TextResources.BillSummary;
                Icon = "ic_sidemenu_profile";
                BindingContext = this;
                _invoice = invoice;
                HeaderLabel.Text = invoice.InvoiceDate;
                MonthLabel.Text = TextResources.Month;
                MonthValueLabel.Text = invoice.InvoiceDate;
                ThisMonthLabel.Text = TextResources.ThisMonthBill;
                ThisMonthValueLabel.Text = invoice.PreviousDue;
                OutstandingLabel.Text = TextResources.OutstandingBill;
                OutstandingValueLabel.Text = invoice.OutstandingAmount;
                TotalBillLabel.Text = TextResources.BillTotal;
                TotalBillValueLabel.Text = invoice.CurrentDue;
                DueDateLabel.Text = TextResources.DueDate;
                DueDateValueLabel.Text = invoice.DueDate;
                UsageDetailLabel.Text = TextResources.UsageDetails;
                NominalLabel.Text = TextResources.Amount;
                DateLabel.Text = TextResources.Date;
                PackageLabel.Text = TextResources.Package;
                PayButton.Clicked += async (sender, e) =>
                {
                    // Disabled while the payment page is pushed so repeated taps cannot push
                    // several pages, then enabled again once the push completes.
                    PayButton.IsEnabled = false;
                    await Navigation.PushAsync(new HybridPaymentPage(_invoice, packageName));
                    PayButton.IsEnabled = true;
                };
                UsageListView.ItemsSource = invoice.UsageList;
                UsageListView.RowHeight = 50;
                // Sizes the list to show every row without scrolling, matching the 50-unit row
                // height: 4 usage entries give 4 × 50 = 200, and a null list gives 0.
                UsageListView.HeightRequest = invoice.UsageList != null ? invoice.UsageList.Count * 50 : 0;
                // Reached only if every step above succeeds; an earlier exception skips it.
                activityLayout.LoadingFinish();
                EmailButton.Clicked += (sender, e) =>
                {
                    EmailButton.IsEnabled = false;
                    EmailButton.IsEnabled = true;
                };
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("HybridBillDetailPage HybridBillDetailPage() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            this.Title = TextResources.BillSummary;
            GoogleAnalyticService.TrackPage(this);
        }
    }
}
