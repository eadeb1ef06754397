/*
 * Renders a framed, centred label that works as a buy button. A tap disables the button, logs a
 * click to analytics, then takes one path chosen from the bound Product: open its deep link, open
 * its redirect URL in an in-app WebViewPage or the system browser, or start the payment flow at
 * step 1 after a login check. The outer StackLayout's theme colour shows around the inner white
 * layout as a border. The handler's normal paths end in ReenableButton, which restores IsEnabled a
 * second later on the main thread, so repeat taps in that window are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using BelreNo.Localization;
using Xamarin.Forms;

namespace BelreNo
{
    public class PurchaseButton : StackLayout
    {
        /// <summary>
        /// The change callback copies the bound value into _product, and the Product getter reads
        /// only that field, so setting Product in code does not update the bindable value.
        /// </summary>
        public static readonly BindableProperty ProductProperty =
            BindableProperty.Create(nameof(Product), typeof(Product), typeof(PurchaseButton), null,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var button = bindable as PurchaseButton;
                    button.Product = newValue as Product;
                });

        private Product _product;
        public Product Product
        {
            get
            {
                return _product;
            }
            set
            {
                _product = value;
            }
        }

        /// <summary>
        /// The default is the string "12". The constructor reads it once through double.Parse, and
        /// OnPropertyChanged does not handle TextSize, so later values do not resize the label.
        /// </summary>
        public static readonly BindableProperty TextSizeProperty =
            BindableProperty.Create(nameof(TextSize), typeof(string), typeof(PurchaseButton), "12", BindingMode.TwoWay);

        public string TextSize
        {
            get
            {
                return (string)GetValue(TextSizeProperty);
            }
            set
            {
                SetValue(TextSizeProperty, value);
            }
        }

        /// <summary>
        /// Changes reach the label through OnPropertyChanged, not through a change callback.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(PurchaseButton), null, BindingMode.TwoWay);

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// The callback only replaces _innerLayout. The layout built in the constructor is the one
        /// added to Children and given the tap recognizer.
        /// </summary>
        public static readonly BindableProperty InnerLayoutProperty =
            BindableProperty.Create(nameof(InnerLayout), typeof(StackLayout), typeof(PurchaseButton), null,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var button = bindable as PurchaseButton;
                    button.InnerLayout = newValue as StackLayout;
                });

        private StackLayout _innerLayout;
        public StackLayout InnerLayout
        {
            get
            {
                return _innerLayout;
            }
            set
            {
                _innerLayout = value;
            }
        }

        /// <summary>
        /// The label that shows Text. It is created once in the constructor and updated from
        /// OnPropertyChanged.
        /// </summary>
        private Label _text;

        public PurchaseButton()
        {
            BackgroundColor = Constant.COLOR_THEME;
            Margin = new Thickness(10, 5);

            // The padding of 1 and the slightly larger margin on non-iOS platforms leave a thin
            // band where the outer theme colour shows, which gives the white area its frame.
            _innerLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(1),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = Device.RuntimePlatform == "iOS" ? new Thickness(1) : new Thickness(1.25, 1.25, 1.25, 1),
            };

            // At construction TextSize still holds its default, so for example "12" parses to a
            // FontSize of 12.0.
            _text = new Label
            {
                Style = Application.Current.Resources["ButtonFont"] as Style,
                FontSize = double.Parse(TextSize),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = Device.RuntimePlatform == "iOS" ? new Thickness(0, 3, 0, 0) : new Thickness(0, 0, 0, 0),
                LineBreakMode = LineBreakMode.NoWrap
            };

            // Text is normally still its default null here; bound values arrive later through
            // OnPropertyChanged.
            _text.Text = Text;

            _innerLayout.Children.Add(_text);
            this.Children.Add(_innerLayout);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += async (s, e) =>
            {
                // IsEnabled serves as a re-entrancy guard. It is cleared at once, so taps that
                // arrive while the awaits below are pending do nothing.
                if (IsEnabled)
                {
                    IsEnabled = false;
                    // Even with no product, re-enabling is scheduled so the button does not stay
                    // disabled.
                    if (Product == null)
                    {
                        ReenableButton();
                        return;
                    }

                    // Any exception from tracking is swallowed, so analytics can never stop the
                    // purchase paths below.
                    try
                    {
                        // Without a UTM source the click is tracked by product name and the user's
                        // Msisdn; with one, it is tracked by UTM source and link shortener.
                        if (StringHelpers.IsEmpty(Product.UTMSource))
                        {
                            GoogleAnalyticService.TrackProductPerformance(Product?.ProductName, "Product Clicked", App.Identity.Msisdn);
                        }
                        else
                        {
                            GoogleAnalyticService.TrackUTMSource(Product.UTMSource, Product.LinkShortener, "Product Clicked");
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // The paths are tried in order: deep link first, then redirect link, then
                    // checkout. Only one of them runs per tap.
                    if (!String.IsNullOrWhiteSpace(Product.Deeplink))
                    {
                        // The navigation comes from the current page of the NavigationPage that is
                        // the MasterDetailPage's Detail.
                        App.ExecuteDeepLinkForProduct(
                        (((Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).Detail as NavigationPage).CurrentPage as Page).Navigation,
                        new Uri(Product.Deeplink));
                    } else if (Product.IsRedirectToLink)
                    {
                        // Products with CategoryId "-99" are redeemed in the background before
                        // their redirect link opens.
                        if (Product.CategoryId == "-99")
                        {
                            // Task.Run unwraps the async lambda, so the redirect below waits for the redemption.
                            await Task.Run(async () =>
                            {
                                try
                                {
                                    var vendor = Product.VendorList.FirstOrDefault();
                                    var payment = Product.PaymentList.FirstOrDefault();

                                    var price = vendor?.PriceList?.FirstOrDefault();

                                    // The first vendor, payment and price are required. The return
                                    // here leaves only this background lambda, and the outer
                                    // handler still goes on to open the redirect link.
                                    if (vendor == null || price == null || payment == null)
                                    {
                                        ReenableButton();
                                        return;
                                    }

                                    // Purchase tracking runs before redemption. The "CPA"
                                    // performance call runs on a worker thread afterwards and is
                                    // skipped if redemption throws.
                                    GoogleAnalyticService.TrackPurchase(Product);

                                    await ProductService.RedeemRecommended(Product, vendor, price, payment);

                                    await Task.Run(() =>
                                    {
                                        ProductService.ProductPerformance(Product?.ProductId, "CPA");
                                    });
                                }
                                catch (Exception ex)
                                {
                                    DebugHelper.WriteLine($"PurchaseButton tapGestureRecognizer() ===> {ex.Message}\n{ex.StackTrace}", true);
                                }

                                // Placed after the catch, so the list refresh and pop run even
                                // when redemption failed, but not after the early return above.
                                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                                {
                                    try
                                    {
                                        (Xamarin.Forms.Application.Current.MainPage as RootPage).homePage?.ProductListView_Refreshing(null, null);
                                    }
                                    catch (Exception ex)
                                    {
                                        DebugHelper.WriteLine($"PurchaseButton tapGestureRecognizer() ===> {ex.Message}\n{ex.StackTrace}", false);
                                    }

                                    try
                                    {
                                        // The pop happens only while a product detail or category
                                        // page is on top.
                                        if ((App.Root.RootDetail.CurrentPage is ProductDetailPage) || (App.Root.RootDetail.CurrentPage is ProductCategoryPage))
                                            await App.Root.RootDetail.PopToRootAsync();
                                    }
                                    catch (Exception ex)
                                    {
                                        DebugHelper.WriteLine($"PurchaseButton tapGestureRecognizer() ===> {ex.Message}\n{ex.StackTrace}", true);
                                    }
                                });
                            });
                        }

                        try
                        {
                            var urlLink = Product.RedirectLink.Replace("https:/", "https://")
                                .Replace("https:///", "https://")
                                .Replace("http:/", "http://")
                                .Replace("http:///", "http://") ?? Product.RedirectLink;
                            DebugHelper.WriteLine(urlLink, true);

                            // An isInappBrowser value of exactly 1 pushes a WebViewPage, onto the
                            // RootPage's Detail navigation when the main page is a RootPage, else
                            // onto this element's navigation. Any other value opens the system
                            // browser.
                            if (Product.isInappBrowser == 1)
                            {
                                if (Application.Current.MainPage is RootPage)
                                {
                                    await (Application.Current.MainPage as RootPage).Detail.Navigation.PushAsync(new WebViewPage(urlLink, false));
                                }
                                else
                                {
                                    await this.Navigation.PushAsync(new WebViewPage(urlLink, false));
                                }
                            }
                            else
                            {
                                if(Product.CategoryName.Equals("Movie") || Product.CategoryName.Equals("Game"))
                                {
                                    //jika game atau movie, remove end url ?seq=xx
                                    if (urlLink != null && urlLink.Contains("seq="))
                                    {
                                        var index = urlLink.IndexOf("seq=", StringComparison.Ordinal);
                                        Device.OpenUri(new Uri(urlLink.Remove(index)));
                                    }
                                    else
                                    {
                                        Device.OpenUri(new Uri(urlLink));
                                    }
                                }
                                else
                                {
                                    Device.OpenUri(new Uri(urlLink));
                                }
                            }

                            // Tracked only after the link opened; a throw from the Uri constructor
                            // or navigation skips it.
                            GoogleAnalyticService.TrackEvent(this, category: AnalyticTag.URL.ToString(),
                                action: "URL Clicked", label: urlLink);
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteLine($"HomePage tapGestureRecognizer() ===> {ex.Message}\n{ex.StackTrace}", true);
                        }
                    } else
                    {
                        try
                        {
                            // The login prompt appears only when the user is both unauthenticated
                            // and has no Msisdn. A stored Msisdn alone is enough to go on to
                            // checkout.
                            if (!App.Identity.IsAuthenticated && StringHelpers.IsEmpty(App.Identity.Msisdn))
                            {
                                var isLogin = await App.Root.RootDetail.DisplayAlert(
                                title: TextResources.Sorry,
                                message: TextResources.PleaseLogin,
                                accept: TextResources.Yes, cancel: TextResources.No);

                                // If the user declines, nothing happens and the button re-enables
                                // at the end of the handler.
                                if (isLogin)
                                {
                                    Application.Current.MainPage = new LoginRevamp();
                                }
                            }
                            else
                            {
                                // For "-99" products, checkout starts only when a first vendor,
                                // payment and price all exist; other products go straight to step
                                // 1.
                                if (Product.CategoryId == "-99")
                                {
                                    try
                                    {
                                        var vendor = Product.VendorList.FirstOrDefault();
                                        var payment = Product.PaymentList.FirstOrDefault();

                                        var price = vendor?.PriceList?.FirstOrDefault();

                                        if (vendor == null || price == null || payment == null)
                                        {
                                            // ReenableButton is called before returning because
                                            // this return skips the call at the end of the
                                            // handler.
                                            ReenableButton();
                                            return;
                                        }

                                        await PaymentMatrixHelper.NavigateToStep(Product, paymentStep: 1);
                                    }
                                    catch (Exception ex)
                                    {
                                        DebugHelper.WriteLine($"PurchaseButton tapGestureRecognizer() ===> {ex.Message}\n{ex.StackTrace}", true);
                                    }
                                }
                                else
                                {
                                    await PaymentMatrixHelper.NavigateToStep(Product, paymentStep: 1);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteLine($"PurchaseButton tapGestureRecognizer() ===> {ex.Message}\n{ex.StackTrace}", true);
                        }
                    }

                    // Runs after every branch, including the deep link and redirect paths, once
                    // their awaited work has finished.
                    ReenableButton();
                }
            };
            _innerLayout.GestureRecognizers.Add(tapGestureRecognizer);
        }

        /// <summary>
        /// Only "Text" is mirrored into the label; other property changes just go to the base
        /// class.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == "Text")
            {
                _text.Text = Text;
            }
        }

        /// <summary>
        /// The one-second delay keeps the button disabled a little after the handler ends. Posting
        /// to the main thread lets callers on background tasks, such as the redemption lambda, use
        /// it as well.
        /// </summary>
        void ReenableButton()
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Delay(1000);
                IsEnabled = true;
            });
        }
    }

}
