using Android.OS;

namespace AlvaVel.Services
{
    /// <summary>
    /// Binds LocationUpdate2020 and reports the binding through ServiceConnected.
    /// </summary>
    public class LocationUpdate2020Connection : BinderServiceConnection
    {
        public LocationUpdate2020Binder Binder { get; set; }

        public LocationUpdate2020Connection(LocationUpdate2020Binder binder)
        {
            Binder = binder;
        }

        protected override bool TakeBinder(IBinder service)
        {
            if (!(service is LocationUpdate2020Binder serviceBinder))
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
