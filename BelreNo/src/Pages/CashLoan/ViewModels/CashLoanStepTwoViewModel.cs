/*
 * Lets the user pick a loan amount and a repayment period from fixed lists, then loads the cash
 * loan products that match both. The constructor fills both lists. Setting either selection starts
 * a product request through GetLoanProducts, which publishes the result in LoanProducts. If no
 * products come back, it shows a popup instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelreNo.Localization;
using BelreNo.Pages.CashLoan.Models;
using BelreNo.Pages.CashLoan.Popups;
using BelreNo.Services.API.CashLoan;

namespace BelreNo.Pages.CashLoan.ViewModels
{
    public class CashLoanStepTwoViewModel : CashLoanBaseViewModel
    {
        public class PeriodPicker
        {
            public int Value { get; set; }
            /// <summary>
            /// Adds "s" only in English and only for values above 1. For example, Value 3 gives "3
            /// " + Month + "s" and Value 1 gives "1 " + Month.
            /// </summary>
            public string TextFormated => 
                $"{Value} {TextResources.Month}" + (Value > 1 && App.Identity.Language == UserLanguage.English ? "s" : "");
        }

        public class AmountPicker
        {
            public int Value { get; set; }
            /// <summary>
            /// The "Rp. " prefix is used only for Indonesian. When Identity is null the comparison
            /// is false, so the label falls back to "IDR ".
            /// </summary>
            public string TextFormated => (App.Identity?.Language == UserLanguage.Indonesia
                                               ? "Rp. "
                                               : "IDR ") 
                                           + StringHelpers.ToPriceFormat1(Value);
        }

        private List<CashLoanProductModel> _loanProducts;
        public List<CashLoanProductModel> LoanProducts
        {
            get => _loanProducts;
            set => SetProperty(ref _loanProducts, value);
        }

        private PeriodPicker _selectedPeriod;

        public PeriodPicker SelectedPeriod
        {
            get => _selectedPeriod;
            set
            {
                // The new value is stored before the fetch runs, so GetLoanProducts reads the
                // updated selection.
                SetProperty(ref _selectedPeriod, value);
                GetLoanProducts();
            }
        }

        private List<PeriodPicker> _periodList;

        public List<PeriodPicker> PeriodList
        {
            get => _periodList;
            set => SetProperty(ref _periodList, value);
        }

        private AmountPicker _selectedAmount;

        public AmountPicker SelectedAmount
        {
            get => _selectedAmount;
            set
            {
                // As with the period, the fetch does nothing until the period is also chosen.
                SetProperty(ref _selectedAmount, value);
                GetLoanProducts();
            }
        }

        private List<AmountPicker> _amountList;

        public List<AmountPicker> AmountList
        {
            get => _amountList;
            set => SetProperty(ref _amountList, value);
        }

        public CashLoanStepTwoViewModel()
        {
            // Periods run from 1 through 12 months.
            PeriodList = Enumerable.Range(1, 12).Select(x => new PeriodPicker {Value = x}) .ToList();
            // Amounts run from 1,000,000 to 10,000,000 in steps of 1,000,000. Putting 500,000 at
            // index 0 keeps the 11 entries in ascending order.
            var amountList = Enumerable.Range(1, 10).Select(x => new AmountPicker {Value = x * 1_000_000}).ToList();
            amountList.Insert(0, new AmountPicker() {Value = 500_000});
            AmountList = amountList;
        }

        private async void GetLoanProducts()
        {
            // No request or loading indicator until both an amount and a period are picked.
            if (SelectedAmount == null || SelectedPeriod == null) return;
            (NavigationService.CurrentPage as MainPage)?.StartLoading();

            var products = await CashLoanService.GetCashLoanProducts(SelectedAmount.Value, SelectedPeriod.Value);

            // A null result and an empty one are handled the same way. LoanProducts becomes an
            // empty list, not null, so earlier products are cleared from the bound view.
            if(products != null && products.Any())
            {
                LoanProducts = products;
            }
            else
            {
                LoanProducts = new List<CashLoanProductModel>();
                await NavigationService.PushPopup(new DisplayAlertPopup(TextResources.NoAvailableProduct));
            }

            (NavigationService.CurrentPage as MainPage)?.StopLoading();
        }
    }
}
