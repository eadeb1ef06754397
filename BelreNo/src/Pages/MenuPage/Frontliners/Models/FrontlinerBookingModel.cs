/*
 * Maps the JSON keys bookingMsisdn, callPlan and bookingDate onto three string properties through
 * Newtonsoft.Json attributes.
 */
using Newtonsoft.Json;

namespace BelreNo.Pages.MenuPage.Frontliners.Models
{
    public class FrontlinerBookingModel
    {
        [JsonProperty("bookingMsisdn")]
        public string BookingMsisdn { get; set; }

        [JsonProperty("callPlan")]
        public string CallPlan { get; set; }

        [JsonProperty("bookingDate")]
        public string BookingDate { get; set; }
    }
}
