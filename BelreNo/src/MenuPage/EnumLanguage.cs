/*
 * Language valued as UserLanguage: VI (Vietnamese) is 0.
 */
namespace BelreNo.MenuPage
{
    public enum EnumLanguage
    {
        VI = 0
    }
}
