/*
 * Horizontal cards of the products in ItemsSource, for a category (CategoryId, CategoryEnum) on the
 * home or product pages. Android draws it natively as a pager; here its cards are those of
 * ProductCardViewHorizontal, built once the view is placed on a page. LoadMore adds the next page
 * of the category's products.
 */
using System.Collections;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace BelreNo
{
    public class CardViewForms : ContentView
    {
        public IEnumerable ItemsSource { get; set; }
        public int CategoryId { get; set; }
        public ProductCategoryEnum CategoryEnum { get; set; }
        public bool IsBanner { get; set; }
        public bool IsHome { get; set; }
        public bool IsRFU { get; set; }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent != null && Content == null && ItemsSource is ObservableCollection<ProductViewModel> products)
            {
                Content = new ProductCardViewHorizontal(products, IsHome, IsBanner)
                {
                    CategoryId = CategoryId,
                    CategoryEnum = CategoryEnum,
                    IsRFU = IsRFU
                };
            }
            else if (Parent == null)
                Content = null;
        }

        public void LoadMore()
        {
            (Content as ProductCardViewHorizontal)?.LoadMore();
        }
    }
}
