using System;
using Android.App;
using Android.Content;
using AlvaVel.Helpers;

namespace AlvaVel.Services
{
    /// <summary>
    /// Half-hourly check (AlarmManager, set by StartReceiver and MainActivity): schedules
    /// ServiceJob and WebJob again where none is pending, and starts ServiceBinderListner when
    /// its SBSTick is older than 5 minutes and SBS does not hold "0".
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
