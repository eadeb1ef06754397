/*
 * Settings screen where the user picks an app language, sees the page's labels switch to it and
 * confirms the change. The constructor fills the picker from the UserLanguage enum. OnAppearing
 * selects the identity's current language, which runs the selection handler to relabel the page.
 * Saving a different choice opens a confirmation popup. On Yes, signed-in users have the change
 * sent to the account service first; then the identity, the stored local setting and the root page
 * are all updated. Throughout, the picker position is used as the numeric UserLanguage value.
 */
using BelreNo.Controls.Popups;
using BelreNo.Localization;
using BelreNo.Models.User;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    public partial class SettingPage : ContentPage
    {
        /// <summary>
        /// Lower-cased text of the selected picker item, passed to the confirmation popup; empty
        /// until the first selection.
        /// </summary>
        private string selectedLaguage = "";
        public SettingPage()
        {
            InitializeComponent();
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
                bool isLowDevice = App.NativeHelper.IsLowDevice;
                // Items are added in enum value order, so position N in the picker stands for
                // (int)UserLanguage N; OnAppearing and the save handler depend on the enum values
                // being 0, 1, … in that order.
                var values = Enum.GetValues(typeof(UserLanguage)).Cast<UserLanguage>().Distinct().ToList();
                foreach (var userLanguage in values)
                {
                    LanguagePicker.Items.Add(userLanguage.ToString().ToTitleCase());
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("SettingPage SettingPage() ===> " + ex.Message + "\n" + ex.StackTrace);
            }
            // Subscribed after the items are added and outside the try, so the handler is attached
            // even if filling the picker failed.
            LanguagePicker.SelectedIndexChanged += LanguagePicker_SelectedIndexChanged;
        }

        private void LanguagePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When the selection is cleared to -1, SelectedItem is null and the ToString calls
            // below throw; nothing in this handler catches that.
            var picker = sender as Picker;
            var selectedItem = picker.SelectedItem;
            selectedLaguage = picker.SelectedItem.ToString().ToLower();
            // Only an item reading "english" gets the English labels; every other item gets the
            // second set of labels below.
            if (selectedItem.ToString().ToLower().Equals("english"))
            {
                SaveButton.Text = "Save";
                UpperLabel.Text = "Language";
                Privcyplicylbl.Text = "Privacy Policy";
                Title = "Settings";
            }
            else
            {
                SaveButton.Text = "Lưu";
                UpperLabel.Text = "Ngôn ngữ";
                Privcyplicylbl.Text = "Chính sách bảo mật";
                Title = "Cài đặt";
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                GoogleAnalyticService.TrackPage(this);
                // Badge shows the count of notifications with IsRead equal to 0; a null identity
                // or notification list gives 0.
                nav.UpdateBadge("BAR", App.Identity?.Notifications?.Count(x => x.IsRead == 0) ?? 0);
                // Changing SelectedIndex raises SelectedIndexChanged, e.g. English (1) selects
                // "English", and the handler sets the English labels; a null App.Identity throws
                // here and is logged by the catch.
                LanguagePicker.SelectedIndex = (int)App.Identity.Language;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("SettingPage OnAppearing() ===> " + ex.Message + "\n" + ex.StackTrace);
            }
        }

        private async void PrivacyPolicy_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Set before the push, so the flag is already true while WebViewPage is created.
                App.IsPrivacyandPolicy = true;
                await Navigation.PushAsync(new WebViewPage(App.NativeHelper.PrivacyUrl, false));
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("SettingPage PrivacyPolicy_Tapped() ===> " + ex.Message + "\n" + ex.StackTrace);
            }
        }

        private async void LanguangeSave_Clicked(object sender, EventArgs e)
        {
            try
            {
                (sender as Button).IsEnabled = false;
                // If the picker still matches the identity's language, nothing is shown and the
                // button is simply re-enabled.
                if ((int)App.Identity.Language != LanguagePicker.SelectedIndex)
                {

                    // Holds true when an AlertPopup is already on the popup stack, in which case
                    // no new popup is pushed.
                    var count = PopupNavigation.PopupStack.Any(c => c is AlertPopup);
                    if (!count)
                    {
                        // The Yes callback runs later, when the user answers, so it reads
                        // LanguagePicker.SelectedIndex at that moment rather than at the click.
                        await Navigation.PushPopupAsync(new AlertPopupLanguage(selectedLaguage,"", TextResources.Yes, async () =>
                        {
                            try
                            {
                                App.IsLanguageChangefromSettingPage = true;
                                HomeRevamp.IsAppeared = false;
                                // Index 0 maps to "vi" and any other index to "en"; this is sent
                                // with the user's Msisdn as the analytics label.
                                string lang =  LanguagePicker.SelectedIndex == 0 ? "vi" : "en";
                                GoogleAnalyticService.TrackEvent(this, "User",
                              "Change Language", App.Identity.Msisdn + "," + lang);
                                // Signed-in users change language only after the account service
                                // accepts it; users who are not signed in have it changed locally
                                // at once.
                                if (App.Identity.IsAuthenticated)
                                {
                                    await ViewHelpers.LoadingStartAsync(this, TextResources.PleaseWait);
                                    AuthResponse result = await AccountService.ChangeLanguage(LanguagePicker.SelectedIndex);
                                    // Hiding the loading indicator is caught on its own, so a
                                    // failure there still lets the result be handled.
                                    try
                                    {
                                        await ViewHelpers.LoadingFinishAsync(this);
                                    }
                                    catch (Exception ex)
                                    {
                                        App.Log.WriteLine(ex.Message);
                                    }
                                    // A null result shows the generic failure text; a result with
                                    // Status false shows the server's own message, and the
                                    // language stays as it was.
                                    if (result != null)
                                    {
                                        if (result.Status)
                                        {
                                            try
                                            {
                                                // Same index mapping as the analytics label: 0 gives
                                                // Vietnamese, 1 gives English.
                                                App.Identity?.ChangeLanguage(LanguagePicker.SelectedIndex == 0 ? UserLanguage.Vietnamese : UserLanguage.English);

                                                if (LanguagePicker.SelectedIndex == 0)
                                                {
                                                    // Index 0 stores Constant.IndoVal and index 1 stores
                                                    // Constant.EnglishVal under the local language key;
                                                    // any other index stores nothing.
                                                    App.AppSettings.AddOrUpdateValue(Constant.LanguageLocalKey, Constant.IndoVal);

                                                }
                                                else if (LanguagePicker.SelectedIndex == 1)
                                                {
                                                    App.AppSettings.AddOrUpdateValue(Constant.LanguageLocalKey, Constant.EnglishVal);
                                                }
                                                // Replacing MainPage rebuilds the app's pages from a
                                                // new RootPage, dropping the current navigation
                                                // stack, this page included.
                                                Application.Current.MainPage = new RootPage();
                                            }
                                            catch (Exception ex)
                                            {
                                                App.Log.WriteLine(ex.Message);
                                            }
                                        }
                                        else
                                        {
                                            await ViewHelpers.ShowDialog(this, result.Message);
                                        }
                                    }
                                    else
                                    {
                                        await ViewHelpers.ShowDialog(this, TextResources.ChangeLanguageFailed);
                                    }
                                }
                                else
                                {
                                    // Same local update as the signed-in path, without the server
                                    // call or the loading indicator.
                                    App.Identity?.ChangeLanguage(LanguagePicker.SelectedIndex == 0 ? UserLanguage.Vietnamese : UserLanguage.English);
                                    if (LanguagePicker.SelectedIndex == 0)
                                    {
                                        App.AppSettings.AddOrUpdateValue(Constant.LanguageLocalKey, Constant.IndoVal);

                                    }
                                    else if (LanguagePicker.SelectedIndex == 1)
                                    {
                                        App.AppSettings.AddOrUpdateValue(Constant.LanguageLocalKey, Constant.EnglishVal);
                                    }

                                    Application.Current.MainPage = new RootPage();
                                }
                            }
                            catch (Exception ex)
                            {
                                DebugHelper.WriteLine("SettingPage LanguangeSave_Clicked() ===> " + ex.Message + "\n" + ex.StackTrace);
                            }

                        }, TextResources.No, () =>
                        {
                            // Choosing No leaves the language, the settings and the page
                            // unchanged.
                            return;
                        }), true);

                    }


                }
                (sender as Button).IsEnabled = true;

            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("SettingPage LanguangeSave_Clicked() ===> " + ex.Message + "\n" + ex.StackTrace);
            }
        }
    }
}
