/*
 * Which part of the account pages to open first; Automatic lets the page choose.
 */
namespace BelreNo.Pages.MenuPage
{
    public enum RedirectTo
    {
        Automatic,
        Profile,
        Card,
        Paket,
        Package,
        Password,
        ForgetPassword
    }
}
