/*
 * Small helpers that send exceptions and debug text to App Center analytics and show toast
 * messages.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;
using BelreNo.Helpers;

namespace BelreNo
{
    public static class ToastHelper
    {
        public static void SendToastError(this Exception ex)
        {
            Analytics.TrackEvent("Exception", new Dictionary<string, string> { { "Message", ex.Message } ,{ "StackTrace", ex.StackTrace } });
        }

        public static void SendToast(string message)
        {
            // Blank or whitespace-only messages are dropped instead of shown.
            if (!string.IsNullOrEmpty(message) && !string.IsNullOrWhiteSpace(message))
                App.Toast.SendToast(message);
        }

        public static void SendToastDebug(string message)
        {
            // Uses the same "Exception" event name as SendToastError, with no stack trace
            // attached.
            Analytics.TrackEvent("Exception", new Dictionary<string, string> { { "Message", message } });
        }
    }
}
