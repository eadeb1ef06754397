/*
 * Fetches the hybrid bills for the stored subscriber number and shows the billing name, if one is
 * returned, as a single list row. The first fetch runs when the page first appears, and later ones
 * run on pull-to-refresh. IsLoading stops fetches from overlapping, and the page binds to itself
 * so its markup can read that flag. Tapping a row pushes a bill list page built from the last
 * fetched response, and the tap handler is attached only while the page is showing.
 */
using BelreNo.Controls.Bases;
using BelreNo.Models.Account.BillPayment;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using BelreNo.Localization;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HybridBillSummaryPage : BaseContentPage
    {
        /// <summary>
        /// Overwritten on every fetch, including a fetch that returns null.
        /// </summary>
        private HybridInvoiceResponse Response;
        /// <summary>
        /// Holds anonymous objects that each carry a BillingName property.
        /// </summary>
        private ObservableRangeCollection<object> InvoiceList = new ObservableRangeCollection<object>();

        #region Drawer

        /// <summary>
        /// Each read builds a new Command that runs the same load as the list's own refresh
        /// command.
        /// </summary>
        public ICommand RefreshCommand => new Command(InitBillList);
        private bool isLoading;
        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }
        #endregion

        public HybridBillSummaryPage()
        {
            InitializeComponent();
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);

                // Title
                Title = TextResources.Bill;
                Icon = "ic_sidemenu_profile";

                // The page is its own binding context, so bindings to IsLoading and RefreshCommand
                // resolve against this instance.
                this.BindingContext = this;

                HeaderLabel.Text = TextResources.Number;
                MSISDNLabel.Text = AppPreferences.GetMsisdn();

                this.InvoiceListView.RefreshCommand = new Command(() =>
                {
                    this.InitBillList();
                    return;
                });

                this.InvoiceListView.ItemSelected += (sender, e) =>
                {
                    // Clearing the selection lets the same row be chosen again, and navigation is
                    // left to ItemTapped.
                    this.InvoiceListView.SelectedItem = null;
                    return;
                };
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, nameof(HybridBillSummaryPage));
            }
        }

        #region Life Cycles
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribed here and removed in OnDisappearing, so returning to the page never
            // attaches the handler twice.
            InvoiceListView.ItemTapped += InvoiceListView_ItemTapped;

            Title = TextResources.Bill;
            HeaderLabel.Text = TextResources.Number;

            // ItemsSource is set only after a non-null response, so a failed first load is retried
            // each time the page appears.
            if (this.InvoiceListView.ItemsSource == null)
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

        #region Load Data
        private async void InitBillList()
        {
            try
            {
                // A refresh started while a load is running returns at once, without a second
                // fetch.
                if (IsLoading) return;

                IsLoading = true;

                this.Response = await Services.API.BillService.GetHybridBills();
                if (this.Response != null)
                {
                    this.InvoiceList.Clear();
                    // ItemsSource is assigned before AddRange, so the list view sees the added
                    // items.
                    this.InvoiceListView.ItemsSource = this.InvoiceList;

                    List<object> list = new List<object>();
                    // If the billing name is empty, no row is added and the list stays empty.
                    if (!StringHelper.IsEmpty(this.Response.BillingName))
                    {
                        list.Add(new { BillingName = this.Response.BillingName });
                    }

                    this.InvoiceList.AddRange(list, System.Collections.Specialized.NotifyCollectionChangedAction.Add);

                    // IsLoading stays true for 1100 ms after the row is added, so the guard above
                    // also turns away refreshes during that time.
                    await System.Threading.Tasks.Task.Delay(1100);

                    IsLoading = false;
                }
                else
                {
                    // A null response keeps whatever rows are already shown and only shows a
                    // toast.
                    IsLoading = false;
                    Messenger.SendToast(TextResources.NoNetworkConnectionTryAgain);
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, nameof(InitBillList));
                IsLoading = false;
            }
        }
        #endregion

        #region Action
        private async void InvoiceListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Every row opens the same page with the whole stored response, not with the
                // tapped item.
                await Navigation.PushAsync(new HybridBillListPage(this.Response));
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, nameof(InvoiceListView_ItemTapped));
            }
        }
        #endregion

        #region Top Navigation Icon Events
        private void OnBackClicked(object sender, EventArgs e)
        {
            Utils.NavigationService.Pop();
        }

        private void HomeIconClicekd(object sender, EventArgs e)
        {
            Utils.NavigationService.BackToHome();
        }
        #endregion
    }
}
