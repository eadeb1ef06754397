/*
 * Response model that adds a single Product to the APIResponse base.
 */
namespace BelreNo
{
    public class ProductIDResponse : APIResponse
    {
        public Product Product { get; set; }
    }
}
