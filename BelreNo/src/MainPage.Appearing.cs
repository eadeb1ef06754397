/*
 * Main content page that, every time it is shown, writes a console trace and records an analytics
 * screen view.
 */
using System;
using System.ComponentModel;
using BelreNo.Helpers.Analytics;
using BelreNo.Utils.Helpers;
using Plugin.Media;
using Xamarin.Forms;

namespace BelreNo
{
	// Learn more about making custom code visible in the Xamarin.Forms previewer
	// by visiting https://aka.ms/xamarinforms-previewer
	[DesignTimeVisible(false)]
	public partial class MainPage : TabbedPage
	{
    
    protected override async void OnAppearing ()
		{
			base.OnAppearing ();
			// Errors from the logging or analytics calls are caught and logged so they never leave
			// the async void handler.
			try
			{
				MessageHelper.ShowConsole ("- DAshboardMainPage", false);
				GoogleAnalyticHelper.ScreenEvent (AnalyticConstant.MAINPAGE);
			}
			catch (Exception ex)
			{
				MessageHelper.ShowConsole(ex);
			}
		}
	
	}
}
