/*
 * Backs the notification inbox. NotificationItemViewModel wraps one NotificationInfo for display.
 * NotificationViewModel loads the list and categories from NotificationService, marks items read,
 * and deletes items one at a time or in bulk by category and type. Load and the two bulk methods
 * share IsLoading, so a call that finds it set returns at once, and the bulk methods reload
 * through Load when they finish. Single deletions wait in a timed queue drained by a background
 * loop, which lets AbortDeleteById cancel one before it is sent. The unread badge text in
 * InteractionData.Current.NotificationCount is set on load and lowered by one on each read and on
 * each queued deletion that is sent.
 */
using System;
using System.Collections.Generic;
using BelreNo.Models.Account;
using BelreNo.Models.Notification;
using BelreNo.Services.API;
using BelreNo.Services.API.Response;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamanimation;
using Xamarin.Forms;

namespace BelreNo.Pages.Account.ViewModels
{
    public class NotificationItemModel
    {
        public string NotificationTitle { get; set; }
        public string NotificationDescritpion { get; set; }
        public string NotificationTime { get; set; }
}

    public class NotificationItemViewModel : BaseViewModel
    {
        private readonly NotificationInfo notification;
        private string date;
        private bool isRead;

        public long Id => notification.Id;

        public string Title => notification.Title;

        public string Message => notification.Message;

        public string Link => notification.Link;

        /// <summary>
        /// Returns null instead of the stored value whenever StringHelper.IsEmpty reports the image
        /// as empty.
        /// </summary>
        public string Image { get { if (!StringHelper.IsEmpty(notification.Image)) 
                { return notification.Image; }return null; } }

        public string Category => notification.Category;

        public string Type => notification.Type;

        public string Date { get => date; set => SetProperty(ref date, value); }

        public bool IsRead { get => isRead; set => SetProperty(ref isRead, value); }

        public NotificationItemViewModel(NotificationInfo notification)
        {
            this.notification = notification;

            // NotificationAt is taken as Unix milliseconds in local time: 1000 means one second
            // after the epoch. It is formatted once here, so Date does not follow later changes to
            // the model.
            Date = UnixTimeStampToDateTime(notification.NotificationAt).ToString("dd MMM, yyyy HH:mm");
            // Only the exact string "1" counts as read. "0", null or any other text leaves IsRead
            // false.
            IsRead = notification.IsRead == "1";
        }
        public static DateTime UnixTimeStampToDateTime(long unixTimeStamp)
        {
            // The argument is treated as milliseconds, not seconds, since the Unix epoch and is
            // converted to the device's local time zone.
            return DateTimeOffset.FromUnixTimeMilliseconds(unixTimeStamp).LocalDateTime;
        }
    }

    public class NotificationSubGroupItem
    {
        public string GroupId { get; set; }
        public string GroupName { get; set; }
    }

    public class NotificationViewModel : BaseViewModel
    {
        private string currentTabKey;
        /// <summary>
        /// Maps a notification id to the earliest time its server deletion may run. Dictionary.Add
        /// throws if the same id is queued twice.
        /// </summary>
        private Dictionary<long, DateTime> deletionQueue = new Dictionary<long, DateTime>();
        /// <summary>
        /// The loop that drains deletionQueue. A new loop starts only when none exists or the
        /// previous one has completed.
        /// </summary>
        private Task deleteTask;

        private bool showImage;

        public List<NotificationItemViewModel> response;
        private List<NotificationCategory> categories;
        private List<NotificationType> types;
        private ObservableCollection<NotificationItemViewModel> notifications;

        public bool ShowImage { get => showImage; set => SetProperty(ref showImage, value); }

        public List<NotificationItemViewModel> Response { get => response; private set => SetProperty(ref response, value); }
        public List<NotificationCategory> Categories { get => categories; set => SetProperty(ref categories, value); }
        public List<NotificationType> Types { get => types; set => SetProperty(ref types, value); }
        public ObservableCollection<NotificationItemViewModel> Notifications { get => notifications; set => SetProperty(ref notifications, value); }
        // What the inbox list shows while it holds no notification.
        public static string EmptyView => TextResources.NoNotification;
        /// <summary>
        /// Screen width in device-independent units, minus 40, scaled by 0.3293. For example, 1080
        /// px at density 3 gives (360 − 40) × 0.3293 ≈ 105.4.
        /// </summary>
        public double BannerHeight => ((DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density) - 40) * 0.3293;

        public NotificationViewModel()
        {
           
        }

