/*
 * What the login views ask of the login page that holds them (LoginRevamp). A LoginSuccess call
 * that leaves out isOTP comes from the one-time-password or a social login; a failed one then
 * shows the wrong-OTP title.
 */
using System.Threading.Tasks;

namespace BelreNo.Revamp
{
    public interface ILoginRevampHelper
    {
        void EmailClicked();
        void OtpClicked(string phoneNumber);
        Task LoginSuccess(User result, bool isOTP = true);
    }
}
