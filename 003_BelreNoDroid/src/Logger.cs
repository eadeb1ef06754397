/*
 * Forwards log messages to DebugHelper.WriteLine, passing false as its flag.
 */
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
