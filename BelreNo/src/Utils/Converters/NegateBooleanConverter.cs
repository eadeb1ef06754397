/*
 * Binding converter that inverts a boolean in both directions. Convert and ConvertBack share the
 * same logic: null becomes false and any non-boolean value becomes true.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelreNo.Utils.Converters
{
    public class NegateBooleanConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Example: true gives false, false gives true, null gives false, and the string "x"
            // gives true, since it is not a bool.
            if (value is null)
            {
                return false;
            }
            else if (value is bool)
            {
                return !(bool)value;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// This mirrors Convert, so a two-way binding flips the value back the same way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is null)
            {
                return false;
            }
            else if (value is bool)
            {
                return !(bool)value;
            }
            else
            {
                return true;
            }
        }
        #endregion
    }
}
