// Stand-in hook (no Xamarin.Essentials type): what the phone does outside the app (open a URL, share, send an SMS,
// vibrate, pick a photo or contact …) is printed as one line "[device] <what> <details>" and kept in Recorded.
using System;
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public static class DeviceActions
    {
        public static readonly List<string> Recorded = new List<string>();

        public static void Record(string what, string details)
        {
            var line = $"[device] {what} {details}";
            lock (Recorded)
                Recorded.Add(line);
            Console.WriteLine(line);
        }
    }
}
