/*
 * Loads the section's layout and binds it to a new ReloadViewModel owned by this view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReloadView : ContentView
	{
		public ReloadView()
		{
			InitializeComponent();
			BindingContext = new ReloadViewModel();
		}

		/// <summary>
		/// Clearing the selection keeps a tapped row from staying highlighted.
		/// </summary>
		void ReloadListItemTapped(object sender, SelectedItemChangedEventArgs args)
		{
			(sender as ListView).SelectedItem = null;
		}
	}
}
