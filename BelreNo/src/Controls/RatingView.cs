/*
 * Row of five stars: the first Position stars show StarImageSelected and the others StarImage,
 * each Size wide. Tapping star n (1 to 5) sets Position to n and raises StarSelected with n,
 * unless DisableClick is set.
 */
using System;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class RatingView : StackLayout
    {
        public static readonly BindableProperty StarImageProperty = BindableProperty.Create(nameof(StarImage), typeof(ImageSource), typeof(RatingView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((RatingView)bindable).UpdateStars());

        public ImageSource StarImage
        {
            get => (ImageSource)GetValue(StarImageProperty);
            set => SetValue(StarImageProperty, value);
        }

        public static readonly BindableProperty StarImageSelectedProperty = BindableProperty.Create(nameof(StarImageSelected), typeof(ImageSource), typeof(RatingView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((RatingView)bindable).UpdateStars());

        public ImageSource StarImageSelected
        {
            get => (ImageSource)GetValue(StarImageSelectedProperty);
            set => SetValue(StarImageSelectedProperty, value);
        }

        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(double), typeof(RatingView), 0d,
            propertyChanged: (bindable, oldValue, newValue) => ((RatingView)bindable).UpdateStars());

        public double Position
        {
            get => (double)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public static readonly BindableProperty SizeProperty = BindableProperty.Create(nameof(Size), typeof(double), typeof(RatingView), 15d,
            propertyChanged: (bindable, oldValue, newValue) => ((RatingView)bindable).UpdateStars());

        public double Size
        {
            get => (double)GetValue(SizeProperty);
            set => SetValue(SizeProperty, value);
        }

        public static readonly BindableProperty DisableClickProperty = BindableProperty.Create(nameof(DisableClick), typeof(bool), typeof(RatingView), false);

        public bool DisableClick
        {
            get => (bool)GetValue(DisableClickProperty);
            set => SetValue(DisableClickProperty, value);
        }

        public event EventHandler<SelectedPositionChangedEventArgs> StarSelected;

        public RatingView()
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = 2;
            for (int i = 1; i <= 5; i++)
            {
                var star = new Image();
                var position = i;
                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += (sender, e) =>
                {
                    if (DisableClick) return;
                    Position = position;
                    StarSelected?.Invoke(this, new SelectedPositionChangedEventArgs(position));
                };
                star.GestureRecognizers.Add(tapGesture);
                Children.Add(star);
            }
            UpdateStars();
        }

        void UpdateStars()
        {
            for (int i = 0; i < Children.Count; i++)
            {
                var star = (Image)Children[i];
                star.Source = i < Math.Round(Position) ? StarImageSelected : StarImage;
                star.WidthRequest = star.HeightRequest = Size;
            }
        }
    }
}
