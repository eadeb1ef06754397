/*
 * What the password popup is opened for.
 */
namespace BelreNo
{
    public enum PopupPassword
    {
        Create,
        Update,
        ChangePassword,
        NewPassword,
        ForgetPassword
    }
}
