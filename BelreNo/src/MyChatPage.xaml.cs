/*
 * Xamarin.Forms page whose content is defined entirely in its build-time-compiled XAML.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MyChatPage : ContentPage
	{
		public MyChatPage()
		{
			// Builds the XAML-declared controls, so they exist only after this call.
			InitializeComponent();
		}
	}
}
