/*
 * Stores one message handler, which each RegisterAction replaces, next to a bindable Uri;
 * InvokeAction forwards non-null strings to that handler, and Cleanup detaches it.
 */
using System;

using Xamarin.Forms;

namespace BelreNo
{
	public class ChatUrlWebview : View
	{
		System.Action<string> action;

		public static readonly BindableProperty UriProperty =
			BindableProperty.Create (propertyName: "Uri",
				returnType: typeof (string),
				declaringType: typeof (ChatUrlWebview),
				defaultValue: default (string));
				
		
		public string Uri {
			get { return (string)GetValue (UriProperty); }
			set { SetValue (UriProperty, value); }
		}
			
		public void RegisterAction (Action<string> callback)
		{
			action = callback;
		}

		public void Cleanup ()
		{
			action = null;
		}

		public void InvokeAction (string data)
		{
			// A missing handler or null data makes the call a silent no-op.
			if (action == null || data == null) {
				return;
			}
			action (data);
		}
	}
}
