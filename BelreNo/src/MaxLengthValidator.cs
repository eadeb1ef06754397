/*
 * An Entry behaviour that, on each text change, removes every non-digit and cuts the result to
 * twelve digits before writing it back. Attaching subscribes the handler and detaching removes it,
 * so the two must be paired.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace BelreNo
{
    public class MaxLengthValidator : Behavior<Entry>
    {
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create("MaxLength", typeof(int), typeof(MaxLengthValidator), 0);

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            bindable.TextChanged += bindable_TextChanged;
        }

        void bindable_TextChanged(object sender, TextChangedEventArgs e)
        {
            var newVal = e.NewTextValue;

            // Empty or whitespace-only text is left untouched; the second check already covers the
            // first.
            if (!string.IsNullOrEmpty(newVal) && !string.IsNullOrWhiteSpace(newVal))
            {
                bool isNum = Regex.IsMatch(newVal, "^[0-9]+$", RegexOptions.CultureInvariant);

                if (!isNum)
                {
                    // For example "0812-34 56" becomes "08123456".
                    newVal = Regex.Replace(e.NewTextValue, "[^0-9]", string.Empty);
                }

                // This tests the raw text length, not the digit count; ten or fewer raw characters
                // hold at most ten digits, so nothing needs cutting.
                if (e.NewTextValue.Length > 10)
                {
                    // Every branch keeps only the first twelve digits when there are more, so
                    // prefix 0, 62 or any other ends the same: "0812345678901234" becomes
                    // "081234567890".
                    if (newVal.StartsWith("0", StringComparison.Ordinal) && newVal.Length > 12)
                    {
                        newVal = newVal.Remove(12);
                    }
                    else if (newVal.StartsWith("62", StringComparison.Ordinal) && newVal.Length > 12)
                    {
                        newVal = newVal.Remove(12);
                    }
                    else if (!newVal.StartsWith("62", StringComparison.Ordinal) && !newVal.StartsWith("0", StringComparison.Ordinal) && newVal.Length > 12)
                    {
                        newVal = newVal.Remove(12);
                    }
                }
                    
                ((Entry)sender).Text = newVal;
            }
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= bindable_TextChanged;
        }
    }
}
