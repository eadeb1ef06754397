/*
 * Displays one category as a tappable frame. A tap either pushes a product page inside the app or
 * follows the category's feature link. onProgress ignores further taps until a one-second delay
 * has passed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BelreNo.Models;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryBox : ExtendedFrame
    {
        private bool onProgress = false;

        public CategoryBox(CategoryModel item)
        {
            InitializeComponent();
            BindingContext = item;
            CategoryImage.Source = item.Icon;
            GoogleAnalyticService.TrackEvent(this, "Icon Category", item.CategoryName, "Viewed");
            
        }

        async void BoxTapped(object sender, EventArgs e)
        {
            try
            {
                // Drops taps that arrive while an earlier tap is still being handled.
                if (onProgress) return;
                onProgress = true;
                var item = BindingContext as CategoryModel;
                if (item != null)
                {
                    // With no feature link, MenuCategoryId is cast to ProductCategoryEnum to
                    // choose the product page.
                    if (StringHelpers.IsEmpty(item.FeaturePage))
                    {
                        await App.Root.Detail.Navigation.PushAsync(new ProductContentPage((ProductCategoryEnum)item.MenuCategoryId));
                    }
                    else
                    {
                        // The Clicked event is tracked only on the feature-link path.
                        GoogleAnalyticService.TrackEvent(this, "Icon Category", item.CategoryName, "Clicked");
                        // A link containing any of the three deep-link endpoints is handled inside
                        // the app; any other link opens externally.
                        if (item.FeaturePage.Contains(Constant.DEEPLINK_ENDPOINT) || item.FeaturePage.Contains(Constant.DEEPLINK_ENDPOINT2) || item.FeaturePage.Contains(Constant.DEEPLINK_ENDPOINT3))
                        {
                            App.ExecuteDeepLink(new Uri(item.FeaturePage));
                        }
                        else
                        {
                            Device.OpenUri(new Uri(item.FeaturePage));
                        }
                    }
                }
                // Keeps the flag set for one second after navigating, so a quick double tap does
                // not navigate twice.
                await Task.Delay(1000);
                onProgress = false;
            }
            catch (Exception ex)
            {
                // Clears the flag on failure, such as a malformed Uri, so the box stays tappable.
                onProgress = false;
                MessageHelper.Console(ex, false);
            }
        }
    }
}
