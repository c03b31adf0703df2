// Stand-in of Android.Gms.Location's fused location: LocationServices hands out clients; a client
// keeps the callbacks the app registered, and each fix the phone gets (StandIn.Phone.Location)
// reaches them as a LocationResult and becomes the last location.
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.Gms.Location
{
    public class LocationRequest : Java.Lang.Object
    {
        public const int PriorityHighAccuracy = 100;
        public const int PriorityBalancedPowerAccuracy = 102;
        public const int PriorityNoPower = 105;

        public long Interval { get; private set; } = 3600000;
        public long FastestInterval { get; private set; } = 600000;
        public int Priority { get; private set; } = PriorityBalancedPowerAccuracy;

        public LocationRequest SetInterval(long millis)
        {
            Interval = millis;
            return this;
        }

        public LocationRequest SetFastestInterval(long millis)
        {
            FastestInterval = millis;
            return this;
        }

        public LocationRequest SetPriority(int priority)
        {
            Priority = priority;
            return this;
        }
    }

    public class LocationResult : Java.Lang.Object
    {
        internal LocationResult(IList<Android.Locations.Location> locations)
        {
            Locations = locations;
        }

        public IList<Android.Locations.Location> Locations { get; }

        public Android.Locations.Location LastLocation => Locations.LastOrDefault();
    }

    public class LocationCallback : Java.Lang.Object
    {
        public virtual void OnLocationResult(LocationResult result) { }
    }

    public static class LocationServices
    {
        public static FusedLocationProviderClient GetFusedLocationProviderClient(Context context) => new FusedLocationProviderClient();
    }

    public class FusedLocationProviderClient : Java.Lang.Object
    {
        internal static readonly List<(LocationRequest Request, LocationCallback Callback)> Requests = new List<(LocationRequest, LocationCallback)>();
        internal static Android.Locations.Location Last;

        /// <summary>The last fix, or a task with a null result when the phone has none yet.</summary>
        public Tasks.Task LastLocation => Tasks.Task.FromResult(Last);

        public System.Threading.Tasks.Task<Android.Locations.Location> GetLastLocationAsync() => System.Threading.Tasks.Task.FromResult(Last);

        /// <summary>Registers the callback (again: its earlier request is replaced). The looper is the thread to call back on.</summary>
        public Tasks.Task RequestLocationUpdates(LocationRequest request, LocationCallback callback, Java.Lang.Object looper)
        {
            lock (Requests)
            {
                Requests.RemoveAll(r => r.Callback == callback);
                Requests.Add((request, callback));
            }
            return Tasks.Task.FromResult(null);
        }

        public Tasks.Task RemoveLocationUpdates(LocationCallback callback)
        {
            lock (Requests)
                Requests.RemoveAll(r => r.Callback == callback);
            return Tasks.Task.FromResult(null);
        }

        internal static void Deliver(Android.Locations.Location location)
        {
            var fused = new Android.Locations.Location(location) { Provider = "fused" };
            Last = fused;
            List<LocationCallback> callbacks;
            lock (Requests)
                callbacks = Requests.Select(r => r.Callback).ToList();
            foreach (var callback in callbacks)
                callback.OnLocationResult(new LocationResult(new List<Android.Locations.Location> { fused }));
        }
    }
}
