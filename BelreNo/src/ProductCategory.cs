/*
 * Holds one product category as a plain data model: its ids, name and display options, the
 * products it contains, and an optional nested list of subcategories of the same type. The only
 * derived value is IsLightVersion.
 */
using System.Collections.Generic;
using System.Linq;
using BelreNo.Models;

namespace BelreNo
{
    public class ProductCategory
    {
        public string Id { get; set; }
        public string Id2 { get; set; }
        public string Name { get; set; }
        public int? IsCard { get; set; } = 0;
        public bool IsLightVersion
        {
            get
            {
                // Recomputed on every read from the current ProductList. It is true as soon as one
                // product has isLightVersion set, and false for an empty list.
                return ProductList.Any(x => x.isLightVersion);
            }
        }
        public List<Product> ProductList { get; set; }
        public int LayoutId { get; set; }
        public bool IsExpand { get; set; }
        public bool IsAutoRotate { get; set; }
        public SurveyModel Survey { get; set; }
        public TagDetailModel Tag { get; set; }
        public List<CategoryModel> MenuCategory { get; set; }
        public ProductMeta Metadata { get; set; }
        public int? MoreId { get; set; }
        public int? FlagType { get; set; }
        public string FlagUrl { get; set; }
        public List<ProductCategory> SubCategoryList { get; set; }

        public ProductCategory()
        {
            // Starts ProductList empty, so IsLightVersion can be read on a fresh instance.
            ProductList = new List<Product>();
        }
    }
}
