/*
 * Builds a centered popup for one product, showing its name with a close icon, a service prompt, a
 * vendor price table and a Next button. Tapping the close icon pops every popup. Tapping Next
 * clones the product, trims its vendor and plan lists down to the table's current selection, and
 * passes the copy to PaymentMatrixHelper.NavigateToStep with step 3. Any exception while building
 * the layout is swallowed, and Content is then never assigned.
 */
using BelreNo.Localization;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Linq;
using Xamarin.Forms;

namespace BelreNo
{
    public class PurchaseVendorSelectionPopUp : PopupPage
    {
        public PurchaseVendorSelectionPopUp(Product product)
        {
            try
            {
                StackLayout content = new StackLayout
                {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(Application.Current.MainPage.Width / 8.0, 0),
                    Padding = new Thickness(15, 10)
                };

                Image imgCloseButton = new Image
                {
                    HeightRequest = 18,
                    WidthRequest = 18,
                    Source = "ic_exit",
                    Aspect = Aspect.AspectFit
                };

                imgCloseButton.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(async () =>
                   {
                       try
                       {
                           // PopAllPopupAsync closes every popup on the stack, not only this one.
                           await Navigation.PopAllPopupAsync();
                       }
                       catch (Exception ex)
                       {
                           DebugHelper.WriteLine("PurchaseVendorSelectionPopUp PurchaseVendorSelectionPopUp() Navigation ===> " + ex.Message + "\n" + ex.StackTrace, true);
                       }
                   })
                });

                StackLayout popupMenu = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Children =
                            {
                                new Label { Text = product.ProductName, FontAttributes = FontAttributes.Bold, Style = (Style)Application.Current.Resources["ThemeLabel"], FontSize = 16, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center},
                                imgCloseButton
                            },
                    Margin = new Thickness(0, 0, 0, 10)
                };

                Label lblHeader = new Label
                {
                    Text = TextResources.ChooseYourService,
                    FontSize = 14,
                    Margin = new Thickness(0, 0, 0, 5)
                };

                VendorPriceTable body = new VendorPriceTable();
                // The selection made in this table is read only later, inside the Next tap
                // handler.
                body.Init(new ProductViewModel(product, false, false), false, true);

                PurchaseButton nextButton = new PurchaseButton
                {
                    Text = TextResources.Next,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // The tap handler is attached to InnerLayout below, not to the button itself.
                nextButton.InnerLayout.Padding = new Thickness(15, 10);
                TapGestureRecognizer tapPurchase = new TapGestureRecognizer();
                tapPurchase.Tapped += async (s, e) =>
                {
                    try
                    {
                        // The button is disabled to block repeated taps during navigation; it is
                        // re-enabled only after success, so after an exception it stays disabled.
                        nextButton.IsEnabled = false;
                        Product newProduct = product?.Clone();
                        // Keeps only vendors whose VendorId equals the selected vendor's; with no
                        // selection every id is compared against null.
                        newProduct.VendorList?.RemoveAll(c => c.VendorId != body?.SelectedVendor?.VendorId);
                        // First throws when no vendor survived the previous filter, which lands in
                        // the catch below; the remaining plans are those whose PlanName matches
                        // the selected price.
                        newProduct.VendorList?.First().PriceList?.RemoveAll(c => c.PlanName != body?.SelectedPrice?.PlanName);
                        await PaymentMatrixHelper.NavigateToStep(newProduct, 3);

                        nextButton.IsEnabled = true;
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLine("PurchaseVendorSelectionPopUpPurchaseVendorSelectionPopUp() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                    }
                };

                nextButton.InnerLayout.GestureRecognizers.Add(tapPurchase);

                // Children are stacked top to bottom in the order they are added.
                content.Children.Add(popupMenu);
                content.Children.Add(lblHeader);
                content.Children.Add(body);
                content.Children.Add(nextButton);

                this.Content = content;
            }
            catch (Exception)
            {
            }
        }
    }
}
