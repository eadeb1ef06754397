/*
 * Extends Label with bindable MaxLine (default 3) and LineCount (default 0) values and
 * line-spacing settings, which this class only stores, plus Callback and NativeControl slots for
 * other code to fill.
 */
using Xamarin.Forms;
using System;

namespace BelreNo
{
    public class ContentLabel : Label
    {
        public static readonly BindableProperty LineProperty = BindableProperty.Create(propertyName: "MaxLine", returnType: typeof(int), declaringType: typeof(ContentLabel), defaultValue: 3);
        public static readonly BindableProperty MaxLineProperty = LineProperty;
        public static readonly BindableProperty LineCountProperty = BindableProperty.Create(propertyName: "LineCount", returnType: typeof(int), declaringType: typeof(ContentLabel), defaultValue: 0);
        public int MaxLine { get { return (int)GetValue(LineProperty); } set { SetValue(LineProperty, value); } }
        public int LineCount { get { return (int)GetValue(LineCountProperty); } set { SetValue(LineCountProperty, value); } }
        /// <summary>
        /// Spacing defaults to 4 added and a multiplier of 1; SetLineSpacing replaces both at once.
        /// </summary>
        public float LineSpacingAdd { get; set; } = 4;
        public float LineSpacingMultiplier { get; set; } = 1;
        /// <summary>
        /// Every read invokes Callback, so it must be assigned before this property is read or the
        /// getter throws.
        /// </summary>
        public int LineCountSet
        {
            get { return Callback(); }
        }
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }
        public System.Func<int> Callback { get; set; }
        public object NativeControl { get; set; }
        public ContentLabel() : base()
        {
        }
        public void SetLineSpacing(float add, float multiplier)
        {
            LineSpacingAdd = add;
            LineSpacingMultiplier = multiplier;
        }
        /// <summary>
        /// Public wrapper so outside code can make the label measure itself again.
        /// </summary>
        public void InvalidateMeasure()
        {
            base.InvalidateMeasure();
        }
    }
}
