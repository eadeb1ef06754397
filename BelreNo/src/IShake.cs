/*
 * Starts and stops listening for the phone being shaken, resolved through DependencyService as
 * App.Shake.
 */
namespace BelreNo
{
    public interface IShake
    {
        void StartShakeDetector();
        void ClearShakeDetector();
    }
}
