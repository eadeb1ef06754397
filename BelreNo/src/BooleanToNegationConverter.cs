/*
 * Inverts bool values for bindings, so true shows as false; any other value, null included, passes
 * through unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelreNo
{
    public class BooleanToNegationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool)
                return !(bool)value;
            else
                return value;
        }

        /// <summary>
        /// Returns the value as given, without inverting it back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
