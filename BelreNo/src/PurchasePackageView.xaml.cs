/*
 * Code-behind for a list section whose row buttons unsubscribe a package. The constructor creates
 * a PackagePurchasedViewModel and makes it the binding context, so the XAML's list items, refresh
 * indicator and footer all read from it. A row button click takes the product id and passes it to
 * Unsubscribe. Unsubscribe shows a confirmation popup and, on Yes, calls ProductService and
 * reports the outcome from the returned status code.
 */
using System;
using BelreNo.Localization;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PurchasePackageView : ContentView
    {
        /// <summary>
        /// Shared with the popup callback, whose IsBusy changes drive the list's IsRefreshing
        /// binding.
        /// </summary>
        PackagePurchasedViewModel packagePurchasedViewModel;
        public PurchasePackageView()
        {
            InitializeComponent();
            packagePurchasedViewModel = new PackagePurchasedViewModel();
            BindingContext = packagePurchasedViewModel;
        }

        private async void BuyAgainClicked (object sender, System.EventArgs e)
        {
            try
            {
                GoogleAnalyticService.TrackEvent(this, "Last5Transaction", "Clicked", "BuyAgain");
                // CommandParameter is bound to the row's productId; a null or empty id makes no
                // call.
                var productId = (sender as Button).CommandParameter as string;
                if (!string.IsNullOrEmpty(productId))
                {
                    this.Unsubscribe("callPlan", productId);
                }
            }
            catch(Exception ex)
            {
                DebugHelper.WriteLine($"YourTransactionPage BuyAgainClicked() ===> {ex.Message}\n{ex.StackTrace}", isError: true);
            }
        }

        private async void Unsubscribe(string callPlan ,string productId)
        {
            try
            {
                // The service call runs only inside the popup's Yes callback.
                await Navigation.PushPopupAsync(new BelreNo.Controls.Popups.AlertPopup(TextResources.UnsubscribeThisPackage, "", TextResources.Yes, async () =>
                {
                    packagePurchasedViewModel.IsBusy = true;
                    var result = await ProductService.Unsubscribe("callPlan", productId, false);
                    if (result != null)
                    {
                        // Busy is cleared before any dialog so the refresh indicator stops first.
                        packagePurchasedViewModel.IsBusy = false;
                        // A null statuscode becomes "-1" and falls to the failure message; for
                        // example, 100 takes the success branch.
                        switch (result.statuscode?.ToString() ?? "-1")
                        {
                            case "00000":
                            case "100":
                                await ViewHelpers.ShowDialog(App.Root.Detail, TextResources.PackageUnsubscribeSuccess, null, false);
                                this.packagePurchasedViewModel = new PackagePurchasedViewModel();
                                // Replacing MainPage with a new RootPage rebuilds the app shell
                                // after success.
                                Application.Current.MainPage = new RootPage();
                                break;
                            case "39":
                                await ViewHelpers.ShowDialog(App.Root.Detail, TextResources.inday, null, false);
                                break;
                            default:
                                await ViewHelpers.ShowDialog(App.Root.Detail, TextResources.PackageUnsubscribeFailed, null, false);
                                break;
                        }
                    }
                    else
                    {
                        // A null result shows the request-failed dialog.
                        await ViewHelpers.ShowDialog(App.Root.Detail, TextResources.RequrestFailed, null, false);
                    }
                }));
            }
            catch (Exception ex)
            {
                // Clears busy if showing the popup throws.
                packagePurchasedViewModel.IsBusy = false;
                DebugHelper.WriteLineError(ex);
            }
        }
    }
}
