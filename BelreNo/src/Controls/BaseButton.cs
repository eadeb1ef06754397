/*
 * Button that, on its first layout taller than 40 units, lowers its requested height by 15 and
 * then stops adjusting. It also hides the base Padding with its own bindable property.
 */
using System;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class BaseButton : Button
    {
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding),
            typeof(Thickness), typeof(BaseButton),
            defaultValue: new Thickness(), defaultBindingMode: BindingMode.TwoWay, propertyChanged: null);

        public LineBreakMode LineBreakMode { get; set; }

        public bool UseUnderline { get; set; }

        /// <summary>
        /// Declared with new, so code holding a plain Button reference reaches the base Padding
        /// instead.
        /// </summary>
        public new Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        public TextAlignment TextAlignment { get; set; } = TextAlignment.Center;

        private bool _isFinish = false;        

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (!_isFinish)
            {
                if(Math.Abs(height) > 40)
                {
                    // Set before HeightRequest, whose relayout calls this method again; for
                    // example, a height of 50 becomes 35, and only once.
                    _isFinish = true;
                    HeightRequest = height - 15;
                }                    
            }
        }
    }
}
