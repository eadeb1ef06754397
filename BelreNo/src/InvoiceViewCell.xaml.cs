/*
 * Code-behind for the invoice cell, whose layout is built from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoiceViewCell : ViewCell
    {
        public InvoiceViewCell()
        {
            // Without this call the cell has no labels or divider.
            InitializeComponent();
        }
    }
}
