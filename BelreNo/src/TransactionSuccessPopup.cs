/*
 * Popup shown after a product transaction that thanks the user, or welcomes them when the category
 * id is "-99", and offers Facebook, Twitter and system share actions for the product. The
 * constructor builds everything into mainLayout but does not set it as Content. OnAppearing
 * fetches the product's successful posts, adds a carousel banner below the layout when there are
 * any, then sets Content and turns on IsSecond. After that, OnSizeAllocated re-binds the banner's
 * item sources on each layout pass. OnAppearing also starts a background refresh of the signed-in
 * user's notifications, and OnDisappearing runs the optional close callback.
 */
using Xamarin.Forms;
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System.Collections.ObjectModel;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Rg.Plugins.Popup.Extensions;
using System.Linq;
using System.Threading.Tasks;
using BelreNo.Localization;

namespace BelreNo
{
    public class TransactionSuccessPopup : PopupPage
    {
        /// <summary>
        /// Replaced in OnAppearing with the fetched posts and re-bound to the banner in
        /// OnSizeAllocated.
        /// </summary>
        private ObservableCollection<ProductViewModel> bannerItems = new ObservableCollection<ProductViewModel>();

        /// <summary>
        /// Callback from the constructor, run in OnDisappearing.
        /// </summary>
        Action _onDisappearAction = null;

        private StackLayout mainLayout;
        private StackLayout firstLayout;
        /// <summary>
        /// Kept so OnAppearing can look up successful posts by its ProductId.
        /// </summary>
        private Product successPostProduct;

        public TransactionSuccessPopup(Product product, Action onClose = null)
        {
            try
            {
                // A tap on the background does not close this popup, so the close icon and share
                // icons are the ways out.
                CloseWhenBackgroundIsClicked = false;

                _onDisappearAction = onClose;

                successPostProduct = product;
                // A null category becomes "0" so the Equals call below cannot hit null; this
                // writes into the caller's product object.
                product.CategoryId = product.CategoryId ?? "0";
                // Only "-99" selects the welcome text; every other id, including the defaulted
                // "0", gets the thank-you text.
                var msg = product.CategoryId.Equals("-99") ? TextResources.Welcome : TextResources.Thankyou;

                // Each side margin is a tenth of the main page width, e.g. a 360-wide page gives
                // 36 per side and leaves 288 for the card.
                mainLayout = new StackLayout
                {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(Application.Current.MainPage.Width/10,0,Application.Current.MainPage.Width /10, 0)
                };

                firstLayout = new StackLayout
                {
                    Padding = new Thickness(16)
                };

                var closeButton = new Image
                {
                    Source = "ic_exit",
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    WidthRequest = 18,
                    HeightRequest = 18
                };
                // Pops every open popup, not just this one, after logging the close event;
                // navigation errors are only logged.
                closeButton.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(async () =>{
                        try
                        {
                            GoogleAnalyticService.TrackEvent(this, "Product","Share","Close");
                            await Navigation.PopAllPopupAsync();
                        }catch(Exception ex)
                        {
                            DebugHelper.WriteLine($"TransactionSuccessPopup TransactionSuccessPopup() Navigation ===> {ex.Message}\n{ex.StackTrace}");
                        }
                    }
                )});

