/*
 * Shows a hybrid bill summary whose list is filled from BillService.GetHybridBills. The first
 * appearance triggers the load, and so does pull-to-refresh. A successful fetch shows at most one
 * row, a header with the billing name when it is not empty. Tapping any row opens
 * HybridBillListPage with the whole fetched response, so the Response field is shared between the
 * loader and the tap handler.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Threading.Tasks;
using BelreNo.Resources;
using BelreNo.Classes;
using BelreNo.Localization;

namespace BelreNo
{
    public partial class HybridBillSummaryPage : ContentPage
    {

        /// <summary>
        /// Set by each InitBillList run, including to null when the fetch returns nothing, and
        /// passed as is to the list page on tap.
        /// </summary>
        HybridInvoiceResponse Response;
        /// <summary>
        /// Items are plain objects so the list can hold mixed row types; here the only row added is
        /// a GenericItem&lt;string&gt; header.
        /// </summary>
        ObservableRangeCollection<object> InvoiceList = new ObservableRangeCollection<object>();

        public HybridBillSummaryPage()
        {
            InitializeComponent();

            try
            {
                NavigationPage.SetHasNavigationBar(this, false);

                activityLayout.SideMenuHeader.IsVisible = true;

                Title = TextResources.Bill;
                Icon = "ic_sidemenu_profile";
                BindingContext = this;


                HeaderLabel.Text = TextResources.Number;
                MSISDNLabel.Text = App.Identity.Msisdn;

                activityLayout.SideMenuHeader.RefreshVisibility = false;

                // Pull-to-refresh reruns the full load; EndRefresh is only reached on a non-null
                // response.
                InvoiceListView.RefreshCommand = new Command(() =>
                {
                    InitBillList();
                });

                // Clearing the selection stops rows from staying highlighted; navigation is driven
                // by ItemTapped instead.
                InvoiceListView.ItemSelected += (object sender, SelectedItemChangedEventArgs e) =>
                {
                    ((ListView)sender).SelectedItem = null;
                };

            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("HybridBillSummaryPage InitBillList() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Added here and removed in OnDisappearing so the handler is attached once per visible
            // period and never stacks across reappearances.
            InvoiceListView.ItemTapped += InvoiceListView_ItemTapped;
            Title = TextResources.Bill;
            HeaderLabel.Text = TextResources.Number;

                     
            GoogleAnalyticService.TrackPage(this);

            // ItemsSource is assigned only after a non-null response, so each appearance retries
            // the load until one succeeds.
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

        /// <summary>
        /// Being async void, it must catch its own errors; on failure or a null response ShowError
        /// receives this method as the retry action.
        /// </summary>
        async void InitBillList()
        {
            try
            {
                activityLayout.LoadingStart();
                activityLayout.SideMenuHeader.RefreshVisibility = false;

                Response = await BillService.GetHybridBills();


                if (Response != null)
                {
                    InvoiceListView.ItemsSource = InvoiceList;

                    List<object> list = new List<object>();

                    //header
                    if (!StringHelpers.IsEmpty(Response.BillingName))
                    {
                        list.Add(new GenericItem<string>(Response.BillingName));
                    }

                    // Clearing before adding replaces rows from an earlier load instead of
                    // appending duplicates.
                    InvoiceList.Clear();
                    InvoiceList.AddRange(list, System.Collections.Specialized.NotifyCollectionChangedAction.Add);

                    InvoiceListView.EndRefresh();
                    activityLayout.LoadingFinish(1000, null);

                    // Waits 1100 ms, 100 ms past the 1000 given to LoadingFinish, before showing
                    // the header's refresh control again.
                    await Task.Delay(1100);
                    activityLayout.SideMenuHeader.RefreshVisibility = true;

                    return;
                }

                activityLayout.ShowError(TextResources.Message_ConnectionProblem, false, InitBillList, null);

            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("HybridBillSummaryPage InitBillList() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                activityLayout.ShowError(TextResources.Message_ConnectionProblem, false, InitBillList, null);
            }

        }

        /// <summary>
        /// The tapped item is not used; every row opens the same page with the stored response.
        /// </summary>
        async void InvoiceListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                await Navigation.PushAsync(new HybridBillListPage(Response));
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("HybridBillSummaryPage InvoiceListView_ItemTapped() Tapped ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }

        }
    }
}
