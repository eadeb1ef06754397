/*
 * Code-behind whose only work is loading this page's compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.LoanPages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CashLoanIdentityPhotoPartialPage : ContentPage
	{
		public CashLoanIdentityPhotoPartialPage ()
		{
			// Creates the XAML elements, including imageStep.
			InitializeComponent ();
		}
	}
}
