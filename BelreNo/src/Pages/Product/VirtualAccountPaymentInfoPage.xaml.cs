/*
 * Shows one VirtualAccountInfo, passed to the constructor: its icon, its account number and its
 * Details as expandable sections. The object is kept so that tapping the number copies it.
 */
using BelreNo.Models.Product;
using BelreNo.Utils;
using BelreNo.Localization;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Product
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VirtualAccountPaymentInfoPage : Controls.Bases.BaseContentPage
    {
        private readonly VirtualAccountInfo data;

        public VirtualAccountPaymentInfoPage(VirtualAccountInfo data)
        {
            InitializeComponent();
            this.data = data;
            imageIcon.Source = data.Icon;
            labelNoVirtuaAccount.Text = data.AccountNumber;
            // Each item in Details must offer Title and Steps, which the section template binds
            // to.
            BindableLayout.SetItemsSource(layoutDetail, data.Details);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            AnaltyticsService.TrackScreen("Virtual Account Payment Info", "VirtualAccountPaymentInfoPage");
        }

        private async void OnCopyClicked(object sender, EventArgs e)
        {
            // The toast is sent only after the copy finishes.
            await Clipboard.SetTextAsync(data.AccountNumber);
            Messenger.SendToast(TextResources.VAPaymentLabel3);
        }
    }
}
