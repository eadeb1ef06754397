/*
 * Shows a subscriber's internet, voice and SMS totals in a profile tab, with the package lists
 * behind each total. The constructor fills the three summary rows from App.Identity.HomeProfile
 * and hides any row whose text is judged empty. It then runs each Show*Detail handler once, which
 * flips each section from its XAML visibility. Each handler toggles two layouts: one for
 * PackageList entries matched by GroupId and one for PackageProductList entries matched by
 * GroupIds. It binds each list the first time its layout opens, then opens or closes the row's
 * drop-down to match. ArrowTapped separately rotates an arrow and shows or hides one detail list.
 */
using Plugin.DownloadManager;
using Plugin.DownloadManager.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.MenuPage.ProfilePage.ProfileContentView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PackageInfoContentView : ContentView
    {
        List<UserPackage> _listUserPackage;
        /// <summary>
        /// The setter raises OnPropertyChanged so XAML bindings on this property re-read the list;
        /// the getter hands back the stored reference as is.
        /// </summary>
        public List<UserPackage> ListUserPackage
        {
            get
            {
                return _listUserPackage;
            }
            set
            {
                _listUserPackage = value;
                OnPropertyChanged(nameof(ListUserPackage));
            }
        }

        #region InitializeComponent
        public PackageInfoContentView()
        {
            InitializeComponent();
            // Runs before the postpaid check, so the summary values are filled whatever the
            // subscriber type; Update24Hour is hidden first and shown only for postpaid.
            InitInfoPackage();
            this.Update24Hour.IsVisible = false;

            // string.Equals here is ordinal and case-sensitive, so only the exact text "Postpaid"
            // switches the titles and shows Update24Hour.
            if (App.Identity.SubscriberType.Equals("Postpaid"))
            {
                // The two resource strings are joined directly, with no separator added between
                // them.
                Nelpon.Title = Localization.TextResources.Call + Localization.TextResources.Domestic;
                Sms.Title = Localization.TextResources.SMS + Localization.TextResources.Domestic;

                this.Update24Hour.IsVisible = true;
            }
        }
        #endregion

        #region InitInfoPackage
        public void InitInfoPackage()
        {
            // The analytics event is sent on every call and sits outside the try block, so an
            // exception from it is not caught by the handler below.
            GoogleAnalyticService.TrackEvent(this, "User", "Profile", "Reload Profile");
            try
            {
                // When Identity is null, the three Values keep their earlier text, but visibility
                // below is still recomputed from that text.
                if (App.Identity != null)
                {
                        Internet.Value = string.Format("{0}", App.Identity.HomeProfile.sumOfInternet);
                        // For example, sumOfVoice 120 gives "120 " followed by the localized
                        // minute label.
                        Nelpon.Value = string.Format("{0} " + Localization.TextResources.minuteLbl, App.Identity.HomeProfile.sumOfVoice);
                        Sms.Value = string.Format("{0} SMS", App.Identity.HomeProfile.sumOfSms);
                }

                Internet.IsVisible = !StringHelpers.IsLabelEmpty(Internet.Value);
                Nelpon.IsVisible = !StringHelpers.IsLabelEmpty(Nelpon.Value);
                Sms.IsVisible = !StringHelpers.IsLabelEmpty(Sms.Value);

                // Passing null sender and args is fine, because the handlers read neither
                // argument.
                ShowInternetDetail(null, null);

                ShowVoiceDetail(null, null);

                ShowSmsDetail(null, null);

            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("CardInfoContentView InitProfile() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
        #endregion

        #region ShowInternetDetail
        void ShowInternetDetail(object sender, EventArgs e)
        {
            // CheckNullOrNot is applied before lowercasing, so "DATA" and "Data" both match
            // "data". With no matching entry this block does nothing and the layout stays as it
            // is.
            if (App.Identity.Profile.PackageList.Any(x => StringHelpers.CheckNullOrNot(x.GroupId).ToLower().Equals("data")))
            {
                // Each call flips the state, so a second call closes what the first opened.
                layoutDetailPackages.IsVisible = !layoutDetailPackages.IsVisible;

                // ItemsSource is set only while it is still null, so the list is captured on the
                // first open and later profile changes are not rebound.
                if (layoutDetailPackages.IsVisible && InternetDetail.ItemsSource == null)
                {
                    InternetDetail.ItemsSource = App.Identity.Profile.PackageList?.Where(x => StringHelpers.CheckNullOrNot(x.GroupId).ToLower().Equals("data")).ToList();
                }
            }

            // The product match is case-sensitive on "DATA". A null GroupIds makes the expression
            // null, and null > -1 is false, so that entry is skipped.
            if (App.Identity.Profile.PackageProductList.Any(x => x.GroupIds?.IndexOf("DATA") > -1))
            {
                layoutActivePackages.IsVisible = !layoutActivePackages.IsVisible;

                if (layoutActivePackages.IsVisible && InternetProductDetail.ItemsSource == null)
                {
                    InternetProductDetail.ItemsSource = App.Identity.Profile.PackageProductList?.Where(x => x.GroupIds?.IndexOf("DATA") > -1).ToList();
                }
            }

            // The drop-down follows both layouts: it stays open while either one is visible.
            if (layoutDetailPackages.IsVisible || layoutActivePackages.IsVisible)
            {
                Internet.OpenDropDown();
            }
            else
            {
                Internet.CloseDropDown();
            }
        }
        #endregion

        #region ShowVoiceDetail
        void ShowVoiceDetail(object sender, EventArgs e)
        {
            // Follows the same flow as ShowInternetDetail, matching "voice" in GroupId and "VOICE"
            // in GroupIds.
            if (App.Identity.Profile.PackageList.Any(x => StringHelpers.CheckNullOrNot(x.GroupId).ToLower().Equals("voice")))
            {
                layoutDetailVoice.IsVisible = !layoutDetailVoice.IsVisible;

                if (layoutDetailVoice.IsVisible && VoiceDetail.ItemsSource == null)
                {
                    VoiceDetail.ItemsSource = App.Identity.Profile.PackageList?.Where(x => StringHelpers.CheckNullOrNot(x.GroupId).ToLower().Equals("voice")).ToList();
                }
            }

            if (App.Identity.Profile.PackageProductList.Any(x => x.GroupIds?.IndexOf("VOICE") > -1))
            {
                layoutActiveVoice.IsVisible = !layoutActiveVoice.IsVisible;

                if (layoutActiveVoice.IsVisible && VoiceProductDetail.ItemsSource == null)
                {
                    VoiceProductDetail.ItemsSource = App.Identity.Profile.PackageProductList?.Where(x => x.GroupIds?.IndexOf("VOICE") > -1).ToList();
                }
            }

            if (layoutDetailVoice.IsVisible || layoutActiveVoice.IsVisible)
            {
                Nelpon.OpenDropDown();
            }
            else
            {
                Nelpon.CloseDropDown();
            }
        }
        #endregion

        #region ShowSmsDetail
        void ShowSmsDetail(object sender, EventArgs e)
        {
            // Follows the same flow again, matching "sms" in GroupId and "SMS" in GroupIds.
            if (App.Identity.Profile.PackageList.Any(x => StringHelpers.CheckNullOrNot(x.GroupId).ToLower().Equals("sms")))
            {
                layoutDetailSMS.IsVisible = !layoutDetailSMS.IsVisible;

                if (layoutDetailSMS.IsVisible && SmsDetail.ItemsSource == null)
                {
                    SmsDetail.ItemsSource = App.Identity.Profile.PackageList?.Where(x => StringHelpers.CheckNullOrNot(x.GroupId).ToLower().Equals("sms")).ToList();
                }
            }

            if (App.Identity.Profile.PackageProductList.Any(x => x.GroupIds?.IndexOf("SMS") > -1))
            {
                layoutActiveSMS.IsVisible = !layoutActiveSMS.IsVisible;

                if (layoutActiveSMS.IsVisible && SMSProductDetail.ItemsSource == null)
                {
                    SMSProductDetail.ItemsSource = App.Identity.Profile.PackageProductList?.Where(x => x.GroupIds?.IndexOf("SMS") > -1).ToList();
                }
            }

            if (layoutDetailSMS.IsVisible || layoutActiveSMS.IsVisible)
            {
                Sms.OpenDropDown();
            }
            else
            {
                Sms.CloseDropDown();
            }
        }
        #endregion

        #region ArrowTapped
        void ArrowTapped(object sender, EventArgs e)
        {
            // The tap parameter is compared case-sensitively, so the keys must be exactly
            // "Internet", "Voice" or "SMS".
            switch ((e as TappedEventArgs).Parameter as string)
            {
                case "Internet":
                    // Rotation is truncated to int. 0 counts as collapsed and any other value
                    // counts as expanded; for example, 90 collapses back to 0.
                    if ((int)arrowControlPackages.Rotation == 0)
                    {
                        arrowControlPackages.Rotation = 90;
                        // This toggles only the inner list's visibility, independently of the
                        // layoutDetailPackages toggle in ShowInternetDetail.
                        InternetDetail.IsVisible = true;
                    }
                    else
                    {
                        arrowControlPackages.Rotation = 0;
                        InternetDetail.IsVisible = false;
                    }
                    break;

                case "Voice":
                    if ((int)arrowControlVoice.Rotation == 0)
                    {
                        arrowControlVoice.Rotation = 90;
                        VoiceDetail.IsVisible = true;
                    }
                    else
                    {
                        arrowControlVoice.Rotation = 0;
                        VoiceDetail.IsVisible = false;
                    }
                    break;
                case "SMS":
                    if ((int)arrowControlSms.Rotation == 0)
                    {
                        arrowControlSms.Rotation = 90;
                        SmsDetail.IsVisible = true;
                    }
                    else
                    {
                        arrowControlSms.Rotation = 0;
                        SmsDetail.IsVisible = false;
                    }
                    break;
                // Any other parameter, including null, leaves all arrows and lists unchanged.
                default:
                    break;
            }
        }
        #endregion
    }
}
