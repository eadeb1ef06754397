/*
 * How a sign-in or sign-up through a social account was started.
 */
namespace BelreNo.ConstantValues
{
    public enum SignInSignUpAction
    {
        ActivationFacebook,
        ActivationFacebookWithoutAnimation,
        ActivationFacebookFirstSignIn,
        ActivationFacebookFirstSignInWithoutAnimation,
        ActivationGoogle,
        ActivationGoogleWithoutAnimation
    }
}
