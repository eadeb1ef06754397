/*
 * Code-behind for a list cell whose layout, bindings and controls come from its compiled XAML
 * markup.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.LoanPages
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PulsaListViewItem : ViewCell
	{
		public PulsaListViewItem ()
		{
			// Builds the XAML-declared elements, so named fields such as LockImage stay null until
			// this runs.
			InitializeComponent ();
		}

		void ButtonTake_OnClicked(object sender, EventArgs e)
		{
		}
	}
}
