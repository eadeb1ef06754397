/*
 * Backs a page that lists vouchers and lets the user enter a voucher code. LoadVouchers fills
 * Vouchers from the product service. SendCodeCommand checks the typed code, then opens a
 * PaymentResultPage with it. Both paths use IsLoading to block overlapping runs.
 */
using BelreNo.Models;
using BelreNo.Models.Product;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Utils.Enums;
using BelreNo.Utils.Helpers;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelreNo.Pages.Product.ViewModels
{
    public class PurchaseBalanceViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts as an empty list, so bindings have a list before LoadVouchers completes.
        /// </summary>
        private List<VoucherViewModel> vouchers = new List<VoucherViewModel>();
        public List<VoucherViewModel> Vouchers
        {
            get { return vouchers; }
            set { SetProperty(ref vouchers, value); }
        }

        ProductInfoViewModel product;
        public ProductInfoViewModel Product
        {
            get { return product; }
            set { SetProperty(ref product, value); }
        }

        string _voucherCode;
        public string VoucherCode
        {
            set { SetProperty(ref _voucherCode, value); }
            get { return _voucherCode; }
        }

        /// <summary>
        /// Each read of this property creates a new Command bound to SendCodeAction.
        /// </summary>
        public ICommand SendCodeCommand => new Command(SendCodeAction);

        internal async void LoadVouchers()
        {
            if (IsLoading)
                return;

            IsLoading = true;

            try
            {
                var result = await Services.API.ProductService.GetProductVoucher();

                // A null result means the request failed and offers a retry. A non-null but empty
                // result just clears the list.
                if (result != null)
                {
                    if (result?.Any() == true)
                        Vouchers = result?.Select(x => new VoucherViewModel(x)).ToList();
                    else
                        Vouchers = new List<VoucherViewModel>();
                }
                else
                {
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, () =>
                    {
                        LoadVouchers();
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, nameof(LoadVouchers));
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Accepts only a code of exactly 16 characters. An empty code returns silently, and any
        /// other length shows a toast. Example: a 15-character code shows the toast and does not
        /// navigate.
        /// </summary>
        private async void SendCodeAction()
        {
            if (IsLoading)
                return;

            try
            {
                // The flag is set inside the try, so the finally clears it on every exit,
                // including the early returns below.
                IsLoading = true;
                if (StringHelper.IsEmpty(VoucherCode))
                    return;

                if (VoucherCode.Length != 16)
                {
                    Messenger.SendToast(TextResources.ReloadVoucher16Digits);
                    return;
                }

                Utils.NavigationService.Push(new PaymentResultPage(VoucherCode), true);
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, "");
            }
            finally
            {
                IsLoading = false;
            }
        }
    }
}
