/*
 * Code-behind for a product detail page whose data lives in a view model taken from the page's
 * BindingContext. Both constructors start loading the product, its add-ons and its upsells into
 * that view model. When the view model reports a new Product, the "how to" HTML area is rebuilt.
 * The handlers manage scroll padding, add-on selection, links, package transfer and sharing. The
 * two template factories build add-on rows and key/value info rows in code, resolving styles first
 * from the page and then from the application. Every handler except OnAppearing catches its
 * exceptions and reports them through Logger.SendExecption rather than letting them reach the UI.
 */
using BelreNo.Pages.Dashboard.Views;
using BelreNo.Pages.Product.Popups;
using BelreNo.Pages.Product.ViewModels;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using BelreNo.Localization;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Product
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDetailPage : Controls.Bases.BaseContentPage
    {
        /// <summary>
        /// Read from BindingContext on every access, not cached, so it always reflects the current
        /// context; it is null whenever the context is not a ProductDetailViewModel.
        /// </summary>
        private ViewModels.ProductDetailViewModel ViewModel
        {
            get { return this.BindingContext as ViewModels.ProductDetailViewModel; }
        }

        #region Init

        /// <summary>
        /// The view model calls below rely on BindingContext holding a ProductDetailViewModel once
        /// InitializeComponent returns; otherwise ViewModel is null and the first access throws
        /// NullReferenceException.
        /// </summary>
        public ProductDetailPage(string id, BelreNo.Models.UtmInfo utmInfo = null)
        {
            InitializeComponent();

            // utmInfo defaults to null, so Utm is null when the page is opened without UTM info.
            ViewModel.Utm = utmInfo;
            ViewModel.LoadProduct(id);
            ViewModel.LoadAddOnProducts(id);
            ViewModel.LoadUpsellProducts(id);
        }

        /// <summary>
        /// Takes an already built product instead of an id, so Utm is never set here, and a null
        /// product throws when its Id is read.
        /// </summary>
        public ProductDetailPage(ProductInfoViewModel product)
        {
            InitializeComponent();

            ViewModel.LoadProduct(product);
            ViewModel.LoadAddOnProducts(product.Id);
            ViewModel.LoadUpsellProducts(product.Id);
        }

        #endregion

        #region Events

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing runs each time the page becomes visible again, so the screen is tracked
            // on every return to it, not just the first open.
            AnaltyticsService.TrackScreen("Product Detail", "ProductDetailPage");
        }

        private void OnPurchaseDetailViewPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Only Height changes matter; the bottom padding tracks the purchase detail view,
                // so 120 units of height give 120 units of bottom padding and the end of the
                // scroll content can move clear of it.
                if (e.PropertyName == nameof(VisualElement.Height))
                {
                    scrollView.Padding = new Thickness(0, 0, 0, viewPurchaseDetail.Height);
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        private void OnProductAddOnCheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                var radioButton = sender as RadioButton;

                // The add-on template binds each radio button's BindingContext to its list item,
                // which is how the item is recovered here.
                var addOnProduct = radioButton.BindingContext as ProductInfoViewModel;
                ViewModel.Product.ProductAddOn = addOnProduct;
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        private void OnHowToLinkClicked(object sender, ClickedEventArgs e)
        {
            try
            {
                // A null Parameter makes ToString throw, which lands in the catch below.
                var url = e.Parameter.ToString();
                if (StringHelper.IsEmpty(url))
                    return;

                // Deeplinks are handled inside the app by NavigationService; any other URL opens
                // in the system preferred browser with its title shown.
                if (AppConstant.IsDeeplink(url))
                {
                    Utils.NavigationService.ExecuteDeeplink(new Uri(url));
                }
                else
                {
                    // OpenAsync is not awaited, so the handler returns without waiting for the
                    // browser to open.
                    Browser.OpenAsync(url, new BrowserLaunchOptions
                    {
                        LaunchMode = BrowserLaunchMode.SystemPreferred,
                        TitleMode = BrowserTitleMode.Show
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        #endregion

        #region Actions

        private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Only a change to Product rebuilds the label; other view model properties are
                // ignored.
                if (e.PropertyName == nameof(ViewModel.Product))
                {
                    // A new HtmlLabel replaces the previous content each time, and its colors come
                    // straight from the application resources, so page-level overrides do not
                    // apply here.
                    var htmlLabel = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel
                    {
                        Text = ViewModel.Product.ContentHowTo,
                        TextColor = (Color)Application.Current.Resources["ColorGrey"],
                        FontSize = 14,
                        LineHeight = 1.3,
                        LinkColor = (Color)Application.Current.Resources["ColorOrange"],
                    };
                    viewContentHowTo.Content = htmlLabel;
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        public async void TransferPackageClicked(object sender, EventArgs ea)
        {
            try
            {
                // An EventArgs that is not a TappedEventArgs throws InvalidCastException here,
                // which is caught and logged.
                var e = (TappedEventArgs)ea;
                // Signed-in users get the add-number popup for the current product; others see a
                // snack bar whose action pushes the login page.
                if (AppPreferences.IsAuthenticated())
                    await Utils.NavigationService.PushPopup(new Popups.AddNumberPopUp(ViewModel.Product));
                else
                    Messenger.SendSnackBar(TextResources.PleaseLoginUsingZenvezaNumberToContinue, TextResources.Login, () => Utils.NavigationService.Push(new Authentication.LoginPage(), true));
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        private async void OnShareClicked(object sender, EventArgs e)
        {
            try
            {
                // Sharing is skipped until a product has been loaded.
                if (ViewModel.Product == null)
                    return;

                // The link is DEEPLINK_URL followed by "product?id=" and the product Id, so an Id
                // of 42 yields a URL ending in "product?id=42".
                ShareTextRequest request = new ShareTextRequest()
                {
                    Uri = $"{AppConstant.DEEPLINK_URL}product?id={ViewModel.Product.Id}"
                };
                request.Title = "Share " + ViewModel.Product.Name;
                await Share.RequestAsync(request);

                // Both analytics events are logged only after RequestAsync completes, one with
                // category arguments and one with an item_name parameter.
                AnaltyticsService.LogEvent("Share", "Product", ViewModel.Product.Name);
                AnaltyticsService.LogEvent("share", new System.Collections.Generic.Dictionary<string, string> { { "item_name", ViewModel.Product.Name } });
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        #endregion

        #region Templates

        /// <summary>
        /// Page resources win over application resources; a key missing from both makes the
        /// application dictionary lookup throw, and a value of another type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        private T GetResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;

            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds the row template for key/value items whose Value exposes IconType, Value,
        /// BottomLeft and BottomRight. The icon fills column 0 across both rows, the top row pairs
        /// Key with the main value, and the bottom row holds two small captions. The outer grid
        /// declares no rows, so its rows come from the Row and RowSpan settings.
        /// </summary>
        private DataTemplate CreateProductInfoTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid { ColumnSpacing = 10 };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var icon = new Controls.Bases.BaseImage
                {
                    IconColor = GetResource<Color>("ColorGrey"),
                    HeightRequest = 30,
                    WidthRequest = 30,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                // The icon source is produced from the IconType string by the stringToIconConveter
                // resource.
                icon.SetBinding(Image.SourceProperty, new Binding("Value.IconType", converter: GetResource<IValueConverter>("stringToIconConveter")));
                Grid.SetColumn(icon, 0);
                Grid.SetRow(icon, 0);
                Grid.SetRowSpan(icon, 2);
                grid.Children.Add(icon);

                var topGrid = new Grid();
                Grid.SetColumn(topGrid, 1);
                Grid.SetRow(topGrid, 0);

                var keyLabel = new Controls.Bases.BaseLabel
                {
                    TextColor = GetResource<Color>("ColorGrey"),
                    FontFamily = GetResource<string>("FontMedium")
                };
                keyLabel.SetBinding(Label.TextProperty, "Key");
                Grid.SetColumn(keyLabel, 0);
                Grid.SetRow(keyLabel, 0);
                topGrid.Children.Add(keyLabel);

                var valueLabel = new Controls.Bases.BaseLabel
                {
                    FontFamily = GetResource<string>("FontBold"),
                    HorizontalTextAlignment = TextAlignment.End
                };
                valueLabel.SetBinding(Label.TextProperty, "Value.Value");
                Grid.SetColumn(valueLabel, 1);
                Grid.SetRow(valueLabel, 0);
                topGrid.Children.Add(valueLabel);

                grid.Children.Add(topGrid);

                var bottomGrid = new Grid();
                Grid.SetColumn(bottomGrid, 1);
                Grid.SetRow(bottomGrid, 1);

                var bottomLeftLabel = new Controls.Bases.BaseLabel
                {
                    FontSize = 12,
                    TextColor = Color.FromHex("#979797")
                };
                bottomLeftLabel.SetBinding(Label.TextProperty, "Value.BottomLeft");
                Grid.SetColumn(bottomLeftLabel, 0);
                Grid.SetRow(bottomLeftLabel, 0);
                bottomGrid.Children.Add(bottomLeftLabel);

                var bottomRightLabel = new Controls.Bases.BaseLabel
                {
                    FontSize = 12,
                    TextColor = Color.FromHex("#979797"),
                    HorizontalTextAlignment = TextAlignment.End
                };
                bottomRightLabel.SetBinding(Label.TextProperty, "Value.BottomRight");
                Grid.SetColumn(bottomRightLabel, 1);
                Grid.SetRow(bottomRightLabel, 0);
                bottomGrid.Children.Add(bottomRightLabel);

                grid.Children.Add(bottomGrid);

                return grid;
            });
        }

        private DataTemplate CreateAddOnProductTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // Every generated row carries the same group name, so the radio buttons of all
                // add-on rows act as one group and checking one unchecks the others.
                grid.SetValue(RadioButtonGroup.GroupNameProperty, "AddProducts");
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                // After the two Auto columns, the name takes 6 and the price 4 of 10 star shares,
                // so 300 units of leftover width give 180 to the name and 120 to the price.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var radioButton = new RadioButton
                {
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 30,
                    ControlTemplate = GetResource<ControlTemplate>("RadioButtonTemplate")
                };
                // Binding the radio button's context to the item itself is what lets
                // OnProductAddOnCheckedChanged read the add-on product from the sender.
                radioButton.SetBinding(BindableObject.BindingContextProperty, ".");
                // Each row created from the template subscribes its own radio button to the same
                // page handler.
                radioButton.CheckedChanged += OnProductAddOnCheckedChanged;
                Grid.SetColumn(radioButton, 0);
                Grid.SetRow(radioButton, 0);
                grid.Children.Add(radioButton);

                var image = new FFImageLoading.Forms.CachedImage
                {
                    LoadingPlaceholder = ImageSource.FromFile("img_placeholder_square"),
                    ErrorPlaceholder = ImageSource.FromFile("img_placeholder_square"),
                    Aspect = Aspect.Fill
                };
                // The placeholder image is shown both when Metadata.ImageSquare cannot be resolved
                // and when it is null.
                image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("Metadata.ImageSquare")
                {
                    FallbackValue = "img_placeholder_square",
                    TargetNullValue = "img_placeholder_square"
                });

                var frame = new Controls.BaseFrame
                {
                    BackgroundColor = Color.White,
                    CornerRadius = 5,
                    HeightRequest = 50,
                    WidthRequest = 50,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 0, 10, 0),
                    Padding = new Thickness(0),
                    Content = image
                };
                Grid.SetColumn(frame, 1);
                Grid.SetRow(frame, 0);
                grid.Children.Add(frame);

                var nameLabel = new Controls.Bases.BaseLabel
                {
                    TextColor = GetResource<Color>("ColorGrey"),
                    FontFamily = GetResource<string>("FontMedium"),
                    VerticalTextAlignment = TextAlignment.Center
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                Grid.SetColumn(nameLabel, 2);
                Grid.SetRow(nameLabel, 0);
                grid.Children.Add(nameLabel);

                var priceLabel = new Controls.Bases.BaseLabel
                {
                    TextColor = GetResource<Color>("ColorGrey"),
                    FontFamily = GetResource<string>("FontMedium"),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.End
                };
                priceLabel.SetBinding(Label.TextProperty, "Price");
                Grid.SetColumn(priceLabel, 3);
                Grid.SetRow(priceLabel, 0);
                grid.Children.Add(priceLabel);

                return grid;
            });
        }

        #endregion

    }
}
