/*
 * Adds two events to a Xamarin.Forms WebView that fire only when TriggerNavigating or
 * TriggerNavigated is called.
 */
using System;
using Xamarin.Forms;
namespace BelreNo
{
	public class WebViewWelratraMarket : WebView
	{
		public event EventHandler<WebNavigatingEventArgs> NavigatingForAndroid;
		public event EventHandler<WebNavigatedEventArgs> NavigatedForAndroid;

		public void TriggerNavigating(string url)
		{
			NavigatingForAndroid?.Invoke(this, new WebNavigatingEventArgs(WebNavigationEvent.Forward, null, url));
		}

		public void TriggerNavigated()
		{
			// Handlers receive null event args here.
			NavigatedForAndroid?.Invoke(this, null);
		}
	}
}
