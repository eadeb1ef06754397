/*
 * Base of the product-list pages. The first load fetches page 1, so LoadMore starts at page 2;
 * CanLoadMore is set once a load shows there is more. OnHomeIconClicked, GetDummyResponse and
 * ProductCustomDetailCommand are hooks a page may override: by default the home icon does nothing,
 * there is no dummy response, and a product opens no custom page.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BelreNo
{
    public abstract class BaseProductPage : ContentPage
    {
        public bool CanLoadMore { get; set; }

        public int CurrentLoadPage { get; set; } = 2;

        public abstract Task LoadMore(bool isFromLoad = false);

        public virtual void OnHomeIconClicked()
        {
        }

        protected virtual ProductResponse GetDummyResponse()
        {
            return null;
        }

        protected virtual void ProductCustomDetailCommand(Product product)
        {
        }
    }
}
