/*
 * Keeps an integer value and shows it formatted in the entry. The minus and plus taps change it by
 * StepValue, and typed text is parsed when the entry's Completed fires. Typed changes go through
 * the Value setter, which rewrites the entry text and then calls OnValueChange with the old and
 * new values; the taps set the value, rewrite the text and call OnValueChange once themselves.
 */
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomNumericUpDown : ContentView
    {
        /// <summary>
        /// Composite format used by UpdateText; the default N0 writes 1234 as 1,234 with the
        /// current culture's group separator.
        /// </summary>
        private string formatStr = "{0:N0}";

        private int textValue;

        public CustomNumericUpDown()
        {
            InitializeComponent();

            if (UpButtonImage != null)
                imageUp.Source = UpButtonImage;
            else
                imageUp.Source = "ic_add_rounded";
            UpdateText();
        }

        public string FormatString
        {
            get => formatStr;
            set
            {
                formatStr = value;
                UpdateText();
            }
        }

        public int Minimum { get; set; }

        public int Maximum { get; set; }

        public int StepValue { get; set; }

        public int Value
        {
            get => textValue;
            set
            {
                var previousValue = textValue;
                textValue = value;
                UpdateText();
                OnValueChange?.Invoke(previousValue, textValue);
            }
        }

        public ImageSource UpButtonImage { get; set; }

        public ImageSource DownButtonImage { get; set; }

        public ValueChangeDelegate OnValueChange;

        public delegate void ValueChangeDelegate(int oldValue, int newValue);

        private void UpdateText()
        {
            entry.Text = string.Format(FormatString, textValue);
        }

        private void imageDown_OnTapped(object sender, EventArgs e)
        {
            var currentValue = textValue;
            // The bound is tested before stepping, and the result is clamped to Minimum.
            if (Value > Minimum)
                textValue = Math.Max(Minimum, Value - StepValue);

            UpdateText();

            var newValue = textValue;
            // Runs even when the bound blocked the step, so listeners then get equal old and new
            // values.
            OnValueChange?.Invoke(currentValue, newValue);
        }

        private void imageUp_OnTapped(object sender, EventArgs e)
        {
            var currentValue = textValue;
            if (Value < Maximum)
                textValue = Math.Min(Maximum, Value + StepValue);

            UpdateText();

            var newValue = textValue;
            OnValueChange?.Invoke(currentValue, newValue);
        }

        private void Entry_OnCompleted(object sender, EventArgs e)
        {
            // clear out non-numeric characters from the result
            var rawNumber = Regex.Replace(entry.Text ?? string.Empty, "[^0-9-]", string.Empty);
            // Only digits and the minus sign survive, so '1,234' parses as 1234; typed values are
            // clamped to Minimum and Maximum, and a failed parse keeps the old Value.
            if (int.TryParse(rawNumber, out var number))
                Value = Math.Max(Minimum, Math.Min(Maximum, number));

            // Replaces whatever was typed with the formatted current value.
            UpdateText();
        }
    }
}
