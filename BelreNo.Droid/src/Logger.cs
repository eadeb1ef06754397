/*
 * Forwards log messages to DebugHelper.WriteLine, passing false as its flag.
 */
[assembly: Xamarin.Forms.Dependency(typeof(BelreNo.Droid.Logger))]
namespace BelreNo.Droid
{
    public class Logger : ILogger
    {
        public Logger()
        {

        }

        public void WriteLine(string message)
        {
            DebugHelper.WriteLine(message, false);
        }
    }
}
