/*
 * Shows the home page's carousel of frontliner metadata items, with left and right arrow buttons
 * that step through it. The constructor starts loading and hands the page itself to the view model
 * it binds to. Both arrow handlers share one flag, so a second click within 500 ms is ignored.
 * Arrow visibility is recomputed after each arrow click and on every carousel item change.
 * ShowInvalidUser swaps out the whole page content.
 */
using BelreNo.Pages.BasePages;
using BelreNo.Resources;
using BelreNo.Services.API.Frontliner;
using BelreNo.Utils.Helpers;
using BelreNo.ViewModels;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.MenuPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrontlinersHome : NewBasePage
    {
        /// <summary>
        /// Yields null when BindingContext is not a FrontlinerHomeViewModel.
        /// </summary>
        private FrontlinerHomeViewModel ViewModel
        {
            get
            {
                return BindingContext as FrontlinerHomeViewModel;
            }
        }

        /// <summary>
        /// Shared by both arrow handlers; while true, further arrow clicks return at once.
        /// </summary>
        private bool _onProgress = false;
        public FrontlinersHome() : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
            // Loading starts before the view model exists, and the view model receives this page
            // instance.
            StartLoading();
            BindingContext = new FrontlinerHomeViewModel(this);
        }

        private async void LeftArrow_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (_onProgress)
                {
                    return;
                }

                _onProgress = true;
                // The position is not clamped here; the arrows at each end are hidden by
                // ShowVisibilityArrow instead.
                carouselView.Position = carouselView.Position - 1;
                ShowVisibilityArrow();

                await System.Threading.Tasks.Task.Delay(500);
                _onProgress = false;
            }
            catch (Exception err)
            {
                MessageHelper.Console(err, false);
            }
        }

        private async void RightArrow_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (_onProgress)
                {
                    return;
                }

                _onProgress = true;
                carouselView.Position = carouselView.Position + 1;
                ShowVisibilityArrow();

                await System.Threading.Tasks.Task.Delay(500);
                _onProgress = false;
            }
            catch (Exception err)
            {
                MessageHelper.Console(err, false);
            }
        }

        private void ShowVisibilityArrow()
        {
            if (carouselView.Position == 0)
            {
                leftArrow.IsVisible = false;
            }
            else
            {
                leftArrow.IsVisible = true;
            }

            // The cast requires ItemsSource to be an ObservableCollection of FrontlinerMetadata.
            // With 3 items, position 2 hides the right arrow, and a single item hides both.
            var count = ((ObservableCollection<FrontlinerMetadata>)carouselView.ItemsSource).Count;
            if (carouselView.Position == (count - 1))
            {
                rightArrow.IsVisible = false;
            }
            else
            {
                rightArrow.IsVisible = true;
            }
        }

        public void ShowInvalidUser(FrontlinerMetadata responseData)
        {
            // Replaces the entire page content, so the carousel and arrows are no longer shown.
            var content = new FrontlinerNewMessageView(responseData);
            Content = content;
        }

        /// <summary>
        /// Fires on swipes as well, so the arrows stay correct without any button clicks.
        /// </summary>
        void FrontlinerCarouselPositionChanged(object sender, Xamarin.Forms.CurrentItemChangedEventArgs e)
        {
            ShowVisibilityArrow();
        }
    }
}
