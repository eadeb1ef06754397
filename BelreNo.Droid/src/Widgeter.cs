/*
 * Starts ProfileWidgetService from the current activity with an intent marked with
 * IsTriggeredFromWidgeter set to true; any failure, including a Forms context that is not an
 * Activity, is shown as an error toast.
 */
using Android.Content;
using BelreNo.Droid;
using Xamarin.Forms;
using Activity = Android.App.Activity;

[assembly: Dependency(typeof(BelreNo.Droid.Widgeter))]
namespace BelreNo.Droid
{
    public class Widgeter : IWidget
    {
        public void RefreshProfile()
        {
            try
            {
                var profileIntent = new Intent(Forms.Context as Activity, typeof(ProfileWidgetService));
                profileIntent.PutExtra("IsTriggeredFromWidgeter", true);
                (Forms.Context as Activity).StartService(profileIntent);
            }
            catch (System.Exception ex)
            {
                ToastHelper.SendToastError(ex); 
            }
        }
    }
}
