// Stands in for Xam.Plugin.Connectivity (Plugin.Connectivity): reads the network state that Xamarin.Essentials.Connectivity's
// stand-in keeps, and raises ConnectivityTypeChanged when it changes.
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.Connectivity.Abstractions;
using Xamarin.Essentials;

namespace Plugin.Connectivity.Abstractions
{
    public enum ConnectionType
    {
        Cellular
    }

    public class ConnectivityTypeChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
        public IEnumerable<ConnectionType> ConnectionTypes { get; set; }
    }

    public delegate void ConnectivityTypeChangedEventHandler(object sender, ConnectivityTypeChangedEventArgs e);

    public interface IConnectivity
    {
        bool IsConnected { get; }
        IEnumerable<ConnectionType> ConnectionTypes { get; }
        event ConnectivityTypeChangedEventHandler ConnectivityTypeChanged;
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new ConnectivityImplementation();
    }

    public class ConnectivityImplementation : IConnectivity
    {
        public ConnectivityImplementation()
        {
            Xamarin.Essentials.Connectivity.ConnectivityChanged += (sender, e) =>
                ConnectivityTypeChanged?.Invoke(this, new ConnectivityTypeChangedEventArgs { IsConnected = IsConnected, ConnectionTypes = ConnectionTypes });
        }

        public bool IsConnected => Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet;

        public IEnumerable<ConnectionType> ConnectionTypes =>
            Xamarin.Essentials.Connectivity.ConnectionProfiles.Select(profile => (ConnectionType)Enum.Parse(typeof(ConnectionType), profile.ToString())).ToList();

        public event ConnectivityTypeChangedEventHandler ConnectivityTypeChanged;
    }
}
