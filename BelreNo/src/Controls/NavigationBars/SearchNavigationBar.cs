/*
 * Top bar of the dashboard and web pages, fading in like TitleNavigationBar: Opacity fades only its
 * background, and IsLightTheme turns the close icon black (light) or white (dark). With
 * HasCloseButton it shows a close icon that goes back from the page.
 */
using BelreNo.Controls.Bases;
using Xamarin.Forms;

namespace BelreNo.Controls.NavigationBars
{
    public class SearchNavigationBar : Grid
    {
        public static readonly BindableProperty HasCloseButtonProperty = BindableProperty.Create(nameof(HasCloseButton), typeof(bool), typeof(SearchNavigationBar), false,
            propertyChanged: (bindable, oldValue, newValue) => ((SearchNavigationBar)bindable).imageClose.IsVisible = (bool)newValue);

        public bool HasCloseButton
        {
            get => (bool)GetValue(HasCloseButtonProperty);
            set => SetValue(HasCloseButtonProperty, value);
        }

        public static readonly BindableProperty IsLightThemeProperty = BindableProperty.Create(nameof(IsLightTheme), typeof(bool), typeof(SearchNavigationBar), true,
            propertyChanged: (bindable, oldValue, newValue) => ((SearchNavigationBar)bindable).imageClose.IconColor = (bool)newValue ? Color.Black : Color.White);

        public bool IsLightTheme
        {
            get => (bool)GetValue(IsLightThemeProperty);
            set => SetValue(IsLightThemeProperty, value);
        }

        public static readonly new BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(SearchNavigationBar), 1d,
            propertyChanged: (bindable, oldValue, newValue) => ((SearchNavigationBar)bindable).layoutBackground.Opacity = (double)newValue);

        public new double Opacity
        {
            get => (double)GetValue(OpacityProperty);
            set => SetValue(OpacityProperty, value);
        }

        readonly BoxView layoutBackground;
        readonly BaseImage imageClose;

        public SearchNavigationBar()
        {
            layoutBackground = new BoxView { Color = Color.White };
            imageClose = new BaseImage { Source = "ic_close_navigation", HeightRequest = 20, WidthRequest = 20, Margin = new Thickness(20, 10), HorizontalOptions = LayoutOptions.Start, IsVisible = false };
            imageClose.Clicked += async (sender, e) => await Navigation.PopAsync();
            Children.Add(layoutBackground);
            Children.Add(imageClose);
        }
    }
}
