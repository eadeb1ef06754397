using System;
using BelreNo.Controls.Bases;
using BelreNo.Models.Product;
using BelreNo.Pages.Product.ViewModels;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Product
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductPage : BaseContentPage
    {
        private ViewModels.ProductViewModel ViewModel => BindingContext as ViewModels.ProductViewModel;
        private SubcategoryName SelectedSubcategory => tabSubcategory.SelectedIndex < 0 ? null : ViewModel.Subcategories?[tabSubcategory.SelectedIndex];

        public ProductPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the subcategories of the category as tabs, the first one open.
        /// </summary>
        public void SwitchTab(int categoryId, int mainCategoryId)
        {
            ViewModel.LoadSubcategories(categoryId, mainCategoryId == 0 ? (long?)null : mainCategoryId);
        }

        void OnSubcategoryChanged(object sender, SelectedPositionChangedEventArgs e)
        {
            ViewModel.Products = new ObservableRangeCollection<ProductInfoViewModel>();
            ViewModel.Page = 1;
            ViewModel.LoadProductsBySubcategoryId(SelectedSubcategory.Id, SelectedSubcategory.Title);
        }

        void OnRemainingItemsThresholdReached(object sender, EventArgs e)
        {
            if (ViewModel.CanLoadMore && SelectedSubcategory != null)
                ViewModel.LoadProductsBySubcategoryId(SelectedSubcategory.Id, SelectedSubcategory.Title, ViewModel.Page);
        }
    }
}
