/*
 * Which history list a check box belongs to.
 */
namespace BelreNo.VNM_View
{
    public enum ViewType
    {
        Call,
        SMS
    }
}
