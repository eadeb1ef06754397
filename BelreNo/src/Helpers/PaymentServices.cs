/*
 * Routes a product purchase to a charging path chosen from the product's own fields.
 * ExecuteCharging stores the product and optional callback in static fields, which the private
 * helpers read afterwards, so each call replaces the previous call's state. A non-blank Deeplink
 * takes precedence over IsRedirectToLink, and otherwise the product falls to NONE, where the
 * callback runs at once. The URL path may first redeem a recommended offer, then opens the
 * redirect link in an in-app page or the system browser before running the callback.
 */
using System;
using System.Linq;
using BelreNo.Account;
using Xamarin.Forms;
using System.Threading.Tasks;
using BelreNo;
using BelreNo.ProductPage;

namespace BelreNo.Helpers
{
    public static class PaymentServices
    {
        static Product _product;
        static Action _additionalAction;

        public static void ExecuteCharging(Product product,Action additionalAction=null)
        {            
            _product = product;
            _additionalAction = additionalAction;
            switch (GetMethodCharging)
            {
                case ChargingMechanismEnum.DEEPLINK:
                    Deeplink();
                    break;
                case ChargingMechanismEnum.URL:
                    URL();
                    break;
                case ChargingMechanismEnum.SMSMT_AND_PULSA:
                    SmsMT();
                    break;
                case ChargingMechanismEnum.REDEEM:
                    break;
                case ChargingMechanismEnum.PAYMENT_GATEWAY:
                    break;
                case ChargingMechanismEnum.PAYMENT_MATRIX:
                    break;
                case ChargingMechanismEnum.NONE:
                    additionalAction?.Invoke();
                    break;
            }
        }

        static void Deeplink() {  
            // Relies on the main page being a MasterDetailPage whose Detail is a NavigationPage,
            // and hands over the navigation of the page currently shown there.
            App.ExecuteDeepLinkForProduct(((Application.Current.MainPage as MasterDetailPage).Detail as NavigationPage).CurrentPage.Navigation, new Uri(_product.Deeplink));
        }

        static async void URL() {
            // A null CategoryId makes IsRFUProduct null, which counts as false here; with
            // CategoryId "-99" the redemption is awaited before any link opens.
            if (IsRFUProduct ?? false)
                await CheckRFUProduct();
            
            var link = _product.RedirectLink?
                .Replace("https:/", "https://")
                .Replace("https:///", "https://")
                .Replace("http:/", "http://")
                .Replace("http:///", "http://");
            if(link == null){
                return;
            }
            // When the main page is not a RootPage, nothing is opened, yet the callback below
            // still runs.
            if(_product.isInappBrowser == 1)
            {
                if (Application.Current.MainPage is RootPage)
                {
                    await (Application.Current.MainPage as RootPage).Detail.Navigation.PushAsync(new WebViewPage(link,false));
                }
            }
            else{
                Device.OpenUri(new Uri(link));
            }

            _additionalAction?.Invoke();
        }

        /// <summary>
        /// Uses only the first vendor, that vendor's first price and the first payment; if any of
        /// them is missing it returns without redeeming.
        /// </summary>
        static async Task CheckRFUProduct() {
            var vendor = _product.VendorList.FirstOrDefault();
            var payment = _product.PaymentList.FirstOrDefault();
            if (vendor == null)
                return;
            var price = vendor.PriceList?.FirstOrDefault();
            if (price == null || payment == null)
                return;
            
            await ProductService.RedeemRecommended(_product, vendor, price, payment);
        }
        
        static async void Redeem()
        {
            
        }

        static async void SmsMT() {
            
        }
        static async void PaymentMatrix()
        {
            
        }


        // Helpers

        static ChargingMechanismEnum GetMethodCharging
        {
            get
            {
                // Deeplink is checked before IsRedirectToLink, so a product with both set is
                // charged by deeplink.
                if(!string.IsNullOrEmpty(_product.Deeplink) && !string.IsNullOrWhiteSpace(_product.Deeplink))
                    return ChargingMechanismEnum.DEEPLINK;
                if (_product.IsRedirectToLink)
                    return ChargingMechanismEnum.URL;
               
                return ChargingMechanismEnum.NONE;
            }
        }

        static int[] Matrix
        {
            get
            {
                return _product.PaymentMatrix;
            }
        }

        static bool? IsRFUProduct => _product.CategoryId?.Equals("-99");

        static ProductVendor Vendor => _product.VendorList?.FirstOrDefault();
        static ProductPayment Payment => _product.PaymentList?.FirstOrDefault();
    }
}
