// Stand-in of Android.Gms.Iid.InstanceIDListenerService: told when the instance id token rotates.
namespace Android.Gms.Iid
{
    public class InstanceIDListenerService : Android.App.Service
    {
        public override Android.OS.IBinder OnBind(Android.Content.Intent intent) => null;

        public virtual void OnTokenRefresh()
        {
        }
    }
}
