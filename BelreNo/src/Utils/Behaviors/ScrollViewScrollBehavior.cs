/*
 * Exposes how far a ScrollView is scrolled (ScrollY), so other views can bind to it.
 */
using Xamarin.Forms;

namespace BelreNo.Utils.Behaviors
{
    public class ScrollViewScrollBehavior : Behavior<ScrollView>
    {
        public static readonly BindableProperty ScrollYProperty =
            BindableProperty.Create(nameof(ScrollY), typeof(double), typeof(ScrollViewScrollBehavior), 0d);

        public double ScrollY
        {
            get => (double)GetValue(ScrollYProperty);
            set => SetValue(ScrollYProperty, value);
        }

        protected override void OnAttachedTo(ScrollView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.Scrolled += OnScrolled;
        }

        protected override void OnDetachingFrom(ScrollView bindable)
        {
            bindable.Scrolled -= OnScrolled;
            base.OnDetachingFrom(bindable);
        }

        void OnScrolled(object sender, ScrolledEventArgs e)
        {
            ScrollY = e.ScrollY;
        }
    }
}
