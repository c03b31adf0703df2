using System;
using Android.Content;
using Android.OS;

namespace AlvaVel.Services
{
    /// <summary>
    /// Bindet LocationUpdate2020 und meldet die Bindung über ServiceConnected.
    /// </summary>
    public class LocationUpdate2020Connection : Java.Lang.Object, IServiceConnection
    {
        protected LocationUpdate2020Binder binder;

        public LocationUpdate2020Binder Binder
        {
            get { return binder; }
            set { binder = value; }
        }

        /// <summary>
        /// Der leere Delegat hält das Ereignis ungleich null, es kann ohne Prüfung ausgelöst werden.
        /// </summary>
        public event EventHandler<ServiceConnectedEventArgs> ServiceConnected = delegate { };

        public LocationUpdate2020Connection(LocationUpdate2020Binder binder)
        {
            if (binder != null)
            {
                this.binder = binder;
            }
        }

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            // Ein Binder anderen Typs wird nicht beachtet.
            if (service is LocationUpdate2020Binder serviceBinder)
            {
                binder = serviceBinder;
                binder.IsBound = true;
                Android.Util.Log.Debug("ServiceConnection", "OnServiceConnected Called");
                ServiceConnected(this, new ServiceConnectedEventArgs() { Binder = service });
            }
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            if (binder != null)
            {
                binder.IsBound = false;
            }
            Android.Util.Log.Debug("ServiceConnection", "Service unbound");
        }
    }
}
