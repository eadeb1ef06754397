/*
 * Vendor record with its named price plans, which can be copied through a JSON round trip.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelreNo
{
    public class ProductVendor
    {
        public string VendorId { get; set; }
        public string VendorName { get; set; }

        public List<ProductVendorPrice> PriceList { get; set; }


        /// <summary>
        /// Serializes then deserializes with Json.NET, giving a deep copy whose PriceList holds new
        /// ProductVendorPrice objects.
        /// </summary>
        public ProductVendor Clone()
        {

            string json = JsonConvert.SerializeObject(this);
            return JsonConvert.DeserializeObject<ProductVendor>(json);
        }
    }
}
