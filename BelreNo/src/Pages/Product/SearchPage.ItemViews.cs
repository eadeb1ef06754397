/*
 * Builds the search page's list item views in code rather than XAML: product cards, category
 * suggestion rows and search history rows. Each view binds to its whole list item and sends taps
 * to page handlers with that item as the command parameter, so the handlers know which entry was
 * hit. Fonts and colours come from GetStaticResource, which checks the page's resources before the
 * application's.
 */
using BelreNo.Controls;
using BelreNo.Controls.Bases;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Product
{
    public partial class SearchPage : BaseContentPage
    {
        /// <summary>
        /// Each read of this property builds a new DataTemplate, and the list creates one product
        /// view per item through CreateProductItem.
        /// </summary>
        private DataTemplate ProductItemTemplate => new DataTemplate(CreateProductItem);

        private DataTemplate SearchHistoryItemTemplate => new DataTemplate(CreateSearchHistoryItem);

        /// <summary>
        /// Page resources win over application resources with the same key. A key found in neither
        /// falls through to the application indexer, whose failure is not caught here.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }

        private View CreateProductItem()
        {
            var layout = new StackLayout
            {
                Spacing = 10,
                WidthRequest = 90,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += OnProductTapped;
            // Binding "." passes the bound product itself to OnProductTapped.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            layout.GestureRecognizers.Add(tapGesture);

            var frame = new BaseFrame
            {
                BackgroundColor = Color.White,
                CornerRadius = 10f,
                HeightRequest = 80,
                WidthRequest = 80,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(0),
                Margin = new Thickness(5)
            };
            Grid.SetColumn(frame, 0);

            var image = new CachedImage();
            // FallbackValue covers a path that cannot resolve, such as a null Metadata, and
            // TargetNullValue covers a null image value, so both show the placeholder.
            image.SetBinding(CachedImage.SourceProperty, new Binding("Metadata.ImageSquare")
            {
                FallbackValue = "img_placeholder_square",
                TargetNullValue = "img_placeholder_square"
            });
            // These placeholders cover the time while the image downloads and the case where
            // loading fails.
            image.LoadingPlaceholder = "img_placeholder_square";
            image.ErrorPlaceholder = "img_placeholder_square";

            frame.Content = image;
            layout.Children.Add(frame);

            var nameGrid = new Grid();

            var nameLabel = new BaseLabel();
            nameLabel.SetBinding(Label.TextProperty, "Name");
            // The cast expects the FontBold resource to be a string font family name.
            nameLabel.FontFamily = (string)GetStaticResource("FontBold");
            nameLabel.LineHeight = 1.3;
            nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
            // Long names are cut to two lines ending in an ellipsis, which keeps every card in the
            // 90-wide column the same height.
            nameLabel.MaxLines = 2;

            nameGrid.Children.Add(nameLabel);
            layout.Children.Add(nameGrid);

            return layout;
        }

        private View LoadCategoryTemplate()
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 20,
                Padding = new Thickness(25, 15)
            };

            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += OnCategorySuggestionTapped;
            // As with products, the tapped category item itself becomes the command parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            layout.GestureRecognizers.Add(tapGesture);

            var icon = new BaseImage { HeightRequest = 30, WidthRequest = 30, VerticalOptions = LayoutOptions.Center };
            icon.SetBinding(Image.SourceProperty, "Icon");
            layout.Children.Add(icon);

            var nameLabel = new BaseLabel();
            nameLabel.SetBinding(Label.TextProperty, "Name");
            nameLabel.FontFamily = (string)GetStaticResource("FontBold");
            nameLabel.VerticalTextAlignment = TextAlignment.Center;
            nameLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            layout.Children.Add(nameLabel);

            return layout;
        }

        /// <summary>
        /// The bound item is used directly as the label's text, so each history entry is a value
        /// shown as-is, such as a keyword string.
        /// </summary>
        private View CreateSearchHistoryItem()
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 15)
            };

            var keywordLabel = new BaseLabel();
            keywordLabel.SetBinding(Label.TextProperty, ".");
            keywordLabel.TextColor = (Color)GetStaticResource("ColorGrey");
            keywordLabel.FontFamily = (string)GetStaticResource("FontBold");
            keywordLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            // The label and the close icon both carry the same entry, so the open and remove
            // handlers can tell which entry was tapped.
            keywordLabel.SetBinding(BaseLabel.CommandParameterProperty, ".");
            keywordLabel.Clicked += OnItemSearchHistoryTapped;
            layout.Children.Add(keywordLabel);

            var removeImage = new BaseImage();
            removeImage.Source = "ic_close";
            // The close icon is tinted a fixed grey from a hex literal, not from a theme resource.
            removeImage.SetValue(BaseImage.IconColorProperty, Color.FromHex("#AAAAAA"));
            removeImage.HeightRequest = 15;
            removeImage.WidthRequest = 15;
            removeImage.VerticalOptions = LayoutOptions.Center;
            removeImage.SetBinding(BaseImage.CommandParameterProperty, ".");
            removeImage.Clicked += OnRemoveItemSearchHistoryClicked;
            layout.Children.Add(removeImage);

            return layout;
        }
    }
}
