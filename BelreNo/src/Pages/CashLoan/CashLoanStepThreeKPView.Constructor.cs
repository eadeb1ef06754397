using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using BelreNo.Controls;
using Plugin.Connectivity;
using System.Net.Sockets;
using HtmlAgilityPack;
using Xamarin.Forms.Xaml;
using Syncfusion.SfPicker.XForms;
using BelreNo.Helpers;
using FFImageLoading.Forms;
using Xamarin.Essentials;
using Microsoft.AppCenter.Crashes;
using BelreNo.Services;
using System.Net.Http;

namespace BelreNo.Pages.CashLoan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CashLoanStepThreeKPView : BaseContentView
	{
		public CashLoanStepThreeKPView ()
		{
			InitializeComponent ();

#if DEBUG
            addDummyData();
#endif
        }

        /// <summary>
        /// Debug builds start with the text fields filled in, so a tester can go through the form.
        /// </summary>
        void addDummyData()
        {
            entryEmail.Text = "tester@example.com";
            entryMotherName.Text = entryBankOwnerName.Text = entryCompanyName.Text = "Tester";
            entryFullNameEmergencyContact1.Text = entryFullNameEmergencyContact2.Text = "Tester";
            entryHomeTelephone.Text = entryCompanyPhoneNumber.Text = "0211234567";
            entryPhoneNumberEmergencyContact1.Text = entryPhoneNumberEmergencyContact2.Text = "081234567890";
            entryIncomeInMonth.Text = "5000000";
            entryBankAccountNumber.Text = "1234567890";
        }
	}
}
