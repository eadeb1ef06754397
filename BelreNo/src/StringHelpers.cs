/*
 * String rules shared by the whole app, also usable as extension methods on strings. Phone
 * numbers are kept in the international form without a plus, as the server sends the msisdn
 * (62...); the operator's own numbers start with 6289 (089..., 89..., +6289... as typed), as
 * App.ValidateZenvezaNumber and AddNumberPopUp check them. Amounts are whole rupiah written with
 * any separators ("Rp 10.000"). StringHelper in BelreNo.Utils.Helpers points here.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace BelreNo
{
    public static class StringHelpers
    {
        const string OperatorPrefix = "6289";

        /// <summary>
        /// True for null, empty or white-space text.
        /// </summary>
        public static bool IsEmpty(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// True for null, or for a value whose text is empty or white space.
        /// </summary>
        public static bool IsEmpty(object value)
        {
            return value == null || IsEmpty(value.ToString());
        }

        /// <summary>
        /// Also true for the placeholder a label shows when it has no value.
        /// </summary>
        public static bool IsLabelEmpty(this string value)
        {
            return IsEmpty(value) || value.Trim() == Constant.DEFAULT_EMPTY_LABEL;
        }

        /// <summary>
        /// The text itself, or an empty string for null, so it can be compared at once.
        /// </summary>
        public static string CheckNullOrNot(this string value)
        {
            return value ?? string.Empty;
        }

        /// <summary>
        /// Digits only, with a leading 0 or 8 turned into the country code: "0812-345" and
        /// "+62812345" both give "62812345".
        /// </summary>
        public static string NormalizePhoneNumber(this string phoneNumber)
        {
            if (IsEmpty(phoneNumber))
                return phoneNumber;

            var digits = Regex.Replace(phoneNumber, "[^0-9]", string.Empty);
            if (digits.StartsWith("0", StringComparison.Ordinal))
                return "62" + digits.Substring(1);
            if (digits.StartsWith("8", StringComparison.Ordinal))
                return "62" + digits;
            return digits;
        }

        /// <summary>
        /// A typed number in the form the server takes, as NormalizePhoneNumber gives it.
        /// </summary>
        public static string ToPhoneNumberFormat(this string phoneNumber)
        {
            return NormalizePhoneNumber(phoneNumber);
        }

        /// <summary>
        /// A phone number as typed: ten to fourteen digits, with or without a leading plus.
        /// </summary>
        public static bool IsPhoneNumber(this string value)
        {
            return !IsEmpty(value) && Regex.IsMatch(value.Trim(), @"^\+?[0-9]{10,14}$");
        }

        public static bool IsZenvezaNumber(this string value)
        {
            return !IsEmpty(value) && NormalizePhoneNumber(value).StartsWith(OperatorPrefix, StringComparison.Ordinal);
        }

        public static bool IsZenvezaNumberCheck(this string value)
        {
            return IsZenvezaNumber(value);
        }

        public static bool IsElleMex(this string value)
        {
            return IsZenvezaNumber(value);
        }

        public static bool IsMail(this string value)
        {
            return !IsEmpty(value) && Regex.IsMatch(value.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        public static bool EmailValidator(this string value)
        {
            return IsMail(value);
        }

        /// <summary>
        /// The whole amount in a price text: every character but the digits is dropped, so
        /// "Rp 10.000" gives 10000; text without digits gives 0.
        /// </summary>
        public static long ToAmount(this string value)
        {
            var digits = IsEmpty(value) ? string.Empty : Regex.Replace(value, "[^0-9]", string.Empty);
            return digits.Length == 0 ? 0 : long.Parse(digits, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A price text as the number analytics takes: the same digits as ToAmount.
        /// </summary>
        public static long ForceToNumber(this string value)
        {
            return ToAmount(value);
        }

        /// <summary>
        /// Each word with a capital first letter and the rest small: "ENGLISH" gives "English".
        /// </summary>
        public static string ToTitleCase(this string value)
        {
            return IsEmpty(value) ? value : CultureInfo.CurrentCulture.TextInfo.ToTitleCase(value.ToLower());
        }

        /// <summary>
        /// A class name as an analytics screen name, its words apart: "HomePage" gives "Home Page".
        /// </summary>
        public static string ToGoogleAnalyticsFormat(this string value)
        {
            return IsEmpty(value) ? value : Regex.Replace(value, "(?<=[a-z0-9])(?=[A-Z])", " ");
        }

        /// <summary>
        /// Rupiah digits grouped with dots: 1500000 gives "1.500.000".
        /// </summary>
        public static string ToPriceFormat1(int value)
        {
            return value.ToString("N0", new CultureInfo("id-ID"));
        }

        /// <summary>
        /// Dong grouped with dots and followed by the currency: 15000 gives "15.000 VND".
        /// </summary>
        public static string ToVietnamCurrency(double value)
        {
            return value.ToString("N0", new CultureInfo(Constant.CULTURE_INFO_VI)) + " " + Constant.CURRENCY;
        }

        public static string Base64Encode(string value)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value ?? string.Empty));
        }

        /// <summary>
        /// Puts each anchor's address in place of the whole anchor, so that AddLinkToText can turn
        /// every address into a link of the same form.
        /// </summary>
        public static string ReplaceAllHyperLink(string html)
        {
            if (IsEmpty(html))
                return html;
            return Regex.Replace(html, "<a\\s[^>]*href\\s*=\\s*[\"']([^\"']*)[\"'][^>]*>.*?</a>", "$1",
                RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        /// <summary>
        /// Turns each http or https address in the text into a link.
        /// </summary>
        public static string AddLinkToText(string text)
        {
            if (IsEmpty(text))
                return text;
            return Regex.Replace(text, @"https?://[^\s<>""']+", "<a href=\"$0\">$0</a>", RegexOptions.IgnoreCase);
        }
    }
}
