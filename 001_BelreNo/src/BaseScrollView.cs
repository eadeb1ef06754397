/*
 * A ScrollView whose indicator flags default to true and whose bounce flag defaults to false.
 * IsBounces is the bounce flag as a bindable property. With EnableCardScroll, drags on it are
 * reported through OnXChanged so the page can move its cards one by one (DistanceSwipe is the
 * platform's swipe threshold); OnTapped is raised by a tap on it.
 */
using System;
using Xamarin.Forms;

namespace BelreNo
{
    public class BaseScrollView : ScrollView
    {
        public bool ShowVerticalScrollIndicator { get; set; } = true;
        public bool ShowHorizontalScrollIndicator { get; set; } = true;

        public bool UseBounces { get; set; }

        public static readonly BindableProperty IsBouncesProperty = BindableProperty.Create(nameof(IsBounces), typeof(bool), typeof(BaseScrollView), false,
            propertyChanged: (bindable, oldValue, newValue) => ((BaseScrollView)bindable).UseBounces = (bool)newValue);

        public bool IsBounces
        {
            get => (bool)GetValue(IsBouncesProperty);
            set => SetValue(IsBouncesProperty, value);
        }

        public double DistanceSwipe { get; set; }

        public event EventHandler<PanUpdatedEventArgs> OnXChanged;

        bool enableCardScroll;
        public bool EnableCardScroll
        {
            get => enableCardScroll;
            set
            {
                if (value && !enableCardScroll)
                {
                    var panGesture = new PanGestureRecognizer();
                    panGesture.PanUpdated += (sender, e) => OnXChanged?.Invoke(this, e);
                    GestureRecognizers.Add(panGesture);
                }
                enableCardScroll = value;
            }
        }

        EventHandler onTapped;
        TapGestureRecognizer tapGesture;
        public event EventHandler OnTapped
        {
            add
            {
                if (tapGesture == null)
                {
                    tapGesture = new TapGestureRecognizer();
                    tapGesture.Tapped += (sender, e) => onTapped?.Invoke(this, EventArgs.Empty);
                    GestureRecognizers.Add(tapGesture);
                }
                onTapped += value;
            }
            remove { onTapped -= value; }
        }
    }
}
