using System;
using System.Threading.Tasks;
using Android.App;
using Android.App.Job;
using Android.Content;
using AlvaVel.Helpers;

namespace AlvaVel.Services
{
    /// <summary>
    /// Geplanter Web-Push-Job (Job 376967, von StartReceiver und MainActivity eingeplant). Er meldet
    /// die eigene Position mit der Freigabe GeoSearchMe an den Server und nach "geo1": mit
    /// Standortfreigabe die aktuelle (FBExternalPush), sonst die zuletzt gespeicherte (GeoUtils).
    /// Beide schreiben WebJobTick. Danach plant er sich selbst neu ein (RepeatingJob).
    /// </summary>
    [Service(Name = "eu.telrivio.AlvaVel.Services.WebJob", Permission = "android.permission.BIND_JOB_SERVICE", Exported = true)]
    public class WebJob : RepeatingJob
    {
        public const int JobId = 376967;

        protected override void ScheduleNext()
        {
            Schedule(this);
        }

        protected override async Task DoWork()
        {
            utilitys _Utils = new utilitys();
            string DeviceID = await _Utils.Vretrieveset("DeviceID");
            if (string.IsNullOrEmpty(DeviceID))
            {
                return;
            }
            string AllowFineLocation = await _Utils.Vretrieveset("AllowFineLocation");
            if (AllowFineLocation != null && AllowFineLocation.Contains("1"))
            {
                await new FBExternalPush().PushSettingGeoLocationUnchecked(DeviceID);
            }
            else
            {
                await new GeoUtils().PushSettingGeoLocationUnchecked(DeviceID);
            }
        }

        /// <summary>
        /// Plant den Job wie StartReceiver ein (nach 5 bis 15 min), sofern er nicht schon ansteht.
        /// </summary>
        public static void Schedule(Context context)
        {
            ScheduleUnlessPending(context, JobId, typeof(WebJob), builder => builder
                .SetPersisted(true)
                .SetBackoffCriteria(30000, BackoffPolicy.Linear)
                .SetMinimumLatency(300000)
                .SetOverrideDeadline(900000)
                .SetRequiresBatteryNotLow(false));
        }
    }
}
