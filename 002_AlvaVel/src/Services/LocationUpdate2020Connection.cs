using Android.OS;

namespace AlvaVel.Services
{
    /// <summary>
    /// Bindet LocationUpdate2020 und meldet die Bindung über ServiceConnected.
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
