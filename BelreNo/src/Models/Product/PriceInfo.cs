/*
 * A vendor's price plan; the same plan name and price as the legacy ProductVendorPrice.
 */
namespace BelreNo.Models.Product
{
    public class PriceInfo : ProductVendorPrice
    {
    }
}
