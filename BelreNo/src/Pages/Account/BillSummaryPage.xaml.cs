/*
 * Lists the last three months of invoices, shows each one's payment status and opens a detail page
 * when a row is tapped. OnAppearing and RefreshCommand both start InitBillList. It makes two
 * service calls in order: first the invoice summaries, then the payment status for their invoice
 * numbers. The two results are merged by invoice number before the list gets its items. The tap
 * handler is attached in OnAppearing and removed in OnDisappearing, so it is wired only while the
 * page is shown.
 */
using BelreNo.Controls.Bases;
using BelreNo.Models.Account.BillPayment;
using BelreNo.Pages.Account.ViewModels;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillSummaryPage : BaseContentPage
    {
        #region Variable
        /// <summary>
        /// Each read builds a new Command around InitBillList; a refresh that comes in while a load
        /// is running returns at once because of the IsLoading guard.
        /// </summary>
        public ICommand RefreshCommand => new Command(InitBillList);

        bool isLoading;
        #endregion

        #region Properties
        /// <summary>
        /// The page is its own BindingContext, so raising the change here lets bindings on the page
        /// follow the loading state.
        /// </summary>
        public bool IsLoading
        {
            get => isLoading;
            set
            {
                isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }
        #endregion

        #region Constructor
        public BillSummaryPage()
        {
            InitializeComponent();
            try
            {
                Title = TextResources.BillInfo;
                Icon = "ic_bill_info_profile";

                BindingContext = this;

                // Clearing the selection right away keeps rows from staying highlighted; the tap
                // itself is handled by ItemTapped.
                InvoiceListView.ItemSelected += (s, e) =>
                {
                    InvoiceListView.SelectedItem = null;
                };
            }
            catch (Exception exc)
            {
                Logger.SendExecption(exc, "BillSummaryPage", true, null);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Title = TextResources.BillInfo;
            // Paired with the removal in OnDisappearing so that coming back to the page does not
            // add a second handler, which would push two detail pages per tap.
            InvoiceListView.ItemTapped += InvoiceListView_ItemTapped;
            // Loads only the first time; a filled list is kept after returning from the detail
            // page, and only RefreshCommand reloads it.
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

        #endregion

        #region Action
        private async void InitBillList()
		{
            try
            {
                // The method is async void and nothing awaits it, so without this guard a second
                // trigger would start a parallel request.
                if (IsLoading)
                    return;
                IsLoading = true;

                var invoiceSummaryResponse = await Services.API.BillService.GetLast3MonthInvoices();
                // On a null response the list and label keep their old state and only the flag is
                // reset.
                if (invoiceSummaryResponse != null)
                {
                    var invoiceSummaryModel = invoiceSummaryResponse.RptInvoiceSummarys?.Select(x => new InvoiceSummaryViewModel(x)).ToList();
                    List<string> invoices = new List<string>();

                    if (invoiceSummaryModel != null)
                    {
                        foreach (var item in invoiceSummaryModel)
                        {
                            invoices.Add(item.InvoiceNumber);
                        }
                    }
                    // When the list is empty, payment status is still requested, with an empty
                    // list of numbers.
                    NoBillLabel.IsVisible = invoiceSummaryModel == null || !invoiceSummaryModel.Any();

                    var paymentStatus = await Services.API.BillService.GetPaymentStatus(invoices);
                    if (paymentStatus != null && paymentStatus.Content != null)
                    {
                        foreach (var item in paymentStatus.Content)
                        {
                            // Status entries are keyed by invoice number, and any key without a
                            // matching row is skipped; a key "A1" updates only the row whose
                            // InvoiceNumber equals "A1".
                            var matchingItem = invoiceSummaryModel?.FirstOrDefault(x => x.InvoiceNumber.Equals(item.Key));
                            if (matchingItem != null)
                            {
                                matchingItem.PaymentStatus = item.Value?.PaymentStatus;

                                // Flags "0" and "1" give the same pink and "2" the ColorOrange
                                // resource; any other or null flag leaves the row's color as it
                                // was.
                                switch (item.Value?.PaymentStatusFlag)
                                {
                                    case "0":
                                        matchingItem.ColorStatus =  Color.FromHex("#EA008A");
                                        break;
                                    case "1":
                                        matchingItem.ColorStatus = Color.FromHex("#EA008A");
                                        break;
                                    case "2":
                                        matchingItem.ColorStatus = (Color)Application.Current.Resources["ColorOrange"];
                                        break;
                                    default :
                                        break;
                                }


                            }
                        }
                    }
                    // The items are set only after the merge, so rows show up with their status
                    // and color already filled in.
                    InvoiceListView.ItemsSource = invoiceSummaryModel;
                }
                IsLoading = false;
            }
            catch (Exception exc)
            {
                // Also reset here, since a flag left true would make the guard block every later
                // load.
                IsLoading = false;
                Logger.SendExecption(exc, "InitBillList", true, null);
            }
        }

        private async void InvoiceListView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			try
			{
                var item = e.Item as InvoiceSummaryViewModel;
                // The detail page gets both the underlying summary model and the row's view model.
                await Navigation.PushAsync(new BillDetailPage(item._invoiceSummaryModel,item));

			}
			catch (Exception exc)
			{
				Logger.SendExecption(exc, "InvoiceListView_ItemTapped", true, null);
			}
		}

        private void OnBackClicked(object sender, EventArgs e)
        {
            Utils.NavigationService.Pop(true);
        }

        private void HomeIconClicekd(object sender, EventArgs e)
        {
            Utils.NavigationService.BackToHome();
        }
        #endregion


    }
}
