/*
 * Language valued as UserLanguage: VI (Vietnamese) is 1.
 */
namespace BelreNo.MenuPage
{
    public enum EnumLanguage
    {
        VI = 1
    }
}
