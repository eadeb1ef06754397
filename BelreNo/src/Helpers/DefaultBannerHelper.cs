/*
 * Static helper exposing a banner-name lookup keyed by product category.
 */
using Xamarin.Forms;

namespace BelreNo.Helpers
{
    public static class DefaultBannerHelper
    {
        public static string GetBannerName(ProductCategoryEnum category) {

            return ""; 
        }
    }
}
