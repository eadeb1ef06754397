/*
 * Declares an Android activity with no behaviour beyond the base Activity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace BelreNo.Droid
{
    [Activity(Label = "IncomingCallAcitvity")]
    public class IncomingCallActivity : Activity
    {
    }
}
