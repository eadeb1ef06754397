/*
 * Registers an enabled receiver for two custom play and next actions; its OnReceive is empty, so
 * matching broadcasts have no effect.
 */
using Android.App;
using Android.Content;

namespace BelreNo.Droid
{
    [BroadcastReceiver(Enabled = true)]
    [IntentFilter(new[] { "android.intent.action.USER_PLAY_DEEZER", "android.intent.action.USER_NEXT_DEEZER" })]
    public class AudioPlayerBroadcastReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
        }
    }
}
