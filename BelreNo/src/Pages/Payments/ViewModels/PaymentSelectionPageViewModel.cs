/*
 * Builds the payment-method choices for one product and vendor, and turns a tapped box into a
 * payment. The constructor splits the product's PaymentList by method code into single payments
 * (balance, credit card) and lists (e-wallet, bank transfer, internet banking), and enables each
 * box only when it found something. ChangeSelectedBox swaps the selected and unselected theme
 * objects between boxes and remembers the last position. Balance and credit card pay at once
 * through ExecutePayment, which hands a reduced clone of the product to step 2 of
 * PaymentMatrixHelper.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BelreNo.Models;
using BelreNo.Utils.Enums;
using BelreNo.Utils.Helpers;
using BelreNo.ViewModels;
using Plugin.GoogleAnalytics;
using Xamarin.Forms;

namespace BelreNo.Pages.Payments.ViewModels
{
    public class PaymentSelectionPageViewModel : NewBaseViewModel
    {
        /// <summary>
        /// Last box passed to ChangeSelectedBox; -1 means none yet, so the first call has no
        /// earlier box to reset.
        /// </summary>
        int previousPosition = -1;

        BelreNo.Product product;
        public BelreNo.Product Product
        {
            get => product;
            set => SetProperty(ref product, value);
        }

        ProductVendor productVendor;

        #region PaymentStatus
        public bool BalanceIsActive
        {
            get => _balanceIsActive;
            set => SetProperty(ref _balanceIsActive, value);
        }

        public PaymentSelectionThemeBox BalancePaymentTheme
        {
            get => _balancePaymentTheme;
            set => SetProperty(ref _balancePaymentTheme, value);
        }

        public bool EwalletIsActive
        {
            get => _ewalletIsActive;
            set => SetProperty(ref _ewalletIsActive, value);
        }

        public bool BankTransferIsActive
        {
            get => _bankTransferIsActive;
            set => SetProperty(ref _bankTransferIsActive, value);
        }

        /// <summary>
        /// Only two theme instances exist; the constructor gives every box the same unselected
        /// instance, and ChangeSelectedBox assigns the same selected instance, so state set on one,
        /// such as IsVisible, is seen by every property holding it.
        /// </summary>
        PaymentSelectionThemeBox selectedPaymentTheme;
        PaymentSelectionThemeBox unselectedPaymentTheme;

        PaymentSelectionThemeBox _ewalletPaymentTheme, _bankTransferTheme;
        public PaymentSelectionThemeBox EwalletPaymentTheme
        {
            get => _ewalletPaymentTheme;
            set => SetProperty(ref _ewalletPaymentTheme, value);
        }

        public PaymentSelectionThemeBox BankTransferTheme
        {
            get => _bankTransferTheme;
            set => SetProperty(ref _bankTransferTheme, value);
        }

        List<ProductPayment> _ewalletItems, _bankTransferItems;

        public List<ProductPayment> EwalletItems
        {
            get => _ewalletItems;
            set => SetProperty(ref _ewalletItems, value);
        }

        public List<ProductPayment> BankTransferItems
        {
            get => _bankTransferItems;
            set => SetProperty(ref _bankTransferItems, value);
        }

        public bool InternetBankingIsActive
        {
            get => _internetBankingIsActive;
            set => SetProperty(ref _internetBankingIsActive, value);
        }

        public PaymentSelectionThemeBox InternetBankingPaymentTheme
        {
            get => _internetBankingPaymentTheme;
            set => SetProperty(ref _internetBankingPaymentTheme, value);
        }

        public List<ProductPayment> InternetBankingItems
        {
            get => _internetBankingItems;
            set => SetProperty(ref _internetBankingItems, value);
        }

        public bool CreditCardIsActive
        {
            get => _creditCardIsActive;
            set => SetProperty(ref _creditCardIsActive, value);
        }

        public PaymentSelectionThemeBox CreditCardPaymentTheme
        {
            get => _creditCardPaymentTheme;
            set => SetProperty(ref _creditCardPaymentTheme, value);
        }

        public PaymentSelectionThemeBox TransferablePaymentTheme
        {
            get => _transferablePaymentTheme;
            set => SetProperty(ref _transferablePaymentTheme, value);
        }

        public bool IsTransferable
        {
            get => _isTransferable;
            set => SetProperty(ref _isTransferable, value);
        }
        #endregion

        /// <summary>
        /// The product must not be null: apart from isTransferable, it is read without a null
        /// check. A null PaymentList gives empty lists and inactive boxes.
        /// </summary>
        public PaymentSelectionPageViewModel(BelreNo.Product product, ProductVendor vendor) : base()
        {
            selectedPaymentTheme = new PaymentSelectionThemeBox(Color.White, "ic_gradient");
            unselectedPaymentTheme = new PaymentSelectionThemeBox(Color.FromHex("#666766"), "ic_border_orange");

            this.product = product;
            productVendor = vendor;

            // Only the exact value 1 counts as transferable; 0, any other number or a null product
            // give false.
            IsTransferable = product?.isTransferable == 1;

            #region balance
            BalancePaymentTheme = unselectedPaymentTheme;
            // The first entry with code "00" wins if there are duplicates, and null entries are
            // skipped here.
            balancePayment = product.PaymentList?.FirstOrDefault(x => x?.MethodCode == "00");
            BalanceIsActive = balancePayment != null;
            #endregion

            #region ewallet
            EwalletPaymentTheme = unselectedPaymentTheme;

            var ewallet = new List<ProductPayment>();
            // Unlike the balance lookup, this loop calls MethodCode.Equals directly, so it
            // requires every entry and its MethodCode to be non-null.
            foreach (var p in product.PaymentList ?? Enumerable.Empty<ProductPayment>())
            {
                if (p.MethodCode.Equals("15") ||
                    p.MethodCode.Equals("16") ||
                    p.MethodCode.Equals("17") ||
                    p.MethodCode.Equals("18"))
                {
                    // A "18" entry goes to index 1 only when at least two items are already
                    // collected, otherwise it is appended. For example, the input order 15, 16, 18
                    // gives 15, 18, 16, while 15, 18 stays 15, 18.
                    if (p.MethodCode.Equals("18") && ewallet.Count > 1)
                    {
                        ewallet.Insert(1, p);
                    }
                    else
                    {
                        ewallet.Add(p);
                    }
                }
            }
            EwalletItems = ewallet;

            // The list is never null here, so this is true exactly when at least one code matched.
            EwalletIsActive = EwalletItems?.Any() == true;
            #endregion

            #region bankTransfer
            BankTransferTheme = unselectedPaymentTheme;

            var bankTransfer = new List<ProductPayment>();
            foreach (var p in product.PaymentList ?? Enumerable.Empty<ProductPayment>())
            {
                if (p.MethodCode.Equals("20") ||
                    p.MethodCode.Equals("21") ||
                    p.MethodCode.Equals("22") ||
                    p.MethodCode.Equals("23")
                    )
                {
                    bankTransfer.Add(p);
                }
            }
            BankTransferItems = bankTransfer;

            BankTransferIsActive = BankTransferItems?.Any() == true;
            #endregion

            #region InternetBanking
            InternetBankingPaymentTheme = unselectedPaymentTheme;

            var internetBanking = new List<ProductPayment>();
            foreach (var p in product.PaymentList ?? Enumerable.Empty<ProductPayment>())
            {
                if (p.MethodCode.Equals("03") ||
                    p.MethodCode.Equals("04") ||
                    p.MethodCode.Equals("09") ||
                    p.MethodCode.Equals("12") ||
                    p.MethodCode.Equals("14") ||
                    p.MethodCode.Equals("02") ||
                    p.MethodCode.Equals("13"))
                {
                    internetBanking.Add(p);
                }
            }
            InternetBankingItems = internetBanking;

            InternetBankingIsActive = InternetBankingItems?.Any() == true;
            #endregion

            #region CreditCard
            CreditCardPaymentTheme = unselectedPaymentTheme;
            // This lookup has no null-conditional on x, so a null entry in PaymentList throws
            // here.
            creditCardPayment = product.PaymentList?.FirstOrDefault(x => x.MethodCode == "01");
            CreditCardIsActive = creditCardPayment != null;
            #endregion

            TransferablePaymentTheme = unselectedPaymentTheme;
        }

        /// <summary>
        /// Backing fields for the properties above. balancePayment and creditCardPayment stay null
        /// when their code is absent.
        /// </summary>
        ProductPayment balancePayment;
        bool _balanceIsActive;
        PaymentSelectionThemeBox _balancePaymentTheme;

        bool _ewalletIsActive, _bankTransferIsActive;
        bool _internetBankingIsActive;
        PaymentSelectionThemeBox _internetBankingPaymentTheme;
        List<ProductPayment> _internetBankingItems;

        ProductPayment creditCardPayment;
        bool _creditCardIsActive;
        PaymentSelectionThemeBox _creditCardPaymentTheme;

        PaymentSelectionThemeBox _transferablePaymentTheme;
        bool _isTransferable;

        /// <summary>
        /// Positions 1 to 5 map to balance, e-wallet, internet banking, credit card and bank
        /// transfer. Positions 1 and 4 pay immediately, while 2, 3 and 5 only mark the box selected
        /// and show its list. Bank transfer also selects the transferable theme.
        /// </summary>
        internal void ChangeSelectedBox(int position)
        {
            // The new box is themed before the early return below, so tapping the same box again
            // still runs its case. For 1 or 4 that calls ExecutePayment again, and because
            // ExecutePayment toggles IsSelected, that flips the flag back.
            switch (position)
            {
                case 1:
                    BalancePaymentTheme = selectedPaymentTheme;
                    ExecutePayment(balancePayment);
                    break;
                case 2:
                    EwalletPaymentTheme = selectedPaymentTheme;
                    EwalletPaymentTheme.IsVisible = true;
                    break;
                case 3:
                    InternetBankingPaymentTheme = selectedPaymentTheme;
                    InternetBankingPaymentTheme.IsVisible = true;
                    break;
                case 4:
                    CreditCardPaymentTheme = selectedPaymentTheme;
                    ExecutePayment(creditCardPayment);
                    break;
                case 5:
                    BankTransferTheme = selectedPaymentTheme;
                    BankTransferTheme.IsVisible = true;
                    TransferablePaymentTheme = selectedPaymentTheme;
                    break;
            }

            // Re-tapping the current box must not reset its theme, so the reset and the
            // bookkeeping are skipped.
            if (position == previousPosition)
                return;

            // Example: previousPosition 2 and position 4 pays by credit card, resets the e-wallet
            // theme and stores 4. A position outside 1 to 5 selects nothing but still resets the
            // previous box and becomes the new previousPosition.
            switch (previousPosition)
            {
                case 1:
                    BalancePaymentTheme = unselectedPaymentTheme;
                    break;
                case 2:
                    EwalletPaymentTheme = unselectedPaymentTheme;
                    break;
                case 3:
                    InternetBankingPaymentTheme = unselectedPaymentTheme;
                    break;
                case 4:
                    CreditCardPaymentTheme = unselectedPaymentTheme;
                    break;
                case 5:
                    BankTransferTheme = unselectedPaymentTheme;
                    TransferablePaymentTheme = unselectedPaymentTheme;
                    break;
            }

            previousPosition = position;
        }

        /// <summary>
        /// async void, so callers such as ChangeSelectedBox neither wait for it nor see its errors.
        /// Every exception, including the NullReferenceException from a null selectedPayment, is
        /// caught and logged below.
        /// </summary>
        internal async void ExecutePayment(ProductPayment selectedPayment)
        {
            try
            {
                // The flag is toggled rather than set, so two calls on the same payment leave it
                // as it started.
                selectedPayment.IsSelected = !selectedPayment.IsSelected;
                GoogleAnalyticService.TrackEvent(this, "Product", "Payment Method", selectedPayment.MethodName);

                // The clone is cut down to exactly one payment and one vendor, the chosen method
                // and this page's vendor, before being passed on to navigation step 2.
                var selectedProduct = product.Clone();
                selectedProduct.PaymentList.Clear();
                selectedProduct.PaymentList.Add(selectedPayment);

                selectedProduct.VendorList.Clear();
                selectedProduct.VendorList.Add(productVendor);

                await PaymentMatrixHelper.NavigateToStep(selectedProduct, 2);
            }
            catch (Exception ex)
            {
                // Errors go only to MessageHelper.Console with false as the second argument; the
                // user is left on this page and the box stays themed as selected.
                MessageHelper.Console(ex, false);
            }
        }
    }
}
