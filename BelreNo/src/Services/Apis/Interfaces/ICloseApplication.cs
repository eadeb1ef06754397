/*
 * Closes the app.
 */
namespace BelreNo.Services.Apis.Interfaces
{
    public interface ICloseApplication
    {
        void CloseWelratraApp();
    }
}
