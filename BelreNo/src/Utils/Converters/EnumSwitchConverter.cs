/*
 * Binds an enum value as true when its name is one of the names in the parameter, joined by "Or"
 * ("Success", "LoadingMoreOrSuccess"), so a view shows only in those states. App.xaml gives it
 * under the key enumSwitcher. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BelreNo.Utils.Converters
{
    public class EnumSwitchConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var names = parameter?.ToString().Split(new[] { "Or" }, StringSplitOptions.RemoveEmptyEntries) ?? new string[0];
            return value != null && names.Contains(value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
