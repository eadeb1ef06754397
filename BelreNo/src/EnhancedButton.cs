/*
 * Button subclass that carries a Padding thickness as a one-way bindable property with a zero
 * default; the class only stores the value and does no layout with it.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class EnhancedButton : Button
    {
        public static BindableProperty PaddingProperty = BindableProperty.Create(
            nameof(Padding),
            typeof(Thickness),
            typeof(EnhancedButton),
            default(Thickness),
            BindingMode.OneWay);

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }
    }
}
