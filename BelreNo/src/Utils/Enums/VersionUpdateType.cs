/*
 * How urgent an app update is, as the server sends it.
 */
namespace BelreNo.Utils.Enums
{
    public enum VersionUpdateType
    {
        Optional,
        Required,
        MajorUpdate
    }
}
