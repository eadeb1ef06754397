using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.ZENLARIX_View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillDetailPage_new : ContentPage
    {
        readonly InvoiceSummary invoice;
        readonly PostPaidPaymentHistory history;

        public BillDetailPage_new(InvoiceSummary invoice, PostPaidPaymentHistory history)
        {
            InitializeComponent();
            this.invoice = invoice;
            this.history = history;
            NavigationPage.SetHasNavigationBar(this, false);
            HeaderLabel.Text = invoice.EndPeriod;
            BindingContext = history;
        }

        // The bill as a PDF by e-mail, to the address typed in the popup.
        async void SendMail_Clicked(object sender, EventArgs e) =>
            await Navigation.PushPopupAsync(new SendmailWithPdfPopup(history.invoice, history.total_amount_due, history.issuedDate, invoice.InvoiceDate));
    }
}
