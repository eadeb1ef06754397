/*
 * Turns one activity result into an awaitable Task. The constructor subscribes to the activity's
 * ActivityResult event, and the first result raised completes the task and then unsubscribes,
 * whatever its request code.
 */
using System;
using System.Threading.Tasks;
using BelreNo.Droid;
using Plugin.CurrentActivity;

namespace LansaVel.Droid
{
    public class ActivityResultListener<T> where T : class
    {
        private Func<Android.Net.Uri, T> callback;


        public Task<T> Task 
        {
            get
            {
                return Complete.Task;
            }
        }

        TaskCompletionSource<T> Complete = new TaskCompletionSource<T>();

        public ActivityResultListener(MainActivity activity, Func<Android.Net.Uri, T> callback)
        {
            this.callback = callback;
            activity.ActivityResult += OnActivityResult;
        }

        private async void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
        {
            MainActivity activity = (MainActivity)CrossCurrentActivity.Current.Activity;
            
            if (resultCode == Android.App.Result.Ok)
            {
                // TrySetResult ignores any later attempt, so the task settles only once. A result
                // other than Ok yields null, which is why T is constrained to class.
                Complete.TrySetResult(callback(data.Data));
            }
            else
            {
                Complete.TrySetResult(null);
            }

            activity.ActivityResult -= OnActivityResult;
        }

    }
}
