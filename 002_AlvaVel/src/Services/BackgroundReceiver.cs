using System;
using Android.App;
using Android.Content;
using AlvaVel.Helpers;

namespace AlvaVel.Services
{
    /// <summary>
    /// Halbstündliche Prüfung (AlarmManager, von StartReceiver und MainActivity gestellt): plant
    /// ServiceJob und WebJob neu ein, falls keiner ansteht, und startet ServiceBinderListner, wenn
    /// dessen SBSTick älter als 5 Minuten ist und SBS nicht "0" enthält.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = false)]
    public class BackgroundReceiver : BroadcastReceiver
    {
        public override async void OnReceive(Context context, Intent intent)
        {
            try
            {
                ServiceJob.Schedule(context);
                WebJob.Schedule(context);
            }
            catch
            {
            }

            utilitys _Utils = new utilitys();
            string SBS = await _Utils.Vretrieveset("SBS");
            if (SBS != null && SBS.Contains("0"))
            {
                return;
            }
            string SBSTick = await _Utils.Vretrieveset("SBSTick");
            if (SBSTick == null || !long.TryParse(SBSTick, out long ticks) || new TimeSpan(DateTime.UtcNow.Ticks - ticks).TotalMinutes > 5)
            {
                Application.Context.StartForegroundService(new Intent(Application.Context, typeof(ServiceBinderListner)));
            }
        }
    }
}
