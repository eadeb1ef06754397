/*
 * Sets up the shared GoogleAnalytics.Current tracker once and then sends page views, events,
 * errors, purchases, product actions and campaign sources to it. Init picks a production or
 * staging tracking id by looking at the API endpoint, fills in the rest of the config and starts
 * the tracker. The two static flags link Init to every Track method. Each Track method returns at
 * once and does its work on a background task. That task polls every four seconds while
 * IsInitializing is set, then sends only if IsInitialized is true. Page, error and purchase hits
 * also go to App.GoogleAdWord.
 */
using System;
using System.Threading.Tasks;
using Plugin.GoogleAnalytics;
using Plugin.GoogleAnalytics.Abstractions;
using Xamarin.Forms;

namespace BelreNo
{
    public static class GoogleAnalyticService
    {
        /// <summary>
        /// If it is currently initialized or not.
        /// </summary>
        static bool IsInitialized;

        /// <summary>
        /// Should only initialze one time.
        /// If its not initialized, it will initialize just once!
        /// Only Once!
        /// </summary>
        static bool IsInitializing;

        /// <summary>
        /// Initializes the Google Analytics Service.
        /// </summary>
        public static void Init()
        {
            // A second call returns here, whether setup has finished or is still running, so the
            // tracker is configured once per process.
            if (IsInitialized || IsInitializing)
                return;

            // Tracking tasks started from here until setup ends wait instead of being dropped.
            IsInitializing = true;

            // Config for Google Analytics Tracker, and Current Tracker Dispatcher.
            if (Constant.API_ENDPOINT.Contains("prod-api.example"))
            {
                // Only an endpoint whose text contains the production host gets the production
                // tracking id. Every other endpoint, including an unknown one, falls through to
                // the staging id.
                GoogleAnalytics.Current.Config.TrackingId = "UA-PRODUCTION-TRACKING-ID";
                GoogleAnalytics.Current.Config.AppId = "GA-APP-ID";
            }
            else
            {
                GoogleAnalytics.Current.Config.TrackingId = "UA-STAGING-TRACKING-ID";
                GoogleAnalytics.Current.Config.AppId = "GA-APP-ID";
            }
            GoogleAnalytics.Current.Config.AppName = "welratra";
            GoogleAnalytics.Current.Config.AppVersion = Constant.Version;
            GoogleAnalytics.Current.Config.InstallMessage = "Install";
            GoogleAnalytics.Current.Config.StartMessage = "Start";

            // Every Config value is assigned before this call. The Track methods touch Tracker
            // only after IsInitialized is set below.
            GoogleAnalytics.Current.InitTracker();

            // IsInitialized is set before IsInitializing is cleared, so a waiting task that leaves
            // its loop always finds IsInitialized true and sends its hit.
            IsInitialized = true;
            IsInitializing = false;

            // Logs whether GAServiceManager reports a connection right after setup.
            App.Log.WriteLine(GAServiceManager.Current.IsConnected ? "Google Analytic connected" : "Google Analytic not connected");
        }


        /// <summary>
        /// Writes the response of a sent payload to App.Log.
        /// </summary>
        static void Current_PayloadSent(object sender, PayloadSentEventArgs e)
        {
            App.Log.WriteLine("Google Analytic Payload : " + e.Response);
        }
        static void Current_PayloadFailed(object sender, PayloadFailedEventArgs e)
        {
            App.Log.WriteLine("Google Analytic Error : " + e.Error);
        }
        static void Current_PayloadMalformed(object sender, PayloadMalformedEventArgs e)
        {
            App.Log.WriteLine("Google Analytic Malformed : " + e.HttpStatusCode.ToString());
        }

        /// <summary>
        /// Track the Events.
        /// Register the events :) 
        /// </summary>
        /// <param name="obj">Action Object. eg : (Entry)sender</param>
        /// <param name="category">Category. eg : "Events". This category will be used to group some actions if you have multiple on that category.</param>
        /// <param name="action">Action. eg : "Click", "OnChanged"</param>
        /// <param name="label">Action Caller. eg : "UserName", "Password", "Refferal Code"</param>
        public static void TrackEvent(this object obj, string category, string action, string label)
        {
            // The caller never waits for the send. Because the lambda is async inside StartNew,
            // exceptions thrown in it never reach the caller.
            Task.Factory.StartNew(async () =>
            {
                // Polls in four-second steps. For example, a call made one second into setup sends
                // no earlier than four seconds later.
                while (IsInitializing == true)
                {
                    await Task.Delay(4000);
                };

                // If Init was never called, both flags are false, so the event is dropped without
                // any log.
                if (IsInitialized == true)
                    GoogleAnalytics.Current.Tracker.SendEvent(category, action, label);
            });
        }

