/*
 * Holds the product chosen for payment so a payment-method screen can bind to it. SetProduct
 * assigns it through the property, which raises a change notification.
 */
using BelreNo.Utils.ViewModels;

namespace BelreNo.Pages.Product.ViewModels
{
    public class PaymentMethodViewModel : BaseViewModel
    {
        private ProductInfoViewModel product;
        public ProductInfoViewModel Product
        {
            get { return product; }
            set { SetProperty(ref product, value); }
        }


        public PaymentMethodViewModel() { }



        internal void SetProduct(ProductInfoViewModel product)
        {
            Product = product;
        }
    }
}
