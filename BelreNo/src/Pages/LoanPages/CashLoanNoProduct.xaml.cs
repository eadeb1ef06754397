/*
 * Page shown when there is no cash loan product: it builds its XAML layout and ends the loading
 * indicator after construction, and its OK button takes the user back to the root page of the
 * navigation stack.
 */
using BelreNo.Models;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using FFImageLoading;
using Application = Xamarin.Forms.Application;
using Button = Xamarin.Forms.Button;
using ImageSource = Xamarin.Forms.ImageSource;
using RelativeLayout = Xamarin.Forms.RelativeLayout;

#pragma warning disable IDE0044, CS4014, CS1998
namespace BelreNo.Pages.LoanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class CashLoanNoProduct : BaseProductPage 
    {
        public CashLoanNoProduct()
        {
            InitializeComponent();
            // activityLayout is created by InitializeComponent, so this call has to come after it.
            activityLayout.LoadingFinish(1000);
        }

        private async Task LoadImageLogo(Uri imageLogoUrl)
        {
            Task<ImageSource>.Factory.StartNew(() => ImageSource.FromUri(imageLogoUrl));
        }

        public override Task LoadMore(bool isFromLoad = false)
        {
            return null;
        }


        private void OkButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The returned task is not awaited, so the catch only sees exceptions raised
                // before this call returns.
                Navigation.PopToRootAsync();
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }
    }
}
