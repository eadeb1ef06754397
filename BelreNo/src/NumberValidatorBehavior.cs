/*
 * An Entry behaviour that keeps only the digits of whatever is typed or pasted.
 */
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace BelreNo
{
    public class NumberValidatorBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue))
                return;
            var digits = Regex.Replace(e.NewTextValue, "[^0-9]", string.Empty);
            if (digits != e.NewTextValue)
                ((Entry)sender).Text = digits;
        }
    }
}
