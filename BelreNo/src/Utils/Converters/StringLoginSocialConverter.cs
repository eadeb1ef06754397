/*
 * Binding converter that turns a string and a parameter into display text or a boolean, depending
 * on the parameter.
 */
using BelreNo.Localization;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelreNo.Utils.Converters
{
    public class StringLoginSocialConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws if the bound value is not a string, while null passes through to the
            // switch.
            string s = (string)value;
            string p = (string)parameter;

            switch (p)
            {
                case "Email":
                    return s;
                    
                case "Social":
                    // StringHelpers.IsEmpty decides emptiness; when it reports empty, the
                    // localized Connect text is shown in place of the value.
                    if (!StringHelpers.IsEmpty(s))
                        return s;
                    else
                        return TextResources.Connect;

                case "PasswordStatus":
                    // Returns a boolean, not a string: true when a value is present.
                    return !StringHelpers.IsEmpty(s);

                // An unknown or null parameter gives an empty string.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Same mapping as Convert rather than its inverse.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string s = (string)value;
            string p = (string)parameter;

            switch (p)
            {
                case "Email":
                    return s;

                case "Social":
                    if (!StringHelpers.IsEmpty(s))
                        return s;
                    else
                        return TextResources.Connect;

                case "PasswordStatus":
                    return !StringHelpers.IsEmpty(s);

                default:
                    return "";
            }
        }
    }
}
