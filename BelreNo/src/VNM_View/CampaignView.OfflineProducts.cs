/*
 * Builds the offline-products part of the campaign page: a click handler that swaps the app's root
 * page, and a factory for the card template used to show each product. Each card stacks an image,
 * a name label and a buy button in a three-row grid, all bound to the product item. The button's
 * command is the exception, bound to the `campaign` element's binding context instead of the item.
 */
using System;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.Models;
using BelreNo;
using FFImageLoading.Forms;


namespace BelreNo.VNM_View
{
    public partial class CampaignView : ContentPage
    {

        /// <summary>
        /// Replaces the application's root with a fresh NavigationPage rooted at MusikkuPage, so
        /// the current navigation stack is dropped rather than pushed onto, and back navigation
        /// cannot return here.
        /// </summary>
        void Handle_OfflineProductsClicked(object sender, System.EventArgs e)
        {
            var nextPage = new NavigationPage(new MusikkuPage());
            App.Current.MainPage = nextPage;
        }

        DataTemplate CreateProductTemplate()
        {
            // The lambda runs once for every card the list creates, so each card gets its own
            // controls; bindings without a source resolve against that card's product item.
            return new DataTemplate(() =>
            {
                var card = new ExtendedFrame
                {
                    Margin = new Thickness(5),
                    Padding = new Thickness(0),
                    ShadowRadius = 0.1,
                    ShadowOpacity = 0.1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                card.SetBinding(VisualElement.WidthRequestProperty, "Witdh");

                var grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Three auto-height rows hold, in order, the image, the name and the button.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // The static banner and the cached image both sit in row 0 with the same size
                // bindings, so the banner stays visible beneath the product image until that image
                // draws over it.
                var banner = new Image
                {
                    Aspect = Aspect.AspectFit,
                    Source = "product_banner_rfu",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(banner, 0);
                banner.SetBinding(VisualElement.HeightRequestProperty, "Hieght");
                banner.SetBinding(VisualElement.WidthRequestProperty, "Witdh");
                grid.Children.Add(banner);

                // With RetryCount 0 a failed download is not retried, and the error placeholder is
                // shown instead.
                var productImage = new CachedImage
                {
                    Aspect = Aspect.AspectFit,
                    RetryCount = 0,
                    RetryDelay = 200,
                    TransparencyEnabled = false,
                    LoadingPlaceholder = "product_banner_rfu",
                    ErrorPlaceholder = "product_banner_rfu",
                    DownsampleToViewSize = true
                };
                Grid.SetRow(productImage, 0);
                productImage.SetBinding(VisualElement.HeightRequestProperty, "Hieght");
                productImage.SetBinding(VisualElement.WidthRequestProperty, "Witdh");
                productImage.SetBinding(CachedImage.DownsampleWidthProperty, "Witdh");
                productImage.SetBinding(CachedImage.SourceProperty, "image");
                grid.Children.Add(productImage);

                object labelStyle;
                // Looks in the page's resources first and falls back to the application's; if
                // neither holds the key, the application indexer throws.
                if (Resources == null || !Resources.TryGetValue("LightGrayLabel", out labelStyle))
                    labelStyle = Application.Current.Resources["LightGrayLabel"];

                var nameLabel = new Label
                {
                    FontSize = 14,
                    FontAttributes = FontAttributes.Bold,
                    Style = (Style)labelStyle,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Margin = new Thickness(5, 10)
                };
                Grid.SetRow(nameLabel, 1);
                nameLabel.SetBinding(Label.TextProperty, "productName");
                grid.Children.Add(nameLabel);

                var buyButton = new Button
                {
                    BackgroundColor = Color.White,
                    TextColor = Color.Teal,
                    BorderColor = Color.Teal,
                    BorderWidth = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 30,
                    Margin = new Thickness(5)
                };
                Grid.SetRow(buyButton, 2);
                // A tap both raises Handle_Clicked and executes the bound command with the item's
                // productId as its parameter.
                buyButton.Clicked += Handle_Clicked;
                buyButton.SetBinding(Button.CommandParameterProperty, "productId");
                // The explicit source makes DetailCommand come from the binding context of
                // `campaign`, not from the product item.
                buyButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.DetailCommand", source: campaign));
                buyButton.SetBinding(Button.TextProperty, "buttonBuy");
                grid.Children.Add(buyButton);

                card.Content = grid;
                return card;
            });
        }

    }
}
