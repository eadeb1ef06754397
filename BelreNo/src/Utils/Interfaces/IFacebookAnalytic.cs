/*
 * Facebook app events for a completed registration and a purchase.
 */
namespace BelreNo.Utils.Interfaces
{
    public interface IFacebookAnalytic
    {
        void LogCompleteRegistration(string registrationMethod, string email, bool success);
        void LogPurchase(ProductViewModel product, string paymentMethod);
    }
}
