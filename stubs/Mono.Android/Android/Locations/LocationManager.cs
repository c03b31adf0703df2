// Stand-in of Android.Locations.LocationManager: which providers are on (the phone's
// LocationProvider input). The app asks it nothing else; its fixes come from the fused provider.
using System;
using System.Collections.Generic;

namespace Android.Locations
{
    public enum Availability
    {
    }

    public class LocationChangedEventArgs : EventArgs
    {
        public Location Location { get; }
    }

    public class ProviderDisabledEventArgs : EventArgs
    {
    }

    public class ProviderEnabledEventArgs : EventArgs
    {
    }

    public class StatusChangedEventArgs : EventArgs
    {
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";
        public const string PassiveProvider = "passive";
        public const string FusedProvider = "fused";
        public const string ProvidersChangedAction = "android.location.PROVIDERS_CHANGED";

        internal static readonly HashSet<string> Enabled = new HashSet<string> { GpsProvider, NetworkProvider, PassiveProvider, FusedProvider };

        public bool IsProviderEnabled(string provider)
        {
            lock (Enabled)
                return Enabled.Contains(provider);
        }

        internal static void SetProvider(string provider, bool enabled)
        {
            lock (Enabled)
            {
                if (enabled)
                    Enabled.Add(provider);
                else
                    Enabled.Remove(provider);
            }
        }
    }
}
