/*
 * Content view base that gives subclasses an OnAppearing hook, which code in this assembly fires
 * through SendAppearing.
 */
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class BaseContentView : ContentView
    {
        public BaseContentView()
        {
        }
        protected virtual void OnAppearing()
        {
        }

        internal void SendAppearing()
        {
            OnAppearing();
        }
    }
}
