using System;
using Android.Content;
using Android.OS;

namespace AlvaVel.Services
{
    /// <summary>
    /// Gemeinsamer Ablauf der Verbindungen, über die App seine Dienste bindet: die Unterklasse
    /// übernimmt den Binder, wenn er vom erwarteten Typ ist; dann wird ServiceConnected ausgelöst.
    /// Ein Binder anderen Typs wird nicht beachtet.
    /// </summary>
    public abstract class BinderServiceConnection : Java.Lang.Object, IServiceConnection
    {
        /// <summary>
        /// Der leere Delegat hält das Ereignis ungleich null, es kann ohne Prüfung ausgelöst werden.
        /// </summary>
        public event EventHandler<ServiceConnectedEventArgs> ServiceConnected = delegate { };

        // Nimmt service als Binder an und setzt dessen IsBound; false bei einem fremden Binder.
        protected abstract bool TakeBinder(IBinder service);

        // Setzt IsBound des gehaltenen Binders zurück.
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
