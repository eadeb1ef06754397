/*
 * Forwards the signed-in user's id, user properties, events and current-screen reports to Firebase
 * Analytics on Android. Each method looks up the Firebase instance through MainActivity.Instance
 * on every call, so that activity must exist first. No state is kept between calls. All event
 * overloads end in the dictionary overload, which turns the parameters into an Android Bundle.
 */
using BelreNo.Utils.Interfaces;
using Firebase.Analytics;
using System.Collections.Generic;

[assembly: Xamarin.Forms.Dependency(typeof(BelreNo.Droid.Services.Firebase.FirebaseAnalyticsService))]
namespace BelreNo.Droid.Services.Firebase

{
    public class FirebaseAnalyticsService : IFirebaseAnalytic
    {
        public void SetUserId(string userId)
        {
            var analytics = FirebaseAnalytics.GetInstance(MainActivity.Instance);
            analytics.SetUserId(userId);
        }

        public void SetUserProperty(string name, string value)
        {
            var analytics = FirebaseAnalytics.GetInstance(MainActivity.Instance);
            analytics.SetUserProperty(name, value);
        }

        public void LogEvent(string eventId)
        {
            // The cast makes this call resolve to the dictionary overload, which then logs the
            // event with a null bundle.
            LogEvent(eventId, (IDictionary<string, string>)null);
        }

        public void LogEvent(string eventId, string paramName, string value)
        {
            // Wraps a single pair, so LogEvent("share", "item", "pdf") sends a bundle holding item
            // = "pdf".
            LogEvent(eventId, new Dictionary<string, string>
            {
                {paramName, value}
            });
        }

        public void LogEvent(string eventId, IDictionary<string, string> parameters)
        {
            FirebaseAnalytics analytics = FirebaseAnalytics.GetInstance(MainActivity.Instance);

            if (parameters == null)
            {
                analytics.LogEvent(eventId, null);
            }
            else
            {
                var bundle = new Android.OS.Bundle();

                // Every value is stored as a string, and an empty dictionary still yields an empty
                // but non-null bundle.
                foreach (var item in parameters)
                {
                    bundle.PutString(item.Key, item.Value);
                }
                analytics.LogEvent(eventId, bundle);
            }
        }


        public void TrackScreen(string screenName, string screenClass)
        {
            var analytics = FirebaseAnalytics.GetInstance(MainActivity.Instance);
            // The screen report always names MainActivity.Instance as its activity.
            analytics.SetCurrentScreen(MainActivity.Instance, screenName, screenClass);
        }
    }
}
