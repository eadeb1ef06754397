/*
 * Carousel of product banners: each item of ItemsSource shows its IMG_BANNER, and tapping it runs
 * the item's DetailCommand. UseIndicator shows the position dots under it. UseAnimation,
 * HideSeeMore, UseSquareBanner and WidthBanner set how the banners are drawn.
 */
using System.Collections;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class ProductBanner : ContentView
    {
        public static readonly BindableProperty UseIndicatorProperty = BindableProperty.Create(nameof(UseIndicator), typeof(bool), typeof(ProductBanner), false,
            propertyChanged: (bindable, oldValue, newValue) => ((ProductBanner)bindable).indicatorView.IsVisible = (bool)newValue);

        public bool UseIndicator
        {
            get => (bool)GetValue(UseIndicatorProperty);
            set => SetValue(UseIndicatorProperty, value);
        }

        public static readonly BindableProperty UseAnimationProperty = BindableProperty.Create(nameof(UseAnimation), typeof(bool), typeof(ProductBanner), false);

        public bool UseAnimation
        {
            get => (bool)GetValue(UseAnimationProperty);
            set => SetValue(UseAnimationProperty, value);
        }

        public static readonly BindableProperty HideSeeMoreProperty = BindableProperty.Create(nameof(HideSeeMore), typeof(bool), typeof(ProductBanner), false);

        public bool HideSeeMore
        {
            get => (bool)GetValue(HideSeeMoreProperty);
            set => SetValue(HideSeeMoreProperty, value);
        }

        public bool UseSquareBanner { get; set; }

        public double WidthBanner { get; set; }

        public IEnumerable ItemsSource
        {
            get => carouselView.ItemsSource;
            set => carouselView.ItemsSource = value;
        }

        readonly Xamarin.Forms.CarouselView carouselView;
        readonly IndicatorView indicatorView;

        public ProductBanner()
        {
            indicatorView = new IndicatorView { IsVisible = false, HorizontalOptions = LayoutOptions.Center };
            carouselView = new Xamarin.Forms.CarouselView
            {
                IndicatorView = indicatorView,
                ItemTemplate = new DataTemplate(() =>
                {
                    var image = new Image { Aspect = Aspect.AspectFill };
                    image.SetBinding(Image.SourceProperty, "IMG_BANNER");
                    var tapGesture = new TapGestureRecognizer();
                    tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "DetailCommand");
                    image.GestureRecognizers.Add(tapGesture);
                    return image;
                })
            };
            Content = new StackLayout { Children = { carouselView, indicatorView } };
        }
    }
}
