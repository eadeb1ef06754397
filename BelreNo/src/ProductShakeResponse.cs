namespace BelreNo
{
    public class ProductShakeResponse : APIResponse
    {
        public Product Product { get; set; }
    }
}
