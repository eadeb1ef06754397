/*
 * Sends every kind of tracking as a Google Analytics event through GoogleAnalyticService on the
 * current AnalyticsEngine. Errors, pages and purchases each get a fixed category and an empty
 * action. Their label is the exception message, page.ToString() or the product name. TrackEvent
 * passes its arguments straight through without using obj. Any failure while tracking is logged
 * and swallowed, so callers never see it.
 */
using System;
using Interfaces;
using Plugin.GoogleAnalytics;

[assembly: Xamarin.Forms.Dependency(typeof(BelreNo.Droid.Utils.GoogleAdWord))]
namespace BelreNo.Droid.Utils
{
    public class GoogleAdWord : IGoogleAdWord
    {
        public void TrackError(Exception exception, bool fatal = true)
        {
            try
            {
                string Category = "Track Error";
                string Action = "";
                // A null exception throws here and ends in the catch, so no event is sent. The
                // same holds for a null page or product below.
                string Label = exception.Message;
                GoogleAnalyticService.TrackEvent(Plugin.GoogleAnalytics.AnalyticsEngine.Current, Category, Action, Label);
            }
            catch (System.Exception err)
            {
                DebugHelper.WriteLineError(err, false);
            }
        }

        public void TrackEvent(object obj, string category, string action, string label)
        {
            try
            {
                GoogleAnalyticService.TrackEvent(Plugin.GoogleAnalytics.AnalyticsEngine.Current, category, action, label);
            }
            catch (System.Exception err)
            {
                DebugHelper.WriteLineError(err, false);
            }
        }

        public void TrackPage(Xamarin.Forms.Page page)
        {
            try
            {
                string Category = "Track Page";
                string Action = "";
                string Label = page.ToString();
                GoogleAnalyticService.TrackEvent(Plugin.GoogleAnalytics.AnalyticsEngine.Current, Category, Action, Label);
            }
            catch (System.Exception err)
            {
                DebugHelper.WriteLineError(err, false);
            }
        }

        public void TrackPurchase(Product product)
        {
            try
            {
                string Category = "Track Purchase";
                string Action = "";
                string Label = product.ProductName;
                GoogleAnalyticService.TrackEvent(Plugin.GoogleAnalytics.AnalyticsEngine.Current, Category, Action, Label);
            }
            catch (System.Exception err)
            {
                DebugHelper.WriteLineError(err, false);
            }
        }
    }
}
