/*
 * Exposes the id, name and price of a wrapped RecentProductModel as read-only properties for
 * binding.
 */
namespace BelreNo.Models
{
    public class RecentPackageViewModel
    {
        private readonly RecentProductModel _product;
        /// <summary>
        /// Every getter reads through to this product, so a null product makes them throw
        /// NullReferenceException.
        /// </summary>
        public RecentPackageViewModel(RecentProductModel product) => _product = product;
        public string ProductId => _product.ProductId;
        public string ProductName => _product.ProductName;
        public string ProductPrice => _product.ProductPrice;
    }
}
