/*
 * Sets the Forms context, cast to an Activity, as the CurrentActivity plugin's current activity
 * for later plugin calls.
 */
using Xamarin.Forms;

[assembly: Dependency(typeof(BelreNo.CurrentActivity))]
namespace BelreNo
{
    public class CurrentActivity : ICurrentActivity
    {
        public void AssignCurrentActivity()
        {
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = (Android.App.Activity)Xamarin.Forms.Forms.Context;
        }
    }
}
