// Stand-in of Android.Locations.LocationManager: providers on/off and the listeners the app asked
// for; each fix the phone gets (StandIn.Phone.Location) reaches them and is the last known one.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace Android.Locations
{
    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2,
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class LocationChangedEventArgs : EventArgs
    {
        public LocationChangedEventArgs(Location location)
        {
            Location = location;
        }

        public Location Location { get; }
    }

    public class ProviderDisabledEventArgs : EventArgs
    {
        public ProviderDisabledEventArgs(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; }
    }

    public class ProviderEnabledEventArgs : EventArgs
    {
        public ProviderEnabledEventArgs(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; }
    }

    public class StatusChangedEventArgs : EventArgs
    {
        public StatusChangedEventArgs(string provider, Availability status, Bundle extras)
        {
            Provider = provider;
            Status = status;
            Extras = extras;
        }

        public string Provider { get; }
        public Availability Status { get; }
        public Bundle Extras { get; }
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";
        public const string PassiveProvider = "passive";
        public const string FusedProvider = "fused";
        public const string ProvidersChangedAction = "android.location.PROVIDERS_CHANGED";

        internal static readonly HashSet<string> Enabled = new HashSet<string> { GpsProvider, NetworkProvider, PassiveProvider, FusedProvider };
        internal static readonly List<(string Provider, ILocationListener Listener)> Listeners = new List<(string, ILocationListener)>();
        internal static Location Last;

        public bool IsProviderEnabled(string provider)
        {
            lock (Enabled)
                return Enabled.Contains(provider);
        }

        public Location GetLastKnownLocation(string provider) => IsProviderEnabled(provider) ? Last : null;

        public void RequestLocationUpdates(string provider, long minTimeMs, float minDistanceM, ILocationListener listener)
        {
            lock (Listeners)
                Listeners.Add((provider, listener));
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (Listeners)
                Listeners.RemoveAll(l => l.Listener == listener);
        }

        internal static void Deliver(Location location)
        {
            Last = location;
            List<(string Provider, ILocationListener Listener)> listeners;
            lock (Listeners)
                listeners = Listeners.ToList();
            foreach (var l in listeners)
                if (l.Provider == location.Provider || l.Provider == PassiveProvider)
                    l.Listener.OnLocationChanged(location);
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
            List<(string Provider, ILocationListener Listener)> listeners;
            lock (Listeners)
                listeners = Listeners.Where(l => l.Provider == provider).ToList();
            foreach (var l in listeners)
            {
                if (enabled)
                    l.Listener.OnProviderEnabled(provider);
                else
                    l.Listener.OnProviderDisabled(provider);
            }
        }
    }
}
