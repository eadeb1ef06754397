/*
 * Code-behind for a notification list page. It binds a NotificationPageViewModel built from a
 * title and a list, then handles taps, long presses and bulk deletion. A long press switches every
 * item in or out of selection mode, and tapping an item's check image toggles its selection.
 * Delete gathers the selected items, asks for confirmation and calls
 * NotificationService.BulkDeleteNotification, removing the items locally only when the call
 * succeeds. Clicking an item either opens its external link as a deep link or hides its cell and
 * hands the item to the view model. Every handler catches exceptions and logs them through
 * MessageHelper.Console.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelreNo.Controls;
using BelreNo.Localization;
using BelreNo.Pages.BasePages;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using BelreNo.ViewModels;
using BelreNo.ViewModels.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.MenuPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPage : NewBasePage
    {
        /// <summary>
        /// Read from BindingContext on every access, so it is null whenever the context is not a
        /// NotificationPageViewModel.
        /// </summary>
        private NotificationPageViewModel _viewModel => BindingContext as NotificationPageViewModel;
        /// <summary>
        /// Set once by the constructor and only read by NotificationClick to allow opening external
        /// links.
        /// </summary>
        private bool _inApp;

        public NotificationPage(string title, List<NotificationViewModel> notifications, bool inApp = false) : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
            HideSubMenuIcon();
            
            _inApp = inApp;

            BindingContext = new NotificationPageViewModel(this, title, notifications);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            GoogleAnalyticService.TrackPage(this);
        }

        private void NotificationStateChecked(object sender, EventArgs e)
        {
            try
            {
                TappedEventArgs eventArgs = e as TappedEventArgs;
                NotificationViewModel item = eventArgs.Parameter as NotificationViewModel;
                
                // Selection state lives in the image itself: the file name "ic_checklist" means
                // selected, and any other name means not selected. If the image is not a
                // FileImageSource, the cast yields null, and the resulting exception is caught and
                // logged.
                item.ImageCheck = (item.ImageCheck as FileImageSource).File.Equals("ic_checklist") ? ImageSource.FromFile("ic_uncheck") : ImageSource.FromFile("ic_checklist");
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        private void NotificationClick(object sender, ClickedEventArgs e)
        {
            try
            {
                var item = e.Parameter as NotificationViewModel;
                
                // All three conditions are needed for the deep link. If ExLink is not a valid
                // absolute URI, the Uri constructor throws, and the catch block logs the
                // exception.
                if (_inApp && item.IsExpand && !item.ExLink.IsEmpty())
                {
                    App.ExecuteDeepLink(new Uri(item.ExLink));
                    return;
                }
                
                (sender as NewNotificationViewCell).View.IsVisible = false;
                // Reached when the deep link does not apply; the cell is hidden before the view
                // model is updated with the item.
                _viewModel.UpdateNotificationItem(item);
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        private void NotificationLongClicked(object sender, EventArgs e)
        {
            try
            {
                foreach (var item in (BindingContext as NotificationPageViewModel).ListNotification)
                {
                    // Every item flips together, so all items share the same ShowCheck value.
                    item.ShowCheck = !item.ShowCheck;
                    // Every image is reset whether the mode turns on or off, so each new selection
                    // starts with nothing checked.
                    item.ImageCheck = ImageSource.FromFile("ic_uncheck");
                }

                // Because all items flip together, the first item stands for the whole list. An
                // empty list leaves the delete icon hidden.
                if(_viewModel?.ListNotification?.FirstOrDefault()?.ShowCheck == true)
                {
                    imgDelete.IsVisible = true;
                }
                else
                {
                    imgDelete.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        private async void NotificationDelete(object sender, EventArgs e)
        {
            try
            {
                var notificationList = _viewModel?.ListNotification;
                if (notificationList == null)
                {
                    return;
                }

                // Uses the same image-name rule as NotificationStateChecked; for example, two
                // items showing "ic_checklist" give a list of two.
                var listSelected = notificationList.Where(x => (x.ImageCheck as FileImageSource).File.Equals("ic_checklist")).ToList();

                if (!listSelected.Any())
                {
                    return;
                }
                
                // The selected count fills the placeholder in the confirmation message.
                var delete = await DisplayAlert(TextResources.HeaderDeleteNotificaiton, string.Format(TextResources.BodyDeleteNotificaiton, listSelected.Count()), TextResources.Yes, TextResources.No);
        
                if (delete)
                {
                    var listId = new List<long>();
                    
                    foreach(var item in listSelected)
                    {
                        listId.Add(item.Id);
                    }

                    var res = await NotificationService.BulkDeleteNotification(listId);
                    
                    // A null response or a false Status leaves the list untouched and shows a
                    // retry toast instead.
                    if (res?.Status == true)
                    {
                        foreach (var item in listSelected)
                        {
                            notificationList.Remove(item);
                        }

                        _viewModel.ListNotification = notificationList;

                        // Only the items that were actually deleted on the server are passed on.
                        App.Identity.Update(listSelected);
                    }
                    else
                    {
                        ToastHelper.SendToast(TextResources.MessageServiceProblemTryAgain);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }
    }
}
