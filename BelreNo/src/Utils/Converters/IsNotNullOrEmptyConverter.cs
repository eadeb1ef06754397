/*
 * Binds a value that has content as true: a string that is not empty, a list with at least one
 * item, or any other value that is not null. App.xaml gives it under the keys
 * IsNotNullOrEmptyConverter and ListIsNotNullOrEmptyConverter. Converting back is not supported.
 */
using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace BelreNo.Utils.Converters
{
    public class IsNotNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string text)
                return !string.IsNullOrEmpty(text);
            if (value is IEnumerable list)
                return list.GetEnumerator().MoveNext();
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
