/*
 * Code-behind for a StackLayout whose content is declared entirely in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Product.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingAutoCompleteView : StackLayout
    {
        public LoadingAutoCompleteView()
        {
            // Builds the declared children; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
