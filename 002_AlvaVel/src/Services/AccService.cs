using Android.App;
using Android.Content;
using Android.OS;

namespace AlvaVel.Services
{
    /// <summary>
    /// Von MainActivity.StartAllServices gestartet. Aus ihrem einzigen Aufrufer geht keine Aufgabe
    /// hervor und kein anderer Teil der App liest etwas von ihr; sie beendet sich nach dem Start.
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