        internal async void Load()
        {
            // Cleared before the busy check, so it is reset even when this call returns early.
            IsRefershing = false;

            if (IsLoading)
                return;
            IsLoading = true;
            try
            {
                var data = await Services.API.NotificationService.NotificationHome();
                if (data != null)
                {
                    // A failed status or missing data leaves Response and Categories unchanged and
                    // offers Load itself as the retry action.
                    if (data.Status && data.Data != null)
                    {
                        Response = data.Data.Notification?.Select(x => new NotificationItemViewModel(x)).ToList();
                        // Counts items whose IsRead is exactly "0". Flags "0", "1", "0" give "2".
                        // The count is null when the list is null.
                        InteractionData.Current.NotificationCount = data.Data.Notification?.Where(x => x.IsRead == "0").Count().ToString();

                        // One shared instance is put at the front of every category's Types, so
                        // each filter list starts with ALL.
                        NotificationType nType = new NotificationType()
                        {
                            Id = "ALL",
                            Title = TextResources.All
                        };

                        // A null Categories list throws here, and the catch below only logs it.
                        foreach (var item in data.Data.Categories)
                        {
                            if (item.Types?.Any() ?? false)
                                item.Types.Insert(0, nType);
                            else
                                item.Types = new List<NotificationType> { nType };
                        }


                        Categories = data.Data.Categories;
                    }
                    else
                        Messenger.SendSnackBar(data.Message, TextResources.TryAgain, Load);
                }
                else
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, Load);
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, "Load");
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// The badge drops before the server call and whatever that call returns, even if the item
        /// was already read.
        /// </summary>
        internal async void ReadNotificationById(long id)
        {
            DecreaseNotificationBadge();
            await Services.API.NotificationService.ReadNotificationById(id);
        }

        internal void DeleteSelectedNotification(long id)
        {
            // The deadline is three seconds from now, so a deletion can still be undone during
            // that window.
            deletionQueue?.Add(id, DateTime.Now.AddSeconds(3));
            // If a loop is already running, it picks up the new entry on a later pass.
            if (deleteTask?.IsCompleted ?? true)
                deleteTask = Task.Run(async () =>
                {
                    try
                    {
                        while (deletionQueue?.Any() ?? false)
                        {
                            // Each pass checks only the first entry the dictionary enumerates.
                            // Later entries wait until it is removed.
                            var first = deletionQueue.FirstOrDefault();

                            // Polling every two seconds means an entry queued at t=0, due at t=3,
                            // is sent on the t=4 pass.
                            if (first.Value < DateTime.Now)
                            {
                                Logger.Send($"Delete notification running {first.Value} === {DateTime.Now}");
                                await Services.API.NotificationService.DeleteNotificationById(first.Key);
                                // The entry is removed only after the server call returns. If the
                                // call throws, the loop ends and the remaining entries stay queued
                                // until the next DeleteSelectedNotification starts a new loop.
                                deletionQueue.Remove(first.Key);
                                DecreaseNotificationBadge();
                            }
                            await Task.Delay(2000);
                        }
                       
                    }
                    catch (Exception ex)
                    {
                        Logger.SendExecption(ex);
                    }
                });
        }

        /// <summary>
        /// Removing the id stops the loop from sending it if it has not gone yet. Removing an id
        /// that is not queued does nothing. The item is reinserted at its old index only if the
        /// list no longer holds it; a null list or an out-of-range index throws and is logged.
        /// </summary>
        internal void AbortDeleteById(NotificationItemViewModel notification, int index)
        {
            try
            {
                deletionQueue?.Remove(notification.Id);
                if(!Notifications.Contains(notification))
                    Notifications?.Insert(index, notification);
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        internal async void ReadAllNotificationByType(string categoryId, string typeId)
        {
            if (IsLoading)
                return;
            IsLoading = true;
            try
            {
                // Success shows a toast. Either failure path shows a snackbar whose retry calls
                // this method again with the same category and type.
                var data = await Services.API.NotificationService.ReadAllNotificationByTypeId(categoryId, typeId);
                if (data != null)
                {
                    if (data.Status)
                    {
                        Messenger.SendToast("Berhasil");
                    }
                    else
                        Messenger.SendSnackBar(data.Message, TextResources.TryAgain, () =>
                        {
                            ReadAllNotificationByType(categoryId, typeId);
                        });
                }
                else
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, () =>
                    {
                        ReadAllNotificationByType(categoryId, typeId);
                    });
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, "ReadAllNotificationByType");
            }
            finally
            {
                // IsLoading must be cleared first, or Load's own busy check would return without
                // reloading.
                IsLoading = false;
                Load();
            }
        }

        /// <summary>
        /// Follows the same flow as ReadAllNotificationByType: guard on IsLoading, toast or retry
        /// snackbar, then a reload through Load.
        /// </summary>
        internal async void DeleteAllNotificationByType(string categoryId, string typeId)
        {
            if (IsLoading)
                return;
            IsLoading = true;
            try
            {
                var data = await Services.API.NotificationService.DeleteAllNotificationByTypeId(categoryId, typeId);
                if (data != null)
                {
                    if (data.Status)
                    {
                        Messenger.SendToast("Berhasil");
                    }
                    else
                        Messenger.SendSnackBar(data.Message, TextResources.TryAgain, () =>
                        {
                            DeleteAllNotificationByType(categoryId, typeId);
                        });
                }
                else
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, () =>
                    {
                        DeleteAllNotificationByType(categoryId, typeId);
                    });
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, "DeleteAllNotificationByType");
            }
            finally
            {
                IsLoading = false;
                Load();
            }
        }

        #region Helper
        private void DecreaseNotificationBadge()
        {
            try
            {
                // Unparsable or null text leaves count at 0.
                _ = int.TryParse(InteractionData.Current.NotificationCount, out var count);

                int newValue = count - 1;
                // The badge never goes below zero: "5" becomes "4", while "0" or unparsable text
                // stays as it was.
                if (newValue >= 0)
                    InteractionData.Current.NotificationCount = newValue.ToString();
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }
        #endregion
    }
}
