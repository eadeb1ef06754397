/*
 * State the newer pages share and bind to through InteractionData.Current: the balance, the
 * e-commerce links, the unread-notification count shown on the title bar, and the Kikida product
 * picked for sending. UpdateNotificationBadge(true) reads the count again from the server.
 */
using System;
using System.Linq;
using BelreNo.Models.Product;
using BelreNo.Pages.Product.ViewModels;
using Xamarin.CommunityToolkit.ObjectModel;

namespace BelreNo.Utils
{
    public class InteractionData : ObservableObject
    {
        public static InteractionData Current { get; } = new InteractionData();

        string balance, notificationCount;
        EcommerceInfo ecommerce;
        ProductInfoViewModel selectedKikida;

        public string Balance { get => balance; set => SetProperty(ref balance, value); }
        public EcommerceInfo Ecommerce { get => ecommerce; set => SetProperty(ref ecommerce, value); }
        public string NotificationCount { get => notificationCount; set => SetProperty(ref notificationCount, value); }
        public ProductInfoViewModel SelectedKikida { get => selectedKikida; set => SetProperty(ref selectedKikida, value); }

        public async void UpdateNotificationBadge(bool refresh)
        {
            if (!refresh)
                return;
            try
            {
                var data = await Services.API.NotificationService.NotificationHome();
                if (data != null && data.Status && data.Data != null)
                    NotificationCount = data.Data.Notification?.Count(x => x.IsRead == "0").ToString();
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
            }
        }
    }
}
