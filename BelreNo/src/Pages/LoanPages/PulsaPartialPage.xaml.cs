/*
 * Shows the subscriber's airtime credit limit with either a list of loan offers or a notice in its
 * place. The constructor picks the path: postpaid subscribers get the notice at once, and everyone
 * else starts an async load. That load fills the limit label, then either binds the offers into
 * the repeater or shows the notice. Take finds the chosen offer again by Id in the bound
 * collection and opens checkout with its values.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BelreNo.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.LoanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PulsaPartialPage : ContentView
    {
        public Action UpdateLayout { get; set; }

        public PulsaPartialPage()
        {
            InitializeComponent();

            // Case-insensitive match; the `== true` makes a null subscriber type count as not
            // postpaid, so it goes on to load offers.
            if (App.Identity.SubscriberType?.ToLower()?.Equals("postpaid") == true)
            {
                ShowProductNoAvailable(TextResources.ProductBalancePostpaidSubscriber);
            }
            else
            {
                // Not awaited, so the constructor returns while the load runs; failures are caught
                // inside the method.
                InitSubscriberLoanData();
                UpdateLayout?.Invoke();
            }
        }
        private async Task InitSubscriberLoanData()
        {
            try
            {
                var LoanInfo = await SubscriberCredit.SubscriberCreditService.GetSubscriberLoanInfoDetail(false);

                if (LoanInfo != null)
                {
                    // A null result leaves the limit at its XAML default "0" and shows neither the
                    // list nor the notice.
                    if (LoanInfo.Offers == null || LoanInfo.Offers.Length == 0)
                    {
                        int intAvailableLimit = Convert.ToInt32(LoanInfo.CreditLimit);
                        // "n0" rounds to no decimals and groups by the current culture, e.g. 15000
                        // gives "Rp 15,000" with comma grouping.
                        LabelAvailableLimitValue.Text = String.Format("Rp {0:n0}", intAvailableLimit);
                        ShowProductNoAvailable(TextResources.ProductBalanceNotAvailable);
                    }
                    else
                    {
                        int intAvailableLimit = Convert.ToInt32(LoanInfo.CreditLimit);
                        LabelAvailableLimitValue.Text = String.Format("Rp {0:n0}", intAvailableLimit);
                        JustInitListData(LoanInfo.OfferId, LoanInfo.Offers);
                    }
                }
                UpdateLayout?.Invoke();
            }
            catch (Exception ex)
            {
                // Any failure, including a conversion error, becomes a toast instead of an
                // exception.
                ToastHelper.SendToast("Error InitSubscriberLoanData :" + ex.Message);
            }
        }

        private void JustInitListData(string offerId, SubscriberCredit.Offer[] arrayOffer)
        {
            var data = new System.Collections.ObjectModel.ObservableCollection<PulsaListViewItemData>();

            for (var i = 0; i < arrayOffer.Length; i++)
            {
                // Every item shares the loan-level offerId; only Amount and Fee are converted to
                // int.
                PulsaListViewItemData item = new PulsaListViewItemData(
                     Convert.ToInt32(arrayOffer[i].Amount),
                     Convert.ToInt32(arrayOffer[i].Fee),
                     arrayOffer[i].Desc,
                     arrayOffer[i].OfferChoiceId,
                     arrayOffer[i].OfferChoiceKey,
                     offerId, arrayOffer[i].OfferType, false,
                     arrayOffer[i].DataValue,
                     arrayOffer[i].AmountTotal);
                data.Add(item);
            }

            // Take casts ItemsSource back to this collection type, so it must stay an
            // ObservableCollection of these items.
            repeaterView.ItemsSource = data;

        }

        private void ShowProductNoAvailable(string text)
        {
            labelProductNoAvailable.Text = text;
            labelProductNoAvailable.IsVisible = true;
            repeaterView.IsVisible = false;
        }

        private void ButtonTake_OnClicked(object sender, EventArgs e)
        {
            var button = (Controls.BaseButton) sender;
            var productid = button.CommandParameter.ToString();
            // CommandParameter is bound to the item Id, so items are matched by its string form;
            // SingleOrDefault throws if two items share an Id.
            var data = ((System.Collections.ObjectModel.ObservableCollection<PulsaListViewItemData>) repeaterView.ItemsSource).SingleOrDefault(item => item.Id.ToString() == productid);
            // The offer choice id, key and offer id are derived from the item Id by static
            // helpers, not read from stored fields.
            Navigation.PushAsync(new PulsaTakeCredit(
                data.Price, 
                data.Fee, 
                PulsaListViewItemData.GetOfferChoiceId(data.Id), 
                PulsaListViewItemData.GetOfferChoiceKey(data.Id), 
                PulsaListViewItemData.GetOfferId(data.Id), 
                data.DataValue, data.TotalAmount));
        }

        void imageIconTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new PulsaHistoryPage());
        }
    }
}
