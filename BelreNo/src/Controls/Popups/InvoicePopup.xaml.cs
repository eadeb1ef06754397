/*
 * Popup page that shows an invoice's data and closes by removing itself from the popup navigation
 * stack.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Controls.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoicePopup : BasePopup
    {
        InvoiceResponseModel _invoices { get; set; }
        public InvoiceResponseModel Invoices
        {
            set
            {
                _invoices = value;
                OnPropertyChanged("Invoices");
            }
            get => _invoices;
        }
        public InvoicePopup(InvoiceResponseModel invoice)
        {
            InitializeComponent();
            // Bindings in the XAML resolve against the response's data member, not against the
            // whole response or the Invoices property.
            BindingContext = invoice.data;
        }

        async void CloseInvoice(object sender, EventArgs e)
        {
            await Navigation.RemovePopupPageAsync(this);
        }

        void Handle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // When the ScrollView gets its platform renderer, it is reset to the top without
            // animation.
            if (e.PropertyName == "Renderer")
            {
                ((ScrollView)sender).ScrollToAsync(0, 0, false);
            }
        }
    }
}
