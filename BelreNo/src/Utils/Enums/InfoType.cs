/*
 * Usage kinds shown on the home profile.
 */
namespace BelreNo.Utils.Enums
{
    public enum InfoType
    {
        Call,
        SMS,
        Internet
    }
}
