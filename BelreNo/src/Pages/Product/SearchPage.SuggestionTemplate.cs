using BelreNo.Controls.Bases;
using BelreNo.Pages.Product.ViewModels;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Product
{
    public partial class SearchPage : BaseContentPage
    {
        #region DataTemplate
        /// <summary>
        /// Builds the row template for search suggestions, where each row shows a search icon, the
        /// suggestion text and a lookup icon side by side.
        /// </summary>
        public Xamarin.Forms.DataTemplate LoadDataTemplate()
        {
            // The factory runs once per row the list creates, so every row gets its own layout,
            // tap recognizer and event subscription rather than sharing one.
            return new Xamarin.Forms.DataTemplate(() =>
            {
                var suggestionItemLayout = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 20,
                    Padding = new Thickness(25, 15)
                };
                // When hovered, the row scales to 1.2 times its size, and the effect uses the
                // platform's native touch animation.
                suggestionItemLayout.SetValue(Xamarin.CommunityToolkit.Effects.TouchEffect.HoveredScaleProperty, 1.2);
                suggestionItemLayout.SetValue(Xamarin.CommunityToolkit.Effects.TouchEffect.NativeAnimationProperty, true);
                var itemTapped = new TapGestureRecognizer();
                itemTapped.Tapped += OnItemSuggestionTapped;
                // The "." path binds to the row's own item, so the tap handler receives the
                // suggestion itself as its command parameter.
                itemTapped.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                suggestionItemLayout.GestureRecognizers.Add(itemTapped);

                #region IconLeft
                var iconLeft = new BaseImage()
                {
                    Source = ImageSource.FromFile("ic_search"),
                    IconColor = Color.FromHex("#6A757C"),
                    HeightRequest = 20,
                    WidthRequest = 20,
                    VerticalOptions = LayoutOptions.Center
                };

                // Each child receives the same "." binding, so a parameter read from any element
                // of the row refers to the same suggestion.
                iconLeft.SetBinding(BaseImage.CommandParameterProperty, ".");

                suggestionItemLayout.Children.Add(iconLeft);
                #endregion

                #region Title
                // The resource lookups and casts throw if "ColorGrey" or "FontBold" is missing
                // from the application resources or has another type.
                var suggestionTitle = new BaseLabel()
                {
                    TextColor = (Color)Application.Current.Resources["ColorGrey"],
                    FontFamily = (string)Application.Current.Resources["FontBold"],
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                // The suggestion item itself is shown as the text.
                suggestionTitle.SetBinding(Label.TextProperty, ".");
                suggestionTitle.SetBinding(BaseLabel.CommandParameterProperty, ".");

                suggestionItemLayout.Children.Add(suggestionTitle);
                #endregion

                #region IconRight
                var iconRight = new BaseImage()
                {
                    Source = ImageSource.FromFile("ic_lookup"),
                    IconColor = Color.FromHex("#6A757C"),
                    HeightRequest = 20,
                    WidthRequest = 20,
                    VerticalOptions = LayoutOptions.Center
                };

                iconRight.SetBinding(BaseImage.CommandParameterProperty, ".");

                suggestionItemLayout.Children.Add(iconRight);
                #endregion

                // Child order gives left icon, title, right icon; FillAndExpand on the title
                // pushes the right icon to the far edge.
                return suggestionItemLayout;
            });
        }
        #endregion
    }
}
