using System.Collections.Generic;
using System.Linq;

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
                return ProductList.Any(x => x.isLightVersion);
            }
        }
        public List<Product> ProductList { get; set; }

        public ProductCategory()
        {
            ProductList = new List<Product>();
        }
    }
}
