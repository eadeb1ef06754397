/*
 * Update the server asks for: none (0), a minor one (1), or with any other value a forced one.
 */
namespace BelreNo
{
    public enum VersionCategory
    {
        None = 0,
        MinorUpdate = 1
    }
}
