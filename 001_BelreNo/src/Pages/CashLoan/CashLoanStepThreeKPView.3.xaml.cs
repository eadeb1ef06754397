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
	}
}
