/*
 * Image floating over the dashboard; a tap on it raises Clicked.
 */
using System;
using Xamarin.Forms;

namespace BelreNo.Pages.Dashboard.Views
{
    public class FloatingButton : Image
    {
        public event EventHandler<ClickedEventArgs> Clicked;

        public FloatingButton()
        {
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += (sender, e) => Clicked?.Invoke(this, new ClickedEventArgs(ButtonsMask.Primary, null));
            GestureRecognizers.Add(tapGesture);
        }
    }
}
