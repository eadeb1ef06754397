/*
 * Builds a loan confirmation page whose text is all set in the constructor. The user's language,
 * together with whether a data package value was given, picks one of four visibility flags, the
 * nominal label and the repayment text. The page then binds to itself. The offer identifiers
 * passed in are kept as they are and are only handed to the success page when the user continues;
 * cancelling returns without using them.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Security.Cryptography;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.GridLength;
using BelreNo;

namespace BelreNo.Pages.LoanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PulsaTakeCredit : BaseProductPage
    {
        /// <summary>
        /// These are held only so they can be handed to PulsaCreditSuccess when the user taps Next.
        /// </summary>
        private string offerChoiceId;
        private string offerChoiceKey;
        private string offerId;
        private string dataValue;
        private string totalAmount;

        public string LabelNominal { get; set; }
        /// <summary>
        /// The constructor sets exactly one of the four IsShow flags to true. The XAML binds each
        /// flag to one layout block, so only that block is visible.
        /// </summary>
        public bool IsShowEnglish { get; set; }

        public bool IsShowBahasa { get; set; }

        public bool IsShowEnglishData { get; set; }

        public bool IsShowBahasaData { get; set; }

        public string DetailPengembalian { get; set; }

        public PulsaTakeCredit(int balanceValue, int feeValue, string offerChoiceId, string offerChoiceKey, string offerId, string dataValue, string totalAmount)
        {
            InitializeComponent();

            this.offerChoiceId = offerChoiceId;
            this.offerChoiceKey = offerChoiceKey;
            this.offerId = offerId;
            this.dataValue = dataValue;
            if (App.Identity.Language == UserLanguage.English)
            {
                // A null or empty dataValue means an airtime loan, so the repayment reads as
                // balance plus fee. For example, balanceValue 10000 and feeValue 1500 under an
                // en-US culture give "Rp 10,000,- + Admin Fee Rp 1,500,-".
                if (string.IsNullOrEmpty(dataValue))
                {
                    DetailPengembalian = String.Format("Rp {0:n0},-", balanceValue) + " + Admin Fee " + String.Format("Rp {0:n0},-", feeValue);
                    IsShowEnglish = true;
                    IsShowBahasa = false;
                    IsShowEnglishData = false;
                    IsShowBahasaData = false;
                    LabelNominal = String.Format("Rp {0:n0},-", balanceValue);
                }
                else
                {
                    // A data package shows its value text as given for the nominal, and a single
                    // repayment amount instead of balance plus fee.
                    DetailPengembalian = String.Format("Rp {0:n0},-", ParseAmount(totalAmount));
                    IsShowEnglish = false;
                    IsShowBahasa = false;
                    IsShowEnglishData = true;
                    IsShowBahasaData = false;
                    LabelNominal = dataValue;
                }
            }
            else
            {
                // Every language other than English takes this Indonesian branch.
                if (string.IsNullOrEmpty(dataValue))
                {
                    DetailPengembalian = String.Format("Rp {0:n0},-", balanceValue) + " + Biaya Jasa " + String.Format("Rp {0:n0},-", feeValue);
                    IsShowEnglish = false;
                    IsShowBahasa = true;
                    IsShowEnglishData = false;
                    IsShowBahasaData = false;
                    LabelNominal = String.Format("Rp {0:n0},-", balanceValue);
                }
                else
                {
                    DetailPengembalian = String.Format("Rp {0:n0},-", ParseAmount(totalAmount));
                    IsShowEnglish = false;
                    IsShowBahasa = false;
                    IsShowEnglishData = false;
                    IsShowBahasaData = true;
                    LabelNominal = dataValue;
                }
            }

            // This is set after all properties are filled because they raise no change
            // notification, so the bindings read them only once, here.
            BindingContext = this;
            // Ends the loading state of the ActivityLayout around the content.
            activityLayout.LoadingFinish();
        }

        private static object ParseAmount(string amount)
        {
            decimal value;
            return decimal.TryParse(amount, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? (object)value : amount;
        }

        private void BtnCancel_OnClicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        private async void BtnLanjut_OnClicked(object sender, EventArgs e)
        {
            // Forwards the three offer identifiers and dataValue; the amounts shown on this page
            // are not passed on.
            await Navigation.PushAsync(new PulsaCreditSuccess(offerChoiceId, offerChoiceKey, offerId, dataValue));
        }

        public override Task LoadMore(bool isFromLoad = false)
        {
            return null;
        }
    }
}
