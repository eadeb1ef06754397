using System;
using BelreNo.Controls.Bases;
using BelreNo.Pages.Product.ViewModels;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Product
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductPerSubcategoryPage : BaseContentPage
    {
        private readonly long subcategoryId;
        private ProductPerSubcategoryViewModel ViewModel => BindingContext as ProductPerSubcategoryViewModel;

        public ProductPerSubcategoryPage(long id, string name)
        {
            InitializeComponent();
            subcategoryId = id;
            ViewModel.Title = name;
            ViewModel.LoadProductBySubcategoryId(id);
        }

        void OnRemainingItemsThresholdReached(object sender, EventArgs e)
        {
            if (ViewModel.CanLoadMore)
                ViewModel.LoadProductBySubcategoryId(subcategoryId, ViewModel.Page + 1);
        }
    }
}
