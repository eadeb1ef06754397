/*
 * Groups string constants for starting the application and an always-running service;
 * StopAppsMessages has no members.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace BelreNo
{
    public class StartAppsMessages
    {
        public const string START_APPLICATION = "StartAppsMessages";
        public const string START_ALWAYS_RUNNING_SERVICE = "StartAlwaysRunningService";
    }
    public class StopAppsMessages
    {
    }
}
