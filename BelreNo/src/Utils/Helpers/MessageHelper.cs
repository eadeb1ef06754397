/*
 * Static logging and toast helpers. ShowToast and both ShowConsole overloads have empty bodies, so
 * calls to them do nothing. SendToast forwards to Messenger, and the Console pair forward to
 * DebugHelper. No method reads trackAnalytic.
 */
using System;

namespace BelreNo.Utils.Helpers
{
    public static class MessageHelper
    {
        public static void ShowToast(string message, bool trackAnalytic = false) {
        }

        public static void ShowConsole(string message, bool trackAnalytic = false)
        {
        }
        
        public static void ShowConsole(Exception exception, bool trackAnalytic = false)
        {
        }

        public static void SendToast(string message, bool trackAnalytic = false)
        {
            Messenger.SendToast(message);
        }

        public static void Console(string message, bool trackAnalytic = false)
        {
            DebugHelper.WriteLine(message);
        }

        /// <summary>
        /// An extension method, so it can also be called as exception.Console().
        /// </summary>
        public static void Console(this Exception exception, bool trackAnalytic = false)
        {
            DebugHelper.WriteLineError(exception, false);
        }
    }
}
