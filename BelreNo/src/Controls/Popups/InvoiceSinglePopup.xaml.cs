/*
 * Shows a popup for a single invoice. The constructor loads the XAML, sets padding that includes
 * system padding on every side, then builds a private binding object from the response's first
 * invoice and its top and bottom texts. The close button removes the popup.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Controls.Popups {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoiceSinglePopup : BasePopup {

        public InvoiceSinglePopup(InvoiceResponseModel invoiceResponse) {
            InitializeComponent();

            Padding = new Thickness(10, 20, 10, 20);
            HasSystemPadding = true;
            SystemPaddingSides = Rg.Plugins.Popup.Enums.PaddingSide.All;

            PopulateBindingContextData(invoiceResponse);
        }

        void PopulateBindingContextData(InvoiceResponseModel invoiceResponse) {
            var data = new BindingContextData();
            // Only the first invoice is shown; an empty invoices list makes this index throw.
            data.invoice = invoiceResponse.data.invoices[0];
            data.invoiceTextBottom = invoiceResponse.data.invoiceTextBottom;
            data.invoiceTextTop = invoiceResponse.data.invoiceTextTop;

            // A null or empty productDetails falls back to the fixed label "Pulsa".
            if(string.IsNullOrEmpty(data.invoice.productDetails)) {
                data.pulsaLabel = "Pulsa";
            } else {
                data.pulsaLabel = data.invoice.productDetails;
            }

            BindingContext = data;
        }

        void btnClose_Clicked(System.Object sender, System.EventArgs e) {
            Navigation.RemovePopupPageAsync(this);
        }


        /// <summary>
        /// This has no change notification, so the bindings see the values as they were when
        /// BindingContext was assigned.
        /// </summary>
        private class BindingContextData {
            public string pulsaLabel { get; set; }
            public InvoiceModel invoice { get; set; }
            public string invoiceTextTop { get; set; }
            public string invoiceTextBottom { get; set; }
        }
    }
}
