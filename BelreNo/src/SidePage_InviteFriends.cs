using System;
using System.Linq;
using BelreNo.Localization;
using Xamarin.Forms;

namespace BelreNo
{
    public class SidePage_InviteFriends : ContentPage
    {
        Entry numbersEntry;
        Button inviteButton;

        public SidePage_InviteFriends()
        {
            Title = TextResources.InviteFriends;

            numbersEntry = new Entry
            {
                Placeholder = TextResources.EnterYourFriendsNumber,
                Keyboard = Keyboard.Telephone
            };

            inviteButton = new Button { Text = TextResources.Send };
            inviteButton.Clicked += InviteClicked;

            Content = new StackLayout
            {
                Padding = new Thickness(30, 20),
                Spacing = 20,
                Children = { numbersEntry, inviteButton }
            };
        }

        private async void InviteClicked(object sender, EventArgs e)
        {
            // several numbers may be typed, separated by commas or spaces
            var numbers = (numbersEntry.Text ?? string.Empty).Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (numbers.Count == 0)
            {
                await DisplayAlert(string.Empty, TextResources.PleaseFillTheNumber, TextResources.OK);
                return;
            }

            inviteButton.IsEnabled = false;
            try
            {
                var validation = await AccountService.ValidateNumbers(numbers);
                var validNumbers = validation?.ValidationResults?.Where(x => x.Valid == 1).Select(x => x.Msisdn).ToList();
                if (validation == null)
                {
                    await DisplayAlert(string.Empty, TextResources.Message_ConnectionProblem, TextResources.OK);
                }
                else if (!validation.successful)
                {
                    await DisplayAlert(string.Empty, validation.message, TextResources.OK);
                }
                else if (validNumbers == null || validNumbers.Count == 0)
                {
                    await DisplayAlert(string.Empty, TextResources.NumberNotValid, TextResources.OK);
                }
                else
                {
                    var response = await AccountService.Invite(validNumbers);
                    await DisplayAlert(string.Empty, response?.message ?? TextResources.Message_ConnectionProblem, TextResources.OK);
                    if (response != null && response.successful)
                    {
                        numbersEntry.Text = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("SidePage_InviteFriends InviteClicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
            inviteButton.IsEnabled = true;
        }
    }
}
