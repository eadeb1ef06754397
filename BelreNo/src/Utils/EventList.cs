/*
 * Static publish-subscribe hub. Each event has a matching method that raises it with the given
 * value, and any code can subscribe. Because the events are static, subscribers stay referenced
 * until they unsubscribe.
 */
using System;
using BelreNo.Models;

namespace BelreNo.Utils
{
    /// <summary>
    /// Contain all Events that integrate to Page
    /// </summary>
    public static class EventList
    {
        public static event Action<ProductViewModel> OnVideoSelected;

        public static void VideoSelected(ProductViewModel _msg)
        {
            // The null-conditional invoke makes raising with no subscribers a no-op.
            OnVideoSelected?.Invoke(_msg);
        }

        public static event Action<ProductViewModel> OnProductVideoSelected;

        public static void ProductVideoSelected(ProductViewModel _msg)
        {
            OnProductVideoSelected?.Invoke(_msg);
        }

        public static event Action<RevampModel> OnHomRevampDataConsumed;

        public static void HomRevampDataConsumed(RevampModel _msg)
        {
            OnHomRevampDataConsumed?.Invoke(_msg);
        }

        public static event Action<bool> OnMICPopupAppear;

        public static void MICPopupAppear(bool _msg)
        {
            OnMICPopupAppear?.Invoke(_msg);
        }
    }
}
