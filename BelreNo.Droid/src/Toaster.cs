/*
 * Shows a long toast on the main thread. It uses the activity captured at construction, or the
 * application context when there is none. The toast is skipped while that activity is finishing,
 * and any exception is swallowed.
 */
using Android.Content;
using Android.Widget;
using Xamarin.Forms;
using Activity = Android.App.Activity;
using Application = Android.App.Application;

[assembly: Dependency(typeof(BelreNo.Droid.Toaster))]
namespace BelreNo.Droid
{
    public class Toaster : IToast
    {
        #region Private Fields

        private readonly Activity activity = Forms.Context as Activity;

        #endregion

        #region Methods

        public void SendToast(string message)
        {
            try
            {
                Context context = activity ?? Application.Context;
                // A context that is not an Activity counts as not finishing, so the application
                // context always shows the toast.
                if (!((context as Activity)?.IsFinishing ?? false))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Toast.MakeText(context, message, ToastLength.Long).Show();
                    });
                }
            }
            catch (System.Exception)
            {
                return;
            }
        }

        #endregion
    }
}
