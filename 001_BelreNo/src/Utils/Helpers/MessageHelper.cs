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
    }
}
