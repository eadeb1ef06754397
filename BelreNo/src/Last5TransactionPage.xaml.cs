/*
 * Builds a page with no navigation bar whose tab menu always holds a voucher transaction tab and
 * adds a reload transaction tab unless the subscriber type, lower-cased, is "postpaid", then ends
 * the page's loading indicator.
 */
using System;
using BelreNo.Controls;
using BelreNo.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Last5TransactionPage : ContentPage
    {
        public Last5TransactionPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            tabMenu.AddMenu(TextResources.VoucherTransaction, new PurchasePackageView(), false);
            if (!App.Identity.SubscriberType.ToLower().Equals("postpaid"))
            {
                tabMenu.AddMenu(TextResources.ReloadTransaction, new ReloadView(), false);
            }
            activityLayout.LoadingFinish();
        }
    }
}
