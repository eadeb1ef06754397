using Xamarin.Forms;

namespace BelreNo.ZENLARIX_View
{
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
