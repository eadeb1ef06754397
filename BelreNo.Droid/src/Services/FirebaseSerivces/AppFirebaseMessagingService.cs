/*
 * Turns incoming messaging data payloads into local Android notifications. OnMessageReceived takes
 * the title, body, link, banner URL and icon URL from the data map by case-insensitive key.
 * SendNotification then builds a notification that opens MainActivity with the link in a bundle.
 * It creates the channel on Android O and later, and adds a downloaded banner and large icon,
 * falling back to bundled drawables. Image downloads are synchronous, so a slow URL delays posting
 * the notification.
 */
using System;
using System.Linq;
using System.Net;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Support.V4.App;
using Firebase.Messaging;

namespace BelreNo.Droid.Services.FirebaseSerivces
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class AppFirebaseMessagingService : FirebaseMessagingService
    {
        // Channel id and user-visible name used for every notification this service posts.
        public string DefaultNotificationChannelId { get; set; } = "WelratraFirebasePushNotificationChannel";
        public string DefaultNotificationChannelName { get; set; } = "General";

        public override void OnMessageReceived(RemoteMessage message)
		{
			try
			{
				if (message.Data != null)
				{
                    // Keys are compared in lower case and the first match wins; a missing key
                    // yields null, which is passed on unchanged.
                    var body = message.Data.Where(x => x.Key.ToLower() == "body").Select(x => x.Value).FirstOrDefault();
                    var title = message.Data.Where(x => x.Key.ToLower() == "title").Select(x => x.Value).FirstOrDefault();
                    var link = message.Data.Where(x => x.Key.ToLower() == "link").Select(x => x.Value).FirstOrDefault();
                    var linkImage = message.Data.Where(x => x.Key.ToLower() == "topbanner").Select(x => x.Value).FirstOrDefault();
                    var iconLarge = message.Data.Where(x => x.Key.ToLower() == "icon").Select(x => x.Value).FirstOrDefault();
					SendNotification(title, body, link, linkImage, iconLarge);
				}
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLineError(ex);
			}
		}

		private void SendNotification(string title, string body, string link, string linkImage, string iconLarge)
		{
			Bundle bundle = new Bundle();
			Intent intent = new Intent(this, typeof(MainActivity));
			// ClearTask clears the existing task for MainActivity when the notification is opened.
			intent.AddFlags(ActivityFlags.ClearTask);
			if (!StringHelpers.IsEmpty(link))
			{
                // Link is added only when present, so the receiving activity sees an empty bundle
                // under "Data" when there is no link.
                bundle.PutString("Link", link);
			}
            intent.PutExtra("Data", bundle);
			// Current Unix time in milliseconds, reduced modulo int.MaxValue to fit an int.
			// Example: 2,147,483,650 ms gives 3. It is used both as the notification id and as the
			// pending intent request code, so separate notifications do not overwrite each other's
			// extras.
			int notificationId = (int)(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() % int.MaxValue);
			PendingIntent pendingIntent = PendingIntent.GetActivity(this, notificationId, intent, PendingIntentFlags.UpdateCurrent);
			int smallIcon = Resource.Drawable.smallIcon;
			// Below Android M (API 23), the regular app icon is used as the small icon instead of
			// smallIcon.
			if (Build.VERSION.SdkInt < BuildVersionCodes.M)
			{
				smallIcon = Resource.Drawable.Icon;
			}
			var notificationBuilder = new NotificationCompat.Builder(this, DefaultNotificationChannelId)
				.SetSmallIcon(smallIcon)
				.SetContentTitle(title)
				.SetContentText(body)
                .SetStyle(new NotificationCompat.BigTextStyle().BigText(body))
				.SetAutoCancel(true)
				.SetContentIntent(pendingIntent)
				.SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification));
			var notificationManager = NotificationManager.FromContext(this);
			// From Android O on, a notification is only shown through a channel, so the channel is
			// created with high importance before posting.
			if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
			{
				notificationBuilder = notificationBuilder.SetChannelId(DefaultNotificationChannelId);
				NotificationChannel notificationChannel = new NotificationChannel(DefaultNotificationChannelId, DefaultNotificationChannelName, NotificationImportance.High);
				notificationManager.CreateNotificationChannel(notificationChannel);
			}
			// Banner runs before the large icon. When a banner URL is present, its BigPictureStyle
			// replaces the BigTextStyle set above.
			SetNotificationBanner(ref notificationBuilder, linkImage);
            SetLargeIcon(ref notificationBuilder, iconLarge);
			notificationManager.Notify(notificationId, notificationBuilder.Build());
		}

		private void SetLargeIcon(ref NotificationCompat.Builder notificationBuilder, string iconLarge)
		{
			// A given icon URL that fails to load falls back to defaultUser. With no URL at all,
			// the app icon is used as the large icon.
			if (!StringHelpers.IsEmpty(iconLarge))
			{
				var userIconLarge = GetImageBitmapFromUrl(iconLarge);
				Bitmap iconLargeBitmap;
				if (userIconLarge == null)
				{
					iconLargeBitmap = BitmapFactory.DecodeResource(this.ApplicationContext.Resources, Resource.Drawable.defaultUser);
				}
				else
				{
					iconLargeBitmap = userIconLarge;
				}
				notificationBuilder.SetLargeIcon(iconLargeBitmap);
			}
            else
            {
                notificationBuilder.SetLargeIcon(BitmapFactory.DecodeResource(this.ApplicationContext.Resources, Resource.Drawable.Icon));
            }
		}

		private void SetNotificationBanner(ref NotificationCompat.Builder notificationBuilder, string linkImage)
		{
			// No banner URL leaves the big-text style in place; a URL that fails to load shows
			// defaultImageBanner instead.
			if (!StringHelpers.IsEmpty(linkImage))
			{
				var banner = GetImageBitmapFromUrl(linkImage);
				Bitmap imageBanner;
				if (banner == null)
				{
					imageBanner = BitmapFactory.DecodeResource(this.ApplicationContext.Resources, Resource.Drawable.defaultImageBanner);
				}
				else
				{
					imageBanner = banner;
				}
				var bigPictureStyle = new NotificationCompat.BigPictureStyle().BigPicture(imageBanner);
				notificationBuilder.SetStyle(bigPictureStyle);
			}
		}

		// Downloads the URL on the calling thread and decodes it. Network errors and empty
		// responses return null, as does data that BitmapFactory cannot decode. Network errors are
		// also logged.
		private Bitmap GetImageBitmapFromUrl(string url)
		{
			Bitmap bitImage = null;
			using (WebClient wc = new WebClient())
			{
				try
				{
					var arrImage = wc.DownloadData(url);
					if (arrImage != null && arrImage.Length > 0)
					{
						bitImage = BitmapFactory.DecodeByteArray(arrImage, 0, arrImage.Length);
					}
				}
				catch (Exception ex)
				{
					DebugHelper.ShowConsole(ex);
				}
			}
			return bitImage;
		}
    }
}
