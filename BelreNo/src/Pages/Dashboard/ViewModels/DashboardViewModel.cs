using System;
using System.Linq;
using System.Threading.Tasks;
using BelreNo.Pages.Product.ViewModels;
using BelreNo.Services.API;
using BelreNo.Utils.ViewModels;
using Xamarin.CommunityToolkit.ObjectModel;

namespace BelreNo.Pages.Dashboard.ViewModels
{
    public class DashboardViewModel : BaseViewModel
    {
        private bool isAuthenticated;
        private ObservableRangeCollection<SubcategoryViewModel> subcategories;

        public bool IsAuthenticated { get => isAuthenticated; set => SetProperty(ref isAuthenticated, value); }

        /// <summary>
        /// The product sections of the home screen, page after page.
        /// </summary>
        public ObservableRangeCollection<SubcategoryViewModel> Subcategories { get => subcategories; set => SetProperty(ref subcategories, value); }

        /// <summary>
        /// The next page of sections to load.
        /// </summary>
        public int Page { get; set; } = 1;

        internal async void Load(bool useCache)
        {
            Subcategories = new ObservableRangeCollection<SubcategoryViewModel>();
            Page = 1;
            await LoadHomescreenProducs(Page, useCache);
            IsRefershing = false;
        }

        internal async Task LoadHomescreenProducs(int page, bool useCache)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                var category = await Services.API.ProductService.GetHomescreenProducts(page, useCache);
                var sections = category?.Subcategories;
                CanLoadMore = sections?.Any() == true;
                if (CanLoadMore)
                {
                    Subcategories.AddRange(sections.Select(x => new SubcategoryViewModel(x)));
                    Page = page + 1;
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, nameof(LoadHomescreenProducs));
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Shows the picture of the current promotion, if there is one.
        /// </summary>
        internal async void LoadPromoBanner()
        {
            try
            {
                var promo = (await RecommendedForYouService.GetPromoBanner())?.Data?.FirstOrDefault();
                if (promo?.Metadata?.ImageSquare != null)
                    await Utils.NavigationService.PushPopup(new ZoomViewPopUp(promo.Metadata.ImageSquare));
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, nameof(LoadPromoBanner));
            }
        }
    }
}
