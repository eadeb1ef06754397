/*
 * Shows one promotional product on a modal page and lets the user redeem it through
 * ProductService. The constructor sets the button text and the close-area margin for each
 * platform, and wires a tap on the close area to CancelPromo. OnAppearing attaches the button
 * handler, fills the image and texts through ShowReward, and ends the loading overlay. A button
 * press disables the button and runs RedeemPromo on a background task, which picks an outcome from
 * the service result and sends every UI change back to the main thread. Most success paths pop
 * this modal first and then push a follow-up popup or page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BelreNo.Controls;
using BelreNo.Localization;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    public partial class WelcomeRewardPage : ContentPage
    {
        /// <summary>
        /// Product given to the constructor and read by ShowReward and RedeemPromo. ShowReward
        /// checks it for null, but RedeemPromo reads its lists directly, so a null product ends in
        /// RedeemPromo's catch and an error toast.
        /// </summary>
        Product _product;

        public WelcomeRewardPage(Product product)
        {
            InitializeComponent();
            // Uses ButtonBuy when it holds non-whitespace text, otherwise ProductPrice, otherwise
            // "-". For example, ButtonBuy "  " with ProductPrice "5" gives "5", and a null product
            // gives "-".
            GetButton.Text = !string.IsNullOrWhiteSpace(product?.ButtonBuy) ? product.ButtonBuy : (product?.ProductPrice ?? "-");

            closeLabel.Text = TextResources.Close;

            activityLayout.Nav.IsVisible = false;
            _product = product;
            ProductImage.WidthRequest = 250;           
            ProductImage.IsVisible = true;
            GetButton.IsVisible = true;
            TitleLabel.IsVisible = true;

            // On iOS the top margin is 26 when the model string contains "iPhone X" or "iPhone11"
            // and 16 for other models. Other platforms get 0. Every case keeps the -20 bottom
            // margin.
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (App.IoSModel.Contains("iPhone X") || App.IoSModel.Contains("iPhone11"))
                    CloseLayout.Margin = new Thickness(0, 26, 0, -20);
                else
                    CloseLayout.Margin = new Thickness(0, 16, 0, -20);
            }
            else
            {
                CloseLayout.Margin = new Thickness(0, 0, 0, -20);
            }

            CloseLayout.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(CancelPromo)
            });
        }

        /// <summary>
        /// Ignores taps while IsEnabled is false, so a second tap during a running redemption
        /// starts nothing. The button is enabled again only after RedeemPromo has finished.
        /// </summary>
        void GetButtonClicked(object sender, EventArgs e)
        {
            if (!GetButton.IsEnabled) return;

            GetButton.IsEnabled = false;

            activityLayout.LoadingStart();

            // The async lambda's inner task is not awaited here. RedeemPromo catches its own
            // exceptions, and the follow-up work is posted to the main thread because it touches
            // controls.
            Task.Factory.StartNew(async() =>
            {
                await RedeemPromo();
                Device.BeginInvokeOnMainThread(() =>
                {
                    activityLayout.LoadingFinish(1000,null);
                    GetButton.IsEnabled = true;
                });
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            GoogleAnalyticService.TrackPage(this);

            // The handler is attached here and not in the constructor, so the button does nothing
            // before the page has first appeared.
            GetButton.Clicked += GetButtonClicked;

            ShowReward();

            activityLayout.LoadingFinish(1000,null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Sets App.ShakePopup to 1 every time the page leaves view. CancelPromo also sets it
            // before popping.
            App.ShakePopup = 1;
        }

        async Task RedeemPromo()
        {
            try
            {
                // Passes the product with its first vendor, that vendor's first price and the
                // first payment entry. FirstOrDefault yields null for an empty list, and the ?.
                // makes the price null when there is no vendor.
                var result = await ProductService.RedeemPromo(_product, _product.VendorList.FirstOrDefault(), _product.VendorList.FirstOrDefault()?.PriceList.FirstOrDefault(), _product.PaymentList.FirstOrDefault());

                if (result != null)
                {
                    // Whenever the service returns a result, a non-empty Deeplink takes precedence
                    // over every Status-based branch below.
                    if (!string.IsNullOrWhiteSpace(_product.Deeplink) && !string.IsNullOrEmpty(_product.Deeplink))
                    {        
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                await Navigation.PopModalAsync();
                                // Runs the deep link against the navigation of the current page
                                // inside the detail NavigationPage of a MasterDetailPage. If
                                // MainPage has another shape, the cast gives null and the
                                // exception is only logged.
                                App.ExecuteDeepLinkForProduct((((Application.Current.MainPage as MasterDetailPage).Detail as NavigationPage).CurrentPage).Navigation, new System.Uri(_product.Deeplink));
                            }
                            catch (Exception ex)
                            {
                                DebugHelper.WriteLineError(ex);
                            }
                        });
                    }
                    else
                    {
                        // With Status true, the flags are tested in order IsSms, IsDownload,
                        // isRedirectToLink. Only the first true one acts, and if none is set the
                        // plain success popup is shown.
                        if (result.Status)
                        {
                            if (result.IsSms)
                            {
                                var sms = Plugin.Messaging.CrossMessaging.Current.SmsMessenger;

                                // In the background path the SMS is sent only when both SmsTo and
                                // SmsKeyword are non-empty, but the success popup is posted either
                                // way.
                                if (sms.CanSendSmsInBackground)
                                {
                                    if (!StringHelpers.IsEmpty(result.SmsTo) && !StringHelpers.IsEmpty(result.SmsKeyword))
                                        sms.SendSmsInBackground(result.SmsTo, result.SmsKeyword);

                                    Device.BeginInvokeOnMainThread(OnSmsSentInBackground);
                                }
                                else if (sms.CanSendSms)
                                {
                                    // On iOS the send goes through the IMessaging dependency on
                                    // the main thread, and OnSmsSent shows the popup as the
                                    // callback. On other platforms the plugin sends, and this
                                    // branch neither pops the page nor shows a popup.
                                    if (Device.RuntimePlatform == Device.iOS)
                                    {
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            try
                                            {
                                                DependencyService.Get<IMessaging>().SendSms(result.SmsTo, result.SmsKeyword, OnSmsSent);
                                            }
                                            catch (Exception ex)
                                            {
                                                DebugHelper.WriteLineError(ex);
                                            }
                                        });
                                    }
                                    else
                                    {
                                        sms.SendSms(result.SmsTo, result.SmsKeyword);
                                    }
                                }
                                else
                                {
                                    // Used when the device cannot send SMS at all. It pops the
                                    // page, shows the success popup, then opens an sms URI. For
                                    // example, SmsTo "1234" and keyword "JOIN" give
                                    // "sms:1234&body=JOIN".
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        try
                                        {
                                            await Navigation.PopModalAsync();
                                            await Rg.Plugins.Popup.Extensions.NavigationExtension.PushPopupAsync(Navigation, new TransactionSuccessPopup(_product), true);
                                            Device.OpenUri(new System.Uri(string.Format("sms:{0}&body={1}", result.SmsTo, result.SmsKeyword)));
                                        }
                                        catch (Exception ex)
                                        {
                                            DebugHelper.WriteLineError(ex);
                                        }
                                    });
                                }
                            }
                            else if (result.IsDownload)
                            {
                                // An empty DownloadUrl returns without any UI change. The caller
                                // still re-enables the button afterwards.
                                if (StringHelpers.IsEmpty(result.DownloadUrl)) return;

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    try
                                    {
                                        await Navigation.PopModalAsync();
                                        await Rg.Plugins.Popup.Extensions.NavigationExtension.PushPopupAsync(Navigation, new DownloadPupup(new ProductViewModel(_product), result.DownloadUrl), true);
                                    }
                                    catch (Exception ex)
                                    {
                                        DebugHelper.WriteLineError(ex);
                                    }
                                });
                            }
                            else if (result.isRedirectToLink)
                            {
                                // An empty RedirectToLink likewise returns silently. Otherwise the
                                // page is popped and the web view is pushed onto
                                // App.Root.RootDetail.
                                if (StringHelpers.IsEmpty(result.RedirectToLink)) return;

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    try
                                    {
                                        await Navigation.PopModalAsync();
                                        await App.Root.RootDetail.PushAsync(new ZENLARIX_View.WelecomeWebview(result.RedirectToLink));
                                    }
                                    catch (Exception ex)
                                    {
                                        DebugHelper.WriteLineError(ex);
                                    }
                                });
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(OnRedeemSuccess);
                            }
                        }
                        else
                        {
                            // On a failed status, a toast is shown only when the service supplied
                            // a message. With an empty message the user sees nothing.
                            if (StringHelpers.IsEmpty(result.Message)) return;

                            Device.BeginInvokeOnMainThread(() =>
                            {
                                App.Toast.SendToast(result.Message);
                            });
                        }
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // A null result produces the generic FailedToRedeem text, formatted with
                        // "Welcome Reward".
                        App.Toast.SendToast(string.Format(TextResources.FailedToRedeem, "Welcome Reward"));
                    });
                }
            }
            catch (Exception e)
            {
                // Covers any exception thrown before the main-thread posts, including a null
                // _product or service failures.
                ToastHelper.SendToastError(e);
            }
        }

        /// <summary>
        /// Declared async void because it runs as a Command action. Exceptions from popping are
        /// logged, not rethrown.
        /// </summary>
        async void CancelPromo()
        {
            try
            {
                App.ShakePopup =1 ;
                await Navigation.PopModalAsync();
            }
            catch (Exception e)
            {
                DebugHelper.WriteLineError(e);
            }
        }

        void ShowReward()
        {
            // With no product, only the "No Promo" toast appears, and the controls keep what the
            // constructor set.
            if (_product == null)
            {
                App.Toast.SendToast("No Promo");
                return;
            }
            ProductImage.IsVisible = true;
            GetButton.IsVisible = true;
            TitleLabel.IsVisible = true;
            CongratulationLabel.IsVisible = true;

            ViewHelpers.SpringAnimate(OuterLayout);

            // Without Metadata the square background image is used. With Metadata the portrait
            // product image is preferred, then the square product image, then the portrait
            // background. For example, Metadata with only IMG_PRODUCT_SQUARE set gives that square
            // image.
            var imageSource = Constant.ImageBackgroundSquare;

            if (_product.Metadata != null)
            {
                imageSource = _product.Metadata.IMG_PRODUCT_PORTRAIT ?? _product.Metadata.IMG_PRODUCT_SQUARE;

                if (imageSource == null)
                    imageSource = Constant.ImageBackgroundPortrait;
            }

            // Any exception while assigning these values is swallowed without logging.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    ProductImage.Source = imageSource;
                    TitleLabel.Text = _product.ProductName;
                    CongratulationLabel.Text = _product.ProductDescription;
                    TitleLabel.Text = _product.ProductName;
                }
                catch (Exception) { }
            });
        }

        /// <summary>
        /// Runs after a background SMS. It pops this modal, then pushes the success popup through
        /// this page's Navigation, and logs any failure.
        /// </summary>
        async void OnSmsSentInBackground()
        {
            try
            {
                await Navigation.PopModalAsync();
                await Rg.Plugins.Popup.Extensions.NavigationExtension.PushPopupAsync(Navigation, new TransactionSuccessPopup(_product),true);
            }
            catch (Exception e)
            {
                DebugHelper.WriteLineError(e);
            }
        }

        /// <summary>
        /// Callback from the iOS IMessaging send. Its steps match OnSmsSentInBackground, but it
        /// logs the message and stack trace with its own prefix.
        /// </summary>
        async void OnSmsSent()
        {
            try
            {
                await Navigation.PopModalAsync();
                await Rg.Plugins.Popup.Extensions.NavigationExtension.PushPopupAsync(Navigation, new TransactionSuccessPopup(_product), true);
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("WelcomeRewardPage RedeemPromo() Navigation ===> " + e.Message + "\n" + e.StackTrace, true);
            }
        }

        /// <summary>
        /// Runs when Status is true and no SMS, download or redirect flag is set. It pops the page
        /// and shows the same success popup.
        /// </summary>
        async void OnRedeemSuccess()
        {
            try
            {
                await Navigation.PopModalAsync();
                await Rg.Plugins.Popup.Extensions.NavigationExtension.PushPopupAsync(Navigation, new TransactionSuccessPopup(_product), true);
            }
            catch (Exception e)
            {
                DebugHelper.WriteLineError(e);
            }
        }
    }
}
