/*
 * Shows a payment confirmation popup with the product's price, and its OK handler closes the
 * popups and logs any failure.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Extensions;

namespace BelreNo.Pages.Product.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentSuccessPopup
    {
        public PaymentSuccessPopup(Models.Product.PriceInfo product)
        {
            InitializeComponent();
            // A null product leaves the label text null instead of throwing.
            priceLabel.Text = product?.Price;
        }

        private async void OkClicked(object sender, System.EventArgs e)
        {
            try
            {
                // Clears every popup on the stack, not just this one.
                await PopupNavigation.Instance.PopAllAsync();
            }
            catch (System.Exception er)
            {
                // Logging here keeps exceptions from escaping the async void handler.
                Logger.SendExecption(er);
            }
        }
    }
}
