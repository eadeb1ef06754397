/*
 * A Xamarin.Forms page that lets the user send a complaint or inquiry as a left message through
 * IPCCProvider. The constructor fills the service-type and reply-via pickers, prefills the reply
 * contact from App.Identity, and attaches a tap handler to the submit button's inner layout. The
 * tap handler checks the required fields, then calls Submit. Submit connects, leaves the message,
 * disconnects, and then shows the result. The focus handlers highlight the container of the active
 * field.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.Localization;
using System.Threading.Tasks;
using FFImageLoading.Forms;

namespace BelreNo
{
    public partial class LeaveMessagePage : ContentPage
    {
        public LeaveMessagePage()
        {
            InitializeComponent();

			try
			{
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;

                ServiceTypePicker.Items.Add(TextResources.Complaint);
                ServiceTypePicker.Items.Add(TextResources.Inquiry);

                // Index 0 is Complaint. Submit sends this index both as the localized type text
                // and, shifted by one, as a numeric type.
                ServiceTypePicker.SelectedIndex = 0;

                // Non-Android platforms get 7 units of horizontal padding, while Android gets 2 on
                // each side.
                NameEntrySubContainer.Padding = Device.RuntimePlatform != Device.Android ? new Thickness(7,0) : new Thickness(2,0,2,0);
                ViaEntrySubContainer.Padding = Device.RuntimePlatform != Device.Android ? new Thickness(7,0) : new Thickness(2,0,2,0);
                TitleEntrySubContainer.Padding = Device.RuntimePlatform != Device.Android ? new Thickness(7,0) : new Thickness(2,0,2,0);


                // The handler is subscribed before the items exist, so setting SelectedIndex below
                // runs it and fills ViaLabel and ViaEntry.
                ReplyViaPicker.SelectedIndexChanged += (sender, e) =>
                {
                    try
                    {
                        ViaLabel.Text = ReplyViaPicker.SelectedItem.ToString();

                        // This compares against the literal picker text, so the "Email" strings
                        // added below and checked in the tap handler and in TitleEntry_Unfocused
                        // must stay identical.
                        if(ViaLabel.Text == "Email") {
                            ViaEntry.IsEnabled = true;
                            ViaEntry.Text = App.Identity?.Profile?.Email;
                            ViaEntry.Keyboard = Keyboard.Email;
                        } else {
                            // For the phone option, the field is prefilled with the identity's
                            // MSISDN and shows a numeric keyboard.
                            ViaEntry.Text = App.Identity.Msisdn;
                            ViaEntry.Keyboard = Keyboard.Numeric;
                        }
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLine("LeaveMessagePage LeaveMessagePage()  ===> " + ex.Message + "\n" + ex.StackTrace, true);
                    }
                };

                ReplyViaPicker.Items.Add("Email");
                ReplyViaPicker.Items.Add("Phone");

                // Index 1 is "Phone", so the form opens expecting a phone reply.
                ReplyViaPicker.SelectedIndex = 1;
                ViaEntry.Text = App.Identity?.Msisdn;

                TapGestureRecognizer submitClick = new TapGestureRecognizer();
                submitClick.Tapped += async(s,e)=> 
                {
                    try
                    {
                        // Repeated taps are ignored while an earlier submission is still running.
                        if (isSubmitting) return;

                        isSubmitting = true;
                        SubmitButton.IsEnabled = SubmitButton.InnerLayout.IsEnabled = false;


                        // All four fields are required. Only an email reply gets a format check; a
                        // phone reply is submitted as typed.
                        if (!StringHelpers.IsEmpty(NameEntry.Text) && !StringHelpers.IsEmpty(MessageEditor.Text) && !StringHelpers.IsEmpty(ViaEntry.Text) && !StringHelpers.IsEmpty(TitleEntry.Text))
                        {
                            if (ReplyViaPicker.SelectedItem.ToString() == "Email")
                            {
                                if (ViaEntry.Text.IsMail())
                                {
                                    await Submit();
								}
                                else
                                {
									await this.ShowDialog(TextResources.InvalidEmailFormat);
								}
                            }
                            else
                            {
                                await Submit();
                            }
                        }
                        else
                        {
                            await this.ShowDialog(TextResources.PleaseInputAllRequiredField);
                        }

                        // The flag is cleared and the button re-enabled after every validation or
                        // submit outcome, including the failure dialogs.
                        isSubmitting = false;
                        SubmitButton.IsEnabled = SubmitButton.InnerLayout.IsEnabled = true;
                    }

                    catch (Exception ex)
                    {

                        DebugHelper.WriteLine("LeaveMessagePage LeaveMessagePage()  ===> " + ex.Message + "\n" + ex.StackTrace, true);
                    }
                };
                SubmitButton.InnerLayout.GestureRecognizers.Add(submitClick);
			}
			catch (Exception ex)
			{
                DebugHelper.WriteLine("LeaveMessagePage LeaveMessagePage() ===> "+ex.Message + "\n" + ex.StackTrace, true);
			}
		}
        bool isSubmitting;
		override protected void OnAppearing()
        {
            base.OnAppearing();
            GoogleAnalyticService.TrackPage(this);
        }
        /// <summary>
        /// Sends the form in a fixed order: connect, leave the message, disconnect, close the
        /// loading indicator, then report success or failure.
        /// </summary>
        async Task Submit()
		{
			try
			{

                await this.LoadingStartAsync(TextResources.PleaseWait);

                // Index 0 sends the Complaint text; any other index sends Inquiry.
                var connectResponse = await IPCCProvider.Connect(NameEntry.Text,ViaEntry.Text,ServiceTypePicker.SelectedIndex == 0 ? TextResources.Complaint:TextResources.Inquiry);
                // SESSION_ID is replaced only when the connect succeeds. On a null or failed
                // response, the value already stored is left unchanged, and LeaveMessage is still
                // attempted.
                if(connectResponse != null && connectResponse.ResultCodeEnum == IPCCResultCode.Success) {
                    IPCCProvider.SESSION_ID = connectResponse.SessionId;   
                }

                // Both picker indexes are shifted by one. For example, Inquiry (index 1) is sent
                // as 2, and Phone (index 1) is sent as 2.
                var result = await IPCCProvider.LeaveMessage(
                                                TitleEntry.Text,
                                                MessageEditor.Text,
                                                NameEntry.Text,
                                                ViaEntry.Text,
                                                ServiceTypePicker.SelectedIndex + 1,
                                                ReplyViaPicker.SelectedIndex + 1);

                // Disconnect runs whatever the LeaveMessage result was. An empty string is passed
                // as its second argument.
                await IPCCProvider.Disconnect(NameEntry.Text,"");

                await this.LoadingFinishAsync();

                if(result != null) {
                    if (result.ResultCodeEnum == IPCCResultCode.Success)
					{
						// Once the user dismisses the confirmation, the callback pops back to the
						// root page.
						await this.ShowDialog(TextResources.WeHaveReceiveYourMessage, async () =>
                       {
                           try
                           {
							   await Navigation?.PopToRootAsync();
						   }
                           catch (Exception ex)
                           {

							   DebugHelper.WriteLine("LeaveMessagePage Submit() Navigation ===> " + ex.Message + "\n" + ex.StackTrace, true);
						   }
					   });

                        // On success, the typed text is cleared. The return skips the failure
                        // dialog below.
                        NameEntry.Text = TitleEntry.Text = MessageEditor.Text = ViaEntry.Text = string.Empty;

						return;
					}
 
					await this.ShowDialog(TextResources.CannotSendMessage);


                    
                }
                else
                {
                    // A null result gets the same failure message as a non-success result code.
                    await this.ShowDialog(TextResources.CannotSendMessage);
                }                

                    
            }
			catch (Exception ex)
			{
                DebugHelper.WriteLine("LeaveMessagePage Submit() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                // The loading indicator is closed here because an exception skips the normal
                // LoadingFinishAsync call above.
                await this.LoadingFinishAsync();
			}
		}

        void NameEntry_Focused(object sender, FocusEventArgs e)
        {
            // Each Focused/Unfocused pair switches its container between the theme color and
            // transparent.
            NameEntryContainer.BackgroundColor = Constant.COLOR_THEME;
        }

        void NameEntry_Unfocused(object sender, FocusEventArgs e)
        {
            NameEntryContainer.BackgroundColor = Color.Transparent;
        }

        void ViaEntry_Unfocused(object sender, FocusEventArgs e)
        {
            ViaEntryContainer.BackgroundColor = Color.Transparent;
        }

        void ViaEntry_Focused(object sender, FocusEventArgs e)
        {
            ViaEntryContainer.BackgroundColor = Constant.COLOR_THEME;
        }

        void TitleEntry_Unfocused(object sender, FocusEventArgs e)
        {
            TitleEntryContainer.BackgroundColor = Color.Transparent;

            // Leaving the title field also normalizes the contact field whenever the reply is not
            // by email.
            if(ViaLabel.Text != "Email") {
                ViaEntry.Text = StringHelpers.NormalizePhoneNumber(ViaEntry.Text);
            }
        }

        void TitleEntry_Focused(object sender, FocusEventArgs e)
        {
            TitleEntryContainer.BackgroundColor = Constant.COLOR_THEME;
        }

        void MessageEditor_Unfocused(object sender, FocusEventArgs e)
        {
            MessageEditorContainer.BackgroundColor = Color.Transparent;
        }

        void MessageEditor_Focused(object sender, FocusEventArgs e)
        {
            MessageEditorContainer.BackgroundColor = Constant.COLOR_THEME;
        }
    }
}
