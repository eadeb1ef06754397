/*
 * Shows the user's notifications on top of a NotificationViewModel taken from the page's binding
 * context, with category tabs and type tabs. The constructor and pull-to-refresh both call Load.
 * Choosing a category tab replaces the view model's Types, and choosing a type tab rebuilds
 * Notifications by filtering the view model's Response. Swiping deletes an item at once and offers
 * an undo, tapping marks an item read and follows its link, and the menu popup reads or deletes
 * every item of the current category and type.
 */
using System;
using System.Linq;
using System.Resources;
using BelreNo.Pages.Account.Popups;
using BelreNo.Pages.Account.ViewModels;
using BelreNo.Pages.Product.Views;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using BelreNo.Localization;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPage : Controls.Bases.BaseContentPage
    {
        /// <summary>
        /// Yields null when the binding context is not a NotificationViewModel, and the cast is
        /// repeated on every access.
        /// </summary>
        private NotificationViewModel ViewModel => BindingContext as NotificationViewModel;

        public NotificationPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the XAML-built tabs exist before any data
            // arrives.
            ViewModel.Load();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            AnaltyticsService.TrackScreen("Notification", "NotificationPage");
        }

        void OnRefreshing(object sender, EventArgs e)
        {
            ViewModel.Load();
        }

        void OnShowMenuClicked(object sender, EventArgs e)
        {
            try
            {
                if (ViewModel.Categories != null && ViewModel.Categories.Any() &&
                    ViewModel.Types != null && ViewModel.Types.Any())
                {
                    // The ids are copied into locals now, so the popup's read-all and delete-all
                    // actions use the tabs selected when the menu opened, even if the selection
                    // changes later.
                    var categoryId = ViewModel.Categories[tabNavigation.SelectedIndex].Id;
                    var typeId = ViewModel.Types[tabType.SelectedIndex].Id;

                    Utils.NavigationService.PushPopup(new NotificationMenuPopup(() =>
                    {
                        ViewModel.ReadAllNotificationByType(categoryId, typeId);
                    }, () =>
                    {
                        ViewModel.DeleteAllNotificationByType(categoryId, typeId);
                    }));
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        void OnDeleteSwipeItemInvoked(object sender, EventArgs e)
        {
            try
            {
                var swipeitem = sender as SwipeItem;
                if (!(swipeitem.BindingContext is NotificationItemViewModel notificationItem) ||
                    ViewModel.Notifications == null) return;

                // The index is taken before the item is removed, so an undo can put it back in its
                // old place. IndexOf returns -1 if the item is not in the list.
                var position = ViewModel.Notifications.IndexOf(notificationItem);
                // The delete request goes out right away. Undo does not skip it; it calls
                // AbortDeleteById with the item and its earlier index.
                Messenger.SendSnackBar(TextResources.NotificationRemoved, TextResources.Undo, () =>
                {
                    ViewModel.AbortDeleteById(notificationItem, position);
                });

                ViewModel.Notifications?.Remove(notificationItem);
                ViewModel.DeleteSelectedNotification(notificationItem.Id);
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        void OnNotificationItemTapped(object sender, EventArgs e)
        {
            try
            {
                var itemViewModel = (e as TappedEventArgs)?.Parameter as NotificationItemViewModel;
                // Only an unread item triggers the read call, but the item is marked read locally
                // in every case.
                if (!itemViewModel.IsRead) ViewModel.ReadNotificationById(itemViewModel.Id);

                itemViewModel.IsRead = true;
                // An item with no link stops here, after being marked read.
                if (StringHelper.IsEmpty(itemViewModel.Link)) return;
                
                // Deeplinks are handled inside the app through navigation, and any other link
                // opens in the system browser. The browser task is not awaited, so the handler
                // returns before the page opens.
                if (AppConstant.IsDeeplink(itemViewModel.Link))
                {
                    Utils.NavigationService.ExecuteDeeplink(new Uri(itemViewModel.Link));
                }
                else
                {
                    Xamarin.Essentials.Browser.OpenAsync(itemViewModel.Link, new BrowserLaunchOptions()
                    {
                        LaunchMode = BrowserLaunchMode.SystemPreferred,
                        TitleMode = BrowserTitleMode.Show
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        void OnProductTabViewPositionChanged(object sender, SelectedPositionChangedEventArgs e)
        {
            try
            {
                if(e.SelectedPosition is int position)
                {
                    var category = ViewModel.Categories[position];
                    // The image is shown only for the category whose Id is "UPDATE".
                    ViewModel.ShowImage = category.Id == "UPDATE";
                    ViewModel.Types = category.Types;
                }
            }
            catch(Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        void OnTypePositionChanged(object sender, SelectedPositionChangedEventArgs e)
        {
            try
            {
                if (e.SelectedPosition is int i)
                {
                    // With the "ALL" type, items are matched by the selected category. For
                    // example, if the category is "UPDATE", every Response item whose Category is
                    // "UPDATE" is kept. Any other type matches on Type alone, whatever the item's
                    // category.
                    ViewModel.Notifications = new System.Collections.ObjectModel.ObservableCollection<NotificationItemViewModel>(
                        ViewModel.Response.Where(x => 
                            ViewModel.Types[i].Id == "ALL" 
                            ? x.Category == ViewModel.Categories[tabNavigation.SelectedIndex].Id 
                            : x.Type == ViewModel.Types[i].Id
                        ).ToList());
                }
            }
            catch(Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }
    }
}
