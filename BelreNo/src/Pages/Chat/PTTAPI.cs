/*
 * The push-to-talk API of the chat pages. App imports its static members with a using static; the
 * app calls none of them, so it holds none.
 */
namespace BelreNo.Pages.Chat
{
    public static class PTTAPI
    {
    }
}
