/*
 * Passes FFImageLoading's debug and error messages to App.Log with a fixed prefix.
 */
using System;

namespace BelreNo
{
    public class FFImageLoadingLogger : FFImageLoading.Helpers.IMiniLogger
    {
        private const string TAG = "FFImageLoading: ";
        public void Debug(string message)
        {
            App.Log.WriteLine(TAG + message);
        }

        public void Error(string errorMessage)
        {
            App.Log.WriteLine(TAG + errorMessage);
        }

        public void Error(string errorMessage, Exception ex)
        {
            App.Log.WriteLine(TAG + errorMessage);
        }
    }
}
