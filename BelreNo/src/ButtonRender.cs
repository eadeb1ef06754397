/*
 * Turns a product into a styled, tappable button that runs the product's purchase or redirect
 * flow. A product arrives either through the Product property or through ProductProperty, whose
 * change callback copies the bound value into Product. A tap disables the button and then branches
 * on the product: a deep link is handed to the app, a redirect product opens its link (first
 * redeeming it in the background when its category id is "-99"), and any other product goes to the
 * payment steps after a login check. Every path that ends, including failures caught by the
 * handler, calls ReenableButton.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BelreNo.Localization;
using Xamarin.Forms;

namespace BelreNo
{
    public class ButtonRender : Button
    {
        Product _product;
        ButtonRender _buttonLayout;

        public Product Product
        {
            get { return _product; }
            set { _product = value; }
        }

        public ButtonRender ButtonLayout
        {
            get { return _buttonLayout; }
            set { _buttonLayout = value; }
        }

        /// <summary>
        /// Bindable counterpart of Product. Product reads only the backing field, not GetValue, so
        /// a binding reaches the click handler only through this callback; a value that is not a
        /// Product is stored as null.
        /// </summary>
        public static readonly BindableProperty ProductProperty =
            BindableProperty.Create("Product", typeof(Product), typeof(ButtonRender), null,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = bindable as ButtonRender;
                    var product = newValue as Product;
                    control.Product = product;
                });

        /// <summary>
        /// Applies the fixed look and attaches the click handler; an exception here is only logged,
        /// leaving the button as configured so far.
        /// </summary>
        public ButtonRender(string text)
        {
            try
            {
                Text = text;
                FontSize = 12;
                HeightRequest = 30;
                BorderColor = Constant.COLOR_THEME;
                BackgroundColor = Color.White;
                TextColor = Constant.COLOR_THEME;
                BorderWidth = 2;
                BorderRadius = 1;
                if (Device.RuntimePlatform == Device.iOS)
                {
                    BorderRadius = 1;
                }
                Margin = new Thickness(10, 5);
                VerticalOptions = LayoutOptions.CenterAndExpand;
                MinimumHeightRequest = 1;

                Clicked += async (sender, e) =>
                {
                    try
                    {
                        // The IsEnabled check drops taps that arrive while an earlier tap is still
                        // being handled, because the button stays disabled until ReenableButton
                        // runs.
                        if(IsEnabled)
                        {
                            IsEnabled = false;

                            if (Product == null)
                            {
                                ReenableButton();
                                return;
                            }

                            GoogleAnalyticService.TrackProductPerformance(Product?.ProductName, "Product Clicked", App.Identity.Msisdn);

                            // A deep link takes priority over every other product setting. The
                            // casts assume the main page is a MasterDetailPage whose detail is a
                            // NavigationPage; otherwise the exception falls to the outer catch,
                            // which re-enables the button.
                            if (!string.IsNullOrWhiteSpace(Product.Deeplink))
                            {
                                App.ExecuteDeepLinkForProduct(((Application.Current.MainPage as MasterDetailPage).Detail as NavigationPage).CurrentPage.Navigation, new Uri(Product.Deeplink));
                            }
                            else
                            {
                                if (Product.IsRedirectToLink)
                                {
                                    // For category "-99" the redeem runs on a background task that
                                    // is awaited, so it finishes before the redirect block below
                                    // opens the link.
                                    if (Product.CategoryId == "-99")
                                    {
                                        await Task.Run(async () =>
                                        {
                                            var productVendor = Product.VendorList?.FirstOrDefault();
                                            var productPayment = Product.PaymentList?.FirstOrDefault();

                                            // A return here leaves only this lambda, not the click
                                            // handler, so the redirect block below still runs and
                                            // ReenableButton is called again at the end.
                                            if(productVendor == null)
                                            {
                                                ReenableButton();
                                                return;
                                            }
                                            var vendorPrice = productVendor.PriceList?.FirstOrDefault();

                                            if (vendorPrice == null || productPayment == null)
                                            {
                                                ReenableButton();
                                                return;
                                            }

                                            // Only the first vendor, its first price and the first
                                            // payment method are used for the redeem and its
                                            // tracking.
                                            GoogleAnalyticService.TrackPurchase(Product);
                                            await ProductService.RedeemRecommended(Product, productVendor, vendorPrice, productPayment);
                                            await Task.Run(() =>
                                            {
                                                ProductService.ProductPerformance(Product?.ProductId, "CPA");
                                            });

                                            // UI work goes back to the main thread: the home list
                                            // is refreshed and, when a product detail or category
                                            // page is showing, the detail stack is popped to root.
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                try
                                                {
                                                    (Application.Current.MainPage as RootPage).homePage?.ProductListView_Refreshing(null, null);
                                                }
                                                catch (Exception exception)
                                                {
                                                    DebugHelper.WriteLine("ButtonRenderButtonRender() ===> " + exception, true);
                                                }
                                                if (App.Root?.RootDetail?.CurrentPage is ProductDetailPage || App.Root?.RootDetail?.CurrentPage is ProductCategoryPage)
                                                    await App.Root?.RootDetail?.PopToRootAsync();
                                            });
                                        });
                                    }

                                    try
                                    {
                                        string urlLink = Product.RedirectLink.Replace("https:/", "https://").Replace("https:///", "https://")
                                                                          .Replace("http:/", "http://").Replace("http:///", "http://");
                                        DebugHelper.WriteLine(urlLink, true);
                                        // A value of 1 opens the link in an in-app WebViewPage,
                                        // pushed on the root page's detail stack, or on this
                                        // button's own stack when the main page is not a RootPage;
                                        // any other value opens it outside the app.
                                        if (1 == Product?.isInappBrowser)
                                        {
                                            if (Application.Current.MainPage is RootPage)
                                            {
                                                await (Application.Current.MainPage as RootPage).Detail.Navigation.PushAsync(new WebViewPage(urlLink));
                                            }
                                            else
                                            {
                                                await Navigation.PushAsync(new WebViewPage(urlLink));
                                            }
                                        }
                                        else
                                        {
                                            // Download buttons also record a "CPI" event before
                                            // the link opens; if ButtonBuy is null the inner catch
                                            // takes over and the link is not opened.
                                            if (Product.ButtonBuy.ToLower().Equals("download"))
                                            {
                                                await Task.Run(async () =>
                                                {
                                                    await ProductService.ProductPerformance(Product.ProductId, "CPI");
                                                });
                                            }
                                            Device.OpenUri(new Uri(urlLink));
                                        }
                                        GoogleAnalyticService.TrackEvent(this, AnalyticTag.URL.ToString(), "URL Clicked",  urlLink);
                                    }
                                    catch (Exception er)
                                    {
                                        // Failures while opening the link are only logged; the
                                        // handler still falls through to ReenableButton.
                                        DebugHelper.WriteLine("HomePage tapGestureRecognizer() ===> " + er.Message + "\n" + er.StackTrace,true);
                                    }
                                }
                                else
                                {
                                    // A user who is neither authenticated nor has an Msisdn is
                                    // offered login; answering yes replaces the whole main page
                                    // with the login page, and this product flow does not
                                    // continue.
                                    if (!App.Identity.IsAuthenticated && StringHelpers.IsEmpty(App.Identity.Msisdn))
                                    {
                                        var isYes = await App.Root?.RootDetail?.DisplayAlert(TextResources.Sorry, TextResources.PleaseLogin, TextResources.Yes, TextResources.No);
                                        if (isYes)
                                            Application.Current.MainPage = new LoginRevamp();
                                    }
                                    else
                                    {
                                        // Category "-99" products need a first vendor with a first
                                        // price and a first payment method before the payment flow
                                        // starts; here a return exits the whole handler. Other
                                        // categories go to step 1 without that check.
                                        if (Product?.CategoryId == "-99")
                                        {
                                            var productVendor = Product.VendorList?.FirstOrDefault();
                                            var productPayment = Product.PaymentList?.FirstOrDefault();

                                            if(productVendor == null)
                                            {
                                                ReenableButton();
                                                return;
                                            }

                                            var vendorPrice = productVendor.PriceList?.FirstOrDefault();
                                            if (vendorPrice == null || productPayment == null)
                                            {
                                                ReenableButton();
                                                return;
                                            }

                                            await PaymentMatrixHelper.NavigateToStep(Product, 1);
                                        }
                                        else
                                        {
                                            await PaymentMatrixHelper.NavigateToStep(Product, 1);
                                        }
                                    }
                                }
                            }

                            ReenableButton();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the branches above is logged and the button
                        // re-enabled, so a failure never leaves it disabled.
                        DebugHelper.WriteLine("ButtonRender  ButtonRender() ===> " + ex, true);
                        ReenableButton();
                    }
                };
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ButtonRender  ButtonRender() ===> " + ex, true);
            }
        }

        /// <summary>
        /// Waits one second on the main thread and then enables the button, which also spaces out
        /// repeated taps. Because the work is queued to the main thread, it can be called from the
        /// background redeem task.
        /// </summary>
        private void ReenableButton()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Delay(1000);
                IsEnabled = true;
            });
        }
    }
}
