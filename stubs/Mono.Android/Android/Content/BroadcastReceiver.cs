// Stand-in of Android.Content.BroadcastReceiver: the phone delivers a sent broadcast to each
// receiver that the app declares with [BroadcastReceiver] and an [IntentFilter] for its action.
namespace Android.Content
{
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);

        /// <summary>Keeps the broadcast going after OnReceive returns; the phone kills no process, so its Finish only ends it.</summary>
        public PendingResult GoAsync() => new PendingResult();

        public sealed class PendingResult : Java.Lang.Object
        {
            public void Finish() { }
        }
    }
}
