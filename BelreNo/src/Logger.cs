/*
 * Formats log text with an optional tag header line. For exceptions it adds the message and stack
 * trace and, unless isTrack is false, reports the exception to App Center Crashes.
 */
using System;
using System.Text;
using BelreNo.Utils.Helpers;
using Microsoft.AppCenter.Crashes;

public static class Logger
{
    public static void Send(string message, string tag = "")
    {
        var sb = new StringBuilder();

        // When StringHelper.IsEmpty reports the tag as empty, no header is added; a tag "Auth"
        // puts the line "=== Auth ===" before the message.
        if (!StringHelper.IsEmpty(tag))
        {
            sb.Append($"=== {tag} ===\n");
        }

        sb.Append(message);
    }

    public static void SendExecption(
        Exception exception,
        string tag = "",
        bool isTrack = true,
        ParamArgs props = null)
    {
        var sb = new StringBuilder();

        if (!StringHelper.IsEmpty(tag))
        {
            sb.Append($"=== {tag} ===\n");
        }

        sb.Append($"Message : {exception.Message}\n");
        sb.Append($"Detail : {exception.StackTrace}");

        if (isTrack) Crashes.TrackError(exception, props);
    }

    /// <summary>
    /// String key/value pairs handed to Crashes.TrackError as extra properties of the error report.
    /// </summary>
    public class ParamArgs : System.Collections.Generic.Dictionary<string, string>
    {
        public ParamArgs()
        {
        }
    }
}
