using BelreNo.Localization;

namespace BelreNo.Controls.Popups
{
    /// <summary>
    /// Shown after a Facebook sign-in or sign-up whose account waits for the e-mail activation.
    /// </summary>
    public class FacebookPopupStepThree : MessagePopup
    {
        public FacebookPopupStepThree(bool isSignIn, bool isFirstSignIn = false)
            : base(TextResources.CheckInbox, TextResources.PleaseVerify)
        {
        }
    }
}
