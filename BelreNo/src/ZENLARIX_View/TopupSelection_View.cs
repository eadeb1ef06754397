/*
 * Builds a page where the user chooses between a scratch card and a debit/credit card to add
 * funds. Both the wording and the bank-card target page depend on whether the subscriber type
 * equals "postpaid", ignoring case.
 */
using BelreNo.Localization;
using BelreNo.VNM_View;
using FFImageLoading.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.ZENLARIX_View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopupSelection_View : ContentPage
    {
        public TopupSelection_View()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // If the identity or its subscriber type is null, the comparison is null against
            // "postpaid", which is false, so the top-up wording is shown.
            if (App.Identity?.SubscriberType?.ToLower() == "postpaid")
            {
                Title = TextResources.Payment;
                UpperLabel.Text = TextResources.ChooseThePaymentMethod;
            }
            else
            {
                Title = TextResources.Topup;
                UpperLabel.Text = TextResources.ChooseTheTopupMethod;
            }
            ScratchCardLabel.Text = TextResources.FromScratchCard;
            BankLabel.Text = TextResources.FromDebitCredit;

            var gestureRecognizer = new TapGestureRecognizer();
            gestureRecognizer.Tapped += async (s, e) =>
            {
                // The scratch-card path ignores subscriber type and always opens the same page.
                await Navigation.PushAsync(new ReloadPage());
            };
            ScratchCardButton.GestureRecognizers.Add(gestureRecognizer);

            var gestureRecognizer1 = new TapGestureRecognizer();
            gestureRecognizer1.Tapped += async (s, e) =>
            {
                // The subscriber type is read again at tap time, so if it changes after the page
                // is built, the bank page chosen here can differ from the title set in the
                // constructor.
                if (App.Identity?.SubscriberType?.ToLower() == "postpaid")
                {
                    await Navigation.PushAsync(new Page_TopupBank_Postpaid());
                }
                else
                {
                    await Navigation.PushAsync(new Page_TopupBank());
                }
            };
            BankButton.GestureRecognizers.Add(gestureRecognizer1);
        }
    }
}
