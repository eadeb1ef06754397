/*
 * Shows the final cash loan page with the given logo, ends its loading indicator, and returns to
 * the root page when the finish button is tapped.
 */
using BelreNo.Utils.Helpers;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;
using System.Threading.Tasks;
using BelreNo.Models;

namespace BelreNo.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashLoanFinalPartialPage : BaseProductPage
    {
        public CashLoanFinalPartialPage(Uri logoImage)
        {
            InitializeComponent();

            // Errors from setting the logo or ending the loader are only logged, so the page still
            // opens.
            try
            {
                logoKP.Source = logoImage;
                activityLayout.LoadingFinish(1000, null);
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }

        void btnSelesai_OnTapped(Object sender, EventArgs e)
        {
            // The pop is not awaited.
            Navigation.PopToRootAsync();
        }

        public override Task LoadMore(bool isFromLoad = false)
        {
            // This page loads no further data.
            return null;
        }
    }
}
