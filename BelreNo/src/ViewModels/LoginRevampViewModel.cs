/*
 * Base login view model exposing a bindable HasClose flag; the email variant sets it true and the
 * OTP variant sets it false.
 */
using BelreNo.Utils;
using Xamarin.Forms;
namespace BelreNo.ViewModels
{
    public class LoginRevampViewModel : BaseVModel
    {
        /// <summary>
        /// Private auto-property acting as the backing store; only the HasClose setter raises the
        /// "HasClose" change notice.
        /// </summary>
        bool _hasClose { get; set; }
        public bool HasClose
        {
            get => _hasClose;
            set
            { 
                _hasClose = value;
                OnPropertyChanged("HasClose");
            }
        }
        public LoginRevampViewModel()
        {
        }
    }

    public class EmailLoginViewModel : LoginRevampViewModel
    {
        #region Constructor
        public EmailLoginViewModel()
        {
            HasClose = true;
        }
        #endregion
    }

    public class OtpLoginViewModel : LoginRevampViewModel
    {
        #region Constructor
        public OtpLoginViewModel()
        {
            HasClose = false;
        }
        #endregion
    }
}
