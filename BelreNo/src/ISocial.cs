/*
 * Shares a product to Facebook or Twitter, resolved through DependencyService as App.Social.
 */
namespace BelreNo
{
    public interface ISocial
    {
        void FacebookShare(ProductViewModel product);
        void TwitterShare(ProductViewModel product);
    }
}
