namespace BelreNo.Models.Product
{
    public class ProductLastPurchase
    {
    }
}
