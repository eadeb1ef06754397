/*
 * True when there is no value (null).
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelreNo.Utils.Converters
{
    public class NegateObjectToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
