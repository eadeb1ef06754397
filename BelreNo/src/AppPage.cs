/*
 * The page a deep-link entry opens, as the server names it.
 */
namespace BelreNo
{
    public enum AppPage
    {
    }
}
