/*
 * Binds an image name (a file or bundled resource name such as "img_placeholder_square") as an
 * ImageSource; an empty name gives none. App.xaml gives it under the keys ImageSourceConverter and
 * stringToIconConveter. Converting back is not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelreNo.Utils.Converters
{
    public class StringToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string name && name.Length > 0 ? ImageSource.FromFile(name) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
