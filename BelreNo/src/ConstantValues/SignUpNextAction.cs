/*
 * Where to go after a sign-up step.
 */
namespace BelreNo.ConstantValues
{
    public enum SignUpNextAction
    {
        StayHere,
        SignIn,
        SignOut
    }
}
