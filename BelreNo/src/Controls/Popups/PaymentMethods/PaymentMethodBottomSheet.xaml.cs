/*
 * Shows a payment-method bottom sheet. Each constructor puts the chosen method and product, plus
 * an optional vendor and plan name, into a new PaymentMethodViewModel used as the binding context.
 * OnAppearing then points the web view either at a cached insurance URL or at a product page built
 * from the API base and the product ID. Each time the sheet appears, it also runs the view model's
 * detail fetch.
 */
using System;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.Localization;
using BelreNo.Models.Payment;
using BelreNo.ViewModels;

namespace BelreNo.Controls.Popups.PaymentMethods
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentMethodBottomSheet : BasePopup
    {
        

        public PaymentMethodBottomSheet(string paymentMethod, Product product)
        {
            InitializeComponent();

            BindingContext = new PaymentMethodViewModel()
            {
                PaymentMethod = paymentMethod,
                ProductDetail = product,
            };
        }

        /// <summary>
        /// Use this variant for payments that also need a vendor and a service plan name. The
        /// shorter constructor leaves both null, and the view model passes them to the payment
        /// service as they are.
        /// </summary>
        public PaymentMethodBottomSheet(string paymentMethod, string selectedVendor, string servicePlanName, Product product)
        {
            InitializeComponent();

            BindingContext = new PaymentMethodViewModel()
            {
                PaymentMethod = paymentMethod,
                ProductDetail = product,
                SelectedVendor = selectedVendor,
                ServicePlanName = servicePlanName
            };

        }

        private void SetWebViewUrl()
        {
            // Reads ProductDetail from the view model, so it must run after a constructor has set
            // the binding context. The product's ProductId becomes the productCode query value.
            webView.Uri = $"{Constant.BASE_API}{Constant.DisplayProductWebView}?productCode={((PaymentMethodViewModel)BindingContext).ProductDetail.ProductId}";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A non-empty value cached under this key switches the sheet to insurance mode. An
            // empty or missing value falls back to the product page.
            CacheService.TryLoad(Constant.LocalMerchantInsurance, out string insuranceUrl, Constant.ObbeTixLocalDataKey);
            
            if (!string.IsNullOrEmpty(insuranceUrl))
            {
                ((PaymentMethodViewModel)BindingContext).IsInsurance = true;
                ((PaymentMethodViewModel)BindingContext).InsuranceUrl = insuranceUrl;
                webView.Uri = insuranceUrl;
                webView.StopAction(data =>
                {
                    LoadingView.IsVisible = false;
                });
            }
            else
            {
                SetWebViewUrl();

                webView.StopAction(data =>
                {
                    // A message containing "tap" sends the web view to a tel: URI for the call
                    // center. Any other message just hides the loading overlay.
                    if (data.Contains("tap"))
                    {
                        webView.Uri = $"tel:{Constant.ObbeTixOperatorCallCenter}";
                    }
                    else
                    {
                        LoadingView.IsVisible = false;
                    }
                });
            }

            ((PaymentMethodViewModel)BindingContext).GetPaymentDetailCommand.Execute(null);
        }
    }
}
