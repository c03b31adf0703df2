// Stand-in of AndroidX.Core.App.ActivityCompat and JobIntentService: a permission request is
// answered from the phone's permission state; enqueued work runs in the service on a worker thread.
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            StandIn.Phone.PermissionRequests.AddRange(permissions);
            var results = permissions.Select(p => StandIn.Phone.Denied.Contains(p) ? Permission.Denied : Permission.Granted).ToArray();
            new Android.OS.Handler(Looper.MainLooper).Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, results));
        }

        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => StandIn.Phone.Denied.Contains(permission);
    }

    public abstract class JobIntentService : Service
    {
        protected abstract void OnHandleWork(Intent intent);

        public static void EnqueueWork(Context context, ComponentName component, int jobId, Intent work)
        {
            work.ComponentType = component.Type;
            StandIn.Phone.EnqueueWork(work);
        }

        internal void HandleWork(Intent work) => OnHandleWork(work);

        public override IBinder OnBind(Intent intent) => null;
    }
}
