/*
 * Row of dots for a carousel: one per item of ItemsSource, the one at Position showing
 * SelectedIndicator and the others UnselectedIndicator, each IndicatorWidth by IndicatorHeight.
 */
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class CarouselIndicators : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselIndicators), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CarouselIndicators)bindable).CreateIndicators());

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselIndicators), 0,
            propertyChanged: (bindable, oldValue, newValue) => ((CarouselIndicators)bindable).UpdateIndicators());

        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public static readonly BindableProperty SelectedIndicatorProperty = BindableProperty.Create(nameof(SelectedIndicator), typeof(ImageSource), typeof(CarouselIndicators), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CarouselIndicators)bindable).UpdateIndicators());

        public ImageSource SelectedIndicator
        {
            get => (ImageSource)GetValue(SelectedIndicatorProperty);
            set => SetValue(SelectedIndicatorProperty, value);
        }

        public static readonly BindableProperty UnselectedIndicatorProperty = BindableProperty.Create(nameof(UnselectedIndicator), typeof(ImageSource), typeof(CarouselIndicators), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CarouselIndicators)bindable).UpdateIndicators());

        public ImageSource UnselectedIndicator
        {
            get => (ImageSource)GetValue(UnselectedIndicatorProperty);
            set => SetValue(UnselectedIndicatorProperty, value);
        }

        public static readonly BindableProperty IndicatorWidthProperty = BindableProperty.Create(nameof(IndicatorWidth), typeof(double), typeof(CarouselIndicators), 10d,
            propertyChanged: (bindable, oldValue, newValue) => ((CarouselIndicators)bindable).UpdateIndicators());

        public double IndicatorWidth
        {
            get => (double)GetValue(IndicatorWidthProperty);
            set => SetValue(IndicatorWidthProperty, value);
        }

        public static readonly BindableProperty IndicatorHeightProperty = BindableProperty.Create(nameof(IndicatorHeight), typeof(double), typeof(CarouselIndicators), 10d,
            propertyChanged: (bindable, oldValue, newValue) => ((CarouselIndicators)bindable).UpdateIndicators());

        public double IndicatorHeight
        {
            get => (double)GetValue(IndicatorHeightProperty);
            set => SetValue(IndicatorHeightProperty, value);
        }

        public CarouselIndicators()
        {
            Orientation = StackOrientation.Horizontal;
        }

        void CreateIndicators()
        {
            Children.Clear();
            foreach (var item in ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                Children.Add(new Image());
            }
            UpdateIndicators();
        }

        void UpdateIndicators()
        {
            for (int i = 0; i < Children.Count; i++)
            {
                var indicator = (Image)Children[i];
                indicator.Source = i == Position ? SelectedIndicator : UnselectedIndicator;
                indicator.WidthRequest = IndicatorWidth;
                indicator.HeightRequest = IndicatorHeight;
            }
        }
    }
}
