/*
 * A SearchBar sized 200 by 30 on iOS and 250 by 35 elsewhere. Its TextChangedAndroid event fires
 * only when ChangeTextAndroid is called.
 */
using System;
using Xamarin.Forms;

namespace BelreNo
{
    public class TransparentEntryNoPadding : SearchBar
    {

        public TransparentEntryNoPadding()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                HeightRequest = 30;
                WidthRequest = 200;
            }
            else
            {
                HeightRequest = 35;
                WidthRequest = 250;
            }
        }

        public event EventHandler<string> TextChangedAndroid;
        /// <summary>
        /// Passes the given text to any attached handlers, and does nothing when none are attached.
        /// </summary>
        public void ChangeTextAndroid(string text)
        {
            TextChangedAndroid?.Invoke(this, text);
        }
    }
}
