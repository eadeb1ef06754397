/*
 * Stack layout that shows or hides its detail section each time the box view is tapped.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Invoices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoiceDetailView : StackLayout
    {
        public InvoiceDetailView()
        {
            // Must run before SetTap, because boxView is only set once the XAML has loaded.
            InitializeComponent();

            //Register Command
            XamEffects.Commands.SetTap(boxView, new Command(BoxAction));
        }

        void BoxAction(object obj)
        {
            detailView.IsVisible = !detailView.IsVisible;
        }
    }
}
