/*
 * Shows the subscriber's home summary card: name, number, balance, validity, server time, segment
 * badge, internet, call and SMS quota tiles, plus a Selvirio points tile for non-postpaid lines.
 * UpdateView fills every label from a HomeProfileViewModel. It runs once from the constructor with
 * App.Identity.HomeData, then again each time an "UpdateHomeProfileInfo" message arrives.
 * RefreshAction shows the loading overlay and asks App.Identity to reload; UpdateView's finally
 * block hides the overlay again. Each tap handler first raises its public event, then navigates,
 * opens a popup or runs a deeplink, mostly reading the shared App.Identity.HomeData, and logs any
 * exception instead of throwing it.
 */
using BelreNo.Controls.Popups;
using BelreNo.Helpers;
using BelreNo.Localization;
using BelreNo.Pages;
using BelreNo.Pages.Accounts;
using BelreNo.Pages.BasePages;
using BelreNo.Pages.MenuPage;
using BelreNo.Utils.Enums;
using BelreNo.Utils.Helpers;
using BelreNo.ViewModels;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeProfile : Grid
    {
        /// <summary>
        /// Built once per control and reused on every update, so UpdateView can test whether it is
        /// already in the grid and avoid adding it twice.
        /// </summary>
        HomeProfileSubView selvirioView = new HomeProfileSubView() { Title = "Selvirio", Point = "0", IconUrl = "ic_selvirio_default" };
        HomeProfileSubView maBarView = new HomeProfileSubView() { Title = "MABAR", Point = "0", IconUrl = "ic_selvirio_default" };
        public HomeProfile()
        {
            InitializeComponent();
            // Fills the view from whatever data is already cached; later refreshes arrive through
            // the message subscription below.
            UpdateView(App.Identity.HomeData);
            MessagingCenter.Subscribe<HomeProfileViewModel>(this, "UpdateHomeProfileInfo", UpdateView);
        }

        void UpdateView(HomeProfileViewModel homeData)
        {
            // The finally block also runs on the early null return, so the loading overlay is
            // hidden even when no data arrives.
            try
            {
                if (homeData == null)
                {
                    return;
                }
                // Falls back to the subscriber name when the profile name is empty or "-", and
                // wraps either one in parentheses.
                NameValue.Text = (StringHelpers.IsEmpty(homeData.ProfileName) || homeData.ProfileName.Equals("-") ? $"({homeData.SubscriberName})" : $"({homeData.ProfileName})");
                // Marker words such as "complete" or "lengkapi" turn the name bold red. Otherwise
                // it uses the orange theme colour, so a name that no longer matches is reset.
                if (NameValue.Text.ToLower().Contains("complete") || NameValue.Text.ToLower().Contains("lengkapi") || NameValue.Text.ToLower().Equals("!name") || NameValue.Text.ToLower().Equals("!nama"))
                {
                    NameValue.FontAttributes = FontAttributes.Bold;
                    NameValue.TextColor = Color.Red;
                }
                else
                {
                    NameValue.FontAttributes = FontAttributes.None;
                    NameValue.TextColor = Constant.COLOR_ORANGE_THEME;
                }

                PhoneNumberValue.Text = App.Identity.Msisdn;
                BalanceValue.Text = homeData.CreditBalance;
                if (App.Identity.SubscriberType.ToLower().Equals("postpaid"))
                {
                    BalanceTitle.Text = TextResources.RemainingCredit;
                }
                else
                {
                    BalanceTitle.Text = TextResources.RemainingBalance;
                }

                // The trailing space keeps the title apart from the date label beside it.
                ValidityTitle.Text = (App.Identity.SubscriberType.ToLower().Equals("postpaid") ? TextResources.PaymentDueDate : TextResources.valideTimeMsg) + " ";

                // Reads a day/month/year date with slashes and shows it with dashes and an
                // abbreviated month name in the current culture. Text that cannot be parsed is
                // shown unchanged.
                if (DateTime.TryParseExact(homeData.ActiveUntil, "dd/MM/yyyy", new CultureInfo("id-ID"), DateTimeStyles.None, out var activeUntil))
                {
                    ValidUntilValue.Text = activeUntil.ToString("dd-MMM-yyyy");
                }
                else
                {
                    ValidUntilValue.Text = homeData.ActiveUntil;
                }

                ExtraButton.Text = homeData.LabelButtton;
                // Shows the extra button only when it has a label and the line is prepaid.
                // Postpaid lines never see it, even when a label is sent.
                ExtraButtonLayout.IsVisible = !StringHelpers.IsEmpty(homeData.LabelButtton) && App.Identity.SubscriberType.ToLower().Equals("prepaid");
                // The deeplink is kept in ClassId as text; ExtraButtonTapped turns it back into a
                // Uri. It stays null when no deeplink is sent.
                ExtraButton.ClassId = homeData.DeeplinkButton?.ToString();
                ExtraButton.BackgroundColor = Color.FromHex(homeData.ColorButton);
                ServerTimeLbl.Text = homeData.ServerTime;
                // A parsed "dd/MM/yyyy HH:mm" value is shown as day, short month and a 12-hour
                // time with AM/PM.
                if (DateTime.TryParseExact(homeData.ServerTime, "dd/MM/yyyy HH:mm", new CultureInfo("id-ID"), DateTimeStyles.None, out var serverTime))
                {
                    ServerTimeLbl.Text = $"{serverTime:dd-MMM} {serverTime:hh:mm tt}";
                }
                else
                {
                    ServerTimeLbl.Text = homeData.ServerTime;
                }

                // A null title gives null, which is not equal to false, so the badge is hidden for
                // both null and "-".
                if (homeData.TitleSegmentation?.Equals("-") == false)
                {
                    CustomerClassificationValue.IsVisible = true;
                    CustomerClassificationValue.Text = homeData.TitleSegmentation;
                }
                else
                {
                    CustomerClassificationValue.IsVisible = false;
                }
                ImageQuota.Source = GenerateColorImage(InfoType.Internet, homeData.InternetColor);
                string[] quota;
                string firstQuotaPart;
                // "12.5 GB" becomes "12.5" in QuotaValue and "GB" in the unit label. A single
                // token goes whole into QuotaValue and leaves the unit label as it was.
                if ((quota = homeData.InternetValue.Split(' ')) != null && quota.Length > 1)
                {
                    firstQuotaPart = QuotaValue.Text = quota[0];
                    InternetUnitLabel.Text = quota[1];
                }
                else
                {
                    firstQuotaPart = QuotaValue.Text = homeData.InternetValue;
                }

                // Only the numeric part decides which element is shown; text such as "Unlimited"
                // fails to parse and leaves the quota tile visible.
                if (double.TryParse(firstQuotaPart, out double quotaVal))
                {
                    QuotaButton.Text = homeData.InternetButtonText;
                    QuotaButton.CommandParameter = "Quota";
                    // The cast truncates, so "0.5" gives 0: the tile is hidden and the buy button
                    // is shown in its place.
                    QuotaLayout.IsVisible = (int)quotaVal != 0;
                    QuotaButton.IsVisible = !QuotaLayout.IsVisible;
                }
                else
                {
                    QuotaLayout.IsVisible = true;
                    QuotaButton.IsVisible = false;
                }

                CallButton.Text = homeData.VoiceButtonText;
                CallButton.CommandParameter = "Call";
                // Only the exact string "0" swaps the call tile for its button. Values like "0
                // min" or "0.0" keep the tile visible.
                CallLayout.IsVisible = !homeData.VoiceValue.Equals("0");
                CallButton.IsVisible = !CallLayout.IsVisible;
                ImageCall.Source = GenerateColorImage(InfoType.Call, homeData.VoiceColor);
                CallValue.Text = homeData.VoiceValue;

                SMSButton.Text = homeData.SMSButtonText;
                SMSButton.CommandParameter = "SMS";
                // Same exact "0" rule as the call tile.
                SMSLayout.IsVisible = !homeData.SMSValue.Equals("0");
                SMSButton.IsVisible = !SMSLayout.IsVisible;
                ImageSMS.Source = GenerateColorImage(InfoType.SMS, homeData.SMSColor);
                SMSValue.Text = homeData.SMSValue;


                // Prepaid and any other non-postpaid type get the points tile. It is never removed
                // later, even if the type changes.
                if (App.Identity.SubscriberType.ToLower().Equals("postpaid") == false)
                {
                    try
                    {
                        // The containment check also guards the handler subscription, so
                        // SelvirioClicked stays attached once however often the view updates.
                        if (InfoLayout.Children.Contains(selvirioView) == false)
                        {
                            // Placed in column 3, row 0 of InfoLayout.
                            InfoLayout.Children.Add(selvirioView, 3, 0);
                            selvirioView.PointClicked += SelvirioClicked;
                        }
                        selvirioView.SetValuePoin(homeData.SelvirioValue);
                    }
                    catch (Exception ex)
                    {
                        MessageHelper.Console(ex, false);
                    }
                }

            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex, false);
            }
            finally
            {
                LoadingLayout.IsVisible = false;
            }
        }

        /// <summary>
        /// Builds an icon resource name from a type prefix and a colour suffix. For example, Call
        /// with "Yellow" gives "ic_call_yellow" and Internet with "Green" gives
        /// "ic_package_default". Any other colour, null included, gives the red icon.
        /// </summary>
        string GenerateColorImage(InfoType infoType, string color)
        {
            var retVal = "ic_package_";
            if (infoType == InfoType.SMS)
            {
                retVal = "ic_sms_";
            }
            if (infoType == InfoType.Call)
            {
                retVal = "ic_call_";
            }

            switch (color)
            {
                case "Green": return retVal + "default";
                case "Yellow": return retVal + "yellow";
                default: return retVal + "red";
            }
        }

        /// <summary>
        /// The overlay shown here stays visible until UpdateView runs again and its finally block
        /// hides it.
        /// </summary>
        public void RefreshAction(object obj, EventArgs e)
        {
            OnRefresh?.Invoke(obj, EventArgs.Empty);

            try
            {
                LoadingLayout.IsVisible = true;
                App.Identity.UpdateHomeProfileInfo();
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex, false);
            }
        }

        /// <summary>
        /// The tapped image's ClassId picks the analytics label. All three known values open the
        /// account page on the package tab, and unknown values do nothing.
        /// </summary>
        public void ImageTapped(object sender, EventArgs e)
        {
            OnImageTapped?.Invoke(sender, EventArgs.Empty);

            try
            {
                // A sender that is not an Image gives null here. Reading ClassId then throws, and
                // the exception is caught and logged below.
                var tappedMenu = sender as Image;
                switch (tappedMenu.ClassId)
                {
                    case "package":
                        GoogleAnalyticService.TrackEvent(this, "Revamp", "Clicked", "Internet");
                        var page1 = new MainAccountPage(RedirectTo.Paket);
                        ((Application.Current.MainPage as RootPage).Master as NewSideMenuPage).NavigateTo(page1);
                        break;
                    case "call":
                        GoogleAnalyticService.TrackEvent(this, "Revamp", "Clicked", "Voice");
                        var page2 = new MainAccountPage(RedirectTo.Paket);
                        ((Application.Current.MainPage as RootPage).Master as NewSideMenuPage).NavigateTo(page2);
                        break;
                    case "sms":
                        GoogleAnalyticService.TrackEvent(this, "Revamp", "Clicked", "SMS");
                        var page3 = new MainAccountPage(RedirectTo.Paket);
                        ((Application.Current.MainPage as RootPage).Master as NewSideMenuPage).NavigateTo(page3);
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex, false);
            }
        }

        /// <summary>
        /// CommandName is read from the sender before OnButtonClicked fires, so subscribers can
        /// read it during the event.
        /// </summary>
        public void ButtonClicked(object sender, EventArgs e)
        {
            var bindable = (BindableObject)sender;
            CommandName = (string)bindable.GetValue(Label.TextProperty);

            OnButtonClicked?.Invoke(this, EventArgs.Empty);

            try
            {
                var button = sender as Button;
                // The CommandParameter set in UpdateView ("Quota", "Call" or "SMS") picks which
                // deeplink from the cached home data to run.
                switch (button.CommandParameter?.ToString())
                {
                    case "Quota":
                        App.ExecuteDeepLink(App.Identity.HomeData.InternetDeeplinkButton);
                        break;
                    case "Call":
                        App.ExecuteDeepLink(App.Identity.HomeData.VoiceDeeplinkButton);
                        break;
                    case "SMS":
                        App.ExecuteDeepLink(App.Identity.HomeData.SMSDeeplinkButton);
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex, false);
            }
        }

        private void ExtraButtonTapped(object sender, EventArgs e)
        {
            OnExtraButtonTapped?.Invoke(sender, e);

            // A null ClassId means no deeplink was sent, so the tap only raises the event.
            if (ExtraButton.ClassId == null)
            {
                return;
            }
            App.ExecuteDeepLink(new Uri(ExtraButton.ClassId));
        }

        void NameTapped(object sender, EventArgs e)
        {
            OnNameChange?.Invoke(this, EventArgs.Empty);

            try
            {
                // Checks the raw subscriber name, not the displayed profile name. A placeholder
                // name opens the profile-completion web page, but only when a URL is sent;
                // otherwise the account profile page opens.
                if ((StringHelpers.CheckNullOrNot(App.Identity.HomeData.SubscriberName).ToLower().Contains("complete")
                    || StringHelpers.CheckNullOrNot(App.Identity.HomeData.SubscriberName).ToLower().Contains("lengkapi")
                    || StringHelpers.CheckNullOrNot(App.Identity.HomeData.SubscriberName).ToLower().Contains("!name")
                    || StringHelpers.CheckNullOrNot(App.Identity.HomeData.SubscriberName).ToLower().Contains("!nama"))
                    && string.IsNullOrEmpty(App.Identity.HomeData.Url) == false)
                {
                    App.Root.Detail.Navigation.PushAsync(new WebViewPage(App.Identity.HomeData.Url, false));
                }
                else
                {
                    var page = new MainAccountPage(RedirectTo.Profile);
                    ((Application.Current.MainPage as RootPage).Master as NewSideMenuPage).NavigateTo(page);
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex, false);
            }
        }

        void CustomerClassificationTapped(object sender, EventArgs e)
        {
            OnCustomerClassificationTapped?.Invoke(this, EventArgs.Empty);

            try
            {
                // Shows the segment's description under its title in a popup.
                App.Root.Navigation.PushPopupAsync(new ImagePopUpWithMessage(App.Identity.HomeData.DescriptionSegmentation, App.Identity.HomeData.TitleSegmentation));
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex, false);
            }
        }

        /// <summary>
        /// Opens the account page on its card tab.
        /// </summary>
        void BalanceTapped(object sender, EventArgs e)
        {
            OnBalanceSent?.Invoke(this, EventArgs.Empty);

            try
            {
                var page = new MainAccountPage(RedirectTo.Card);
                ((Application.Current.MainPage as RootPage).Master as NewSideMenuPage).NavigateTo(page);
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex, false);
            }
        }

        /// <summary>
        /// Asks the account service for a Selvirio URL. A response with an endpoint opens that URL
        /// in a web view on the main page's first tab. A missing response or empty endpoint shows
        /// the request-failed popup, and an exception shows the same text as a toast.
        /// </summary>
        async void SelvirioClicked(object source, EventArgs e)
        {
            GoogleAnalyticService.TrackEvent(this, "Revamp", "Clicked", "SelviRio");
            try
            {
                var loginRespond = await AccountService.GetURLSelvirio();

                if (loginRespond != null)
                {
                    if (StringHelpers.IsEmpty(loginRespond?.Endpoint) == false)
                    {
                        await (((Application.Current.MainPage as RootPage).Detail as BaseNavigationPage).CurrentPage as MainPage).Children[0].Navigation.PushAsync(new WebViewPage(loginRespond.Endpoint, true));
                    }
                    else
                    {
                        await (Application.Current.MainPage as RootPage).Detail.Navigation.PushPopupAsync(new MessagePopup(TextResources.RequrestFailed, "", null));
                    }
                }
                else
                {
                    await (Application.Current.MainPage as RootPage).Detail.Navigation.PushPopupAsync(new MessagePopup(TextResources.RequrestFailed, "", null));
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex, false);
                MessageHelper.SendToast(TextResources.RequrestFailed);
            }
        }

        /// <summary>
        /// Opens the MABAR detail page on the main page's first tab and records the click in
        /// analytics.
        /// </summary>
        async void MaBarClicked(object source, EventArgs e)
        {
            GoogleAnalyticService.TrackEvent(this, "Revamp", "Clicked", "MABAR");
            await (((Application.Current.MainPage as RootPage).Detail as BaseNavigationPage).CurrentPage as MainPage).Children[0].Navigation.PushAsync(new MaBarDetailPage());
        }
    }
}
