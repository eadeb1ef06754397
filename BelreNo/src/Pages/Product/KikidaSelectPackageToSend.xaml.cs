/*
 * Code-behind for a page that lists product subcategories and their products, delegating all
 * loading to its view model. The constructor clears the cached "Product" folder, loads the XAML,
 * takes the product item template from the page resources and requests the subcategories. Changing
 * the product tab clears both lists and reloads the subcategories. Changing the subcategory tab
 * clears the products, resets paging and loads that subcategory's products.
 */
using System;
using System.Threading.Tasks;
using BelreNo.Models.Product;
using BelreNo.Pages.Product.ViewModels;
using BelreNo.Pages.Product.Views;
using BelreNo.Utils;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Crashes;

namespace BelreNo.Pages.Product
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KikidaSelectPackageToSend
    {
        private double heightLayoutMenu = -1;
        private double thresholdScroll = 100d;
        private DataTemplate productDataTemplate;
        
        /// <summary>
        /// Yields null unless BindingContext is a KikidaSelectPackageViewModel, which the
        /// constructor and both handlers need.
        /// </summary>
        KikidaSelectPackageViewModel ViewModel => BindingContext as KikidaSelectPackageViewModel;

        public DataTemplate ProductDataTemplate
        {
            get => productDataTemplate;
            // Raising the change notification lets bindings pick up a template assigned after the
            // XAML has loaded.
            set { productDataTemplate = value; OnPropertyChanged(nameof(ProductDataTemplate)); }
        }

        public KikidaSelectPackageToSend()
        {
            // Cache Controller: RemoveByFolder
            CacheProvider.RemoveByFolder("Product");

            InitializeComponent();

            // InitializeComponent fills Resources, so this lookup must come after it.
            ProductDataTemplate = (DataTemplate)Resources["productsListTemplate"];
            ViewModel.LoadSubcategories("3", "1");
        }

        void OnViewScrolled(object sender, ScrolledEventArgs e)
        {
        }

        async void ProductTabViewPositionChanged(object sender, SelectedPositionChangedEventArgs e)
        {
            // Both lists are emptied before the delayed reload.
            ViewModel.Products = new ObservableRangeCollection<ProductInfoViewModel>();
            ViewModel.Subcategories = null;

            await Task.Delay(200);
            ViewModel.LoadSubcategories("3", "1");
        }

        async void OnSubcategoryTabViewPositionChanged(object sender, SelectedPositionChangedEventArgs e)
        {
            ViewModel.Products = new ObservableRangeCollection<ProductInfoViewModel>();
            // Paging restarts at 1 for the newly chosen subcategory.
            ViewModel.Page = 1;

            // The sender's BindingContext supplies the Id and Title passed to the loader.
            var subcategory = ((sender as SubcategoryTabViewItem).BindingContext as SubcategoryName);

            await Task.Delay(200);
            ViewModel.LoadProductsBySubcategoryId(subcategory.Id, subcategory.Title);
        }
    }
}
