using Android.OS;
using AlvaVel.BackHelpers;

namespace AlvaVel.Services
{
    /// <summary>
    /// Binds SensorService and reports the binding through ServiceConnected.
    /// </summary>
    public class SensorServiceConnection : BinderServiceConnection
    {
        public SensorServiceBinder Binder { get; set; }

        public SensorServiceConnection(SensorServiceBinder binder)
        {
            Binder = binder;
        }

        protected override bool TakeBinder(IBinder service)
        {
            if (!(service is SensorServiceBinder serviceBinder))
            {
                return false;
            }
            Binder = serviceBinder;
            Binder.IsBound = true;
            return true;
        }

        protected override void ReleaseBinder()
        {
            if (Binder != null)
            {
                Binder.IsBound = false;
            }
        }
    }
}
