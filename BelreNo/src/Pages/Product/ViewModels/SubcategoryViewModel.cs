/*
 * Wraps one Subcategory for display, building its product view models once in the constructor and
 * exposing a command that opens the products page for that subcategory.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BelreNo.Models.Product;
using BelreNo.Utils;
using Xamarin.Forms;

namespace BelreNo.Pages.Product.ViewModels
{
    public class SubcategoryViewModel : Utils.ViewModels.BaseViewModel
    {
        private readonly Subcategory subcategory;
        
        public long Id => subcategory.Id;
        public string Name => subcategory.Name;
        public int? LayoutId => subcategory.LayoutId;
        
        public List<ProductInfoViewModel> Products { get; set; }
        
        /// <summary>
        /// Each read of this property creates a new Command instance.
        /// </summary>
        public ICommand GoToSubcategoryCommand => new Command(GoToSubcategoryAction);

        public SubcategoryViewModel(Subcategory subcategory, bool isRfu = false)
        {
            this.subcategory = subcategory;
            // With isRfu set, every product gets the fixed SubcategoryId "-99" and name "rfu"; a
            // null product list leaves Products null in both branches.
            Products = isRfu
                ? subcategory.Products?.Select(x => new ProductInfoViewModel(x) { SubcategoryId = "-99", SubcategoryName = "rfu" }).ToList()
                : subcategory.Products?.Select(x => new ProductInfoViewModel(x)).ToList();
        }

        private void GoToSubcategoryAction(object obj)
        {
            // Passes the wrapped subcategory's Id and Name to the new page.
            Utils.NavigationService.Push(new ProductPerSubcategoryPage(Id, Name));
        }
    }
}
