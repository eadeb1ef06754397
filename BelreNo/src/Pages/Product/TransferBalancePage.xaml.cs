/*
 * Code-behind for a page that sends phone credit: the user picks a contact or types a number,
 * picks or types an amount, and taps send. The amount entry reformats itself as rupiah on every
 * edit, so the send handler strips that formatting again before parsing it. The send handler
 * checks the amount and number and either opens the confirmation popup or sets error flags and
 * wording on the view model. Editing either field clears its error state. All handlers share the
 * view model taken from BindingContext.
 */
using BelreNo.Controls.Bases;
using BelreNo.Pages.Product.ViewModels;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using BelreNo.Localization;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Product
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferBalancePage : BaseContentPage
    {
        /// <summary>
        /// Evaluates to null when BindingContext is not a TransferBalanceViewModel, so every
        /// handler depends on XAML having set it.
        /// </summary>
        TransferBalanceViewModel ViewModel => BindingContext as TransferBalanceViewModel;

        /// <summary>
        /// Default hint under the amount field; it is put back whenever the amount error is
        /// cleared.
        /// </summary>
        string nominalTexInfo = TextResources.TransferBalanceLabel3;
        string errorBalanceNotEnoughTexInfo = TextResources.TransferBalanceLabel4;
        string errorNotAllowedTexInfo = TextResources.TransferBalanceLabel5;
        string errorNotZenvezaNumber = TextResources.PleaseInputZenvezaNumber;
        string errorCannotAddYouNumber = TextResources.TransferBalanceLabel6;

        public TransferBalancePage()
        {
            InitializeComponent();

            // Must come after InitializeComponent, because the BindingContext is only there once
            // the XAML has loaded.
            ViewModel.NominalTextInfo = nominalTexInfo;
            ViewModel.LoadInfoWording();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            AnaltyticsService.TrackScreen("Kirim Kirim Pulsa", nameof(TransferBalancePage));
        }

        async void OnContactClicked(object sender, ClickedEventArgs e)
        {
            try
            {
                // When read access is already granted, the contact picker opens directly and no
                // explanation popup is shown.
                if (await Permissions.CheckStatusAsync<Permissions.ContactsRead>() == PermissionStatus.Granted)
                {
                    OpenContact();
                }
                else
                {
                    // Shows an explanation first and asks the system for permission only if the
                    // user approves; on Reject nothing else happens.
                    await NavigationService.PushPopup(new ConfirmationPopup("", TextResources.RequestPermissionAccessContact, TextResources.Approve, TextResources.Reject, async () =>
                    {
                        try
                        {
                            var status = await Permissions.RequestAsync<Permissions.ContactsRead>();
                            if (status == PermissionStatus.Granted)
                            {
                                OpenContact();
                            }
                            else
                            {
                                Messenger.SendSnackBar(TextResources.PermissionAccessContactDenied);
                            }
                        }
                        catch (PermissionException ex)
                        {
                            Messenger.SendSnackBar(TextResources.PermissionAccessContactDenied);
                        }
                        catch (Exception ex)
                        {
                            Logger.SendExecption(ex);
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        async void OpenContact()
        {
            try
            {
                // Clears any earlier number error before the picker replaces the text.
                entryPhoneNumber.TextInfo = " ";
                ViewModel.IsErrorPhoneNumber = false;

                Contact contact = await Contacts.PickContactAsync();
                if (contact != null)
                {
                    // Only the first phone of the contact is used, with dashes, spaces and plus
                    // signs removed, e.g. "+62 812-3456" becomes "628123456". A contact with no
                    // phones sets the text to null.
                    entryPhoneNumber.Text = contact.Phones?.FirstOrDefault()?.PhoneNumber.Replace("-", "").Replace(" ", "").Replace("+", ""); ;
                }
            }
            catch (PermissionException ex)
            {
                Messenger.SendSnackBar(TextResources.PermissionAccessContactDenied);
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        void OnNominalTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ViewModel.IsError = false;
                ViewModel.NominalTextInfo = nominalTexInfo;


                if (sender is TransparentEntry entryNominal)
                {
                    // Strips the "Rp" prefix and dot separators, then writes the value back
                    // formatted. For example, typing "Rp10.0005" gives "100005", which is shown as
                    // "Rp100.005". Reformatting "Rp100.005" yields the same string, so the rewrite
                    // settles. Text that does not parse is left as typed.
                    string textNominal = e.NewTextValue?.Replace("R", "").Replace("p", "").Replace(".", "");

                    if (Double.TryParse(textNominal, out double nominalAmount))
                    {
                        // The id-ID culture groups thousands with dots, and N0 drops decimals.
                        entryNominal.Text = String.Format(System.Globalization.CultureInfo.GetCultureInfo("id-ID"), "Rp{0:N0}", nominalAmount);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        void OnNominalClicked(object sender, System.EventArgs e)
        {
            if (sender is BaseButton button)
            {
                // The preset value goes through OnNominalTextChanged, which formats it.
                entryNominal.Text = button.CommandParameter.ToString();
            }
        }

        void OnSendClicked(object sender, System.EventArgs e)
        {
            try
            {
                string textAmount = entryNominal.Text?.Replace("R", "").Replace("p", "").Replace(".", "");
                // Reduces the stored balance text to digits, e.g. "Rp50.000" becomes 50000.
                string balance = InteractionData.Current.Balance.Replace("IDR", "").Replace("Rp", "").Replace(",", "").Replace(".", "");
                string yourNumber = entryPhoneNumber.Text?.Replace("-", "").Replace(" ", "").Replace("+", "");

                // If either value fails to parse, nothing is shown and no error is set.
                if (Double.TryParse(textAmount, out double nominalAmount) && Double.TryParse(balance, out double maxBalance))
                {
                    // The amount must be 1000 to 200000 inclusive and strictly below the balance,
                    // and the number must be non-empty and pass IsZenvezaNumber.
                    if ((nominalAmount < maxBalance) && (nominalAmount >= 1000 && nominalAmount <= 200000) && (!StringHelper.IsEmpty(yourNumber) && StringHelper.IsZenvezaNumber(yourNumber)))
                    {
                        ViewModel.IsError = false;
                        ViewModel.NominalTextInfo = nominalTexInfo;

                        // The popup receives the number as typed, not the stripped copy used for
                        // the checks.
                        Utils.NavigationService.PushPopup(new Pages.Product.Popups.TransferPulsaConfirmationPopup(entryPhoneNumber.Text, nominalAmount));
                    }
                    // These checks run even after a successful send, so each invalid field gets
                    // its own message in the same tap.
                    if (StringHelper.IsEmpty(yourNumber) || !StringHelper.IsZenvezaNumber(yourNumber))
                    {
                        entryPhoneNumber.TextInfo = errorNotZenvezaNumber;

                        ViewModel.IsErrorPhoneNumber = true;
                    }


                    // A range error takes precedence over the balance error, so only one amount
                    // message shows at a time.
                    if (nominalAmount < 1000 || nominalAmount > 200000)
                    {
                        ViewModel.IsError = true;
                        ViewModel.NominalTextInfo = errorNotAllowedTexInfo;
                    }
                    else if (nominalAmount >= maxBalance)
                    {
                        ViewModel.IsError = true;
                        ViewModel.NominalTextInfo = errorBalanceNotEnoughTexInfo;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        void OnPhoneNumberTextChanged(object sender, TextChangedEventArgs e)
        {
            // Any edit to the number hides its error until the next send.
            entryPhoneNumber.TextInfo = " ";
            ViewModel.IsErrorPhoneNumber = false;
        }
    }
}
