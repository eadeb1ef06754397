/*
 * Intent service that polls the notification API every 15 minutes while the user stays
 * authenticated and passes each non-null notification list to App.Identity.Update. OnHandleIntent
 * starts the loop with Task.Factory.StartNew and returns without waiting, so polling continues on
 * a pool thread after the intent has been handled. An exception while fetching or updating is
 * logged and ends the loop.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Rg.Plugins.Popup.Services;
using BelreNo.Droid;
using BelreNo.Utils.Helpers;

namespace BelreNo.Droid
{
    [Service]
    public class InAppNotificationService : IntentService
    {
        protected override void OnHandleIntent(Intent intent)
        {
            // Because the lambda is async, StartNew returns a task that completes at the first
            // await; neither task is stored or observed.
            var task = Task.Factory.StartNew(async () =>
            {
                try
                {
                    // Authentication is checked before each pass, so the loop exits on the first
                    // check after the user stops being authenticated, which can be up to one delay
                    // later.
                    while (App.Identity.IsAuthenticated)
                    {
                        var result = await BelreNo.NotificationService.GetAll();
                        if (result?.Notifications != null)
                        {
                            App.Identity.Update(result.Notifications);
                        }

                        await Task.Delay(TimeSpan.FromMinutes(15));
                    }
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteLine("InAppNotificationService OnHandleIntent() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                    return;
                }
            });
        }

    }
}
