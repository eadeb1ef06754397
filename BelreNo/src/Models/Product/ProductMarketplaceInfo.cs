namespace BelreNo.Models.Product
{
    public class ProductMarketplaceInfo
    {
    }
}
