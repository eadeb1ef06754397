/*
 * Shows the third cash-loan step by swapping in a partner-specific view for the product stored
 * through SetProduct, which must be called before the view appears.
 */
using BelreNo.Controls;
using BelreNo.Pages.CashLoan.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.CashLoan
{
    public class MainCashLoanStepThreeView : BaseContentView
    {
        CashLoanProductModel _selectedProduct;

        public MainCashLoanStepThreeView()
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Partner ids other than 1 and 2 match no case, so Content stays as it was.
            switch (_selectedProduct.PartnerId)
            {
                case 1:
                    Content = new CashLoanStepThreeKPView(_selectedProduct);
                    break;

                case 2:
                    Content = new CashLoanStepThreeCalvoVelView(_selectedProduct);
                    break;
            }

        }

        internal void SetProduct(CashLoanProductModel selectedProduct)
        {
            _selectedProduct = selectedProduct;
        }
    }
}
