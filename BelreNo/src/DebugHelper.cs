/*
 * The app's debug log. Lines go to the debug output (System.Diagnostics.Debug), so they show in a
 * debugger and nowhere on screen; an error line is marked as such. MessageHelper.Console writes
 * through here.
 */
using System;
using System.Diagnostics;

namespace BelreNo
{
    public static class DebugHelper
    {
        public static void WriteLine(string message, bool isError = false)
        {
            Debug.WriteLine((isError ? "[error] " : string.Empty) + message);
        }

        public static void WriteLineError(this Exception exception, bool showMessage = true)
        {
            WriteLine($"{exception?.GetType().Name}: {exception?.Message}\n{exception?.StackTrace}", showMessage);
        }

        public static void WriteLineError(string message, Exception exception)
        {
            WriteLine($"{message} {exception?.GetType().Name}: {exception?.Message}\n{exception?.StackTrace}", true);
        }

        public static void ShowConsole(string message, bool isError = false)
        {
            WriteLine(message, isError);
        }

        public static void ShowConsole(this Exception exception, bool showMessage = true)
        {
            WriteLineError(exception, showMessage);
        }
    }
}
