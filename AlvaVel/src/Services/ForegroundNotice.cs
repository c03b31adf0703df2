using Android.App;
using Android.OS;

namespace AlvaVel.Services
{
    /// <summary>
    /// The ongoing notification with which the app's own background services go to the foreground
    /// (channel Service_channel_01, like Flic2StartupService).
    /// </summary>
    internal static class ForegroundNotice
    {
        public static void Start(Service service, int notifyID, string text)
        {
            string CHANNEL_ID = "Service_channel_01";
            Notification.Builder builder;
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                NotificationChannel channel = new NotificationChannel(CHANNEL_ID, new Java.Lang.String("ServiceChannel"), NotificationImportance.Low);
                NotificationManager.FromContext(service).CreateNotificationChannel(channel);
                builder = new Notification.Builder(service, CHANNEL_ID).SetChannelId(CHANNEL_ID);
            }
            else
            {
                builder = new Notification.Builder(service);
            }
            Notification notification = builder
                .SetSmallIcon(Resource.Drawable.EUTrinaryIcon)
                .SetContentTitle(service.Resources.GetString(Resource.String.app_name))
                .SetContentText(text)
                .SetOngoing(true)
                .Build();
            service.StartForeground(notifyID, notification);
        }
    }
}
