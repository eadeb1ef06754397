// Stands in for Plugin.GoogleAnalytics: the tracker keeps its hits in GoogleAnalytics.Current.Hits and prints each as
// `[device] analytics <tracking id> <hit>` instead of sending them,
// GAServiceManager reads Xamarin.Essentials' network state, and Timer is a real timer over System.Threading.Timer.
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.GoogleAnalytics.Abstractions;
using Plugin.GoogleAnalytics.Abstractions.Model;
using Xamarin.Essentials;

namespace Plugin.GoogleAnalytics.Abstractions.Model
{
    public class TransactionItem
    {
        public string TransactionId { get; set; }
        public string SKU { get; set; }
        public string Category { get; set; }
        public string Name { get; set; }
        public long Quantity { get; set; }
        public long PriceInMicros { get; set; }
        public string CurrencyCode { get; set; }
    }

    public class Transaction
    {
        public Transaction()
        {
        }

        public Transaction(string transactionId, long totalCostInMicros)
        {
            TransactionId = transactionId;
            TotalCostInMicros = totalCostInMicros;
        }

        public string TransactionId { get; set; }
        public string CurrencyCode { get; set; }
        public long TotalCostInMicros { get; set; }
        public List<TransactionItem> Items { get; } = new List<TransactionItem>();
    }
}

namespace Plugin.GoogleAnalytics.Abstractions
{
    public interface ITracker
    {
        void SendView(string screenName);
        void SendEvent(string category, string action, string label);
        void SendEvent(string category, string action, string label, long value);
        void SendException(Exception exception, bool isFatal);
        void SendTransaction(Transaction transaction);
    }

    public class PayloadSentEventArgs : EventArgs
    {
        public string Response { get; set; }
    }

    public class PayloadFailedEventArgs : EventArgs
    {
        public string Error { get; set; }
    }

    public class PayloadMalformedEventArgs : EventArgs
    {
        public int HttpStatusCode { get; set; }
    }
}

namespace Plugin.GoogleAnalytics
{
    public class TrackerConfig
    {
        public string TrackingId { get; set; }
        public string AppId { get; set; }
        public string AppName { get; set; }
        public string AppVersion { get; set; }
        public string InstallMessage { get; set; }
        public string StartMessage { get; set; }
    }

    public class GoogleAnalytics
    {
        public static GoogleAnalytics Current { get; } = new GoogleAnalytics();

        public TrackerConfig Config { get; } = new TrackerConfig();
        public ITracker Tracker { get; private set; }

        // Stand-in hook: every hit the tracker was given, e.g. "event Product/Share/Facebook", under its tracking id.
        public List<string> Hits { get; } = new List<string>();

        public void InitTracker() => Tracker = new HitRecorder(this, Config.TrackingId);

        class HitRecorder : ITracker
        {
            readonly GoogleAnalytics analytics;
            readonly string trackingId;

            public HitRecorder(GoogleAnalytics analytics, string trackingId)
            {
                this.analytics = analytics;
                this.trackingId = trackingId;
            }

            void Hit(string hit)
            {
                lock (analytics.Hits)
                    analytics.Hits.Add($"{trackingId} {hit}");
                Console.WriteLine($"[device] analytics {trackingId} {hit}");
            }

            public void SendView(string screenName) => Hit($"view {screenName}");
            public void SendEvent(string category, string action, string label) => Hit($"event {category}/{action}/{label}");
            public void SendEvent(string category, string action, string label, long value) => Hit($"event {category}/{action}/{label}/{value}");
            public void SendException(Exception exception, bool isFatal) => Hit($"exception {exception.Message} fatal={isFatal}");
            public void SendTransaction(Transaction transaction) =>
                Hit($"transaction {transaction.TransactionId} {transaction.TotalCostInMicros} {transaction.CurrencyCode} {string.Join(",", transaction.Items.Select(item => $"{item.SKU}x{item.Quantity}@{item.PriceInMicros}"))}");
        }
    }

    public class GAServiceManager
    {
        public static GAServiceManager Current { get; } = new GAServiceManager();

        public bool IsConnected => Connectivity.NetworkAccess == NetworkAccess.Internet;
    }

    public class AnalyticsEngine
    {
        public static AnalyticsEngine Current { get; } = new AnalyticsEngine();
    }

    public sealed class Timer : IDisposable
    {
        readonly System.Threading.Timer timer;

        public Timer(Action<object> callback, object state, TimeSpan dueTime, TimeSpan period) =>
            timer = new System.Threading.Timer(callback.Invoke, state, dueTime, period);

        public void Dispose() => timer.Dispose();
    }
}
