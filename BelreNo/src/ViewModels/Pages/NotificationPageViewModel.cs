/*
 * Shows one group's notifications and lets the user expand them. Each tap toggles the item's
 * state, may mark it read on the server, and re-inserts the row so the list redraws it.
 */
using BelreNo.Models;
using BelreNo.Pages;
using BelreNo.Pages.Invoices;
using BelreNo.Pages.MenuPage;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using BelreNo.Utils.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelreNo.ViewModels.Pages
{
    public class NotificationPageViewModel : NewBaseViewModel
    {
        private string _groupName;
        public string GroupName
        {
            get => _groupName;
            set => SetProperty(ref _groupName, value);
        }
        private bool _noNotification;
        public bool NoNotification
        {
            get => _noNotification;
            set => SetProperty(ref _noNotification, value);
        }
        private ObservableCollection<NotificationViewModel> _listNotification;
        public ObservableCollection<NotificationViewModel> ListNotification
        {
            get => _listNotification;
            set => SetProperty(ref _listNotification, value);
        }
        public NotificationPageViewModel(IBasePage page, string title, List<NotificationViewModel> notifications)
        {
            _currentPage = page;
            GroupName = title;
            // A null list becomes an empty collection, and NoNotification is then true, so the
            // page never binds to null.
            ListNotification = new ObservableCollection<NotificationViewModel>(notifications ?? new List<NotificationViewModel>());
            NoNotification = notifications != null ? !notifications.Any() : true;
        }
        public void UpdateNotificationItem(NotificationViewModel item)
        {
            if (item == null)
                return;
            // Every tap flips the expanded state. Links containing the checked content path also
            // flip IsMp3 on Android. On other platforms IsMp3 is forced to false.
            item.IsExpand = !item.IsExpand;
            if(!string.IsNullOrEmpty(item.Link))
            {
                if(item.Link?.Contains("wap.example/contentcms/") == true)
                {
                    if (Device.RuntimePlatform == "Android")
                    {
                        item.IsMp3 = !item.IsMp3;
                    }
                    else
                    {
                        item.IsMp3 = false;
                    }
                }
            }
            // When IsRead is true, the item, the server and App.Identity are updated. The Read
            // call is not awaited, so the row redraws without waiting for the server.
            if (item.IsRead)
            {
                item.UpdateRead();
                NotificationService.Read((int)item.Id);
                App.Identity?.Update(item);
            }
            // Removing and re-inserting at the same index makes the collection raise change
            // events, so the list redraws the row. The item must be in ListNotification, or
            // IndexOf returns -1 and Insert throws.
            int index = ListNotification.IndexOf(item);
            ListNotification.Remove(item);
            ListNotification.Insert(index, item);
        }
    }
}
