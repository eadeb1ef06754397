/*
 * Cache keys whose name is the key.
 */
namespace BelreNo
{
    public enum CacheKey
    {
        PreviousTransferredNumber
    }
}
