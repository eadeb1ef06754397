/*
 * Binding converter that maps a boolean and a parameter string to an icon resource name; only the
 * "Social" case depends on the boolean.
 */
using BelreNo.Localization;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelreNo.Utils.Converters
{
    public class BooleanLoginSocialConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing cast: a null or non-bool value throws here, even for parameters whose
            // result ignores it.
            bool b = (bool)value;
            string p = (string)parameter;

            switch (p)
            {
                case "Email":
                    return "ic_entry_edit";

                case "Social":
                    // Example: "Social" with false gives the link icon, and with true gives the
                    // delete icon.
                    if (!b)
                        return "ic_social_media_link";
                    return "ic_entry_delete";

                case "Password":
                    return "ic_entry_edit";

                // Any other parameter, including null, yields an empty string.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Mirrors Convert exactly, so a two-way binding gets an icon name back rather than a
        /// boolean.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool b = (bool)value;
            string p = (string)parameter;

            switch (p)
            {
                case "Email":
                    return "ic_entry_edit";

                case "Social":
                    if (!b)
                        return "ic_social_media_link";
                    return "ic_entry_delete";

                case "Password":
                    return "ic_entry_edit";

                default:
                    return "";
            }
        }
    }
}
