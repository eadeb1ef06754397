/*
 * The number with its sign turned: 120 gives -120.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelreNo.Utils.Converters
{
    public class NegateDoubleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is double number ? -number : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