                var closeLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        new Label
                        {
                            Text = msg,
                            HorizontalOptions = LayoutOptions.Fill,
                            VerticalOptions = LayoutOptions.Center,
                            FontAttributes = Xamarin.Forms.FontAttributes.Bold,
                            FontSize = 24
                        },
                        closeButton
                    },
                    Margin = new Thickness(0,0,0,10)
                };

                var vouchLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Children =
                    {
                        new Label
                        {
                            Text = string.Format(TextResources.ThankyouPackageTransaction, product.ProductName),
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            VerticalOptions = LayoutOptions.Center,
                            FontSize = 14
                        },
                        new Label
                        {
                            Text = TextResources.Share,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            VerticalOptions = LayoutOptions.Center,
                            FontSize = 14
                        }
                    },
                    Margin = new Thickness(0,0,0,10)
                };

                var socLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center,
                    Spacing = 16
                };

                var facebook = new Image { Source = "ic_facebook", WidthRequest = 32, HeightRequest = 32 };
                // Removes this popup before handing a view model of the product to the Facebook
                // share.
                facebook.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(async () => {
                        GoogleAnalyticService.TrackEvent(this, "Product","Share","Facebook");
                        await Navigation.RemovePopupPageAsync(this);
                        App.Social.FacebookShare(new ProductViewModel(product,false,false));
                    }
                )});

                var twitter = new Image();
                // Same order as Facebook, but any failure is shown to the user as an error toast.
                twitter.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(async () =>{
                        try
                        {
                            GoogleAnalyticService.TrackEvent(this, "Product","Share","Twitter");
                            await Navigation.RemovePopupPageAsync(this);
                            App.Social.TwitterShare(new ProductViewModel(product,false,false));
                        }catch(Exception ex)
                        {
                            ToastHelper.SendToastError(ex);
                        }
                    }
                )});

                socLayout.Children.Add(facebook);
                socLayout.Children.Add(twitter);

                var extrenal = new Image { Source = "ic_share", WidthRequest = 32, HeightRequest = 32 };
                extrenal.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(async () => {
                        try
                        {
                            GoogleAnalyticService.TrackEvent(this, "Product","Share","Share");
                            await Navigation.RemovePopupPageAsync(this);  

                            // For product id 42 this appends "?id=42" to the deep link constant.
                            var url = Constant.PRODUCT_DEEP_LINK + "?id=" + product.ProductId;

                            // Opens the system share sheet with the product name as text and the
                            // deep link as URL.
                            await CrossShare.Current.Share(new ShareMessage
                            {
                                Title = "welratra",
                                Text = product.ProductName,
                                Url = url
                            });
                       }catch(Exception ex)
                        {
                            DebugHelper.WriteLine($"TransactionSuccessPopUp TransactionSuccessPopUp() Command ===> {ex.Message}\n{ex.StackTrace}");
                        }
                    }
                )});

                socLayout.Children.Add(extrenal);

                // Child order is the vertical order: header with close icon, message lines, then
                // share icons; the banner is appended under them later.
                firstLayout.Children.Add(closeLayout);
                firstLayout.Children.Add(vouchLayout);
                firstLayout.Children.Add(socLayout);

                mainLayout.Children.Add(firstLayout);
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Stays false until OnAppearing has set Content, so layout passes before that leave the
        /// banner alone.
        /// </summary>
        bool IsSecond = false;
        /// <summary>
        /// A default instance; OnAppearing replaces it only when posts exist, otherwise
        /// OnSizeAllocated binds the empty list to this unattached banner.
        /// </summary>
        ProductCarouselBanner banner = new ProductCarouselBanner();

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            try
            {
                if (IsSecond)
                {
                    banner.ItemsSource = bannerItems;
                    banner.SuccessItemsSource = bannerItems;
                }
            }
            catch(Exception sae)
            {
                DebugHelper.WriteLine($"TransactionSuccessPopup OnSizeAllocated() ===> {sae.Message}\n{sae.StackTrace}");
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // Content is still unset while this fetch runs.
                var successPosts = await ProductService.GetSuccessfulPost(successPostProduct.ProductId);

                // The banner is built only when the fetch returns at least one post.
                if (successPosts != null && successPosts.Count() != 0)
                {
                    banner = new ProductCarouselBanner(true)
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.StartAndExpand
                    };

                    // Each post is wrapped as a view model tagged with
                    // ProductCategoryEnum.ZenvezaProduct.
                    var successPostItems = successPosts.Select(x=>new ProductViewModel(x,ProductCategoryEnum.ZenvezaProduct)).ToList();
                    
                    bannerItems = new ObservableCollection<ProductViewModel>(successPostItems);

                    banner.ItemsSource = bannerItems;
                    banner.SuccessItemsSource = bannerItems;
                    mainLayout.Children.Add(banner);
                }

                // Set here or in the catch, so the popup shows its layout once the fetch has
                // finished or failed.
                Content = mainLayout;
                IsSecond = true;

                // StartNew with an async lambda yields a Task<Task>; awaiting it waits only until
                // the inner Task.Delay starts, so OnAppearing does not wait the 4 seconds and
                // inner failures never reach the catch below.
                await Task.Factory.StartNew(async () => {
                    await Task.Delay(4000);

                    if (App.Identity.IsAuthenticated)
                    {
                        // Runs only for authenticated users, and the identity is updated only when
                        // the response has a notification list.
                        var notificationResponse = await NotificationService.GetAll(1);
                        if (notificationResponse?.Notifications != null)
                        {
                            App.Identity.Update(notificationResponse.Notifications);
                        }
                    }
                });
            }
            catch (Exception)
            {
                // On any failure the layout is still shown, without a banner.
                Content = mainLayout;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Runs the constructor's callback, if one was given.
            _onDisappearAction?.Invoke();
        }
    }
}
