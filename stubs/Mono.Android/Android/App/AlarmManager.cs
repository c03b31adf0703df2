// Stand-in of Android.App.AlarmManager: alarms fire their pending intent when the phone's clock
// (StandIn.Phone.Wait) reaches them.
namespace Android.App
{
    public enum AlarmType
    {
        ElapsedRealtimeWakeup = 2,
        ElapsedRealtime = 3,
    }

    public class AlarmManager : Java.Lang.Object
    {
        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) =>
            StandIn.Phone.Schedule(operation, triggerAtMillis, intervalMillis, operation.Send);
    }
}
