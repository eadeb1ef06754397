/*
 * Binds a text such as "50", "Auto" or "2*" as the GridLength it names, the way XAML reads a
 * column width; no value gives Auto. App.xaml gives it under the key gridLengthTypeConverter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelreNo.Utils.Converters
{
    public class StringToGridLengthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new GridLengthTypeConverter().ConvertFromInvariantString(value?.ToString() ?? "Auto");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
