// Stand-in of Android.Content.Context and ContextWrapper: files dir and shared preferences
// of the stand-in phone (StandIn.Phone.DataFolder).
namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0,
        MultiProcess = 4,
    }

    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string AlarmService = "alarm";
        public const string AudioService = "audio";
        public const string BluetoothService = "bluetooth";
        public const string JobSchedulerService = "jobscheduler";
        public const string KeyguardService = "keyguard";
        public const string LayoutInflaterService = "layout_inflater";
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string PowerService = "power";
        public const string SensorService = "sensor";
        public const string TelephonyService = "phone";

        public const string WindowService = "window";

        public virtual Java.Lang.Object GetSystemService(string name) =>
            name == LayoutInflaterService ? Android.Views.LayoutInflater.From(this)
            : name == WindowService ? new Android.Views.WindowManager()
            : StandIn.Phone.SystemService(name);

        public virtual Android.Content.Res.Resources Resources => Android.Content.Res.Resources.App;

        public virtual void SetTheme(int resId) { }

        public virtual Android.Content.PM.PackageManager PackageManager => new Android.Content.PM.PackageManager();

        public virtual Android.Content.Res.AssetManager Assets => Resources.Assets;

        public string GetString(int resId) => Resources.GetString(resId);

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(name);

        public virtual void StartActivity(Intent intent) => StandIn.Phone.StartActivity(intent, null, -1);

        public virtual void SendBroadcast(Intent intent) => StandIn.Phone.SendBroadcast(intent);

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            StandIn.Phone.RegisterReceiver(receiver, filter);
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => StandIn.Phone.UnregisterReceiver(receiver);

        public virtual ComponentName StartService(Intent service) => StandIn.Phone.StartService(service);

        public virtual ComponentName StartForegroundService(Intent service) => StandIn.Phone.StartService(service);

        public virtual bool StopService(Intent service) => StandIn.Phone.StopService(service);

        public virtual bool BindService(Intent service, IServiceConnection conn, Bind flags) => StandIn.Phone.BindService(service, conn);

        public virtual string PackageName => "eu.telrivio.AlvaVel";

        public virtual Context ApplicationContext => Android.App.Application.Context;
    }

    public class ContextWrapper : Context
    {
    }
}
