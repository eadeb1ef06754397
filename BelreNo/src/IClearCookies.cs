/*
 * Erases the cookies and web storage of the app's web views.
 */
namespace BelreNo
{
    public interface IClearCookies
    {
        void Clear();
    }
}
