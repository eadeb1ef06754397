/*
 * Shows a page saying a cash loan is not available and leads the user out of the loan flow. The
 * flag given to the constructor decides whether OK returns to the root page or pops two pages.
 */
using System;
using System.Threading.Tasks;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.LoanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashLoanNotEligible : BaseProductPage
    {
        bool notEligibleFromBegining;

        public CashLoanNotEligible(bool notEligibleFromBegining = false)
        {
            InitializeComponent();

            this.notEligibleFromBegining = notEligibleFromBegining;
            activityLayout.LoadingFinish();
            // The extra back action sends the navigation bar's back button to the root page as
            // well.
            activityLayout.Nav.AdditionalBackAction += () => Navigation.PopToRootAsync();
        }

        private async Task LoadImageLogo(Uri imageLogoUrl)
        {
            var bitmapTask = Task.Factory.StartNew(() => ImageSource.FromUri(imageLogoUrl));
        }

        public override Task LoadMore(bool isFromLoad = false) => null;

        async void OkButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // If it's cash loan which is not eligible from begining, go straight back to root
                if (notEligibleFromBegining)
                {
                    await Navigation.PopToRootAsync();
                    return;
                }
                
                // Two pops remove this page and the one under it.
                await Navigation.PopAsync();
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);    
            }
        }

        protected override bool OnBackButtonPressed()
        {
            Navigation.PopToRootAsync();
            // Returning true marks the hardware back press as handled, so the default single pop
            // does not also run.
            return true;
        }

    }
}
