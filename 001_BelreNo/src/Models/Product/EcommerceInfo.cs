/*
 * The e-commerce links of a subscriber's summary; HomepageUrl opens the official store.
 */
namespace BelreNo.Models.Product
{
    public class EcommerceInfo
    {
        public string HomepageUrl { get; set; }
    }
}
