/*
 * Catches the sign-in redirect: its intent filter accepts browsable VIEW intents on the declared
 * scheme with path /oauth2redirect. OnCreate reads the intent's data as a Uri and finishes at
 * once, and NoHistory keeps the activity off the back stack.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace BelreNo.Droid
{
    [Activity(Label = "CustomUrlSchemeInterceptorActivity", NoHistory = true, LaunchMode = LaunchMode.SingleTop)]
    [IntentFilter(
        new[] { Android.Content.Intent.ActionView },
        DataSchemes = new[] { "com.googleusercontent.apps.xxx" }, DataPath = ("/oauth2redirect"),
        Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable }
    )]
    public class CustomUrlSchemeInterceptorActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Uri uri_redirected = new Uri(Intent.Data.ToString());
            this.Finish();
            return;
        }
    }
}
