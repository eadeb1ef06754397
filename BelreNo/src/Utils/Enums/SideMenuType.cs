/*
 * Kind of side-menu entry; a menu that sets none (0) is not a Url entry.
 */
namespace BelreNo.Utils.Enums
{
    public enum SideMenuType
    {
        Url = 1
    }
}
