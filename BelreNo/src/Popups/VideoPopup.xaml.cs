/*
 * Popup page that plays HTML video content. On Android it requests the given orientation while the
 * popup is shown and goes back to Potrait when it closes. The page binds to itself so that XAML
 * can reach CloseCommand.
 */
using System.Windows.Input;
using BelreNo.Enums;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoPopup : PopupPage
    {
        private OrientationView _orientation;

        /// <summary>
        /// A new Command is built on each read. It removes this popup without animation.
        /// </summary>
        public ICommand CloseCommand => new Command(() =>
        {
            Navigation.RemovePopupPageAsync(this, false);
        });

        public VideoPopup(string html, OrientationView orientation = OrientationView.Potrait)
        {
            InitializeComponent();
            _orientation = orientation;
            youtubeView.HTMLString = html;

            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The orientation request is made only on Android.
            if (Device.RuntimePlatform == Device.Android)
            {
                App.NativeHelper.RequestOrientation(_orientation);
            }

            youtubeView.Play();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Potrait is requested on close no matter which orientation was used to open the
            // popup.
            if (Device.RuntimePlatform == Device.Android)
            {
                App.NativeHelper.RequestOrientation(OrientationView.Potrait);
            }

            // Clean is called after the orientation is reset, when the popup disappears.
            youtubeView.Clean();
        }
    }
}
