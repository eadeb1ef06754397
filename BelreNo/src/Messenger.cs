/*
 * Short messages over the current page: SendToast shows a ToastPopup, SendSnackBar a
 * SnackBarPopup with an optional action button; both close by themselves after a few seconds.
 * Callers may be on any thread, so the popup is pushed on the main thread.
 */
using System;
using BelreNo.Controls.Popups;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BelreNo
{
    public static class Messenger
    {
        public static void SendToast(string message)
        {
            if (StringHelpers.IsEmpty(message))
                return;
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await PopupNavigation.Instance.PushAsync(new ToastPopup(message));
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteLineError(ex, false);
                }
            });
        }

        public static void SendSnackBar(string message, string actionText = null, Action action = null)
        {
            if (StringHelpers.IsEmpty(message))
                return;
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await PopupNavigation.Instance.PushAsync(new SnackBarPopup(message, actionText, action));
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteLineError(ex, false);
                }
            });
        }
    }
}
