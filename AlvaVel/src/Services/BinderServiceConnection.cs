using System;
using Android.Content;
using Android.OS;

namespace AlvaVel.Services
{
    /// <summary>
    /// Common flow of the connections through which App binds its services: the subclass
    /// takes the binder when it is of the expected type; then ServiceConnected is raised.
    /// A binder of another type is ignored.
    /// </summary>
    public abstract class BinderServiceConnection : Java.Lang.Object, IServiceConnection
    {
        /// <summary>
        /// The empty delegate keeps the event non-null, so it can be raised without a check.
        /// </summary>
        public event EventHandler<ServiceConnectedEventArgs> ServiceConnected = delegate { };

        // Takes service as the binder and sets its IsBound; false for a foreign binder.
        protected abstract bool TakeBinder(IBinder service);

        // Resets IsBound of the held binder.
        protected abstract void ReleaseBinder();

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            if (TakeBinder(service))
            {
                Android.Util.Log.Debug("ServiceConnection", "OnServiceConnected Called");
                ServiceConnected(this, new ServiceConnectedEventArgs() { Binder = service });
            }
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            ReleaseBinder();
            Android.Util.Log.Debug("ServiceConnection", "Service unbound");
        }
    }
}
