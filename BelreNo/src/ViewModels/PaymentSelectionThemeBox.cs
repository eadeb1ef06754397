/*
 * Keeps a payment tile's colour, image path and visibility as bindable properties, each written
 * through the base view model's SetProperty so bound views can follow changes.
 */
using Xamarin.Forms;
namespace BelreNo.ViewModels
{
    public class PaymentSelectionThemeBox : NewBaseViewModel
    {
        private string _backgroundImage;
        private bool _isVisible;
        private Color _textColor;

        public Color TextColor
        {
            get { return _textColor; }
            set { SetProperty(ref _textColor, value); }
        }

        public string BackgroundImage
        {
            get { return _backgroundImage; }
            set { SetProperty (ref _backgroundImage, value); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetProperty(ref _isVisible, value); }
        }

        /// <summary>
        /// IsVisible is not set here, so a new tile starts at the bool default of false and stays
        /// hidden until a caller turns it on.
        /// </summary>
        public PaymentSelectionThemeBox(Color textColor, string backgroundImage)
        {
            TextColor = textColor;
            BackgroundImage = backgroundImage;
        }
    }
}
