/*
 * Picker with an icon on its right: Image names the drawable the Android renderer draws.
 * ImageWithText holds the text chosen for the row (the number type of the share-quota page).
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class CustomIconPicker : Picker
    {
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(string), typeof(CustomIconPicker), null);

        public string Image
        {
            get => (string)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }

        public Label ImageWithText { get; } = new Label();
    }
}
