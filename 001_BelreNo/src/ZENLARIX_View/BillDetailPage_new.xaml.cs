using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.ZENLARIX_View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillDetailPage_new : ContentPage
    {
        public BillDetailPage_new(InvoiceSummary invoice, PostPaidPaymentHistory history)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            HeaderLabel.Text = invoice.EndPeriod;
            BindingContext = history;
        }
    }
}
