/*
 * Reply with a subcategory list and an upsell product list, both null unless filled.
 */
using System.Collections.Generic;

namespace BelreNo
{
    public class SubcategoryUpsellResponse : APIResponse
    {
        public List<ProductCategory> ProductSubcategoryList { get; set; } = null;

        public List<Product> ProductUpsellList { get; set; } = null;
    }
}
