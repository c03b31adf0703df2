using Android.App;
using Android.Content;
using Android.OS;

namespace AlvaVel.Services
{
    /// <summary>
    /// Started by MainActivity.StartAllServices. Its only caller shows no task for it
    /// and no other part of the app reads anything from it; it stops itself after the start.
    /// </summary>
    [Service(Name = "eu.telrivio.AlvaVel.Services.AccService", Exported = false)]
    public class AccService : Service
    {
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            StopSelf(startId);
            return StartCommandResult.NotSticky;
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }
    }
}
