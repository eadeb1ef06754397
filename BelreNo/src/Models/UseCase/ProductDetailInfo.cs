namespace BelreNo.Models.UseCase
{
    public class ProductDetailInfo
    {
    }
}
