using BelreNo.ConstantValues;

namespace BelreNo.Controls.Popups
{
    public class ArgumentsToPassEmailPopupStepOne
    {
        public EmailResult EmailResult { get; set; }
        public string ResultMessage { get; set; }
        public SignUpNextAction NextAction { get; set; }
        public int ResendAttempt { get; set; }
    }
}
