/*
 * Kinds of insurance product.
 */
namespace BelreNo
{
    public enum InsuranceProductType
    {
        Life,
        Motor,
        Gadget
    }
}
