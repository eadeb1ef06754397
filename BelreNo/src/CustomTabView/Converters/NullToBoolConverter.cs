/*
 * Binds any non-null value as true and a null value as false, so a view can show or hide based on
 * whether data is present. Converting back always returns null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelreNo.CustomTabView.Converters
{
    public class NullToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
