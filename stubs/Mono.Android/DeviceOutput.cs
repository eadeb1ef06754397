// Part of the Mono.Android stand-in: what a phone would show outside the app (a toast, a notification, a started
// activity…) is printed as one line "[device] <what> <details>" and kept in the stand-in's public static lists.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    public static class DeviceOutput
    {
        public static void Record<T>(List<T> list, T item, string what, string details)
        {
            lock (list)
                list.Add(item);
            Console.WriteLine("[device] " + what + " " + details);
        }
    }
}
