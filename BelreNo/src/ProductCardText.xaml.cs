/*
 * Card built from compiled XAML and bound to one product view model.
 */
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductCardText : BelreNo.ExtendedFrame
    {
        public ProductCardText(ProductViewModel item)
        {
            InitializeComponent();
            // Child elements inherit this as their default binding source.
            BindingContext = item;
        }
    }
}
