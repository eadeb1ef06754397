/*
 * Checks that a required Entry is filled in. The behavior subscribes to the Entry's text changes,
 * sets a read-only IsValid flag and tints an empty entry with a pink background and white text.
 * The converter turns an int count into a bool.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelreNo
{
    public class MandatoryFieldValidation : Behavior<Entry>
    {
        /// <summary>
        /// A read-only key lets only the private setter change IsValid, while bindings read it
        /// through IsValidProperty.
        /// </summary>
        private static readonly BindablePropertyKey IsValidPropertyKey =
         BindableProperty.CreateReadOnly("IsValid", typeof(bool), typeof(MandatoryFieldValidation), default(bool));

        public static readonly BindableProperty IsValidProperty = IsValidPropertyKey.BindableProperty;

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            private set { SetValue(IsValidPropertyKey, value); }
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            bindable.TextChanged += HandleTextChanged;
        }

        void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            // Null or empty fails, but whitespace passes. Until the first text change, IsValid
            // stays false.
            IsValid = (!string.IsNullOrEmpty(e.NewTextValue));
            ((Entry)sender).TextColor = IsValid ? Color.Default : Color.White;
            ((Entry)sender).BackgroundColor = IsValid ? Color.Default : Color.FromHex("#ffe6e6");

        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= HandleTextChanged;
        }
    }

    public class MultiMandatoryFieldTrigger : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws unless value is a boxed int; 0 gives false, 3 gives true.
            if ((int)value > 0)
            {
                //true
                return true;
            }
            //false
            return false;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
