/*
 * Direction of a GradientView.
 */
namespace BelreNo.Controls
{
    public enum GradientOrientation
    {
        Horizontal = 0,
        Vertical = 1
    }
}
