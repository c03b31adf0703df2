/*
 * Binders that give a bound client in the same process a direct reference to a Flic2StartupService
 * or a BluetoothConnectionHandler; IsBound is only stored here, for callers to set and read.
 */
using Android.OS;
using AlvaVel.Common;
using static Android.App.ActivityManager;

namespace AlvaVel.Services
{
    public class Flic2StartupServiceBinder : Binder
    {
        protected Flic2StartupService service;
        public Flic2StartupService Service => service;
        public bool IsBound { get; set; }
        public Flic2StartupServiceBinder(Flic2StartupService service)
        {
            this.service = service;
        }


    }

    public class BlueToothLEBinder : Binder
    {
        protected BluetoothConnectionHandler service;
        public BluetoothConnectionHandler Service => service;
        public bool IsBound { get; set; }

        public BlueToothLEBinder(BluetoothConnectionHandler service)
        {
            this.service = service;
        }
        /// <summary>
        /// Returns the same reference as the Service property.
        /// </summary>
        public BluetoothConnectionHandler GetLocationUpdateService()
        {
            return service;
        }

    }
}
