/*
 * How much of the app is shown. Light is 0 and Normal 1, as the server'"'"'s UiType and the isFull
 * flag of product requests carry them.
 */
namespace BelreNo.Models.User
{
    public enum UserAppMode
    {
        Light = 0,
        Normal = 1,
        Revamp = 2
    }
}
