/*
 * Adapter that routes FFImageLoading's logger calls into MessageHelper.ShowConsole.
 */
using System;
using FFImageLoading.Helpers;

namespace BelreNo.Utils.Helpers
{
    public class FFImageLog : IMiniLogger
    {
        public void Debug(string message)
        {
            MessageHelper.ShowConsole(message);
        }

        public void Error(string errorMessage)
        {
            MessageHelper.ShowConsole(errorMessage);
        }

        public void Error(string errorMessage, Exception ex)
        {
            // Only the exception is passed on; errorMessage is dropped.
            MessageHelper.ShowConsole(ex);
        }
    }
}
