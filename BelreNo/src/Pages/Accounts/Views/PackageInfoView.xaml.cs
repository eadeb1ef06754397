/*
 * Code-behind for a scrolling view whose XAML shows internet, call and SMS sections, binding each
 * to its binding context.
 */
using BelreNo.Pages.BasePages;
using Xamarin.Forms;

namespace BelreNo.Pages.Accounts.Views
{
	public partial class PackageInfoView : BaseView
	{
		public PackageInfoView()
		{
			// Creates the controls declared in the XAML, so it must run before anything in this
			// view uses them.
			InitializeComponent();
		}
	}
}
