/*
 * Shows an image in a popup page that ignores background taps, so it closes through the tap
 * handler, which pops it off the popup stack.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ZoomViewPopUp : PopupPage
	{
		public ZoomViewPopUp()
		{
			InitializeComponent();
			CloseWhenBackgroundIsClicked = false;
		}
		public ZoomViewPopUp(string image)
		{
			InitializeComponent();
			CloseWhenBackgroundIsClicked = false;
			// A string converts implicitly to an ImageSource.
			imageView.Source = image;
		}
		void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
		{
			Navigation.PopPopupAsync();
		}

		private double xOffset, yOffset;
		private double currentScale =0.6;
		private double startScale = 1;
	}
}
