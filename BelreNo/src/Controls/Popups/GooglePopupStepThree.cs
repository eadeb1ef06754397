using BelreNo.Localization;

namespace BelreNo.Controls.Popups
{
    /// <summary>
    /// Shown after a Google sign-in or sign-up whose account waits for the e-mail activation.
    /// </summary>
    public class GooglePopupStepThree : MessagePopup
    {
        public GooglePopupStepThree(bool isSignIn)
            : base(TextResources.CheckInbox, TextResources.PleaseVerify)
        {
        }
    }
}
