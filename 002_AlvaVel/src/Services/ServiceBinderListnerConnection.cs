using System;
using Android.Content;
using Android.OS;

namespace AlvaVel.Services
{
    /// <summary>
    /// Bindet ServiceBinderListner und meldet die Bindung über ServiceConnected.
    /// </summary>
    public class ServiceBinderListnerConnection : Java.Lang.Object, IServiceConnection
    {
        protected ServiceBinderListnerBinder binder;

        public ServiceBinderListnerBinder Binder
        {
            get { return binder; }
            set { binder = value; }
        }

        /// <summary>
        /// Der leere Delegat hält das Ereignis ungleich null, es kann ohne Prüfung ausgelöst werden.
        /// </summary>
        public event EventHandler<ServiceConnectedEventArgs> ServiceConnected = delegate { };

        public ServiceBinderListnerConnection(ServiceBinderListnerBinder binder)
        {
            if (binder != null)
            {
                this.binder = binder;
            }
        }

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            // Ein Binder anderen Typs wird nicht beachtet.
            if (service is ServiceBinderListnerBinder serviceBinder)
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
