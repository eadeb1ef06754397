/*
 * Fetches notifications, builds one GroupNotificationViewModel per group key and publishes them as
 * a bindable dictionary. GetNotification fetches the data and hands off to LoadFinished, which
 * clears the loading state on the UI thread. Both methods share the OnProgress flag. Failures
 * reach the page's ShowError with a retry that calls GetNotification again.
 */
using BelreNo.Localization;
using BelreNo.Models;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using BelreNo.Utils.Interfaces;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BelreNo.ViewModels.Pages
{
    public class GroupNotificationPageViewModel : NewBaseViewModel
    {
        private string _groupName = TextResources.Notification;
        public string GroupName
        {
            get => _groupName;
            set => SetProperty(ref _groupName, value);
        }
        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        private Dictionary<string, GroupNotificationViewModel> _groupNotifications;
        public Dictionary<string, GroupNotificationViewModel> GroupNotifications
        {
            get => _groupNotifications;
            set => SetProperty(ref _groupNotifications, value);
        }
        public GroupNotificationPageViewModel(IBasePage page)
        {
            _currentPage = page;
        }
        /// <summary>
        /// Returns at once while OnProgress is set, so calls made during a load are dropped, not
        /// queued.
        /// </summary>
        public async void GetNotification()
        {
            if (OnProgress)
            {
                return;
            }
            OnProgress = true;

            var response = await NotificationService.GetNotifications(1);

            try
            {
                if (response != null)
                {
                    // A response with Status false keeps the previous GroupNotifications but still
                    // ends the loading state below.
                    if (response.Status)
                    {
                        Dictionary<string, GroupNotificationViewModel> notifications = new Dictionary<string, GroupNotificationViewModel>();
                        foreach (KeyValuePair<string, List<NotificationModel>> item in response.NotificationsGroup)
                        {
                            // Each group view model gets its key, its own list and the whole
                            // GroupIds set from the same response.
                            notifications.Add(item.Key, new GroupNotificationViewModel(item.Key, item.Value, response.GroupIds));
                        }
                        // A new dictionary is assigned rather than the old one being filled, so
                        // SetProperty raises one change notification and the page rebinds.
                        GroupNotifications = notifications;
                    }
                    LoadFinished();               
                }
                else
                {
                    // A null response means the call failed; the page shows an error whose retry
                    // action reruns this method.
                    _currentPage.ShowError(() => GetNotification());
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
                await _currentPage.ShowError(() => GetNotification());
            }
            finally
            {
                OnProgress = false;
            }
        }
        /// <summary>
        /// Posted to the main thread because it changes bound properties and the page's loading
        /// view. It runs after the finally block above, so OnProgress is cleared twice.
        /// </summary>
        void LoadFinished()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                OnProgress = IsRefreshing = false;

                _currentPage.StopLoading();
            });
        }
    }
}
