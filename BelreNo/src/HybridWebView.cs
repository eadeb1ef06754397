/*
 * Holds a bindable Uri and two single-slot callbacks, one for page messages and one for
 * load-finished notices. Each registration replaces the earlier handler, and Cleanup clears both
 * together.
 */
using System;

using Xamarin.Forms;

namespace BelreNo
{
	public class HybridWebView : View
	{
		System.Action<string> action;
        System.Action<string> actionStopLoading;

        public static readonly BindableProperty UriProperty =
			BindableProperty.Create (propertyName: "Uri",
				returnType: typeof (string),
				declaringType: typeof (HybridWebView),
				defaultValue: default (string));


		public string Uri {
			get { return (string)GetValue (UriProperty); }
			set { SetValue (UriProperty, value); }
		}

        public void RegisterAction(Action<string> callback)
        {
            action = callback;
        }

        public void StopAction(Action<string> callback )
        {
            actionStopLoading = callback;
        }


		/// <summary>
		/// Drops both handlers, so later Invoke calls do nothing.
		/// </summary>
		public void Cleanup ()
		{
			action = null;
		    actionStopLoading = null;
		}

		public void InvokeAction (string data)
		{
			// Null data is dropped, so the message handler never receives null; InvokeStopAction,
			// by contrast, forwards null data.
			if (action == null || data == null) {
				return;
			}
			action (data);
		}
        public void InvokeStopAction(string data)
        {
            if (actionStopLoading == null)
            {
                return;
            }
            actionStopLoading(data);
        }
    }
}
