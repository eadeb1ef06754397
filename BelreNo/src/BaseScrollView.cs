/*
 * A ScrollView whose indicator flags default to true and whose bounce flag defaults to false.
 * IsBounces is the bounce flag as a bindable property. With EnableCardScroll the Android renderer
 * reports horizontal drags (scaled down by DistanceSwipe) through ScrollHorizontal, which raises
 * OnXChanged so the page can move its cards one by one, and reports a tap through OnTap, which
 * raises OnTapped.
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

        public bool EnableCardScroll { get; set; }

        public double DistanceSwipe { get; set; } = 1;

        public event EventHandler<PanUpdatedEventArgs> OnXChanged;

        public event EventHandler OnTapped;

        public void ScrollHorizontal(GestureStatus status, int x)
        {
            OnXChanged?.Invoke(this, new PanUpdatedEventArgs(status, 1, x, 0));
        }

        /// <summary>
        /// Called when a card drag ends, just before the Completed ScrollHorizontal that tells the
        /// page; nothing more is needed here.
        /// </summary>
        public void ScrollEnded()
        {
        }

        public void OnTap()
        {
            OnTapped?.Invoke(this, EventArgs.Empty);
        }
    }
}
