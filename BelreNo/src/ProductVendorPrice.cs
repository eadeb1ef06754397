/*
 * One named plan and its price, both stored as strings.
 */
namespace BelreNo
{
    public class ProductVendorPrice
    {

        public string PlanName { get; set; }
        public string Price { get; set; }
    }
}
