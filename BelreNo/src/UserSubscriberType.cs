/*
 * Subscriber types; the names are the values the server sends.
 */
namespace BelreNo
{
    public enum UserSubscriberType
    {
        Prepaid
    }
}
