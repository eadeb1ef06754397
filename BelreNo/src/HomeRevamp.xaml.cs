/*
 * Shows a home-screen summary of the subscriber's account: greeting and name, phone number, credit
 * balance, validity or due date, promotional or unbilled amount, the internet, voice and SMS
 * allowances, a loyalty column and a reload or pay button. The constructor sets the labels that
 * depend on subscriber type and builds the four-column allowance grid in code. GetRevampData
 * fetches a RevampModel on a background task and fills the controls on the main thread.
 * HomRevampDataConsumed fills the same controls from data delivered through EventList. The tap
 * handlers read the stored model, App.Identity and the shared App statics to choose where to
 * navigate.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

using BelreNo.Localization;
using BelreNo.Utils;
using BelreNo.VNM_View;
using BelreNo.Controls;
using System.Net.Http;
using BelreNo.Pages.MenuPage;
using BelreNo.Models;
using Rg.Plugins.Popup.Services;

using Plugin.Vibrate;
using System.Linq;

namespace BelreNo
{
    public partial class HomeRevamp : ContentView
    {
        /// <summary>
        /// Last RevampModel received, either from GetRevampData or from the EventList handler.
        /// PromotionClicked and OnReloadTapped read it later, so it is null until one of those has
        /// run.
        /// </summary>
        RevampModel data;
        /// <summary>
        /// These image and label fields are created in AddPackageInfoGrid, not in XAML. Both
        /// data-filling paths write to them, so the grid must be built before any data arrives.
        /// </summary>
        FFImageLoading.Forms.CachedImage imgInternet;
        FFImageLoading.Forms.CachedImage imgVoice;
        FFImageLoading.Forms.CachedImage imgSms;
        FFImageLoading.Forms.CachedImage imgSelviRio;
        Label lblInternet;
        Label lblVoice;
        Label lblSms;
        Label lblSelviRio;
        Label lblInternetMsg;
        Label lblVoiceMsg;
        Label lblSmsMsg;
        Label lblSelviRioMsg;
        /// <summary>
        /// Only written, to false, in the catch of SelviRioClicked.
        /// </summary>
        bool _onProgress;
        /// <summary>
        /// Static, so its value is shared by every instance. GetRevampData and RefreshRevampClicked
        /// clear it, and GetRevampData sets it to true once the service call has returned.
        /// </summary>
        public static bool IsAppeared { get; set; }
        /// <summary>
        /// Horizontal room, in the same units as the screen width, that GreetingStackSizeChanged
        /// keeps free on the right for the reload area. The constructor lowers it to 30 for
        /// postpaid subscribers.
        /// </summary>
        public int reloadWidth = 150;


        /// <summary>
        /// Subscribes to data updates, sets the type-dependent labels, then builds the allowance
        /// grid. All of this runs in one try, so an exception in the label setup skips
        /// AddPackageInfoGrid and leaves the grid fields null.
        /// </summary>
        public HomeRevamp()
        {
            InitializeComponent();

            try
            {
                // Subscribes HomRevampDataConsumed so data delivered through EventList fills this
                // view as well as data fetched by this view itself.
                EventList.OnHomRevampDataConsumed += HomRevampDataConsumed;


                // When SubscriberType is null or empty, every label keeps its XAML default and the
                // CallPlan check below is skipped.
                if (!string.IsNullOrEmpty(App.Identity.SubscriberType))
                {
                    // Compared in lowercase, so "Postpaid" and "POSTPAID" both take this branch.
                    if (App.Identity.SubscriberType.ToLower().Equals("postpaid"))
                    {
                        lblRemainingBlc.Text = TextResources.RemainingCredit;
                        // Leaves only 30 units for the reload area, so GreetingStackSizeChanged
                        // switches to the second name label less often for postpaid subscribers.
                        reloadWidth = 30;
                        PromotionalText.Text = TextResources.UnbilledAmount;
                        PromotionalText.IsVisible = true;
                        promotionbalancval.IsVisible = true;
                    }
                    else
                    {
                        lblRemainingBlc.Text = TextResources.RemainingBalance;
                        PromotionalText.Text = TextResources.promotionalbalancetext;
                        PromotionalText.IsVisible = true;
                        promotionbalancval.IsVisible = true;

                    }
                    // Plan check that decides whether the promotional row is shown at all.
                    var callsplan = App.Identity.CallPlan.Contains("EXTRA");

                    // Runs after the subscriber-type branch and overrides its visibility settings.
                    // A plan containing "EXTRA" hides the promotional text and value for both
                    // prepaid and postpaid.
                    if (App.Identity.CallPlan.Contains("EXTRA"))
                    {
                        PromotionalText.IsVisible = false;
                        promotionbalancval.IsVisible = false;
                    }
                    else
                    {
                        PromotionalText.IsVisible = true;
                        promotionbalancval.IsVisible = true;

                    }
                }



                // Must run in the constructor, because both data paths assume the image and label
                // fields it creates already exist.
                AddPackageInfoGrid();

            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("HomeRevamp HomeRevamp() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Handler for EventList.OnHomRevampDataConsumed. It stores the model, copies it into
        /// App.Identity, and fills the greeting, balance, allowance, promotional, loyalty and
        /// reload controls. Any exception is logged, and the loading overlay is hidden in both
        /// outcomes.
        /// </summary>
        private void HomRevampDataConsumed(RevampModel revampData)
        {
            try
            {
                data = revampData;
                App.Identity.Update(data);

                // The greeting label is shown only when the model carries a subscriber name.
                lblgreetingUser.IsVisible = string.IsNullOrEmpty(data.subscriberName) ? false : true;
                // A profile name that is empty or exactly "-" counts as missing, and the
                // subscriber name is used instead. For example, subscriberName "An" gives "(An)".
                // If both names are empty, the label text is "".
                if (StringHelpers.IsEmpty(data.profileName) || data.profileName.Equals("-"))
                {
                    // Both name labels get the same text. GreetingStackSizeChanged decides which
                    // one is visible.
                    lbluserName.Text = string.IsNullOrEmpty(data.subscriberName) ? "" : "(" + data.subscriberName + ")";
                    lbluserName2.Text = string.IsNullOrEmpty(data.subscriberName) ? "" : "(" + data.subscriberName + ")";
                    // Falls back to the number already stored in App.Identity when the model has
                    // no msisdn.
                    lblphoneNumber.Text = string.IsNullOrEmpty(data.msisdn) ? App.Identity.Msisdn : data.msisdn;
                    // When the lowercased name text matches one of these markers, both name labels
                    // are drawn bold and red. Otherwise they use the normal teal colour.
                    if (lbluserName.Text.ToLower().Contains("complete") || lbluserName.Text.ToLower().Contains("lengkapi") ||
                        lbluserName.Text.ToLower().Equals("!name") || lbluserName.Text.ToLower().Equals("!nama"))
                    {
                        lbluserName.FontAttributes = FontAttributes.Bold;
                        lbluserName.TextColor = Color.Red;
                        lbluserName2.FontAttributes = FontAttributes.Bold;
                        lbluserName2.TextColor = Color.Red;
                    }
                    else
                    {
                        lbluserName.TextColor = Color.FromHex("#00a6a3");
                        lbluserName2.TextColor = Color.FromHex("#00a6a3");
                    }
                }
                else
                {
                    // The profile name takes priority over the subscriber name and is always drawn
                    // in the normal colour.
                    lbluserName.Text = "(" + data.profileName + ")";
                    lbluserName2.Text = "(" + data.profileName + ")";
                    lblphoneNumber.Text = string.IsNullOrEmpty(data.msisdn) ? App.Identity.Msisdn : data.msisdn;
                    lbluserName.TextColor = Color.FromHex("#00a6a3");
                    lbluserName2.TextColor = Color.FromHex("#00a6a3");
                }

                // An empty balance shows as a blank label, not "0".
                lblCredit.Text = string.IsNullOrEmpty(data.creditBalance) ? "" : data.creditBalance;

                // Compared case-sensitively here, unlike the lowercased checks elsewhere in this
                // method. Only the exact value "Postpaid" shows the payment-due caption.
                if (App.Identity.SubscriberType == "Postpaid")
                {
                    lblValidity.Text = TextResources.PaymentDueDate + " " + data?.activeUntil;
                }
                else
                {
                    lblValidity.Text = TextResources.valideTimeMsg + " " + data?.activeUntil;
                }

                // The same balance string goes into two shared statics, App.totaloutstndingbalance
                // and App.Identity.Balance, so code outside this view can read the latest value.
                App.totaloutstndingbalance = data.creditBalance;



                App.Identity.Balance = data.creditBalance;

                // Picks the reload button text. Non-postpaid subscribers get the English text when
                // the culture string is exactly "en" and the Vietnamese literal for any other
                // culture. Postpaid subscribers get the Pay resource. An exception here is
                // swallowed so the rest of the update still runs.
                try
                {
                    var currentCulture = App.Localize.GetCulture();
                    var currentCultureString = currentCulture.ToString();
                    if (!App.Identity.SubscriberType.ToLower().Equals("postpaid"))
                    {
                        if (currentCultureString.Equals("en"))
                        {
                            lblReload.Text = "Top-up";
                        }
                        else
                        {
                            lblReload.Text = "Nạp tiền";
                        }
                    }
                    else
                    {
                        lblReload.Text = TextResources.Pay;
                    }
                }
                catch (Exception it)
                {

                }
                // Only subscriber type "prepaid", in any case, can reach the unlimited handling.
                // Every other type splits the value into number and unit below.
                if (App.Identity.SubscriberType.ToLower().Equals("prepaid"))
                {
                    // The two literals compared here are the possible server values for an
                    // unlimited allowance, and each is matched exactly. For either one, the shown
                    // text is a prefix of the localized UnlimitedText resource with the same
                    // length as the raw value.
                    if (data.sumOfInternet.Equals("không giới hạn") || data.sumOfInternet.Equals("Unlimited"))
                    {
                        switch (App.Identity?.Language)
                        {
                            // For Vietnamese, the big value label shows the Data caption and the
                            // unit label shows the unlimited text. The default case swaps the two.
                            case UserLanguage.Vi:
                                lblInternet.Text = TextResources.Data;
                                App.mobiledatatag = string.IsNullOrEmpty(data.sumOfInternet) ? "0" : TextResources.UnlimitedText.Substring(0, data.sumOfInternet.Length);
                                break;
                            default:
                                App.mobiledatatag = TextResources.Data;
                                lblInternet.Text = string.IsNullOrEmpty(data.sumOfInternet) ? "0" : TextResources.UnlimitedText.Substring(0, data.sumOfInternet.Length);

                                break;
                        }

                    }

                    else
                    {
                        // Treats the last two characters as the unit and the rest as the amount.
                        // For example, "5.5GB" gives tag "GB" and label "5.5". A one-character
                        // value is shown whole with an empty tag. A null or empty value shows "0"
                        // with an empty tag.
                        App.mobiledatatag = (string.IsNullOrEmpty(data.sumOfInternet) || data.sumOfInternet.Length < 2) ? string.Empty : data.sumOfInternet.Substring((data.sumOfInternet.Length - 2));
                        lblInternet.Text = string.IsNullOrEmpty(data.sumOfInternet) ? "0" : data.sumOfInternet.Length < 2 ? data.sumOfInternet : data.sumOfInternet.Substring(0, data.sumOfInternet.Length - 2);
                    }
                }
                else
                {
                    // Postpaid and other non-prepaid subscribers always use this split, even for a
                    // value that reads as unlimited.
                    App.mobiledatatag = (string.IsNullOrEmpty(data.sumOfInternet) || data.sumOfInternet.Length < 2) ? string.Empty : data.sumOfInternet.Substring((data.sumOfInternet.Length - 2));
                    lblInternet.Text = string.IsNullOrEmpty(data.sumOfInternet) ? "0" : data.sumOfInternet.Length < 2 ? data.sumOfInternet : data.sumOfInternet.Substring(0, data.sumOfInternet.Length - 2);
                }

                // App.mobiledatatag is also shared through App. AddPackageInfoGrid reads it as the
                // initial unit text.
                lblInternetMsg.Text = App.mobiledatatag;

                lblVoice.Text = string.IsNullOrEmpty(data.sumOfVoice) ? "0" : data.sumOfVoice;
                lblSms.Text = string.IsNullOrEmpty(data.sumOfSms) ? "0" : data.sumOfSms;

                // The icons come from the model and replace the default images set in
                // AddPackageInfoGrid.
                imgInternet.Source = data.InternetIcon;
                imgVoice.Source = data.VoiceIcon;
                imgSms.Source = data.SmsIcon;
                if (App.Identity.SubscriberType.ToLower().Equals("postpaid"))
                {
                    // Postpaid shows the unbilled amount in its default ToString form, without the
                    // thousands formatting used for prepaid.
                    promotionbalancval.Text = data.unbilledAmount.ToString();
                }
                else
                {
                    // "n0" formats with group separators and no decimals in the current culture.
                    // In a culture that groups with ".", 150000 gives "150.000 VND", which the
                    // next step turns into "150,000 VND", so both cultures show commas.
                    string totalValueText = string.Format("{0:n0}", data.promotionBalance.totalValue) + " VND";
                    if (totalValueText.Contains("."))
                    {
                        promotionbalancval.Text = totalValueText.Replace(".",",");
                    }
                    else
                    {
                        promotionbalancval.Text = totalValueText;
                    }

                }


                // The loyalty column is only filled for non-postpaid subscribers. For postpaid it
                // keeps the default icon and "0" from AddPackageInfoGrid.
                if (App.Identity.SubscriberType.ToLower() != "postpaid")
                {
                    imgSelviRio.Source = data.SelviRioIcon;
                    lblSelviRio.Text = string.IsNullOrEmpty(data.stotalPoin) ? "0" : data.stotalPoin;
                    // The reload button is shown only when the model supplies a label. Its text
                    // still comes from the culture logic, not from labelButtton.
                    if (!string.IsNullOrEmpty(data.labelButtton))
                    {

                        // The button colour is parsed from the colorButton hex string in the
                        // model.
                        btnReload.BackgroundColor = Color.FromHex(data?.colorButton);
                        var currentCulture = App.Localize.GetCulture();
                        var currentCultureString = currentCulture.ToString();
                        if (!App.Identity.SubscriberType.ToLower().Equals("postpaid"))
                        {
                            if (currentCultureString.Equals("en"))
                            {
                                lblReload.Text = "Top-up";
                            }
                            else
                            {
                                lblReload.Text = "Nạp tiền";
                            }
                        }
                        else
                        {
                            lblReload.Text = TextResources.Pay;
                        }
                        btnReload.IsVisible = true;
                        // The padding gives the visible button a top inset of 7.
                        reloadLayout.Padding = new Thickness(0, 7, 10, 0);
                    }
                }
                else
                {
                    // Postpaid path: the button is shown under the same labelButtton condition.
                    if (!string.IsNullOrEmpty(data.labelButtton))
                    {
                        btnReload.BackgroundColor = Color.FromHex(data?.colorButton);
                        // Inside this postpaid branch, the subscriber-type check below takes its
                        // else side, so the label ends as TextResources.Pay.
                        lblReload.Text = TextResources.Pay;

                        var currentCulture = App.Localize.GetCulture();
                        var currentCultureString = currentCulture.ToString();
                        if (!App.Identity.SubscriberType.ToLower().Equals("postpaid"))
                        {
                            if (currentCultureString.Equals("en"))
                            {
                                lblReload.Text = "Top-up";
                            }
                            else
                            {
                                lblReload.Text = "Nạp tiền";
                            }
                        }
                        else
                        {
                            lblReload.Text = TextResources.Pay;
                        }
                        btnReload.IsVisible = true;
                        reloadLayout.Padding = new Thickness(0, 7, 10, 0);
                    }
                   
                    // Runs after the conditional block, so on this path the top padding always
                    // ends at 5, whether or not the button was shown.
                    reloadLayout.Padding = new Thickness(0, 5, 10, 0);
                }
                // Hides the overlay that RefreshRevampClicked shows. The catch below also hides
                // it, so a failed update does not leave the spinner showing.
                loadingView.IsVisible = false;
            }
            catch (Exception ex)
            {
                loadingView.IsVisible = false;

                // The log tag names GetRevampData even though this is the event handler.
                DebugHelper.WriteLine("HomeRevamp GetRevampData() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
        /// <summary>
        /// Public async void entry point, so callers cannot await it or see its exceptions. It
        /// fetches home data off the UI thread and then updates the controls on the main thread.
        /// </summary>
        public async void GetRevampData()
        {
            // Task.Run keeps the service call and its continuation off the calling thread. Any
            // exception from the fetch is logged by the outer catch.
            await Task.Run(async () =>
            {
                try
                {
                    // Cleared before the request and set again after the response, so IsAppeared
                    // stays false while a fetch is in flight.
                    IsAppeared = false;
                    // The argument false is passed through to AccountService unchanged. The
                    // returned model may be null, which is handled on the main thread below.
                    var responseModel = await AccountService.GetHomeRevampData(false);

                    data = responseModel;

                    if (!IsAppeared)
                    {
                        IsAppeared = true;
                    }
                    // BeginInvokeOnMainThread only queues the update and returns, so this task
                    // finishes before the UI changes are applied. Control properties are only set
                    // inside the queued action, on the main thread.
                    await Task.Factory.StartNew(() =>
                    {
                    Device.BeginInvokeOnMainThread(() =>
                    {

                        try
                        {
                            // Non-null data is passed to EventList.HomRevampDataConsumed. This
                            // view subscribed its own handler to the matching event in the
                            // constructor, and the block below then fills the same controls
                            // directly.
                            if (data != null)
                            {
                                EventList.HomRevampDataConsumed(data);
                            }

                            // A null response is replaced by an empty model so the field mapping
                            // below can run. In that case, string fields that are null fall back
                            // to "0", "" or the stored msisdn.
                            if (data == null)
                                data = new RevampModel();

                            // From here on, the mapping matches HomRevampDataConsumed. When
                            // editing one of the two, keep them in step so both paths show the
                            // same values.
                            App.Identity.Update(data);

                            lblgreetingUser.IsVisible = string.IsNullOrEmpty(data.subscriberName) ? false : true;
                            if (StringHelpers.IsEmpty(data.profileName) || data.profileName.Equals("-"))
                            {
                                lbluserName.Text = string.IsNullOrEmpty(data.subscriberName) ? "" : "(" + data.subscriberName + ")";
                                lbluserName2.Text = string.IsNullOrEmpty(data.subscriberName) ? "" : "(" + data.subscriberName + ")";
                                lblphoneNumber.Text = string.IsNullOrEmpty(data.msisdn) ? App.Identity.Msisdn : data.msisdn;
                                if (lbluserName.Text.ToLower().Contains("complete") || lbluserName.Text.ToLower().Contains("lengkapi") ||
                                    lbluserName.Text.ToLower().Equals("!name") || lbluserName.Text.ToLower().Equals("!nama"))
                                {
                                    lbluserName.FontAttributes = FontAttributes.Bold;
                                    lbluserName.TextColor = Color.Red;
                                    lbluserName2.FontAttributes = FontAttributes.Bold;
                                    lbluserName2.TextColor = Color.Red;
                                }
                                else
                                {
                                    lbluserName.TextColor = Color.FromHex("#00a6a3");
                                    lbluserName2.TextColor = Color.FromHex("#00a6a3");
                                }
                            }
                            else
                            {
                                lbluserName.Text = "(" + data.profileName + ")";
                                lbluserName2.Text = "(" + data.profileName + ")";
                                lblphoneNumber.Text = string.IsNullOrEmpty(data.msisdn) ? App.Identity.Msisdn : data.msisdn;
                                lbluserName.TextColor = Color.FromHex("#00a6a3");
                                lbluserName2.TextColor = Color.FromHex("#00a6a3");
                            }

                            lblCredit.Text = string.IsNullOrEmpty(data.creditBalance) ? "" : data.creditBalance;

                            // Case-sensitive "Postpaid" comparison, as in the event handler.
                            if (App.Identity.SubscriberType == "Postpaid")
                            {
                                lblValidity.Text = TextResources.PaymentDueDate + " " + data?.activeUntil;
                            }
                            else
                            {
                                lblValidity.Text = TextResources.valideTimeMsg + " " + data?.activeUntil;
                            }

                            App.totaloutstndingbalance = data.creditBalance;



                            App.Identity.Balance = data.creditBalance;

                            // Failures while choosing the button text are swallowed here too.
                            try
                            {
                                var currentCulture = App.Localize.GetCulture();
                                var currentCultureString = currentCulture.ToString();
                                if (!App.Identity.SubscriberType.ToLower().Equals("postpaid"))
                                {
                                    if (currentCultureString.Equals("en"))
                                    {
                                        lblReload.Text = "Top-up";
                                    }
                                    else
                                    {
                                        lblReload.Text = "Nạp tiền";
                                    }
                                }
                                else
                                {
                                    lblReload.Text = TextResources.Pay;
                                }
                            }
                            catch (Exception it)
                            {

                            }


                            // Same prepaid unlimited handling and two-character unit split as the
                            // event handler, for example "10GB" gives "10" and "GB".
                            if (App.Identity.SubscriberType.ToLower().Equals("prepaid"))
                            {
                                if (data.sumOfInternet.Equals("không giới hạn") || data.sumOfInternet.Equals("Unlimited"))
                                {
                                    switch (App.Identity?.Language)
                                    {
                                        case UserLanguage.Vi:
                                            lblInternet.Text = TextResources.Data;
                                            App.mobiledatatag = string.IsNullOrEmpty(data.sumOfInternet) ? "0" : TextResources.UnlimitedText.Substring(0, data.sumOfInternet.Length);
                                            break;
                                        default:
                                            App.mobiledatatag = TextResources.Data;
                                            lblInternet.Text = string.IsNullOrEmpty(data.sumOfInternet) ? "0" : TextResources.UnlimitedText.Substring(0, data.sumOfInternet.Length);

                                            break;
                                    }

                                }

                                else
                                {
                                    App.mobiledatatag = (string.IsNullOrEmpty(data.sumOfInternet) || data.sumOfInternet.Length < 2) ? string.Empty : data.sumOfInternet.Substring((data.sumOfInternet.Length - 2));
                                    lblInternet.Text = string.IsNullOrEmpty(data.sumOfInternet) ? "0" : data.sumOfInternet.Length < 2 ? data.sumOfInternet : data.sumOfInternet.Substring(0, data.sumOfInternet.Length - 2);
                                }
                            }
                            else
                            {
                                App.mobiledatatag = (string.IsNullOrEmpty(data.sumOfInternet) || data.sumOfInternet.Length < 2) ? string.Empty : data.sumOfInternet.Substring((data.sumOfInternet.Length - 2));
                                lblInternet.Text = string.IsNullOrEmpty(data.sumOfInternet) ? "0" : data.sumOfInternet.Length < 2 ? data.sumOfInternet : data.sumOfInternet.Substring(0, data.sumOfInternet.Length - 2);
                            }

                            lblInternetMsg.Text = App.mobiledatatag;

                            lblVoice.Text = string.IsNullOrEmpty(data.sumOfVoice) ? "0" : data.sumOfVoice;
                            lblSms.Text = string.IsNullOrEmpty(data.sumOfSms) ? "0" : data.sumOfSms;

                            imgInternet.Source = data.InternetIcon;
                            imgVoice.Source = data.VoiceIcon;
                            imgSms.Source = data.SmsIcon;

                            // Postpaid shows the raw unbilled amount. Other types show the
                            // formatted promotion total.
                            if (App.Identity.SubscriberType.ToLower().Equals("postpaid"))
                            {
                                promotionbalancval.Text = data.unbilledAmount.ToString();
                            }
                            else
                            {
                                // Same comma normalisation as the event handler. For example,
                                // 25000 shows as "25,000 VND" in both cultures.
                                string totalValueText = string.Format("{0:n0}", data.promotionBalance.totalValue) + " VND";
                                if (totalValueText.Contains("."))
                                {
                                    promotionbalancval.Text = totalValueText.Replace(".", ",");
                                }
                                else
                                {
                                    promotionbalancval.Text = totalValueText;
                                }

                            }


                            // The loyalty column and the reload button follow the same conditions
                            // as the event handler.
                            if (App.Identity.SubscriberType.ToLower() != "postpaid")
                            {
                                imgSelviRio.Source = data.SelviRioIcon;
                                lblSelviRio.Text = string.IsNullOrEmpty(data.stotalPoin) ? "0" : data.stotalPoin;
                                if (!string.IsNullOrEmpty(data.labelButtton))
                                {

                                    btnReload.BackgroundColor = Color.FromHex(data?.colorButton);
                                    var currentCulture = App.Localize.GetCulture();
                                    var currentCultureString = currentCulture.ToString();
                                    if (!App.Identity.SubscriberType.ToLower().Equals("postpaid"))
                                    {
                                        if (currentCultureString.Equals("en"))
                                        {
                                            lblReload.Text = "Top-up";
                                        }
                                        else
                                        {
                                            lblReload.Text = "Nạp tiền";
                                        }
                                    }
                                    else
                                    {
                                        lblReload.Text = TextResources.Pay;
                                    }
                                    btnReload.IsVisible = true;
                                    reloadLayout.Padding = new Thickness(0, 7, 10, 0);
                                }
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(data.labelButtton))
                                {
                                    btnReload.BackgroundColor = Color.FromHex(data?.colorButton);
                                    lblReload.Text = TextResources.Pay;

                                    var currentCulture = App.Localize.GetCulture();
                                    var currentCultureString = currentCulture.ToString();
                                    if (!App.Identity.SubscriberType.ToLower().Equals("postpaid"))
                                    {
                                        if (currentCultureString.Equals("en"))
                                        {
                                            lblReload.Text = "Top-up";
                                        }
                                        else
                                        {
                                            lblReload.Text = "Nạp tiền";
                                        }
                                    }
                                    else
                                    {
                                        lblReload.Text = TextResources.Pay;
                                    }
                                    btnReload.IsVisible = true;
                                    reloadLayout.Padding = new Thickness(0, 7, 10, 0);
                                }
                                // Overrides any padding set just above, so postpaid always ends
                                // with a top padding of 5.
                                reloadLayout.Padding = new Thickness(0, 5, 10, 0);
                            }
                            // Hides the loading overlay once the controls are filled. The catch
                            // does the same when the update fails.
                            loadingView.IsVisible = false;
                        }
                        catch (Exception ex)
                        {
                            loadingView.IsVisible = false;

                            DebugHelper.WriteLine("HomeRevamp GetRevampData() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                        }

                    });
                    });


                }
                catch (Exception ex)
                {
                    // Logs failures from the fetch itself, before the main-thread update is
                    // queued. The loading overlay is not hidden on this path.
                    DebugHelper.WriteLine("HomeRevamp GetRevampData() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                }
            });
        }

        /// <summary>
        /// Builds the allowance grid in code: internet, voice and SMS in columns 0 to 2 and loyalty
        /// in column 3. Row 0 holds the icons, row 1 the values and row 2 the unit captions. It
        /// also attaches tap handlers to the icons.
        /// </summary>
        private void AddPackageInfoGrid()
        {
            try
            {

                // Every column gets the same star weight, and star sizes are relative, so the four
                // columns share the width equally whether the weight is 0.33 or 0.25.
                var widthColoumn = App.Identity.SubscriberType.ToLower().Equals("postpaid") ? 0.33 : 0.25;
                // Whatever unit tag a previous load left in App.mobiledatatag. Before any load it
                // is the App default.
                string datatag = App.mobiledatatag;
                grdPackageInfo.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(widthColoumn, GridUnitType.Star)
                });
                grdPackageInfo.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(widthColoumn, GridUnitType.Star)
                });
                grdPackageInfo.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(widthColoumn, GridUnitType.Star)
                });

                // Default icons, replaced by the model's icon sources once data arrives.
                imgInternet = new FFImageLoading.Forms.CachedImage() { Source = "ic_globe_red", WidthRequest = 55, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
                imgVoice = new FFImageLoading.Forms.CachedImage() { Source = "ic_call_red", WidthRequest = 55, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
                imgSms = new FFImageLoading.Forms.CachedImage() { Source = "ic_sms_red", WidthRequest = 55, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

                // Values start at "0" so the grid shows numbers before the first response.
                lblInternet = new Label() { Text = "0", Style = (Style)App.Current.Resources["BaseBoldLabel"], TextColor = Color.Black, FontSize = 14, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.CenterAndExpand };
                lblVoice = new Label() { Text = "0", Style = (Style)App.Current.Resources["BaseBoldLabel"], TextColor = Color.Black, FontSize = 14, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.CenterAndExpand };
                lblSms = new Label() { Text = "0", Style = (Style)App.Current.Resources["BaseBoldLabel"], TextColor = Color.Black, FontSize = 14, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.CenterAndExpand };

                lblInternetMsg = new Label() { Text = datatag, Style = (Style)App.Current.Resources["BaseNormalLabel"], TextColor = Color.Black, FontSize = 12, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.End };
                // The voice unit comes from a localized resource. The SMS and loyalty captions are
                // fixed literals.
                lblVoiceMsg = new Label() { Text = TextResources.minuteLbl, Style = (Style)App.Current.Resources["BaseNormalLabel"], TextColor = Color.Black, FontSize = 12, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.End };
                lblSmsMsg = new Label() { Text = "SMS", Style = (Style)App.Current.Resources["BaseNormalLabel"], TextColor = Color.Black, FontSize = 12, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.End };

                grdPackageInfo.Children.Add(imgInternet, 0, 0);
                grdPackageInfo.Children.Add(imgVoice, 1, 0);
                grdPackageInfo.Children.Add(imgSms, 2, 0);

                grdPackageInfo.Children.Add(lblInternet, 0, 1);
                grdPackageInfo.Children.Add(lblVoice, 1, 1);
                grdPackageInfo.Children.Add(lblSms, 2, 1);

                grdPackageInfo.Children.Add(lblInternetMsg, 0, 2);
                grdPackageInfo.Children.Add(lblVoiceMsg, 1, 2);
                grdPackageInfo.Children.Add(lblSmsMsg, 2, 2);

                var internetTap = new TapGestureRecognizer();
                var voiceTap = new TapGestureRecognizer();
                var smsTap = new TapGestureRecognizer();

                // The command parameters are set, but the Tapped handlers attached below do not
                // read them.
                internetTap.CommandParameter = "internet";
                voiceTap.CommandParameter = "voice";
                smsTap.CommandParameter = "sms";

                // Only the icons react to taps. The value and caption labels have no recognizers.
                imgInternet.GestureRecognizers.Add(internetTap);
                imgVoice.GestureRecognizers.Add(voiceTap);
                imgSms.GestureRecognizers.Add(smsTap);

                internetTap.Tapped += InternetClicked;
                voiceTap.Tapped += VoiceClicked;
                smsTap.Tapped += SMSClicked;

                // Selvirio
                grdPackageInfo.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(widthColoumn, GridUnitType.Star)
                });

                // Default loyalty icon, replaced by SelviRioIcon only for non-postpaid
                // subscribers.
                imgSelviRio = new FFImageLoading.Forms.CachedImage() { Source = "ic_selvirio_default.png", WidthRequest = 55, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
                lblSelviRio = new Label() { Text = "0", Style = (Style)App.Current.Resources["BaseBoldLabel"], TextColor = Color.Black, HorizontalTextAlignment = TextAlignment.Center, FontSize = 14, HorizontalOptions = LayoutOptions.CenterAndExpand };
                lblSelviRioMsg = new Label() { Text = "Loyalty", Style = (Style)App.Current.Resources["BaseNormalLabel"], TextColor = Color.Black, FontSize = 12, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.CenterAndExpand };

                grdPackageInfo.Children.Add(imgSelviRio, 3, 0);
                grdPackageInfo.Children.Add(lblSelviRio, 3, 1);
                grdPackageInfo.Children.Add(lblSelviRioMsg, 3, 2);

                var selviRioTap = new TapGestureRecognizer();
                // Tapping the loyalty icon fetches an external URL in SelviRioClicked instead of
                // navigating inside the app.
                selviRioTap.Tapped += SelviRioClicked;

                imgSelviRio.GestureRecognizers.Add(selviRioTap);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("HomeRevamp AddPackageInfoGrid() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Size-change handler for the greeting stack. When the stack's right edge gets within
        /// reloadWidth of the screen edge, it hides the first name label and shows the second. For
        /// example, with a screen width of 360 and reloadWidth 150, the limit is 210. A stack at X
        /// 20 with width 200 ends at 220, which is over the limit, so the labels swap. This method
        /// never swaps them back.
        /// </summary>
        private void GreetingStackSizeChanged(object sender, EventArgs e)
        {
            try
            {

                // Throws when the sender is not a StackLayout, which the catch then logs.
                StackLayout layout = (StackLayout)sender;
                double totalX = layout.X + layout.Width;
                double stackX = reloadLayout.X;
                if ((App.NativeHelper.GetDisplayScreenWidth - reloadWidth) < totalX)
                {
                    lbluserName.IsVisible = false;
                    lbluserName2.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("HomeRevamp GreetingStackSizeChanged() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Records an analytics event and then opens the profile page on its Paket section through
        /// the side menu's NavigateTo.
        /// </summary>
        private void InternetClicked(object sender, EventArgs e)
        {
            try
            {
                GoogleAnalyticService.TrackEvent(this, "Revamp", "Clicked", "Internet");
                // If the main page is not a RootPage or its Master is not a SideMenuPage, the
                // null-conditional chain skips navigation without an error.
                var profilePage = new NewProfilePage(RedirectTo.Paket);
                ((Application.Current.MainPage as RootPage)?.Master as SideMenuPage)?.NavigateTo(profilePage);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("HomeRevamp InternetClicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Same target as InternetClicked, only with a different analytics label.
        /// </summary>
        private void VoiceClicked(object sender, EventArgs e)
        {
            try
            {
                GoogleAnalyticService.TrackEvent(this, "Revamp", "Clicked", "Voice");
                var profilePage = new NewProfilePage(RedirectTo.Paket);
                ((Application.Current.MainPage as RootPage)?.Master as SideMenuPage)?.NavigateTo(profilePage);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("HomeRevamp VoiceClicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Same target again, with the SMS analytics label.
        /// </summary>
        private void SMSClicked(object sender, EventArgs e)
        {
            try
            {
                GoogleAnalyticService.TrackEvent(this, "Revamp", "Clicked", "SMS");
                var profilePage = new NewProfilePage(RedirectTo.Paket);
                ((Application.Current.MainPage as RootPage)?.Master as SideMenuPage)?.NavigateTo(profilePage);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("HomeRevamp SMSClicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
        /// <summary>
        /// Fetches the loyalty URL and opens it externally. App.SelvirioUrl is cleared first, so a
        /// failed call leaves it null instead of holding an older value.
        /// </summary>
        private async void SelviRioClicked(object sender, EventArgs e)
        {
            try
            {
                App.SelvirioUrl = null;
                var response = await AccountService.GetSelvirioUrl();
                App.SelvirioUrl = response.endpoint;

                // Opens the link only when the response carried an endpoint.
                if (App.SelvirioUrl != null)
                {
                    Device.OpenUri(new Uri(response.endpoint));
                }
            }
            catch (Exception ex)
            {
                // A failed request or URI parse is caught here, and nothing is opened.
                _onProgress = false;
                DebugHelper.WriteLine("HomeRevamp SelviRioClicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }


        /// <summary>
        /// Returns the loyalty endpoint, or null when the service call throws. Unlike
        /// SelviRioClicked, it does not update App.SelvirioUrl.
        /// </summary>
        public async Task<string> geturl()
        {
            try
            {
                return (await AccountService.GetSelvirioUrl()).endpoint;
            }
            catch (Exception)
            {

            }

            return null;
        }

        /// <summary>
        /// Replaces the root page's Detail with a new BaseNavigationPage wrapping the target, so
        /// the previous navigation stack is dropped. It then closes the side menu.
        /// </summary>
        public void NavigateTo(Page target)
        {
            try
            {
                (Application.Current.MainPage as RootPage).Detail = new BaseNavigationPage(target);
                // Runs after the detail swap so the menu closes over the new page.
                App.Root.IsPresented = false;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("SideMenuPageNavigateTo() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Tapping the phone number opens the profile page on its Card section.
        /// </summary>
        private void MSISDNClicked(object sender, EventArgs e)
        {
            try
            {
                GoogleAnalyticService.TrackEvent(this, "Revamp", "Clicked", "MSISDN");
                var profilePage = new NewProfilePage(RedirectTo.Card);
                ((Application.Current.MainPage as RootPage)?.Master as SideMenuPage)?.NavigateTo(profilePage);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("HomeRevamp MSISDNClicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Postpaid subscribers go to the Card section of the profile page. Prepaid subscribers
        /// only navigate when the promotional total is above zero.
        /// </summary>
        private async void PromotionClicked(object sender, EventArgs e)
        {
            try
            {
                if (App.Identity.SubscriberType.ToLower().Equals("postpaid"))
                {
                    var profilePage = new NewProfilePage(RedirectTo.Card);
                    ((Application.Current.MainPage as RootPage)?.Master as SideMenuPage)?.NavigateTo(profilePage);

                    return;
                }
                // With a total of 0 or below, the tap does nothing.
                if (data.promotionBalance.totalValue > 0)
                {
                  // The balance list is handed over through App.BalanceList before the page is
                  // pushed, so it must be set first.
                  App.BalanceList = data.promotionBalance.balanceList;
                  // Pushed onto the current Detail's navigation stack, so the user can return here
                  // with Back.
                  await App.Root.Detail.Navigation.PushAsync(new ZENLARIX_View.DetailPromotionView(ProductCategoryEnum.Home, -99, true, "Just For You", false));

                } 
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("HomeRevamp MSISDNClicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
        /// <summary>
        /// Manual refresh: shows the loading overlay and starts a new fetch. The overlay is hidden
        /// again when the main-thread update finishes or fails.
        /// </summary>
        private void RefreshRevampClicked(object sender, EventArgs e)
        {
            IsAppeared = false;
            loadingView.IsVisible = true;
            GetRevampData();
        }

        /// <summary>
        /// Every branch pushes the same top-up selection page. An analytics event is recorded only
        /// when a non-postpaid model carries a deeplinkButton value.
        /// </summary>
        private void OnReloadTapped(object sender, EventArgs e)
        {
            try
            {
                // The postpaid check comes first, so postpaid subscribers never read
                // data.deeplinkButton.
                if (App.Identity.SubscriberType.ToLower().Equals("postpaid"))
                {
                    ((Application.Current.MainPage as Xamarin.Forms.MasterDetailPage).Detail as NavigationPage).Navigation.PushAsync(new ZENLARIX_View.TopupSelection_View());
                }
                else if (!string.IsNullOrEmpty(data.deeplinkButton))
                {
                    GoogleAnalyticService.TrackEvent(this, "Revamp", "Clicked", "Reload");
                    ((Application.Current.MainPage as Xamarin.Forms.MasterDetailPage).Detail as NavigationPage).Navigation.PushAsync(new ZENLARIX_View.TopupSelection_View());
                }
                else
                {
                    ((Application.Current.MainPage as Xamarin.Forms.MasterDetailPage).Detail as NavigationPage).Navigation.PushAsync(new ZENLARIX_View.TopupSelection_View());
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("HomeRevamp OnReloadTapped() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Tapping the name opens the profile page on its Profile section through the side menu.
        /// </summary>
        private void NameTapped(object sender, EventArgs e)
        {
            try
            {
                var profilePage = new NewProfilePage(RedirectTo.Profile);
                ((Application.Current.MainPage as RootPage)?.Master as SideMenuPage)?.NavigateTo(profilePage);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("HomeRevamp NameTapped() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
    }
}
