// Stands in for Xamarin.Essentials.Connectivity: the phone's network state, kept here only (Plugin.Connectivity's stand-in
// reads it). The phone starts on mobile data; the device stand-in switches it with SetNetworkAccess.
using System;
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        None,
        Internet
    }

    public enum ConnectionProfile
    {
        Cellular
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access, IEnumerable<ConnectionProfile> connectionProfiles)
        {
            NetworkAccess = access;
            ConnectionProfiles = connectionProfiles;
        }

        public NetworkAccess NetworkAccess { get; }
        public IEnumerable<ConnectionProfile> ConnectionProfiles { get; }
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; private set; } = NetworkAccess.Internet;

        public static IEnumerable<ConnectionProfile> ConnectionProfiles =>
            NetworkAccess == NetworkAccess.Internet ? new[] { ConnectionProfile.Cellular } : new ConnectionProfile[0];

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        // Stand-in hook ("network on|off"): a change raises ConnectivityChanged, as the phone does.
        public static void SetNetworkAccess(bool connected)
        {
            var access = connected ? NetworkAccess.Internet : NetworkAccess.None;
            if (access == NetworkAccess)
                return;
            NetworkAccess = access;
            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(access, ConnectionProfiles));
        }
    }
}
