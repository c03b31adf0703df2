using Android.OS;

namespace AlvaVel.Services
{
    /// <summary>
    /// Binds ServiceBinderListner and reports the binding through ServiceConnected.
    /// </summary>
    public class ServiceBinderListnerConnection : BinderServiceConnection
    {
        public ServiceBinderListnerBinder Binder { get; set; }

        public ServiceBinderListnerConnection(ServiceBinderListnerBinder binder)
        {
            Binder = binder;
        }

        protected override bool TakeBinder(IBinder service)
        {
            if (!(service is ServiceBinderListnerBinder serviceBinder))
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
