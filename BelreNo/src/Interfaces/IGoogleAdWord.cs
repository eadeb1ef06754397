/*
 * Ad-conversion tracking that GoogleAnalyticService hands every error, page, event and purchase
 * to, resolved through DependencyService as App.GoogleAdWord.
 */
using System;
using BelreNo;
using Xamarin.Forms;

namespace Interfaces
{
    public interface IGoogleAdWord
    {
        void TrackError(Exception exception, bool fatal = true);
        void TrackEvent(object obj, string category, string action, string label);
        void TrackPage(Page page);
        void TrackPurchase(Product product);
    }
}
