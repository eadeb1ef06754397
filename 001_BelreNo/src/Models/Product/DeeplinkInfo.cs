namespace BelreNo.Models.Product
{
    public class DeeplinkInfo
    {
    }
}
