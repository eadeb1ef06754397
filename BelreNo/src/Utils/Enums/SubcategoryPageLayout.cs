/*
 * Layout of a subcategory'"'"'s "more" page, as the server sends it (MoreId); NONE, the default,
 * has no "more" page.
 */
namespace BelreNo.Utils.Enums
{
    public enum SubcategoryPageLayout
    {
        NONE = 0,
        SUBCATEGORY_DEFAULT = 1,
        SUBCATEGORY_THREE_COLUMN = 2,
        SUBCATEGORY_VERTICAL = 3
    }
}
