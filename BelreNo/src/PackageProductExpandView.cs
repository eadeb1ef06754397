/*
 * Shows one subscribed package and lets the user act on it. Init binds the package and hides the
 * action row when share, stop and transfer are all unavailable. Transfer looks up the product by
 * id and opens a number-entry popup. Stop asks for confirmation, unsubscribes, shows the outcome
 * and reloads the profile page if it is current. A tap on the view fetches the product and opens
 * its detail page behind a reused loading popup. The package field holds the package of the last
 * Transfer or Stop button pressed, and the confirmation callback reads it later.
 */
using System;
using BelreNo.Controls;
using BelreNo.Controls.Popups;
using BelreNo.Pages.MenuPage;
using BelreNo.Localization;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    public partial class PackageProductExpandView : ContentView
    {
        public PackageProductExpandView()
        {
            InitializeComponent();
        }

        PackageProduct package;
        /// <summary>
        /// A single loading popup is created with the view and reused for every tap, so each push
        /// in Handle_Tapped must be matched by a removal.
        /// </summary>
        LoadingMessagePopup loadingMessagePopup = new LoadingMessagePopup(TextResources.PleaseWait);

        public void Init(PackageProduct data)
        {
            if (data != null)
            {
                // The binding and visibility changes are queued to the main thread, so they take
                // effect after Init returns rather than during the call.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        this.BindingContext = data;
                        // The row is visible when at least one flag is true; for example, not
                        // shareable, stoppable and not transferable gives !(true && false &&
                        // true), which is visible.
                        grdAction.IsVisible = !(!data.IsShareable && !data.IsStoppable && !data.IsTransferable);
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLine("Profie PackageProductExpandView Init() MainThread ===> " + ex.Message + "\n" + ex.StackTrace, true);
                    }
                });
            }
        }

        async void TransferClicked(object sender, EventArgs e)
        {
            try
            {
                (sender as Button).IsEnabled = false;
                package = (sender as Button).CommandParameter as PackageProduct;
                // The button stays disabled while this lookup runs, so a second tap cannot start
                // another request; it is re-enabled before the result is shown, or in the catch.
                ProductIDResponse res = await ProductService.GetProductById(package.ProductId);
                (sender as Button).IsEnabled = true;
                if (res != null)
                {
                    // Only a null response counts as not found here; Status is not checked, unlike
                    // in Handle_Tapped.
                    await Navigation.PushPopupAsync(new AddNumberPopUp(res.Product));
                }
                else
                {
                    ToastHelper.SendToast(TextResources.ProductNotFound);
                }
            }
            catch (Exception ex)
            {
                (sender as Button).IsEnabled = true;
                // Any exception, including a missing CommandParameter, ends in this connection
                // toast.
                ToastHelper.SendToast(TextResources.Message_ConnectionProblem_TryAgain);
                DebugHelper.WriteLine("Profile PackageProduct TransferClicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        async void ShareClicked(object sender, EventArgs e)
        {
            // Share ignores the pressed package and pushes the quota-sharing page onto the detail
            // navigation stack.
            await App.Root.Detail.Navigation.PushAsync(new ShareQuotaPage());
        }

        async void StopClicked(object sender, EventArgs e)
        {
            package = (sender as Button).CommandParameter as PackageProduct;
            // The unsubscribe callback runs only when the user picks Yes; the No choice has a null
            // action.
            await Navigation.PushPopupAsync(new AlertPopup(TextResources.UnsubscribeThisPackage, "",
            TextResources.Yes,
            async () =>
            {
                try
                {
                    // The package field is read when the user confirms, so it uses whichever
                    // package was stored last.
                    var res = await ProductService.Unsubscribe(package.Name, package.ProductId);
                    if (res != null)
                    {
                        if (res.Status)
                        {
                            // A non-empty server message takes precedence over the default text,
                            // in both the success and the failure branch.
                            if (!res.Message.IsEmpty())
                            {
                                await ViewHelpers.ShowDialog(App.Root.Detail, res.Message);
                            }
                            else
                            {
                                await ViewHelpers.ShowDialog(App.Root.Detail, TextResources.YourRequestIsBeingProcessed);
                            }

                            try
                            {
                                // The reload only happens when the detail stack's current page is
                                // a NewProfilePage; otherwise s is null or the cast throws, and
                                // the empty catch keeps the success dialog as the outcome.
                                var s = ((NavigationPage)App.Root.Detail).CurrentPage as NewProfilePage;
                                s.ReloadPage();
                            }
                            catch (Exception ex)
                            { }
                            return;
                        }
                        else
                        {
                            if (!res.Message.IsEmpty())
                            {
                                await ViewHelpers.ShowDialog(App.Root.Detail, res.Message);
                                return;
                            }
                            else
                            {
                                await ViewHelpers.ShowDialog(App.Root.Detail, TextResources.RequrestFailed);
                                return;
                            }
                        }
                    }
                    // Reached only when the response is null.
                    await ViewHelpers.ShowDialog(App.Root.Detail, TextResources.RequrestFailed);
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteLine("Profile PackageProduct StopClicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                    await ViewHelpers.ShowDialog(App.Root.Detail, TextResources.RequrestFailed);
                }
            }
            ,
            TextResources.No, null)
            );
        }

        async void Handle_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The product id comes from the binding context set by Init, not from a command
                // parameter.
                string ProductId = (this.BindingContext as PackageProduct).ProductId;

                if (ProductId != null)
                {
                    await App.Root.Detail.Navigation.PushPopupAsync(loadingMessagePopup);
                    ProductIDResponse res = await ProductService.GetProductById(ProductId);
                    if (res != null)
                    {
                        if (res.Status)
                        {
                            await App.Root.Detail.Navigation.PushAsync(new ProductDetailPage(new ProductViewModel(res.Product, ProductCategoryEnum.Home)));
                        }
                        else
                        {
                            ToastHelper.SendToast(TextResources.ProductNotFound);
                        }
                    }
                    else
                    {
                        ToastHelper.SendToast(TextResources.Message_ConnectionProblem_TryAgain);
                    }
                    // The loading popup is removed after navigation or the toast, and is not
                    // reached on the path where the id is null.
                    await App.Root.Detail.Navigation.RemovePopupPageAsync(loadingMessagePopup);
                }
                else
                {
                    ToastHelper.SendToast(TextResources.ProductNotFound);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("Profile PackageProduct Handle_Tapped() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                try
                {
                    // This removal has its own try because the exception may have occurred before
                    // the popup was pushed, for example with a null binding context.
                    await App.Root.Detail.Navigation.RemovePopupPageAsync(loadingMessagePopup);
                }
                catch (Exception)
                {
                }
                ToastHelper.SendToast(TextResources.Message_ConnectionProblem_TryAgain);
            }
        }
    }
}
