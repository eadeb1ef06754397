/*
 * Lets the user change the email on their profile and switch a subscription on or off. The
 * constructor fills the entry from App.Identity.Profile, using Email for "Postpaid" subscribers
 * and EmailHybrid for any other type, and sets the subscription button's label and color from
 * StatusSubscription. Submit_Clicked validates the entry, then ChangeMail sends it to
 * AccountService, writes it back to the same profile field and saves the profile. The subscription
 * button asks BillService for the opposite of the state that its own label shows. Both service
 * calls show a loading overlay, and a null response is reported as a connection problem.
 */
using System;
using System.Threading.Tasks;
using BelreNo.Localization;
using Xamarin.Forms;

using ViewHelpers = BelreNo.ViewHelpers;

namespace BelreNo
{
    /// <summary>
    /// The class to handle the page to change email.
    /// </summary>
    public partial class EmailPage : ContentPage
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public EmailPage()
        {
            InitializeComponent();

            try
            {
                //Hide the NavigationBar
                NavigationPage.SetHasNavigationBar(this, false);

                BindingContext = this;

                // Equals is case-sensitive, so only the exact value "Postpaid" selects Email; any
                // other value, including "postpaid", uses EmailHybrid.
                if (App.Identity.SubscriberType.Equals("Postpaid"))
                {
                    EmailEntry.Text = App.Identity.Profile.Email;
                }
                else
                {
                    // If Profile is null, the entry stays empty here, but the button setup below
                    // then throws into the catch, so the later controls keep their XAML defaults.
                    EmailEntry.Text = App.Identity.Profile?.EmailHybrid;
                }

                UnsubscribeButton.Text = App.Identity.Profile.StatusSubscription ? TextResources.Unsubscribe : TextResources.Subscribe;

                // This comparison ignores case, so "Hybrid" and "HYBRID" both show the section,
                // unlike the Postpaid test above.
                HybridSection.IsVisible = App.Identity.SubscriberType.ToLower() == "hybrid";

                // Red goes with the Unsubscribe label, which is shown while the user is
                // subscribed; the theme color goes with Subscribe.
                UnsubscribeButton.BackgroundColor = App.Identity.Profile.StatusSubscription ? Color.Red : Constant.COLOR_THEME;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("EmailPage EmailPage() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            GoogleAnalyticService.TrackPage(this);
        }

        private async Task SubmitSubscription()
        {
            try
            {
                UnsubscribeButton.IsEnabled = false;
                await ViewHelpers.LoadingStartAsync(this, TextResources.PleaseWait);
                // The requested state comes from the button label, not the profile: a Subscribe
                // label sends true and an Unsubscribe label sends false.
                var response = await BillService.BillSubscription(UnsubscribeButton.Text != TextResources.Unsubscribe);
                await ViewHelpers.LoadingFinishAsync(this);

                UnsubscribeButton.IsEnabled = true;
                if (response != null)
                {
                    if (response.Status)
                    {
                        // The label and color changes are posted to the main thread, and any
                        // failure there is logged without reaching the outer catch.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                // Both values are the opposite of what the constructor picks for
                                // the same StatusSubscription. For example, true now gives
                                // Subscribe on the theme color.
                                UnsubscribeButton.Text = !App.Identity.Profile.StatusSubscription ? TextResources.Unsubscribe : TextResources.Subscribe;
                                UnsubscribeButton.BackgroundColor = !App.Identity.Profile.StatusSubscription ? Color.Red : Constant.COLOR_THEME;
                            }
                            catch (Exception ex)
                            {
                                DebugHelper.WriteLine("EmailPage SubmitSubscription() MainThread ===> " + ex.Message + "\n" + ex.StackTrace, true);
                            }
                        });

                        // Success and failure both show the server's message; only success changes
                        // the button.
                        await ViewHelpers.ShowDialog(this, response.Message);
                    }
                    else 
                    {
                        await ViewHelpers.ShowDialog(this, response.Message);
                    }
                }
                else 
                {
                    await ViewHelpers.ShowDialog(this, TextResources.Message_ConnectionProblem);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("EmailPage SubmitSubscription() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        private async Task ChangeMail()
        {
            try
            {
                SubmitButton.IsEnabled = false;
                await ViewHelpers.LoadingStartAsync(this, TextResources.PleaseWait);
                // The raw entry text is sent as-is; Submit_Clicked has already rejected empty text
                // and text that fails StringHelpers.IsMail.
                var response = await AccountService.ChangeEmail(EmailEntry.Text);
                await ViewHelpers.LoadingFinishAsync(this);

                SubmitButton.IsEnabled = true;

                if (response != null)
                {
                    if (response.Status)
                    {
                        // This uses the same Postpaid test as the constructor, so the field
                        // updated is the one the entry was filled from.
                        if (App.Identity.SubscriberType.Equals("Postpaid"))
                        {
                            App.Identity.Profile.Email = EmailEntry.Text;
                        }
                        else
                        {
                            App.Identity.Profile.EmailHybrid = EmailEntry.Text;
                        }
                        // The profile is saved only after the right email field has been set on
                        // it.
                        App.Identity.Update(App.Identity.Profile, true);

                        // The page is popped inside the dialog callback; a navigation failure is
                        // logged there.
                        await ViewHelpers.ShowDialog(this, TextResources.EmailHasBeenSuccessfullyUpdated, async () =>
                        {
                            try
                            {
                                await Navigation.PopAsync();
                            }
                            catch (Exception ex)
                            {
                                DebugHelper.WriteLine("EmailPage ChangeEmail() Navigation ===> " + ex.Message + "\n" + ex.StackTrace, true);
                            }
                        }, false);
                    }
                    else
                    {
                        await ViewHelpers.ShowDialog(this, response.Message);
                    }
                }
                else 
                {
                    await ViewHelpers.ShowDialog(this, TextResources.Message_ConnectionProblem);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("EmailPage SubmitSubscription() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        private async void Submit_Clicked(object sender, EventArgs e)
        {
            try
            {
                (sender as Button).IsEnabled = false;

                // The empty check comes first, so IsMail is only called with non-empty text.
                if (StringHelpers.IsEmpty(EmailEntry.Text))
                {
                    await ViewHelpers.ShowDialog(this, TextResources.MailCannotBeEmpty);
                }
                else if (StringHelpers.IsMail(EmailEntry.Text))
                {
                    // The analytics event label joins the MSISDN and the new address with a comma.
                    GoogleAnalyticService.TrackEvent(this, "User", "Change mail", App.Identity.Msisdn + "," + EmailEntry.Text);
                    await ChangeMail();
                }
                else
                {
                    await ViewHelpers.ShowDialog(this, TextResources.InvalidEmailFormat);
                }

                (sender as Button).IsEnabled = true;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("EmailPage Submit_Clicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        private async void UnsubscribeButton_Clicked(object sender, EventArgs e)
        {
            // Errors need no handling here, because SubmitSubscription catches and logs its own
            // exceptions.
            await SubmitSubscription();
        }
    }
}