        /// <summary>
        /// Track the Page. How many Page viewed, mapped in Google Analytics.
        /// Make sure its called in the VisibleSet/OnStart.
        /// So the page Viewed will be. 
        /// </summary>
        /// <param name="page">Current Visible Page</param>
        public static void TrackPage(this Page page)
        {
            // This try only covers scheduling the task. A failure inside the async lambda, such as
            // in SendView, is not caught here.
            try
            {
                Task.Factory.StartNew(async () =>
                {
                    while (IsInitializing == true)
                    {
                        await Task.Delay(4000);
                    }

                    // The view goes to App.GoogleAdWord first. It is then sent to Google Analytics
                    // under the page's runtime class name, passed through ToGoogleAnalyticsFormat.
                    if (IsInitialized == true)
                    {
                        // AdWords. Admob Tracking.
                        App.GoogleAdWord.TrackPage(page);

                        GoogleAnalytics.Current.Tracker.SendView($"{page.GetType().Name.ToGoogleAnalyticsFormat()}");
                    }
                });
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine(ex.Message, false);
            }
        }

        /// <summary>
        /// Track the Page, just by its title.
        /// </summary>
        /// <param name="title">Title to Track.</param>
        public static void TrackPage(this string title)
        {
            try
            {
                Task.Factory.StartNew(async () =>
                {
                    while (IsInitializing == true)
                    {
                        await Task.Delay(4000);
                    }

                    if (IsInitialized == true)
                    {
                        // The title is sent as given, without the formatting used by the Page
                        // overload, and it is not forwarded to App.GoogleAdWord.
                        GoogleAnalytics.Current.Tracker.SendView(title);
                    }
                });
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine(ex.Message, false);
            }
        }

        /// <summary>
        /// Track an Error that has been Catch on the App.
        /// Useful, to know how much your App crashed, and what for.
        /// </summary>
        /// <param name="exception">Exception to be track.</param>
        /// <param name="fatal">Is it a Fatal Error ?</param>
        public static void TrackError(this Exception exception, bool fatal = true)
        {
            // fatal defaults to true, so a caught error is reported as fatal unless the caller
            // passes false.
            Task.Factory.StartNew(async () =>
            {
                while (IsInitializing == true)
                {
                    await Task.Delay(4000);
                };

                if (IsInitialized == true)
                {
                    // The same exception and fatal flag are sent to App.GoogleAdWord and then to
                    // Google Analytics.
                    App.GoogleAdWord.TrackError(exception, fatal);
                    GoogleAnalytics.Current.Tracker.SendException(exception, fatal);
                }
            });
        }

        /// <summary>
        /// Helper for tracking purchase transactions.
        /// </summary>
        /// <param name="product">Product Information itself.</param>
        public static void TrackPurchase(this Product product)
        {
            Task.Factory.StartNew(async () =>
            {
                while (IsInitializing == true)
                {
                    await Task.Delay(4000);
                };

                if (IsInitialized == true)
                {
                    // AdWords. Admob Tracking.
                    App.GoogleAdWord.TrackPurchase(product);

                    // The ProductPrice text goes through ForceToNumber before the transaction is
                    // built, and ProductId becomes the transaction id.
                    GoogleAnalytics.Current.Tracker.SendTransaction(new Plugin.GoogleAnalytics.Abstractions.Model.Transaction(product.ProductId, product.ProductPrice.ForceToNumber()));
                }
            });
        }

        /// <summary>
        /// Track the Product Performance by the number of msisdn, and the actions.
        /// mapped to GoogleAnalytics.
        /// </summary>
        /// <param name="productName">Product name. Like "Welratra Plus", "Rembug :""</param>
        /// <param name="action">Activity Action. Like "Join", "Subscribe".</param>
        /// <param name="msisdn">Subscriber's msisdn.</param>
        public static void TrackProductPerformance(string productName, string action, string msisdn)
        {
            Task.Factory.StartNew(async () =>
            {
                while (IsInitializing == true)
                {
                    await Task.Delay(4000);
                };

                // The product name becomes the category, the action becomes the action and the
                // msisdn becomes the label. A null or empty msisdn is sent as "Unknown".
                // DateTime.Now.Ticks, the count of 100-nanosecond intervals, is the event value,
                // so it differs on every call.
                if (IsInitialized == true)
                    GoogleAnalytics.Current.Tracker.SendEvent(productName, action, string.IsNullOrEmpty(msisdn) ? "Unknown" : msisdn, DateTime.Now.Ticks);
            });
        }

        /// <summary>
        /// Track UTM Source ! Baby!
        /// Usefull for tracking marketing performance.
        /// </summary>
        /// <param name="utmSource">UTM Source.</param>
        /// <param name="linkShortener">Link Shortener Source.</param>
        /// <param name="action">Action in SubscriptionPage.</param>
        public static void TrackUTMSource(string utmSource, string linkShortener, string action)
        {
            Task.Factory.StartNew(async () =>
            {
                while (IsInitializing == true)
                {
                    await Task.Delay(4000);
                };

                if (IsInitialized == true)
                    GoogleAnalytics.Current.Tracker.SendEvent(utmSource, linkShortener, action);
            });
        }
    }
}
