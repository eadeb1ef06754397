/*
 * Shows a thank-you popup after a purchase, with the product image and a star-rating row, and
 * builds its whole view in the constructor. Tapping OK runs Rate, which logs three analytics
 * events, sends the rating if one was chosen, and calls ClosePopUp. The exit icon calls ClosePopUp
 * directly. ClosePopUp removes every popup, then either moves the payment flow to step 4 or opens
 * a download popup with one of the two stored links. Both taps go through RunTask, which sets
 * IsBusy and turns failures into an alert or a log entry.
 */
using System;
using Xamarin.Forms;
using FFImageLoading.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using BelreNo.ViewModels;
using Rg.Plugins.Popup.Services;
using Plugin.Vibrate.Abstractions;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using System.Runtime.CompilerServices;
using BelreNo.Localization;

namespace BelreNo
{
    public class RatingPagePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        bool CanNavigate = true;
        Product product;
        ProductVendor selectedVendor;
        ProductVendorPrice selectedVendorPrice;
        ProductPayment selectedPayment;

        PurchaseButton okButton;
        BaseViewModel ratingStar;
        /// <summary>
        /// download and ddc choose which link ClosePopUp opens; download is checked first, so it
        /// wins when both are true.
        /// </summary>
        bool download;
        bool ddc;
        bool _isBusy;

        /// <summary>
        /// Guards Rate against re-entry, so a second OK tap while a rating is in progress does
        /// nothing.
        /// </summary>
        bool isRateTapped = false;
        bool isClosing = false;

        string ddcUrl, downloadUrl;

        /// <summary>
        /// Stores the arguments and builds the view tree; product must be non-null because its
        /// fields feed the image, text and later calls.
        /// </summary>
        public RatingPagePopup(Product product, ProductVendor selectedVendor, ProductVendorPrice selectedVendorPrice, 
            ProductPayment selectedPayment, bool isDownload = false, bool isDdcUrl = false, string downloadLink = null, 
            string ddcLink = null)
        {
            try
            {
                this.product = product;
                this.selectedVendor = selectedVendor;
                this.selectedVendorPrice = selectedVendorPrice;
                this.selectedPayment = selectedPayment;
                download = isDownload;
                ddc = isDdcUrl;
                downloadUrl = downloadLink;
                ddcUrl = ddcLink;

                // The card's horizontal margin is a tenth of the main page width on each side, so
                // a 400-wide page insets it by 40 on the left and right.
                Content = new StackLayout
                {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(Application.Current.MainPage.Width / 10, 0),
                    Padding = new Thickness(15, 10),
                    Children = {
						new StackLayout {
							HorizontalOptions = LayoutOptions.FillAndExpand,
						    Orientation = StackOrientation.Horizontal,
						    Children = { 
						        new Label
								{
									Text = "Rating.",
						            FontAttributes = FontAttributes.Bold,
						            HorizontalOptions = LayoutOptions.FillAndExpand,
						            VerticalOptions = LayoutOptions.Start,
						            Style = (Style)Application.Current.Resources["ThemeLabel"],
						            FontSize = 20
								},
						        new Image {
									HeightRequest = 15,
                                    WidthRequest = 15,
                                    Source = "ic_exit",
                                    GestureRecognizers = { new TapGestureRecognizer {
                                            // Closing from the exit icon skips the rating but
                                            // still continues to the payment step or the download
                                            // popup.
                                            Command = new Command(async () =>  
                                            {
                                                await RunTask(ClosePopUp());
                                            })
                                        } 
                                    }
						        }
						    }

						},
						new StackLayout {
							HorizontalOptions = LayoutOptions.FillAndExpand,
						    Orientation = StackOrientation.Horizontal,
							Children = {
								new CachedImage {
								    // Height is 27% of the screen height, and width is a third of
								    // (page width - 10), minus 10; a 370-wide page gives 360 / 3 -
								    // 10 = 110. Music products show the square image and every
								    // other category the portrait one; light versions hide the
								    // image.
								    HeightRequest =  App.NativeHelper.GetDisplayScreenHeight * 0.27,
										WidthRequest = (Application.Current.MainPage.Width - 10) / 3 - 10,
										ErrorPlaceholder = Constant.ImageBackgroundPortrait,
										LoadingPlaceholder = Constant.ImageBackgroundPortrait,
										IsOpaque = true,
										Source = product.CategoryId == ((int)ProductCategoryEnum.Music).ToString() ? product.Metadata.IMG_PRODUCT_SQUARE : product.Metadata.IMG_PRODUCT_PORTRAIT,
										Aspect = Aspect.AspectFill,
										IsVisible = product.isLightVersion ? false : true,
								},
								new Label { 
									Text = String.Format(TextResources.ThankyouPackageTransaction, product.ProductName),
									FontAttributes = FontAttributes.Bold,
									HorizontalOptions = LayoutOptions.Start,
									VerticalOptions = LayoutOptions.Center,
									Style = (Style)Application.Current.Resources["DarkGrayLabel"],
									FontSize = 16
								}
							}
						},
						new StackLayout {
							HorizontalOptions = LayoutOptions.FillAndExpand,
							Orientation = StackOrientation.Horizontal,
							Children = {
							    new Label { Text = TextResources.GiveRating, FontAttributes = FontAttributes.Bold, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.End, Style = (Style)Application.Current.Resources["DarkGrayLabel"], FontSize = 12},
							}
						},
						new StackLayout {
							HorizontalOptions = LayoutOptions.FillAndExpand,
							Orientation = StackOrientation.Horizontal,
							Children = {
								(ratingStar = new BaseViewModel  {  HeightRequest = 22, VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand}),
								(okButton = new PurchaseButton() { Text = "OK", WidthRequest = 40})
							}
						}
                    }
                };

                // The tap is attached to the button's InnerLayout, the same element Rate disables
                // while a rating is handled.
                TapGestureRecognizer gestureRecognizer = new TapGestureRecognizer();
                gestureRecognizer.Tapped += async (s, e) =>
                {
                    await RunTask(Rate());
                };
                okButton.InnerLayout.GestureRecognizers.Add(gestureRecognizer);
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("RatingPagePopUp RatingPagePopup() ===> " + e.Message + "\n" + e.StackTrace, true);
            }
        }

