/*
 * Code-behind only; the card's layout and bindings come from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Product.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductCardView : StackLayout
    {
        public ProductCardView()
        {
            // Builds the XAML tree.
            InitializeComponent();
        }
    }
}
