/*
 * Writes a line to the platform log, resolved through DependencyService as App.Log.
 */
namespace BelreNo
{
    public interface ILogger
    {
        void WriteLine(string message);
    }
}
