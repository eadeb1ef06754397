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

#if DEBUG
        private void addDummyData()
        {
            entryEmail.Text = "dummy@mail.com";
            entryMotherName.Text = "Dummy Mother";
            entryFullNameEmergencyContact1.Text = "Dummy Contact";
            entryPhoneNumberEmergencyContact1.Text = "081234567890";
            entryCompanyName.Text = "Dummy Company";
            entryIncomeInMonth.Text = "5000000";
        }
#endif
	}
}
