/*
 * Response model that holds banner products and products grouped by category.
 */
using System.Collections.Generic;

namespace BelreNo
{
    public class ProductResponse : APIResponse
    {
        public List<Product> BannerList { get; set; }

    
        public List<ProductCategory> DetailList { get; set; }

        /// <summary>
        /// Both lists start empty rather than null, so callers can iterate or add without null
        /// checks.
        /// </summary>
        public ProductResponse()
        {
            BannerList = new List<Product>();
            DetailList = new List<ProductCategory>();
        }
    }
}
