/*
 * Maps a binding value to true when it is non-null and false when null, for one-way bindings only,
 * since converting back throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelreNo.Utils.Converters
{
    internal class NullToBooleanConverter : IValueConverter
    {

        #region IValueConverter implementation
        /// <summary>
        /// Target type, parameter and culture are ignored, so an empty string or zero still gives
        /// true.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is null ? false : true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
