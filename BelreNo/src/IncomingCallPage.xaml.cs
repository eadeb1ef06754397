/*
 * A XAML-compiled page deriving from BaseCallPage; its constructor only builds the markup's
 * controls.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using PCLStorage;
using Plugin.Messaging;
using Plugin.Vibrate.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IncomingCallPage : BaseCallPage {
		public IncomingCallPage () {
			// Named XAML elements are null until this call creates them.
			InitializeComponent();
		}
	}
}
