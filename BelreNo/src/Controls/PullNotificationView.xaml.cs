/*
 * Shows a floating button that opens a popup banner of promoted products, with a count badge on
 * the button. The constructor sizes the popup from the screen width, loads the first list and
 * subscribes to "PullNotification" broadcasts. Both the first list and each broadcast go through
 * UpdatePromoProducts. The button's image also records whether the popup is open, and every
 * handler logs its exceptions through MessageHelper instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.Utils.Helpers;
using BelreNo.ViewModels;

namespace BelreNo.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PullNotificationView : ContentView
    {
        public PullNotificationView(List<ProductViewModel> products)
        {
            InitializeComponent();
            try
            {
                // Sizing and the subscription only happen when the first list is non-empty, so a
                // view built with an empty list never reacts to later broadcasts.
                if (products.Any() && products.Count > 0)
                {
                    popupLayout.WidthRequest = App.NativeHelper.GetDisplayScreenWidth;
                    promoList.WidthBanner = App.NativeHelper.GetDisplayScreenWidth - 30 - 25;
                    // The popup height is the screen width less fixed amounts, times a fixed
                    // factor, so it grows and shrinks with the screen width.
                    popupLayout.HeightRequest =
                        (App.NativeHelper.GetDisplayScreenWidth - 30 - 40) * 0.467586206896552;
                    UpdatePromoProducts(products);
                    MessagingCenter.Subscribe<List<ProductViewModel>>(this, "PullNotification",
                        UpdatePromoProducts);
                }
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }

        private void PullNotificationClicked(object obj, EventArgs eventArgs)
        {
            try
            {
                // The image file name is the only open/closed state: the closed icon opens the
                // popup, and any other icon closes it.
                if ((pullNotificationButton.Source as FileImageSource).File.Equals("ic_pull_notification"))
                {
                    popupLayout.IsVisible = true;
                    pullNotificationButton.Source = "ic_pull_notification_open";
                }
                else
                {
                    popupLayout.IsVisible = false;
                    pullNotificationButton.Source = "ic_pull_notification";
                }
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }

        private void ClosePopupClicked(object obj, EventArgs eventArgs)
        {
            try
            {
                popupLayout.IsVisible = false;
                pullNotificationButton.Source = "ic_pull_notification";
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }

        private void UpdatePromoProducts(List<ProductViewModel> promoProducts)
        {
            // Broadcasts may arrive off the UI thread, so all view changes run on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // An empty list changes nothing, so the previous items and badge count stay in
                    // place.
                    if (promoProducts.Any() && promoProducts.Count > 0)
                    {
                        // Clearing first makes the banner reload even when the same list instance
                        // is broadcast again.
                        promoList.ItemsSource = null;
                        promoList.ItemsSource = promoProducts;
                        pullLayout.IsVisible = badgeLayout.IsVisible = promoProducts.Any();
                        // The badge is capped at 99, so 150 products show "99" and 7 show "7".
                        badgeLabel.Text = promoProducts.Count > 99 ? "99" : promoProducts.Count.ToString();
                    }
                }
                catch (Exception e)
                {
                    MessageHelper.Console(e);
                }
            });
        }
    }
}
