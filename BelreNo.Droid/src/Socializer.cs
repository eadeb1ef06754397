/*
 * Shares a product deep link to Facebook or Twitter. FacebookShare adds a timestamp parameter to
 * the link and shows it in the Facebook ShareDialog. TwitterShare looks through activities that
 * accept plain-text ACTION_SEND for one whose package starts with com.twitter.android and launches
 * it directly. When no such activity exists, it opens the Twitter web intent URL with the encoded
 * text and link.
 */
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Xamarin.Facebook.Share.Model;
using Xamarin.Facebook.Share.Widget;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Exception = System.Exception;

[assembly: Dependency(typeof(BelreNo.Droid.Socializer))]
namespace BelreNo.Droid
{
    public class Socializer : ISocial
    {
        #region Methods

        /// <summary>
        /// Handles the sharing to Facebook.
        /// </summary>
        /// <param name="data">The data.</param>
        public void FacebookShare(ProductViewModel data)
        {
            // The ts value from DateTime.Now.Ticks makes every shared URL distinct; for example,
            // product id 42 gives PRODUCT_DEEP_LINK?id=42&ts= followed by the current tick count.
            var deepLink = Constant.PRODUCT_DEEP_LINK + "?id=" + data.Product.ProductId+"&ts="+System.DateTime.Now.Ticks;

            ShareLinkContent content = new ShareLinkContent.Builder()
                .SetContentUrl(Uri.Parse(deepLink))
                .Build();

            ShareDialog shareDialog = new ShareDialog(Forms.Context as Android.App.Activity);

            // In this Android project the runtime platform is Android, so the dialog opens in Web
            // mode.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    shareDialog.Show(content, ShareDialog.Mode.Web);
                    break;
                case Device.iOS:
                    shareDialog.Show(content, ShareDialog.Mode.Automatic);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handle the sharing to Twitter.
        /// </summary>
        /// <param name="data">The data.</param>
        public void TwitterShare(ProductViewModel data)
        {
            string linkId = Constant.PRODUCT_DEEP_LINK + "?id=" + data.Product.ProductId;

            var tweetIntent = new Intent(Intent.ActionSend);
            tweetIntent.PutExtra(Intent.ExtraText, "Baru saja menikmati Akses welratra+, Serunya Hidup! \n#bimaplus \n" + linkId);
            tweetIntent.SetType("text/plain");

            Android.App.Activity activity = Forms.Context as Android.App.Activity;

            PackageManager packManager = activity.PackageManager;
            // MatchDefaultOnly limits the results to activities that accept the default category.
            var resolvedInfoList = packManager.QueryIntentActivities(tweetIntent, PackageInfoFlags.MatchDefaultOnly);

            bool resolved = false;
            foreach (ResolveInfo resolveInfo in resolvedInfoList)
            {
                if (resolveInfo.ActivityInfo.PackageName.StartsWith("com.twitter.android", System.StringComparison.Ordinal))
                {
                    resolved = true;

                    // Setting the class name sends the intent straight to that activity, so no
                    // chooser is shown.
                    tweetIntent.SetClassName(resolveInfo.ActivityInfo.PackageName, resolveInfo.ActivityInfo.Name);
                    activity.StartActivity(tweetIntent);
                    break;
                }
            }
            if (!resolved)
            {
                try
                {
                    // The text and the link are URL-encoded separately so that their newlines,
                    // spaces and query characters survive as parameters.
                    string linkEncoded = System.Net.WebUtility.UrlEncode(Constant.PRODUCT_DEEP_LINK + "?id=" + data.Product.ProductId);
                    string textEncoded = System.Net.WebUtility.UrlEncode("Baru saja menikmati Akses welratra+, Serunya Hidup! \n#bimaplus\n");
                    string sharedUrl = "https://twitter.com/intent/tweet?text=" + textEncoded + "&url=" + linkEncoded;
                    Android.Net.Uri uri = Android.Net.Uri.Parse(sharedUrl);
                    activity.StartActivity(new Intent(Intent.ActionView, uri));
                }
                catch (Exception ex)
                {
                    // Covers the case where no app can open the web URL, for example.
                    DebugHelper.WriteLineError(ex,false);
                }
            }
        }

        #endregion
    }
}
