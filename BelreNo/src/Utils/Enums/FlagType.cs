/*
 * Where a subcategory flag leads, as the server sends it.
 */
namespace BelreNo.Utils.Enums
{
    public enum FlagType
    {
        FeaturePage,
        ExternalUrl,
        InApp
    }
}
