/*
 * Wraps a ProductInfo as a selectable list item, exposing its name and SelvirioPoints text
 * read-only plus a bindable IsSelected flag.
 */
using BelreNo.Models;
using BelreNo.Models.Product;
using BelreNo.Utils.ViewModels;

namespace BelreNo.Pages.Product.ViewModels
{
    public class VoucherViewModel : BaseViewModel
    {
        private readonly ProductInfo product;
        public ProductInfo Product => product;
        public string Name => product.Name;
        public string SelvirioPoint => product.SelvirioPoints;
        /// <summary>
        /// Selection state lives only in this wrapper, and the wrapped ProductInfo is not changed.
        /// </summary>
        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set { SetProperty(ref isSelected, value); }
        }

        public VoucherViewModel(ProductInfo product)
        {
            this.product = product;
        }
    }
}
