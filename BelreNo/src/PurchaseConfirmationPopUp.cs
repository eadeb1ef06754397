/*
 * Shows a popup that asks the user to confirm buying one product at a chosen vendor price and
 * payment method, then runs the purchase and sends the user to whatever follow-up the server
 * result calls for. The constructor builds the layout from the four selections passed in. The buy
 * button goes through buttonclickd into RunTask, which awaits Buy while keeping the page's IsBusy
 * flag and catching errors. Buy picks one of three paths: redeem for category "-99" or campaign
 * products, a direct ProductService.Purchase for payment codes "00" and "11", or a payment gateway
 * web page for any other code. Tapping a row in the upsell list swaps the product, vendor and
 * price fields that Buy later reads, so the tap must come before the buy to count.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BelreNo.Localization;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Plugin.GoogleAnalytics;
using System.Threading;
using System.Linq;
using BelreNo.Controls.Popups;
namespace BelreNo
{
    /// <summary>
    /// Derives from the Rg.Plugins.Popup PopupPage, so it is shown with PushPopupAsync and closed
    /// with PopPopupAsync or PopAllPopupAsync, both of which this class uses to clear itself before
    /// showing results.
    /// </summary>
    public class PurchaseConfirmationPopUp : PopupPage
    {
        /// <summary>
        /// The four current selections that Buy sends to ProductService. The constructor sets them,
        /// and LstProductItemTapped can replace product, vendor and price with an upsell choice,
        /// but not the payment.
        /// </summary>
        Product product;
        ProductVendor selectedVendor;
        ProductVendorPrice selectedVendorPrice;
        ProductPayment selectedPayment;
        /// <summary>
        /// Built and padded in the constructor; Buy disables its InnerLayout when a purchase
        /// starts.
        /// </summary>
        PurchaseButton confirmButton;
        /// <summary>
        /// Upsell products that AddUpsellUI binds to lstProducts and that LstProductItemTapped
        /// searches. When it is null, AddUpsellUI leaves the list height unset, and the tap
        /// handler's loop throws into its catch.
        /// </summary>
        List<Product> MoreEfficientList;
        ListView lstProducts;
        Label lblPName, lblPPrice;
        StackLayout mainLayout;
        /// <summary>
        /// Spinner laid over mainLayout in the same grid cell; Buy makes it visible on entry and
        /// hides it before returning.
        /// </summary>
        ActivityIndicator loadingUpsell;
        StackLayout upSellLayout;
        Grid Maincontainer;
        private bool _isBusy;
        /// <summary>
        /// Set from product.campaign inside Buy and true only when that value is 1. It routes the
        /// purchase to the redeem path and also suppresses the checkout tracking at the end of Buy.
        /// </summary>
        private bool isCampaign;
        /// <summary>
        /// Re-entry guard for Buy: while it is true, a further Buy call skips the purchase body.
        /// </summary>
        private bool isBuyTapped;
        /// <summary>
        /// Static flag raised after each purchase attempt so other parts of the app can see that
        /// one happened; nothing in this class clears it.
        /// </summary>
        public static bool isRecentPurchased;
        private List<Image> StarImages { get; set; }
        /// <summary>
        /// Updated by UpdateIsBusy to the opposite of its lockNavigation argument.
        /// </summary>
        bool CanNavigate = true;

        /// <summary>
        /// Builds the whole popup from the passed selections. Any exception during construction is
        /// caught and ignored, which leaves Content unset if it happens before the last step. The
        /// product, vendor price and payment must be non-null, because their properties are read
        /// for the labels.
        /// </summary>
        public PurchaseConfirmationPopUp(Product product, ProductVendor selectedVendor, ProductVendorPrice selectedVendorPrice, ProductPayment selectedPayment)
        {
            try
            {
                this.product = product;
                this.selectedVendor = selectedVendor;
                this.selectedVendorPrice = selectedVendorPrice;
                this.selectedPayment = selectedPayment;
                // Empty holder that AddUpsellUI fills with the upsell header and list; it sits
                // between the lower divider and the buy button.
                upSellLayout = new StackLayout { BackgroundColor = Color.White };
                loadingUpsell = new ActivityIndicator { Color = Color.Brown, IsRunning = true, IsVisible = false, HeightRequest = 50, WidthRequest = 50, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
                mainLayout = new StackLayout
                {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Padding = new Thickness(15, 10),
                };
                // Each side margin is a tenth of the main page width. For example, a page 400
                // units wide gives 40 on the left and 40 on the right, leaving 320 for the
                // content. This needs Application.Current.MainPage to be set and already laid out.
                Maincontainer = new Grid { BackgroundColor = Color.Transparent, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, Margin = new Thickness(Application.Current.MainPage.Width / 10, 0) };
                Image exitbtn = new Image { HeightRequest = 18, WidthRequest = 18, Source = "ic_exit" };
                // Tapping the exit icon pops only this popup, unlike Buy, which pops all popups.
                exitbtn.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(async () => await Navigation.PopPopupAsync()) });
                StackLayout ScLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Children = {
						new Label {
                            Text = TextResources.ConfirmationYouWillPurchase,
                            FontAttributes = FontAttributes.Bold,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.Center,
                            Style = (Style)Xamarin.Forms.Application.Current.Resources["DarkGrayLabel"], FontSize=16
						},
                        exitbtn,
					},
                };
                Divider topHeaderLine = new Divider { Margin = new Thickness(0, 0, 0, 10) };
                Divider botHeaderLine = new Divider { Margin = new Thickness(0, 10, 0, 0) };
                // Three auto-height rows hold the package name, price and payment method. The
                // columns are caption, colon, and a star-width value column that takes the
                // remaining width.
                Grid productMainLayout = new Grid { RowDefinitions = { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto } }, ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = GridLength.Star } } };
                // Kept in fields so that LstProductItemTapped can rewrite their text when an
                // upsell product is chosen.
                lblPName = new Label { Text = product.ProductName, Style = (Style)Xamarin.Forms.Application.Current.Resources["DarkGrayLabel"], FontSize = 14 };
                lblPPrice = new Label { Text = selectedVendorPrice.Price, Style = (Style)Xamarin.Forms.Application.Current.Resources["DarkGrayLabel"], FontSize = 14 };
                productMainLayout.Children.Add(new Label { Text = TextResources.PackageName, Style = (Style)Xamarin.Forms.Application.Current.Resources["DarkGrayLabel"], FontSize = 14 }, 0, 0);
                productMainLayout.Children.Add(new Label { Text = ":", Style = (Style)Xamarin.Forms.Application.Current.Resources["DarkGrayLabel"], FontSize = 14 }, 1, 0);
                productMainLayout.Children.Add(new Label { Text = TextResources.Price, Style = (Style)Xamarin.Forms.Application.Current.Resources["DarkGrayLabel"], FontSize = 14 }, 0, 1);
                productMainLayout.Children.Add(new Label { Text = ":", Style = (Style)Xamarin.Forms.Application.Current.Resources["DarkGrayLabel"], FontSize = 14 }, 1, 1);
                productMainLayout.Children.Add(new Label { Text = product.ProductName, Style = (Style)Xamarin.Forms.Application.Current.Resources["DarkGrayLabel"], FontSize = 14 }, 2, 0);
                productMainLayout.Children.Add(new Label { Text = selectedVendorPrice.Price, Style = (Style)Xamarin.Forms.Application.Current.Resources["DarkGrayLabel"], FontSize = 14 }, 2, 1);
                productMainLayout.Children.Add(new Label { Text = TextResources.Via, Style = (Style)Xamarin.Forms.Application.Current.Resources["DarkGrayLabel"], FontSize = 14 }, 0, 2);
                productMainLayout.Children.Add(new Label { Text = ":", Style = (Style)Xamarin.Forms.Application.Current.Resources["DarkGrayLabel"], FontSize = 14 }, 1, 2);
                productMainLayout.Children.Add(new Label { Text = selectedPayment.MethodName, Style = (Style)Xamarin.Forms.Application.Current.Resources["DarkGrayLabel"], FontSize = 14 }, 2, 2);
                // Top-to-bottom order: title row with exit icon, divider, detail grid, divider,
                // then the upsell area and the buy button added further down.
                mainLayout.Children.Add(ScLayout);
                mainLayout.Children.Add(topHeaderLine);
                mainLayout.Children.Add(productMainLayout);
                mainLayout.Children.Add(botHeaderLine);

                // PurchaseButton carrying the localized Buy text and aligned to the end; its
                // InnerLayout is what Buy disables once a purchase starts.
                confirmButton = new PurchaseButton
                {
                    Text = TextResources.Buy,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                // The button the user taps to buy; its Clicked handler runs Buy through RunTask.
                Button buyBtn = new Button { Text = TextResources.Buy, BackgroundColor = Color.White };
                confirmButton.InnerLayout.Padding = new Thickness(15, 10);
                new TapGestureRecognizer().Tapped += async (s, e) => await RunTask(Buy());
                buyBtn.Clicked += buttonclickd;
                mainLayout.Children.Add(upSellLayout);
                mainLayout.Children.Add(buyBtn);
                Maincontainer.Children.Add(mainLayout);
                // Added after mainLayout in the same default grid cell, so the centered spinner
                // draws on top of the popup content.
                Maincontainer.Children.Add(loadingUpsell);
                Content = Maincontainer;
            }
            catch (Exception e)
            {

            }
        }
        /// <summary>
        /// Async void because it is an event handler. Awaiting RunTask means errors from Buy are
        /// caught and reported there instead of escaping the handler.
        /// </summary>
        private async void buttonclickd(object sender, EventArgs e)
        {
           await RunTask(Buy());
        }
        /// <summary>
        /// Fills upSellLayout with a bold header and a ListView over MoreEfficientList, where each
        /// row shows an image, a name and a price. Exceptions are swallowed, so a failure can leave
        /// upSellLayout partly filled.
        /// </summary>
        void AddUpsellUI()
        {
            try
            {
                Label upSellHeader = new Label { Text = TextResources.UpSellHeader, FontAttributes = FontAttributes.Bold, Style = (Style)Application.Current.Resources["DarkGrayLabel"] };
                lstProducts = new ListView
                {
                    HasUnevenRows = false,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    SeparatorVisibility = SeparatorVisibility.None,
                    SeparatorColor = Color.White,
                    RowHeight = 30,
                    ItemTemplate = new DataTemplate(() =>
                    {
                        // Row template: column 0 holds an auto-sized 20x20 image, column 1 a
                        // star-width name truncated at the tail, and column 2 an auto-sized price
                        // pushed to the end.
                        Grid productLayout = new Grid
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.StartAndExpand,
                            ColumnSpacing = 10,
                        };
                        productLayout.ColumnDefinitions = new ColumnDefinitionCollection
                        {
                            new ColumnDefinition
                            {
                                Width = GridLength.Auto
                            },
                            new ColumnDefinition { Width = GridLength.Star },
                            new ColumnDefinition { Width = GridLength.Auto },
                        };
                        CachedImage prodImage = new CachedImage { WidthRequest = 20, HeightRequest = 20 };
                        // The bindings read SelectedImage, ProductName and ProductPrice from each
                        // Product in the list.
                        prodImage.SetBinding(CachedImage.SourceProperty, "SelectedImage");
                        Label prodName = new Label { VerticalTextAlignment = TextAlignment.Center, LineBreakMode = LineBreakMode.TailTruncation, FontSize = 14, Style = (Style)Application.Current.Resources["DarkGrayLabel"] };
                        prodName.SetBinding(Label.TextProperty, "ProductName");
                        Label prodPrice = new Label { VerticalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.EndAndExpand, FontSize = 14, Style = (Style)Application.Current.Resources["DarkGrayLabel"] };
                        prodPrice.SetBinding(Label.TextProperty, "ProductPrice");
                        productLayout.Children.Add(prodImage);
                        productLayout.Children.Add(prodName, 1, 0);
                        productLayout.Children.Add(prodPrice, 2, 0);
                        return new ViewCell { View = productLayout };
                    })
                };
                // The height is set by hand to match the fixed row height of 30, so three products
                // give 30 * 3 = 90. With a null or empty list the height stays unset.
                lstProducts.ItemsSource = MoreEfficientList;
                if (MoreEfficientList != null && MoreEfficientList.Count > 0)
                {
                    lstProducts.HeightRequest = 30 * MoreEfficientList.Count;
                }
                // Tapping a row routes to LstProductItemTapped, which changes the product that Buy
                // will purchase.
                lstProducts.ItemTapped += LstProductItemTapped;
                upSellLayout.Children.Add(upSellHeader);
                upSellLayout.Children.Add(lstProducts);
            }
            catch (Exception e)
            {

            }
        }
        /// <summary>
        /// Runs one purchase attempt for the current selections and sends the user to the follow-up
        /// the server returns. Category "-99" or campaign products go through RedeemRecommended.
        /// Payment codes "00" and "11" go through Purchase and a status-code switch. Any other code
        /// opens the payment gateway in a WebViewPage. Afterwards it sets the recent-purchase
        /// flags, refreshes the profile and reports product performance. Exceptions are caught
        /// inside, so RunTask normally sees it complete.
        /// </summary>
        public async Task Buy()
        {
            try
            {
                if(loadingUpsell.IsVisible == false)
                {
                    loadingUpsell.IsVisible = true;
                }
                try
                {
                    // This check stops a second purchase from starting while one is running; the
                    // flag is cleared only after the profile refresh below.
                    if (!this.isBuyTapped)
                    {
                        this.isBuyTapped = true;
                        this.confirmButton.InnerLayout.IsEnabled = false;
                        // isCampaign changes only when campaign has a value. A product without one
                        // keeps the previous value, which is false on a new popup.
                        if (this.product.campaign.HasValue)
                        {
                            isCampaign = this.product.campaign.Value == 1;
                        }
                        // The redeem path is chosen by the "-99" category id or the campaign flag;
                        // every other product uses the payment-method branch.
                        if (product.CategoryId == "-99" || isCampaign)
                        {
                            try
                            {
                                var reedem = await ProductService.RedeemRecommended(product, selectedVendor, selectedVendorPrice, selectedPayment);
                                // A null redeem result shows nothing to the user; the spinner is
                                // still hidden after the try.
                                if (reedem != null)
                                {
                                    if (reedem.Status)
                                    {
                                        // The success handling is queued on the main thread and
                                        // not awaited, so Buy carries on to the profile refresh
                                        // while navigation and tracking run. Errors inside are
                                        // logged by its own catch.
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            try
                                            {
                                                //this will ensure we close all types of popup
                                                await Navigation?.PopAllPopupAsync(false);
                                                // Analytics events are recorded after the popups
                                                // close: vendor, product and category first. Then
                                                // checkout tracking runs, either by product name and
                                                // MSISDN or, when the product has one, by UTM
                                                // source.
                                                GoogleAnalyticService.TrackEvent(this, "Product", "Payment Vendor", selectedVendor?.VendorName);
                                                GoogleAnalyticService.TrackEvent(this, "Product", "Purchase Confirmed", product?.ProductName);
                                                GoogleAnalyticService.TrackEvent(this, "Product", "Category Confirmed", product?.CategoryName);
                                                try
                                                {
                                                    if (StringHelpers.IsEmpty(this.product.UTMSource))
                                                        GoogleAnalyticService.TrackProductPerformance(product?.ProductName, "Checkout", App.Identity.Msisdn);
                                                    else
                                                        GoogleAnalyticService.TrackUTMSource(product?.UTMSource, product?.LinkShortener, "Checkout");

                                                }
                                                catch (Exception) { }
                                                GoogleAnalyticService.TrackPurchase(product);
                                                // SMS products need a message sent to reedem.SmsTo
                                                // with reedem.SmsKeyword. Other results either
                                                // redirect to a link or show the success popup.
                                                if (reedem.IsSms)
                                                {
                                                    var sms = Plugin.Messaging.CrossMessaging.Current.SmsMessenger;
                                                    // The success popup is pushed now unless this is iOS
                                                    // with foreground-only SMS; in that case the send
                                                    // callback pushes it, so it follows the composer.
                                                    // For example, on Android with only CanSendSms, the
                                                    // platform check makes the condition true, the popup
                                                    // is pushed, and then SendSms runs.
                                                    if (sms.CanSendSmsInBackground || !sms.CanSendSms || Device.RuntimePlatform != Device.iOS)
                                                        await App.Root?.Detail?.Navigation?.PushPopupAsync(new TransactionSuccessPopup(product));
                                                    if (sms.CanSendSmsInBackground)
                                                    {
                                                        // This return leaves only the main-thread lambda.
                                                        // Missing SMS details therefore skip the send, while
                                                        // the success popup is already shown.
                                                        if (StringHelpers.IsEmpty(reedem.SmsTo) || StringHelpers.IsEmpty(reedem.SmsKeyword)) { return; }
                                                        sms.SendSmsInBackground(reedem.SmsTo, reedem.SmsKeyword);
                                                    }
                                                    else if (sms.CanSendSms)
                                                    {
                                                        if (Device.RuntimePlatform == Device.iOS)
                                                        {
                                                            DependencyService.Get<IMessaging>().SendSms(reedem.SmsTo, reedem.SmsKeyword, async () =>
                                                                  {
                                                                      await App.Root?.Detail?.Navigation?.PushPopupAsync(new TransactionSuccessPopup(product));
                                                                  });
                                                        }
                                                        else
                                                        {
                                                            sms.SendSms(reedem.SmsTo, reedem.SmsKeyword);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        try
                                                        {
                                                            // Last fallback when no messenger can send: it opens
                                                            // an sms: URI with the keyword in the body, and logs
                                                            // the error if the URI or the launch fails.
                                                            Device.OpenUri(new Uri(string.Format("sms:{0}&body={1}", reedem.SmsTo, reedem.SmsKeyword)));
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            DebugHelper.WriteLine("PurchaseConfirmationPopUp Purchase Product Buy() ===> " + e.Message + "\n" + e.StackTrace, true);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // A redirect result opens the link externally and
                                                    // logs the click, and shows no success popup. An
                                                    // empty link does nothing.
                                                    if (reedem.isRedirectToLink)
                                                    {
                                                        if (!StringHelpers.IsEmpty(reedem.RedirectToLink))
                                                        {
                                                            GoogleAnalyticService.TrackEvent(this, AnalyticTag.URL.ToString(), "URL Clicked", reedem.RedirectToLink); // Record URL Click
                                                            Device.OpenUri(new Uri(reedem.RedirectToLink));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // When the detail page is a product detail or
                                                        // category page, the detail stack is first popped to
                                                        // its root, so the success popup and the home list
                                                        // refresh appear over the home page.
                                                        if (App.Root?.RootDetail?.CurrentPage is ProductDetailPage || App.Root?.RootDetail?.CurrentPage is ProductCategoryPage ||
                                                            App.Root?.RootDetail?.CurrentPage is BelreNo.ProductPage.ProductCategoryLightPage)
                                                        {
                                                            await ((Application.Current.MainPage as RootPage)?.Detail?.Navigation?.PopToRootAsync(false));
                                                        }
                                                        await App.Root?.Detail?.Navigation?.PushPopupAsync(new TransactionSuccessPopup(product));
                                                        // Calls the home page's refresh handler directly,
                                                        // with a null sender and args, to reload the product
                                                        // list after the purchase.
                                                        App.Root?.homePage?.ProductListView_Refreshing(null, null);
                                                    }
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                DebugHelper.WriteLine("PurchaseConfirmationPopUp RFU Redeem Buy() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                                            }
                                        });
                                    }
                                    else
                                    {
                                        // A false Status shows the generic failure alert, then a
                                        // toast with the server's message if one was sent.
                                        await DisplayAlert(string.Empty, TextResources.PurchaseRegisterationFail, TextResources.OK);
                                        if (reedem != null && !StringHelpers.IsEmpty(reedem.Message))
                                        {
                                            ToastHelper.SendToast(reedem.Message);
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                DebugHelper.WriteLine("PurchaseConfirmationPopUp RFU Redeem Buy() ===> " + e.Message + "\n" + e.StackTrace, true);
                            }
                            // Hidden here whether or not the redeem succeeded; on success the
                            // queued main-thread work may still be running.
                            loadingUpsell.IsVisible = false;
                        }
                        else
                        {
                            try
                            {
                                // Codes "00" and "11" buy directly through ProductService; any
                                // other code goes to the web payment gateway.
                                if (selectedPayment.MethodCode == "00" || selectedPayment.MethodCode == "11")
                                {
                                    var res = await ProductService.Purchase(product, selectedVendor, selectedVendorPrice, selectedPayment);
                                    if (res != null)
                                    {
                                        // statuscode is matched as text, so "00000" and "100" both
                                        // count as success. Each listed failure code closes the
                                        // popups and shows its own localized message.
                                        switch (res.statuscode.ToString())
                                        {
                                            case "00000":
                                            case "100":
                                                GoogleAnalyticService.TrackPurchase(product);
                                                await Navigation.PopAllPopupAsync();
                                                // showRating records whether an earlier step already
                                                // leads into a rating or follow-up flow. If none
                                                // did, a plain RatingPagePopup is pushed at the end
                                                // of this case.
                                                var showRating = false;
                                                if (res.IsSms)
                                                {
                                                    var sms = Plugin.Messaging.CrossMessaging.Current.SmsMessenger;
                                                    // With background SMS the message goes out silently,
                                                    // but only when both the number and the keyword are
                                                    // present.
                                                    if (sms.CanSendSmsInBackground)
                                                    {
                                                        if (!StringHelpers.IsEmpty(res.SmsTo) && !StringHelpers.IsEmpty(res.SmsKeyword))
                                                        {
                                                            sms.SendSmsInBackground(res.SmsTo, res.SmsKeyword);
                                                        }
                                                    }
                                                    else if (sms.CanSendSms)
                                                    {
                                                        // On iOS the native composer is used through
                                                        // IMessaging, and its callback moves to step 4 of
                                                        // the payment flow, so the default rating popup is
                                                        // skipped.
                                                        if (Device.RuntimePlatform == Device.iOS)
                                                        {
                                                            showRating = true;
                                                            DependencyService.Get<IMessaging>().SendSms(res.SmsTo, res.SmsKeyword, async () =>
                                                                {
                                                                    await PaymentMatrixHelper.NavigateToStep(product, 4);
                                                                });
                                                        }
                                                        else
                                                        {
                                                            sms.SendSms(res.SmsTo, res.SmsKeyword);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        try
                                                        {
                                                            Device.OpenUri(new Uri(string.Format("sms:{0}&body={1}", res.SmsTo, res.SmsKeyword)));
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            DebugHelper.WriteLine("PurchaseConfirmationPopUp Purchase Product Buy() ===> " + e.Message + "\n" + e.StackTrace, true);
                                                        }
                                                    }
                                                }
                                                else if (res.IsDownload)
                                                {
                                                    // Download results push a rating popup that carries
                                                    // the download URL. An empty URL falls through to
                                                    // the default rating popup.
                                                    if (!StringHelpers.IsEmpty(res.DownloadUrl))
                                                    {
                                                        showRating = true;// we want to show rating popup after DOWNLOAD

                                                        await App.Root?.Detail?.Navigation.PushPopupAsync(new RatingPagePopup(product, selectedVendor, selectedVendorPrice, selectedPayment, true, false, res.DownloadUrl));
                                                    }
                                                }
                                                else
                                                {
                                                    if (res.isRedirectToLink)
                                                    {
                                                        if (!StringHelpers.IsEmpty(res.RedirectToLink))
                                                        {
                                                            GoogleAnalyticService.TrackEvent(this, AnalyticTag.URL.ToString(), "URL Clicked", res.RedirectToLink); // Record URL Click
                                                            Device.OpenUri(new Uri(res.RedirectToLink));
                                                        }
                                                    }
                                                }
                                                // This is checked independently of the SMS, download
                                                // and redirect cases, so a result with both a
                                                // download URL and a DDC URL pushes two rating
                                                // popups.
                                                if (res.IsDdcUrl && !StringHelpers.IsEmpty(res.DdcUrl))
                                                {
                                                    showRating = true;// we want to show rating popup after subscription

                                                    await App.Root?.Detail?.Navigation.PushPopupAsync(new RatingPagePopup(product, selectedVendor, selectedVendorPrice, selectedPayment, false, true, null, res.DdcUrl));
                                                }
                                                // Default path when no earlier step set showRating:
                                                // hide the spinner, clear any popups still on the
                                                // stack, then push the plain rating popup. For
                                                // example, a redirect result opens its link and
                                                // still ends here.
                                                if (!showRating)
                                                {
                                                    loadingUpsell.IsVisible = false;
                                                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                                                        await Navigation.PopAllPopupAsync();
                                                    await App.Root?.Detail?.Navigation.PushPopupAsync(new RatingPagePopup(product, selectedVendor, selectedVendorPrice, selectedPayment));
                                                }
                                                break;
                                            case "21": // already subscription
                                                await Navigation.PopAllPopupAsync();
                                                await DisplayAlert(string.Empty, TextResources.AlreadySubscribed, TextResources.OK);
                                                break;
                                            case "32":
                                                await Navigation.PopAllPopupAsync();
                                                // Code "32" shows a MessagePopup instead of an
                                                // alert; its callback, backtohomepage, returns to
                                                // the main page.
                                                await Navigation.PushPopupAsync(new MessagePopup(TextResources.NotSufficient, "", backtohomepage));
                                                break;
                                            case "39":
                                                await Navigation.PopAllPopupAsync();
                                                await DisplayAlert(string.Empty, TextResources.inday, TextResources.OK);
                                                break;
                                            case "24": //not eligible
                                                await Navigation.PopAllPopupAsync();
                                                await DisplayAlert(string.Empty, TextResources.Eligible, TextResources.OK);
                                                break;
                                            case "31":
                                                //cannot register
                                                await Navigation.PopAllPopupAsync();
                                                await DisplayAlert(string.Empty, TextResources.cannotregister, TextResources.OK);
                                                break;
                                            case "410":
                                                //cannot register, CRBT not activated
                                                await Navigation.PopAllPopupAsync();
                                                await DisplayAlert(string.Empty, TextResources.NotActivatedCRBT, TextResources.OK);
                                                break;
                                            case "29":
                                                //cannot register, user deninded to be subscriber
                                                await Navigation.PopAllPopupAsync();
                                                await DisplayAlert(string.Empty, TextResources.SubscriberDenied, TextResources.OK);
                                                break;

                                            // Any unlisted status code hides the spinner, closes
                                            // the popups and shows the generic failure alert.
                                            default:
                                                loadingUpsell.IsVisible = false;
                                                await Navigation.PopAllPopupAsync();
                                                await DisplayAlert(string.Empty, TextResources.PurchaseRegisterationFail, TextResources.OK);
                                                break;
                                        }
                                        res = null;
                                    }
                                    else
                                    {
                                        // A null result pops this popup, then any other popups,
                                        // and shows the generic failure alert.
                                        await Navigation.PopPopupAsync();
                                        loadingUpsell.IsVisible = false;
                                        await Navigation.PopAllPopupAsync();
                                        await DisplayAlert(string.Empty, TextResources.PurchaseRegisterationFail, TextResources.OK);
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        // The amount is the price text upper-cased, with "IDR",
                                        // "RP", dots and spaces stripped and ".00" appended: "Rp
                                        // 15.000" becomes "RP 15.000", then "15000", then
                                        // "15000.00". Names are URL-escaped, with null treated as
                                        // empty. Each call uses a fresh GUID as the transaction
                                        // id. MSISDN, ids, method code and device model are
                                        // appended unescaped.
                                        string paymentUrl = Constant.PAYMENT_GATEWAY_URL
                                            + "/product?PRODUCTNAME=" + Uri.EscapeDataString(product.ProductName ?? "") + "&AMOUNT="
                                            + selectedVendorPrice.Price.ToUpper().Replace("IDR", "").Replace("RP", "").Replace(".", "").Replace(" ", "") + ".00&TRANSIDMERCHANT="
                                            + Guid.NewGuid().ToString() + "&NAME=you&EMAIL=you@mail.com&MSISDN="
                                            + App.Identity.Msisdn + "&PRODUCTID=" + product.ProductId + "&VENDORID="
                                            + selectedVendor.VendorId + "&SERVICEPLAN=" + Uri.EscapeDataString(selectedVendorPrice.PlanName ?? "") + "&PAYMENTMETHODCODE="
                                            + selectedPayment.MethodCode + "&SUBCATEGORY=" + Uri.EscapeDataString(product.SubCategoryName ?? "")
                                            + "&CATEGORY=" + Uri.EscapeDataString(product.CategoryName ?? "") + "&DEVICE=" + App.DeviceInfo.Model;
                                        // Tracks the purchase before leaving, then closes the
                                        // popups and pushes the gateway as a full page on the
                                        // detail navigation stack.
                                        GoogleAnalyticService.TrackPurchase(product);
                                        await Navigation.PopAllPopupAsync();
                                        await App.Root?.Detail?.Navigation.PushAsync(new WebViewPage(paymentUrl));
                                    }
                                    catch (Exception e)
                                    {
                                        DebugHelper.WriteLine("PurchaseConfirmationPopUp Buy() ===> " + e.Message + "\n" + e.StackTrace, true);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Errors from the purchase call hide the spinner and are logged;
                                // this path shows the user no alert.
                                loadingUpsell.IsVisible = false;
                                DebugHelper.WriteLine("PurchaseConfirmationPopUp Buy() ===> " + e.Message + "\n" + e.StackTrace, true);
                            }
                        }
                        // Both flags are set once either branch ends, whether or not the purchase
                        // succeeded.
                        HomeRevamp.IsAppeared = false;
                        isRecentPurchased = true;
                        // Reloads the profile through AccountService and passes
                        // TaskHelper.OnSuccess a callback that updates App.Identity with the
                        // result.
                        await TaskHelper.OnSuccess(AccountService.GetProfile(), obj => { App.Identity.Update(obj, true); });
                        // Clearing the guard here lets the next Buy call run its body.
                        this.isBuyTapped = false;
                        // Record Event UTMSouce for Product Perfomance Dashboard
                        if (product.CategoryId != "-99" && !isCampaign)
                        try
                        {
                            if (StringHelpers.IsEmpty(this.product.UTMSource))
                                GoogleAnalyticService.TrackProductPerformance(product?.ProductName, "Checkout", App.Identity.Msisdn);
                            else
                                GoogleAnalyticService.TrackUTMSource(product?.UTMSource, product?.LinkShortener, "Checkout");
                        }
                        catch (Exception) { }
                        // Reports a CPA event for the product on a thread-pool thread and waits
                        // for it to finish before going on.
                        await Task.Run(() => ProductService.ProductPerformance(product.ProductId, "CPA"));    // Call API Product Perfomance CPA

                    }
                }
                catch (Exception) { }
                // Reached after the guarded body, including a repeat tap that the guard skipped,
                // so the spinner is hidden when Buy ends.
                loadingUpsell.IsVisible = false;
            }
            catch (Exception) { }

        }

        /// <summary>
        /// Callback for the status "32" MessagePopup: it closes the master menu and asks the root
        /// page to go back to its main page.
        /// </summary>
        private void backtohomepage()
        {
            App.Root.IsPresented = false;
            App.Root.BackToMainPage(true);
        }

        /// <summary>
        /// Makes the tapped upsell product the current purchase. It marks only the tapped item as
        /// selected, then takes that product's first vendor and that vendor's first price, keeping
        /// the payment method. Items are matched with ==. A null list throws into the catch, which
        /// logs the error.
        /// </summary>
        void LstProductItemTapped(object sender, ItemTappedEventArgs args)
        {
            try
            {
                var product = args.Item as Product;
                foreach (var item in MoreEfficientList)
                {
                    if (item == product)
                    {
                        item.IsSelected = true;
                        this.product = item;
                        // FirstOrDefault and the null-conditionals give a null vendor or price
                        // when the product has none, rather than throwing here.
                        this.selectedVendor = this.product.VendorList?.FirstOrDefault();
                        this.selectedVendorPrice = this.selectedVendor?.PriceList?.FirstOrDefault();
                        lblPName.Text = this.product.ProductName;
                        // The price label gets an "IDR " prefix on ProductPrice, so "10.000"
                        // becomes "IDR 10.000". The constructor, by contrast, uses the vendor
                        // price text as is.
                        lblPPrice.Text = "IDR " + this.product.ProductPrice;
                    }
                    else
                    {
                        item.IsSelected = false;
                    }
                }
                // Clearing SelectedItem removes the row highlight and lets the same row raise
                // ItemTapped again.
                lstProducts.SelectedItem = null;
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("PurchaseConfirmationPopUp LstProductItemTapped() ===> " + e.Message + "\n" + e.StackTrace, true);
            }
        }

        /// <summary>
        /// Awaits an already created task while marking the page busy. Failures become a log entry
        /// and, when handleException is true, an error alert. It returns at once if the token is
        /// already cancelled. Task cancellations are only logged.
        /// </summary>
        protected async Task RunTask(Task task, bool handleException = true, bool lockNavigation = true, CancellationTokenSource token = null, [CallerMemberName] string caller = "")
        {
            if (token != null && token.IsCancellationRequested) return;

            Exception exception = null;
            try
            {
                UpdateIsBusy(true, lockNavigation);
                await task;
                // On success IsBusy is cleared; passing true also sets CanNavigate to false.
                UpdateIsBusy(false, true);
            }
            catch (TaskCanceledException cx)
            {
                DebugHelper.WriteLineError(cx);
            }
            catch (AggregateException ex)
            {
                var exc = ex.InnerException;
                while (exc.InnerException != null) exc = exc.InnerException;
                exception = exc;
            }
            catch (Exception ex)
            {
                exception = ex;
            }
            finally
            {
                if (exception != null)
                {
                    if (handleException)
                        await DisplayAlert("Error", (exception.InnerException ?? exception).Message, "OK");

                    DebugHelper.WriteLineError(exception);
                    // Clears IsBusy after a failure; the default lockNavigation of true sets
                    // CanNavigate to false.
                    UpdateIsBusy(false);
                }
            }
        }

        /// <summary>
        /// Sets the page's IsBusy and sets CanNavigate to the opposite of lockNavigation. RunTask
        /// calls it before and after the awaited task.
        /// </summary>
        void UpdateIsBusy(bool isBusy, bool lockNavigation = true)
        {
            IsBusy = isBusy;
            CanNavigate = !lockNavigation;
        }
    }
}
