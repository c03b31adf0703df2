// Stand-in of Xamarin.Essentials.Connectivity: the phone's network (StandIn.Phone.Network);
// ConnectivityChanged fires on each change.
using System;
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        None = 1,
        Internet = 4,
    }

    public enum ConnectionProfile
    {
        Cellular = 2,
        WiFi = 4,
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
        static NetworkAccess access = NetworkAccess.Internet;
        static List<ConnectionProfile> profiles = new List<ConnectionProfile> { ConnectionProfile.WiFi };

        public static NetworkAccess NetworkAccess => access;

        public static IEnumerable<ConnectionProfile> ConnectionProfiles => profiles.ToArray();

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        internal static void Set(NetworkAccess newAccess, IEnumerable<ConnectionProfile> newProfiles)
        {
            access = newAccess;
            profiles = new List<ConnectionProfile>(newProfiles);
            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(access, profiles.ToArray()));
        }
    }
}
