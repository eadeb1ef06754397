/*
 * Collects an email address in a popup, checks its format and asks BillService to email the
 * invoice described by the values given to the constructor. The constructor stores those values,
 * and ConfirmNumberClicked forwards them unchanged with the trimmed address. On a non-null reply
 * the popup closes and a toast reports success when status is "1", failure otherwise. Cancel and
 * the close image only close the popup, and the focus handlers recolour the line under the entry.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using System.Text.RegularExpressions;
using BelreNo.Localization;

using Plugin.Settings;
using Plugin.Vibrate;
using Plugin.Connectivity;
using Plugin.DeviceInfo;
using Plugin.Permissions;
using Plugin.Messaging;
using Plugin.GoogleAnalytics;
using Plugin.DownloadManager;
using Plugin.Media;
using Plugin.Share;

namespace BelreNo.ZENLARIX_View
{
    public partial class SendmailWithPdfPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        string InvoiceNo;
        string Invoiceduedate;
        string Totalamountdue;
        Int64 InvoiceDate;
        /// <summary>
        /// IssueDate is stored in Invoiceduedate, and that field is what the service call receives
        /// in the due-date position.
        /// </summary>
        public SendmailWithPdfPopup(string InvoiceNo, string Totalamountdue, string IssueDate, Int64 InvoiceDate)
        {
            InitializeComponent();
            this.InvoiceNo = InvoiceNo;
            this.Invoiceduedate = IssueDate;
            this.Totalamountdue = Totalamountdue;
            this.InvoiceDate = InvoiceDate;

        }
        private async void ConfirmNumberClicked(object sender, EventArgs e)
        {
            try
            {

                // Empty or whitespace-only input gets the same toast as a badly formed address,
                // but the text is left in place.
                if (!string.IsNullOrWhiteSpace(txtemail.Text))
                {


                    // A rejected address is cleared, and the method returns before any service
                    // call.
                    if (!IsValidEmailFormat(txtemail.Text.Trim()))
                    {
                        ToastHelper.SendToast(BelreNo.Localization.TextResources.EnterValidEmailId);
                        txtemail.Text = string.Empty;
                        return;
                    }

                    RootObjectPostpaidBillhistorymail result = await BillService.PostpaidBillhistorymail(InvoiceNo, txtemail.Text.Trim(), Totalamountdue, Invoiceduedate, InvoiceDate);
                    // A null result leaves the popup open with no toast.
                    if (result != null)
                    {
                        if (result.status == "1")
                        {
                            // Both branches close the popup before showing the toast.
                            await Navigation.PopPopupAsync();
                            ToastHelper.SendToast(BelreNo.Localization.TextResources.Mailsendsuccefully);
                        }
                        else
                        {
                            await Navigation.PopPopupAsync();
                            ToastHelper.SendToast(BelreNo.Localization.TextResources.RequrestFailed);

                        }
                    }

                }
                else
                {
                    ToastHelper.SendToast(BelreNo.Localization.TextResources.EnterValidEmailId);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the service call, is logged and reported with a
                // failure toast, and the popup stays open.
                DebugHelper.WriteLine("AddNumberPopUp ConfirmNumberClicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                ToastHelper.SendToast(BelreNo.Localization.TextResources.RequrestFailed);
            }

        }


        //check if string is in email format
        public bool IsValidEmailFormat(string emailInput)
        {

            return Regex.Match(emailInput, @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,}|[0-9]{1,3})(\]?)$", RegexOptions.CultureInvariant | RegexOptions.Singleline).Success;

        }

        private async void Close_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopPopupAsync();
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("AddNumberPopUp Close_Tapped() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        private void CheckLength_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
        private void Handle_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // entryLine is the one-unit BoxView under the entry; unfocusing restores the
                // COLOR_TEXT_DARK it starts with.
                entryLine.BackgroundColor = Constant.COLOR_THEME;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("Transfer PackageHandle_Focused() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
        private void Handle_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                entryLine.BackgroundColor = Constant.COLOR_TEXT_DARK;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("Transfer Package Handle_Unfocused() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
    }
}
