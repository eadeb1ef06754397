using BelreNo.Controls.Bases;
using BelreNo.Pages.Account.ViewModels;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillDetailPage : BaseContentPage
    {
        public BillDetailPage(InvoiceSummary invoice, InvoiceSummaryViewModel invoiceViewModel)
        {
            InitializeComponent();
            labelStatus.Text = invoiceViewModel.PaymentStatus;
            labelStatus.TextColor = invoiceViewModel.ColorStatus;
            BindingContext = invoice;
        }
    }
}
