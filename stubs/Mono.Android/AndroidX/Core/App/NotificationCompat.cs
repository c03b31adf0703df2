// Stand-in of AndroidX.Core.App.NotificationCompat: the type the app names (its Notification.Builder does the work).
namespace AndroidX.Core.App
{
    public class NotificationCompat : Java.Lang.Object
    {
    }
}
