/*
 * Result of checking an e-mail address for sign-up.
 */
namespace BelreNo.ConstantValues
{
    public enum EmailResult
    {
        Success,
        Check,
        Conflict,
        HaveLogin
    }
}
