/*
 * Builds the page from XAML, runs the base page's component loading and then has the bound view
 * model load its data. Tap handlers push the balance purchase page, or return to home and switch
 * the home tabbed page to another tab.
 */
using System;
using BelreNo.Controls.Bases;
using BelreNo.Pages.Account.ViewModels;
using BelreNo.Pages.Product;
using BelreNo.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Account
{
    public partial class DetailActivePackagePage : BaseContentPage
    {
        /// <summary>
        /// Null unless the XAML sets BindingContext to this view model type.
        /// </summary>
        private DetailActivePackageViewModel ViewModel => BindingContext as DetailActivePackageViewModel;

        public DetailActivePackagePage()
        {
            InitializeComponent();
            DoActionLoadComponent();

            // Must come after InitializeComponent, which sets the binding context.
            ViewModel.Load();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            AnaltyticsService.TrackScreen("Detail Active Package", nameof(DetailActivePackagePage));
        }

        private void OnBalanceTapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new PurchaseBalancePage());
        }

        private void OnSelvirioTapped(object sender, EventArgs e)
        {
            // Pops back to home first, so the tab switch below shows on the root tabbed page.
            Utils.NavigationService.BackToHome();
            Utils.NavigationService.TabbedPage.SwitchTab(2);
        }

        private void AddMorePackagesTapped(object sender, EventArgs e)
        {
            Utils.NavigationService.BackToHome();
            Utils.NavigationService.TabbedPage.SwitchTab(1);
        }
    }
}
