/*
 * Label whose text color comes from the theme resource named by ObbeTixTextResource; the name is
 * kept for the theme and not applied here.
 */
using Xamarin.Forms;

namespace BelreNo.Controls.Bases
{
    public class CustomText : Label
    {
        public static readonly BindableProperty ObbeTixTextResourceProperty = BindableProperty.Create(nameof(ObbeTixTextResource), typeof(string), typeof(CustomText), null);

        public string ObbeTixTextResource
        {
            get => (string)GetValue(ObbeTixTextResourceProperty);
            set => SetValue(ObbeTixTextResourceProperty, value);
        }
    }
}
