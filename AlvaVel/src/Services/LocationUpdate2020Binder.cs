/*
 * Binder that gives a same-process client direct access to the LocationUpdate2020 instance;
 * GetLocationUpdateService and Service return the same reference, and IsBound is only stored for
 * callers.
 */
using Android.OS;
using AlvaVel.Common;
using static Android.App.ActivityManager.RunningAppProcessInfo;

namespace AlvaVel.Services
{
    public class LocationUpdate2020Binder : Binder
    {
        protected LocationUpdate2020 service;
        public LocationUpdate2020 Service => service;
        public bool IsBound { get; set; }
        public LocationUpdate2020Binder(LocationUpdate2020 service)
        {
            this.service = service;
        }
        public LocationUpdate2020 GetLocationUpdateService()
        {
            return service;
        }

    }
}
