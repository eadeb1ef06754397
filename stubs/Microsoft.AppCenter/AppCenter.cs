// Stands in for Microsoft.AppCenter, Microsoft.AppCenter.Analytics and Microsoft.AppCenter.Crashes: nothing is sent;
// the started services, events and errors are kept here, and each event or error is printed as a `[device]` line.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static readonly List<Type> StartedServices = new List<Type>();

        // A service that has started already is not started again.
        public static void Start(string appSecret, params Type[] services)
        {
            lock (StartedServices)
                foreach (var service in services)
                    if (!StartedServices.Contains(service))
                        StartedServices.Add(service);
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static readonly List<(string Name, IDictionary<string, string> Properties)> Events = new List<(string, IDictionary<string, string>)>();

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            lock (Events)
                Events.Add((name, properties));
            Console.WriteLine($"[device] appcenter event {name} {string.Join(", ", properties ?? new Dictionary<string, string>())}");
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static readonly List<(Exception Error, IDictionary<string, string> Properties)> Errors = new List<(Exception, IDictionary<string, string>)>();

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            lock (Errors)
                Errors.Add((exception, properties));
            Console.WriteLine($"[device] crash report {exception.GetType().Name}: {exception.Message}");
        }
    }
}
