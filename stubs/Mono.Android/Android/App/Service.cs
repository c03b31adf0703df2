// Stand-in of Android.App.Service and IntentService: the phone creates a service on its first
// start or bind and runs its callbacks (StandIn.Phone.StartService/BindService).
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public enum StartCommandResult
    {
        NotSticky = 2,
        Sticky = 1,
    }

    [Flags]
    public enum StartCommandFlags
    {
    }

    public abstract class Service : ContextWrapper
    {
        public virtual void OnCreate() { }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

        public abstract IBinder OnBind(Intent intent);

        public virtual bool OnUnbind(Intent intent) => false;

        public virtual void OnRebind(Intent intent) { }

        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }

        public virtual void OnDestroy() { }

        public void StartForeground(int id, Notification notification) => StandIn.Phone.PostNotification(id, notification);

        public void StopForeground(bool removeNotification) { }

        /// <summary>Stops this service, also one left from an earlier boot of the phone, once.</summary>
        public void StopSelf() => StandIn.Phone.StopService(this);

        internal bool Destroyed;

        public void StopSelf(int startId) => StopSelf();
    }

    /// <summary>Handles each start's intent on a worker thread, one after another, then stops.</summary>
    public abstract class IntentService : Service
    {
        Task queue = Task.CompletedTask;

        protected IntentService() { }

        protected abstract void OnHandleIntent(Intent intent);

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            lock (this)
                queue = queue.ContinueWith(_ => OnHandleIntent(intent)).ContinueWith(t =>
                {
                    if (t.Exception != null) Android.Util.Log.Error("IntentService", t.Exception.ToString());
                });
            return StartCommandResult.NotSticky;
        }

        public override IBinder OnBind(Intent intent) => null;
    }
}
