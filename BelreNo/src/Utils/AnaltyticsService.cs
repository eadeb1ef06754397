/*
 * Sends screen views, events and purchases to two analytics back ends: Google Analytics through
 * Plugin.GoogleAnalytics, and a platform Firebase service resolved from DependencyService. The
 * static constructor configures and starts the Google tracker and sets the subscriber_type user
 * property before any member runs. Screen views go to both services, the three-string LogEvent
 * goes only to Google, the dictionary LogEvent goes only to Firebase, and purchases go only to
 * Google. Each call is echoed through Logger.Send, and Event and Param hold the Firebase event and
 * parameter names.
 */
using System;
using System.Collections.Generic;
using BelreNo.Pages.Product.ViewModels;
using BelreNo.Utils.Helpers;
using BelreNo.Utils.Interfaces;
using Plugin.GoogleAnalytics;
using Plugin.GoogleAnalytics.Abstractions;
using Plugin.GoogleAnalytics.Abstractions.Model;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelreNo.Utils
{
    public static class AnaltyticsService
    {
        /// <summary>
        /// Read again from GoogleAnalytics.Current on every access rather than cached in a field.
        /// </summary>
        public static ITracker Tracker => GoogleAnalytics.Current.Tracker;

        /// <summary>
        /// Resolved on every access through DependencyService, which returns the implementation
        /// each platform registers for IFirebaseAnalytic.
        /// </summary>
        public static IFirebaseAnalytic FirebaseAnalytic => DependencyService.Get<IFirebaseAnalytic>();

        static AnaltyticsService()
        {
            GoogleAnalytics.Current.Config.TrackingId = "UA-XXXXXXXX-X";
            GoogleAnalytics.Current.Config.AppId = "YOUR_APP_ID";
            GoogleAnalytics.Current.Config.AppName = AppConstant.APP_NAME;
            GoogleAnalytics.Current.Config.AppVersion = VersionTracking.CurrentVersion;
            GoogleAnalytics.Current.InitTracker();

            // The subscriber type is read only once here, so this class does not pass a later
            // change in AppPreferences on to Firebase.
            FirebaseAnalytic.SetUserProperty("subscriber_type", AppPreferences.GetSubscriberType());
        }

        public static void TrackScreen(string screenName, string screenClass)
        {
            Tracker.SendView(screenName);
            FirebaseAnalytic.TrackScreen(screenName, screenClass);
            Logger.Send($"Analytics - Screen : {screenName}");
        }

        public static void LogEvent(string category, string action, string value)
        {
            // NON FIREBASE

            Tracker.SendEvent(category, action, value);
            Logger.Send($"Analytics - Event : {category} - {action} - {value}");
        }

        public static void LogEvent(string eventId, IDictionary<string, string> param)
        {
            // FIREBASE

            FirebaseAnalytic.LogEvent(eventId, param);

            Logger.Send($"Firebase - Event : {eventId}");
            Logger.Send("Param : ");
            // Each pair is logged on its own line beneath the event ID, so the log shows exactly
            // what Firebase received.
            foreach (var dict in param)
            {
                Logger.Send($" - {dict.Key} ~ {dict.Value}");
            }
        }

        public static void TrackPurchase(ProductInfoViewModel product)
        {
            // Any exception thrown while building or sending the transaction goes to
            // Logger.SendExecption, which also tracks it in App Center, and never reaches the
            // caller.
            try
            {
                var transaction = new Transaction
                {
                    TransactionId = Guid.NewGuid().ToString(),
                    CurrencyCode = "IDR"
                };

                // Each transaction holds a single item with quantity 1. The item gets its own new
                // GUID, so its TransactionId differs from the transaction's.
                transaction.Items.Add(new TransactionItem
                {
                    TransactionId = Guid.NewGuid().ToString(),
                    SKU = product.Id,
                    Category = product.CategoryId,
                    Name = product.Name,
                    Quantity = 1,
                    PriceInMicros = StringHelper.ToAmount(product.Price),
                    CurrencyCode = "IDR"
                });

                Tracker.SendTransaction(transaction);
            }
            catch (Exception exception)
            {
                Logger.SendExecption(exception);
            }
        }

        #region Constant

        /// <summary>
        /// Firebase event IDs for the dictionary overload of LogEvent.
        /// </summary>
        public class Event
        {
            public const string Login = "login";
            public const string Share = "share";
            public const string Search = "search";
            public const string Category = "category";
        }

        /// <summary>
        /// Keys for the parameter dictionary sent with those events.
        /// </summary>
        public class Param
        {
            public const string SearchTerm = "search_term";
            public const string ItemName = "item_name";
            public const string Method = "method";
            public const string CategoryName = "category_name";
            public const string CategorySuggestion = "category_suggestion";
            public const string LastSeenProduct = "last_seen_product";
            public const string Menu = "menu";
            public const string ProductInterest = "product_interest";
            public const string Url = "url";
        }

        #endregion
    }
}
