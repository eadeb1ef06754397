/*
 * List row that handles its own taps: ExecuteClickEvent raises Click with CommandParameter and
 * ExecuteLongPressEvent raises LongClicked. The Android cell renderer calls them from the row's
 * click and long-click listeners; a tap on the row's view calls ExecuteClickEvent too.
 */
using System;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class NewNotificationViewCell : ViewCell
    {
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(NewNotificationViewCell), null, BindingMode.TwoWay);

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public event EventHandler<ClickedEventArgs> Click;
        public event EventHandler LongClicked;

        public void ExecuteClickEvent()
        {
            Click?.Invoke(this, new ClickedEventArgs(ButtonsMask.Primary, CommandParameter));
        }

        public void ExecuteLongPressEvent()
        {
            LongClicked?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(View) && View != null)
            {
                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += (sender, e) => ExecuteClickEvent();
                View.GestureRecognizers.Add(tapGesture);
            }
        }
    }
}
