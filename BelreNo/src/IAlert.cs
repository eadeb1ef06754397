/*
 * Shows and hides the platform's progress indicator.
 */
namespace BelreNo
{
    public interface IAlert
    {
        void showProgressBar();
        void hideProgressBar();
    }
}
