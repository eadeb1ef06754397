/*
 * Value converter that picks a layout option from whether a value reads as a positive number.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelreNo.CustomTabView.Converters
{
	public class DoubleToLayoutOptionsConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// For example, "12" gives CenterAndExpand. Values such as "0", "-3" or "abc" fall
			// through to FillAndExpand.
			if (double.TryParse(value.ToString(), out var parsedValue) && parsedValue > 0)
			{
				return LayoutOptions.CenterAndExpand;
			}

			return LayoutOptions.FillAndExpand;
		}

		/// <summary>
		/// Binding only flows one way, because this method always returns null.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
