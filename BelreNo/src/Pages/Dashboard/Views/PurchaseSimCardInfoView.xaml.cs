/*
 * Code-behind for the dashboard card: the XAML Buy button's Clicked event calls OnBuyClicked,
 * which reads the stored purchase address and opens it in a pushed web page.
 */
using System;
using BelreNo.Controls;
using BelreNo.Controls.Bases;
using BelreNo.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Dashboard.Views
{
    public partial class PurchaseSimCardInfoView : BaseFrame
    {
        public PurchaseSimCardInfoView()
        {
            InitializeComponent();
        }

        private void OnBuyClicked(object sender, EventArgs e)
        {
            var url = AppPreferences.GetPurchaseSimCardUrl();
            // A null address makes the tap do nothing, with no message shown.
            if (url != null) Utils.NavigationService.Push(new WebViewPage(url, null), true);
        }
    }
}
