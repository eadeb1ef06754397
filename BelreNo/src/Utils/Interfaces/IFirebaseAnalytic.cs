/*
 * Analytics events, screens and user properties, resolved through DependencyService by
 * AnaltyticsService.
 */
using System.Collections.Generic;

namespace BelreNo.Utils.Interfaces
{
    public interface IFirebaseAnalytic
    {
        void SetUserId(string userId);
        void SetUserProperty(string name, string value);
        void LogEvent(string eventId);
        void LogEvent(string eventId, string paramName, string value);
        void LogEvent(string eventId, IDictionary<string, string> parameters);
        void TrackScreen(string screenName, string screenClass);
    }
}
