/*
 * Builds the app's root tab bar, choosing tabs by platform: a product tab wrapped in a navigation
 * page, then music and movie tabs looked up by name, plus a game tab only on Android. It also
 * pushes the loan page onto the selected tab's stack, clears the app's cached home page when tabs
 * change, and swallows the back button on top-level pages.
 */
using FFImageLoading;
using FFImageLoading.Transformations;
using System;
using System.Security.Cryptography;
using Xamarin.Forms;

namespace BelreNo
{
    public partial class MainPage : TabbedPage
    {
        public Action<int, bool> SetSelectedIndex;
        /// <summary>
        /// Defaults to a no-op delegate, so invoking it before a handler is assigned does nothing
        /// instead of throwing.
        /// </summary>
        public Action<bool> ChangeIcon = delegate (bool flag)
        {
        };

        public MainPage()
        {
            InitializeComponent();
            // On Android the product tab shows only its icon, with an empty title; other platforms
            // also show the "VNM Products" text.
            if (Device.RuntimePlatform == Device.Android)
            {
                Children.Add(new BaseNavigationPage(new ZenvezaProductPage())
                {
                    Icon = "ic_menu_product.png",
                    Title = ""
                });
            }
            else
            {
                Children.Add(new BaseNavigationPage(new ZenvezaProductPage())
                {
                    Icon = "ic_menu_product.png",
                    Title = "VNM Products"
                });
            }
            Children.Add(PageService.Get("MusicPage", false));
            Children.Add(PageService.Get("MoviePage", false));
            // Android ends up with four tabs and other platforms with three.
            if (Device.RuntimePlatform == Device.Android)
            {
                Children.Add(PageService.Get("GamePage", false));
            }
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Opens the cash-loan hub on top of the current tab (the /3loan deep links); the page is
        /// looked up by name, as the tabs are.
        /// </summary>
        public async void OpenLoanPage()
        {
            // Because the method is async void, callers cannot observe failures, so errors are
            // logged here instead.
            try
            {
                await CurrentPage.Navigation.PushAsync(PageService.Get("Pages.CashLoan.MainPage"));
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("MainPage OpenLoanPage() ===> " + ex.Message + "\n" + ex.StackTrace);
            }
        }

        protected override void OnPagesChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnPagesChanged(e);
            // Any change to the tab collection resets homePage, guarded for when Root is not yet
            // set.
            if (App.Root != null)
            {
                App.Root.homePage = null;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {


            // Returning true marks the press as handled, so the default back handling is skipped
            // at the product root or on listed top-level pages; false lets it run.
            if (CurrentPage is BaseNavigationPage && (CurrentPage as BaseNavigationPage).CurrentPage is ZenvezaProductPage)
            {
                return true;
            }
            else if (CurrentPage is ZenvezaProductPage || CurrentPage is MusicPage || CurrentPage is MoviePage
            || CurrentPage is GamePage || CurrentPage is NCOPage || CurrentPage is SelviRioProductPage)
            {
                return true;
            }
            return false;
        }
    }
}
