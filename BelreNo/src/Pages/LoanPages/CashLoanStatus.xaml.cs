/*
 * The status part of the loan page: ShowDataOrder fetches the subscriber's cash loan order and
 * shows its partner, amount, tenor, status, id and the partner's contacts.
 */
using System;
using BelreNo.Localization;
using BelreNo.Services.API.CashLoan;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.LoanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashLoanStatus : ContentView
    {
        public CashLoanStatus()
        {
            InitializeComponent();
        }

        public async void ShowDataOrder()
        {
            loading.IsVisible = true;
            try
            {
                var order = (await CashLoanService.GetOrders())?.Data;
                if (order != null)
                {
                    labelPartner.Text = order.PartnerName;
                    labelAmount.Text = $"{TextResources.LoanStatusLoanAmount} : {order.LoanAmount}";
                    labelTenor.Text = $"{TextResources.LoanStatusTenor} : {order.Tenor}";
                    labelStatus.Text = $"{TextResources.LoanStatusStatus} : {order.LoanStatusDesc}";
                    labelId.Text = $"TRX ID : {order.OrderId}";
                    labelContact.Text = $"{order.PartnerContactEmail} {TextResources.Or} {order.PartnerContactNumber}";
                }
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
            loading.IsVisible = false;
        }
    }
}
