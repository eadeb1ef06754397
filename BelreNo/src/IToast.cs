/*
 * Shows a short message over the app, resolved through DependencyService as App.Toast.
 */
namespace BelreNo
{
    public interface IToast
    {
        void SendToast(string message);
    }
}
