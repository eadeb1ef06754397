/*
 * Lets the user enter a phone number, either typed or picked from the device contacts after a
 * confirmation popup, and then move on to choosing a package to send. The continue button stays
 * disabled until the number field holds text.
 */
using BelreNo.Utils;
using System;
using BelreNo.Controls.Popups;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Linq;
using Xamarin.Forms.Xaml;
using BelreNo.Controls.Bases;
using BelreNo.Localization;

namespace BelreNo.Pages.Product
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KikidaSelectNumberPage : BaseContentPage
    {
        public KikidaSelectNumberPage()
        {
            InitializeComponent();
             // Starts disabled so the user cannot continue before a number is entered.
             buttonSelectDataPacket.IsEnabled = false;

        }

        void buttonSelectDataPacket_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Any exception from the push is caught and ignored.
                Utils.NavigationService.Push(new KikidaSelectPackageToSend());
            }
            catch { }
        }

        private void TransparentEntry_Clicked(object sender, ClickedEventArgs e)
        {
            try
            {
                var str = TextResources.KikidaConfirmationContactAccess;
                // Contacts are opened only after the user approves the popup; the callback runs
                // the picker and fills the field.
                Utils.NavigationService.PushPopup(new ConfirmationPopup("", str, TextResources.KikidaApproveButton123, TextResources.KikidaRejectButton123, async () =>
                {
                    try
                    {
                        var contact = await Contacts.PickContactAsync();

                        // A null result means no contact was chosen, so the field is left
                        // unchanged.
                        if (contact == null)
                            return;

                        // Only the contact's first listed phone is used; a contact with no phones
                        // gives null and falls to the toast below.
                        var number = contact.Phones?.FirstOrDefault()?.PhoneNumber;

                        if (string.IsNullOrEmpty(number))
                        {
                            ToastHelper.SendToast(TextResources.NumberNotValid);
                            return;
                        }

                        phoneNumber.Text = number;
                        buttonSelectDataPacket.IsEnabled = true;
                    }
                    catch { }
                }));
            }
            catch { }
        }

        private void phoneNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any non-empty text, even whitespace, enables the button; clearing the field disables
            // it again.
            if (e.NewTextValue != string.Empty)
                buttonSelectDataPacket.IsEnabled = true;
            else
                buttonSelectDataPacket.IsEnabled = false;
        }
    }
}
