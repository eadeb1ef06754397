/*
 * One-way binding converters that format amounts as rupiah and dates as short day/month/year text,
 * plus a model holding a list of transactions with a date string.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BelreNo
{
	public class AmountConverter : IValueConverter
	{
		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
            // A null value becomes 0; text that is not a number in the current culture makes Parse
            // throw.
            decimal number = decimal.Parse(value == null ? "0" : value.ToString());

            var cultureInfo = new CultureInfo("id-ID");
            cultureInfo.NumberFormat.CurrencySymbol = "Rp ";
            // C0 drops the decimals and id-ID groups digits with periods, so 1500000 shows as "Rp
            // 1.500.000".
            return number.ToString("C0", cultureInfo);
		}

		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

	public class TransactionDateConverter : IValueConverter
	{
		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null or non-DateTime value makes this cast throw.
			var dateValue = (DateTime)value;
            // The slashes follow the current culture's date separator.
            return dateValue.ToString("dd/MM/yy");
		}

		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

	public class TransactionHistory
	{
		public List<TransactionModel> Transactions { get; set; }
		public string Date { get; set; }
	}
}
