/*
 * Lets the user pick a cash loan amount and a repayment period from two pickers, fetches matching
 * loan products from CashLoanService and shows them in a list. The constructor fills both pickers
 * with localized display strings and hooks their selection events. Each event parses both current
 * selections back into numbers and, once both parse, calls PopulateListView, which stores the
 * result in ListProduct and binds it to the list. Tapping a product's button looks the product up
 * in that bound collection, checks eligibility with its partner, and then opens either the KYC
 * page or a not-eligible page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelreNo.Controls;
using BelreNo.Localization;
using BelreNo.Services.API.CashLoan;
using BelreNo.Utils.Helpers;
using Syncfusion.SfNumericUpDown.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValueEventArgs = Syncfusion.SfNumericUpDown.XForms.ValueEventArgs;

namespace BelreNo.Pages.LoanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashLoanSelectPartialPage : BaseProductPage
    {
        /// <summary>
        /// Holds the products last returned for the selected amount and period. It is replaced
        /// wholesale on every load and bound as the list's ItemsSource, which
        /// ListViewItemButton_OnTapped later casts back to this collection type.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<LoanProductGarviLor> ListProduct;

        public CashLoanSelectPartialPage()
        {
            InitializeComponent();
            try
            {
                // The step image uses the English asset only for English; every other language,
                // including a missing identity, gets the Indonesian one.
                if (App.Identity?.Language == UserLanguage.English)
                {
                    imageStep.Source = "ic_loan_step_two_en";
                }
                else
                {
                    imageStep.Source = "ic_loan_step_two_id";
                }

                activityLayout.LoadingFinish();

                // Any language other than Indonesian gets the English month word. Removing every
                // 's' singularizes the first entry to "1 month", while " bulan" has no 's' and
                // stays the same.
                string formatMonth = App.Identity.Language == UserLanguage.Indonesia ? " bulan" : " months";
                periodUpDown.ItemsSource = new List<string>
                {
                    1 + formatMonth.Replace("s", ""),
                    2 + formatMonth,
                    3 + formatMonth,
                    4 + formatMonth,
                    5 + formatMonth,
                    6 + formatMonth,
                    7 + formatMonth,
                    8 + formatMonth,
                    9 + formatMonth,
                    10 + formatMonth,
                    11 + formatMonth,
                    12 + formatMonth
                };

                // Amounts use dots as thousand separators, so the handlers below must strip both
                // this prefix and the dots before parsing.
                string formatCurrency = App.Identity.Language == UserLanguage.Indonesia ? "Rp " : "IDR ";
                amountUpDown.ItemsSource = new List<string>
                {
                    formatCurrency + "500.000",
                    formatCurrency + "1.000.000",
                    formatCurrency + "2.000.000",
                    formatCurrency + "3.000.000",
                    formatCurrency + "4.000.000",
                    formatCurrency + "5.000.000",
                    formatCurrency + "6.000.000",
                    formatCurrency + "7.000.000",
                    formatCurrency + "8.000.000",
                    formatCurrency + "9.000.000",
                    formatCurrency + "10.000.000"
                };
                
                // Both handlers read both pickers, so products load only after each picker has a
                // selection that parses, and changing either one reloads with the current pair.
                // For example, "Rp 2.000.000" loses its prefix to become "2.000.000", then loses
                // its dots to become 2000000.
                amountUpDown.SelectedIndexChanged += async (sender, e) =>
                {
                    try
                    {
                        if (int.TryParse((amountUpDown?.SelectedItem as string)?.Replace(formatCurrency, "")
                            ?.Replace(".", ""), out int amount))
                        {
                            // Period parsing strips the plural suffix, then the singular form used
                            // by the first entry, then any leftover 's'. Both "1 month" and "3
                            // months" end up as plain digits.
                            if (int.TryParse((periodUpDown?.SelectedItem as string)?.Replace(formatMonth, "")
                                ?.Replace(formatMonth.Replace("s", ""), "")?.Replace("s", ""), out int period))
                            {
                                await PopulateListView(amount, period);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        exception.Console();
                    }
                };
                periodUpDown.SelectedIndexChanged += async (sender, e) =>
                {
                    try
                    {
                        if (int.TryParse((amountUpDown?.SelectedItem as string)?.Replace(formatCurrency, "")
                            ?.Replace(".", ""), out int amount))
                        {
                            if (int.TryParse((periodUpDown?.SelectedItem as string)?.Replace(formatMonth, "")
                                ?.Replace(formatMonth.Replace("s", ""), "")?.Replace("s", ""), out int period))
                            {
                                await PopulateListView(amount, period);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        exception.Console();
                    }
                };
                
                activityLayout.LoadingFinish();
            }
            catch (Exception exception)
            {
                exception.Console();
            }
        }

        /// <summary>
        /// Wraps PopulateListView with the loading indicator. Because PopulateListView catches its
        /// own exceptions, LoadingFinish is still reached after a load that fails inside it.
        /// </summary>
        private async void InitListProductView(long amount, long period)
        {
            try
            {
                activityLayout.LoadingStart();
                await PopulateListView(amount, period);
                activityLayout.LoadingFinish();
            }
            catch (Exception e)
            {
                e.Console();
            }
        }

        /// <summary>
        /// Fetches products for the given amount and period, and every path that doesn't throw ends
        /// by binding ListProduct to the list. A null response shows a localized toast and binds an
        /// empty list. An empty array binds an empty list and pushes CashLoanNoProduct. Anything
        /// else is shown as returned.
        /// </summary>
        private async System.Threading.Tasks.Task PopulateListView(long amount, long period)
        {
            try
            {
                LoanProductGarviLor[] loanProduct = await CashLoanService.GetLoanProductGarviLor(amount, period);
                if (loanProduct != null)
                {
                    if (loanProduct.Length > 0)
                    {
                        ListProduct = new System.Collections.ObjectModel.ObservableCollection<LoanProductGarviLor>(loanProduct);
                    }
                    else
                    {
                        ListProduct = new System.Collections.ObjectModel.ObservableCollection<LoanProductGarviLor>();
                        await Navigation.PushAsync(new CashLoanNoProduct());
                    }
                }
                else
                {
                    if (App.Identity?.Language == UserLanguage.Indonesia)
                    {
                        ToastHelper.SendToast("Server mengirim null data");
                    }
                    else
                    {
                        ToastHelper.SendToast("Server send null data");
                    }
                    ListProduct = new System.Collections.ObjectModel.ObservableCollection<LoanProductGarviLor>();
                }

                listViewProduct.ItemsSource = ListProduct;
            }
            catch (Exception e)
            {
                e.Console();
            }
        }
        
        async void PeriodUpDown_OnValueChanged(object sender, ValueEventArgs e)
        {
        }

        async void AmountUpDown_OnValueChanged(object sender, ValueEventArgs e)
        {
        }

        async void ListViewItemButton_OnTapped(object sender, EventArgs e)
        {
            try
            {
                // The button's CommandParameter carries the product id, which is compared as a
                // string against each product's Id.
                BaseButton buttonTapped = (BaseButton) sender;
                string productid = buttonTapped.CommandParameter.ToString();

                System.Collections.ObjectModel.ObservableCollection<LoanProductGarviLor> lists =
                    (System.Collections.ObjectModel.ObservableCollection<LoanProductGarviLor>) listViewProduct.ItemsSource;
                // SingleOrDefault yields null when no product matches, which the toast below
                // reports. Two products with the same Id make it throw, and the outer catch logs
                // that.
                LoanProductGarviLor loan = lists.SingleOrDefault(pintar => pintar.Id == productid);
                
                if (loan != null)
                {
                    // Eligibility is checked per partner, not per product. A null response only
                    // shows a retry toast.
                    KYCResponse kyc = await CashLoanService.CheckEligibility(loan.PartnerId);
                    if (kyc != null)
                    {
                        if (kyc.Status)
                        {
                            await Navigation.PushAsync(new CashLoanKYCPartialPage(productid, loan.PartnerIcon, kyc,
                                loan.PartnerId));
                        }
                        else
                        {
                            // A failure message containing this code is split on '#', and the text
                            // after the first '#' is shown on the not-eligible page. For
                            // "00006#Some text" the label gets "Some text". A message without '#'
                            // makes split[1] throw, which the catch below logs.
                            if (kyc.Message.Contains("00006"))
                            {
                                string[] split = kyc.Message.Split('#');
                                CashLoanNotEligible cashLoanNotEligible =
                                    new CashLoanNotEligible(true) {labelInfo = {Text = split[1]}};
                                await Navigation.PushAsync(cashLoanNotEligible);
                            }
                            else
                            {
                                // All other failures open the not-eligible page without custom
                                // text.
                                await Navigation.PushAsync(new CashLoanNotEligible(false));
                            }
                        }
                    }
                    else
                    {
                        ToastHelper.SendToast(TextResources.MessageServiceProblemTryAgain);
                    }
                }
                else
                {
                    ToastHelper.SendToast("Product ID no found on list. Product count " +
                                          lists?.Count);
                }
            }
            catch (Exception exception)
            {
                exception.Console();
            }
       }
        
        public override System.Threading.Tasks.Task LoadMore(bool isFromLoad = false)
        {
            return null;
        }

        async void btnChangeProfile_OnTapped(object sender, EventArgs e)
        {
            try
            {
                // Returns to the previous page on the navigation stack.
                await Navigation.PopAsync();
            }
            catch (Exception exception)
            {
                exception.Console();
            }
        }

        async void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Opens a new BaseLoanPage on top of this one rather than popping back to an earlier
            // page.
            await Navigation.PushAsync(new BaseLoanPage());
        }
    }
}
