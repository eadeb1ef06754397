/*
 * What an ActivityLayout shows: the content, a loading indicator, or the no-internet notice.
 */
namespace BelreNo
{
    public enum ActivityStates
    {
        Routine,
        Loading,
        NoInternet
    }
}
