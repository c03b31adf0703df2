using System;
using System.Threading.Tasks;
using Android.App;
using Android.App.Job;
using Android.Content;
using AlvaVel.Helpers;

namespace AlvaVel.Services
{
    /// <summary>
    /// Scheduled web push job (job 376967, scheduled by StartReceiver and MainActivity). It reports
    /// the device's own position, shared as GeoSearchMe allows, to the server and to "geo1": with
    /// location permission the current one (FBExternalPush), otherwise the last stored one (GeoUtils).
    /// Both write WebJobTick. Then it schedules itself again (RepeatingJob).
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
        /// Schedules the job as StartReceiver does (after 5 to 15 min), unless it is already pending.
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
