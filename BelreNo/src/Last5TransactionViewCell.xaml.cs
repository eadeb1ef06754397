/*
 * Runs the row's buy-again button: it logs an analytics event, reads the product id that the XAML
 * binds into the button's CommandParameter and fetches that product. It then tags the product as a
 * repurchase, pushes its detail page and starts the payment flow at step one. Any exception is
 * caught and written to the debug log, so none escapes this async void handler.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Last5TransactionViewCell : ViewCell
    {
        public Last5TransactionViewCell()
        {
            InitializeComponent();

        }
        
        async void BuyAgainClicked(object sender, EventArgs args)
        {
            try
            {
                
                GoogleAnalyticService.TrackEvent(this,"Last5Transaction", "Clicked", "BuyAgain");

                string productId = (sender as Button).CommandParameter as string;
                // An empty or missing id ends the handler without any fetch or navigation.
                if (!String.IsNullOrEmpty(productId))
                {
                    ProductIDResponse response = await ProductService.GetProductById(productId);
                    if (response?.Product != null)
                    {
                        response.Product.CategoryName = "Repurchase";
                        response.Product.SubCategoryName = "Repurchase";
                        // Needs the main page to be a MasterDetailPage whose Detail is a
                        // NavigationPage.
                        await ((Application.Current.MainPage as MasterDetailPage).Detail as NavigationPage).CurrentPage.Navigation.PushAsync(new ProductDetailPage(new ProductViewModel(response.Product, false, false), false, "", ""));
                        await PaymentMatrixHelper.NavigateToStep(response.Product, 1);
                    }
                    else
                    {
                        ToastHelper.SendToast(response?.Message ?? Localization.TextResources.ProductNotFound);
                    }


                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("YourTransactionPage BuyAgainClicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
    }
}