        public async Task Rate()
        {
            try
            {
                if (!isRateTapped)
                {
                    isRateTapped = true;
                    // Disabled along with the flag; it is re-enabled only on failure because the
                    // popup closes right after.
                    okButton.InnerLayout.IsEnabled = false;

                    // Analytics go out before the rating call, so they are recorded even if rating
                    // fails; selectedVendor must be non-null here.
                    GoogleAnalyticService.TrackEvent(this, "Product", "Payment Vendor", selectedVendor.VendorName);
                    GoogleAnalyticService.TrackEvent(this, "Product", "Category Confirmed", product.CategoryName);
                    GoogleAnalyticService.TrackEvent(this, "Product", "Rate Product", product.ProductName);

                    // Adds one to starIndex: an index of 2 sends a rating of 3, and an index of -1
                    // gives 0, which skips the rating call below.
                    int rateCount = ratingStar.starIndex + 1;


                    if (rateCount > 0)
                    {
                        await ProductService.giveRating(product.ProductId, rateCount);
                    }

                    // The popup closes only after the rating call finishes; the flag is then
                    // cleared so a later tap can rate again.
                    await ClosePopUp();
                    isRateTapped = false;
                }
            }
            catch (Exception e)
            {
                // Errors are logged, the button is enabled again so the user can retry, and the
                // error is passed on so RunTask shows an alert.
                DebugHelper.WriteLine("RatingPagePopUp Rate() ===> " + e.Message + "\n" + e.StackTrace, true);
                isRateTapped = false;
                okButton.InnerLayout.IsEnabled = true;
                throw;
            }
        }

		private async Task ClosePopUp()
		{
			if (isClosing) return;
			isClosing = true;
			try
			{ 
				// Pops every open popup, not just this one; if this fails, the error is logged and
				// the navigation below still runs.
				await Navigation.PopAllPopupAsync(true);
			}
			catch (Exception e)
			{
				DebugHelper.WriteLine("RatingPagePopUp Rate() Navigation ===> " + e.Message + "\n" + e.StackTrace, true);
			}

			// With neither link pending, the flow continues at payment step 4.
			if (!(download || ddc))
				await PaymentMatrixHelper.NavigateToStep(product, 4);

			if (download)
				await App.Root.Navigation.PushPopupAsync(new DownloadPupup(new ProductViewModel(product), downloadUrl));
			else if (ddc)
				await App.Root.Navigation.PushPopupAsync(new DownloadPupup(new ProductViewModel(product), ddcUrl));
		}

        /// <summary>
        /// Awaits a task the caller has already started, with the page marked busy while it runs.
        /// Failures become an alert or a log entry depending on handleException. caller receives
        /// the calling member's name but is not read here.
        /// </summary>
        protected async Task RunTask(Task task, bool handleException = true, bool lockNavigation = true,
            System.Threading.CancellationTokenSource token = null,
            [CallerMemberName] string caller = "")
        {
            // A cancelled token returns at once, without touching the busy state or awaiting the
            // task.
            if (token != null && token.IsCancellationRequested) return;

            Exception exception = null;

            try
            {
                UpdateIsBusy(true, lockNavigation);
                await task;
                UpdateIsBusy(false);
            }
            catch (TaskCanceledException e)
            {
                // Cancellation is only logged and leaves exception null, so the error block below
                // is skipped.
                DebugHelper.WriteLineError(e, false);
            }
            catch (AggregateException e)
            {
                // Walks down to the innermost exception so the alert reports the root cause rather
                // than the wrapper.
                Exception ex = e.InnerException;
                while (ex.InnerException != null) ex = ex.InnerException;
                exception = ex;
            }
            catch (Exception e)
            {
                exception = e;
            }

            if (exception != null)
            {
                if (handleException)
                {
                    // Shows the inner exception's message when there is one, otherwise the
                    // exception's own.
                    await DisplayAlert("Error", (exception.InnerException ?? exception).Message, "OK");
                }
                else
                {
                    DebugHelper.WriteLineError(exception, false);
                }
                UpdateIsBusy(false);
            }
        }

        /// <summary>
        /// Sets CanNavigate to the opposite of lockNavigation; with the default true it becomes
        /// false.
        /// </summary>
        void UpdateIsBusy(bool isBusy, bool lockNavigation = true)
        {
            this.IsBusy = isBusy;
            CanNavigate = !lockNavigation;
        }
    }
}
