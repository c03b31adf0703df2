using System;
using System.Threading.Tasks;
using Android.App;
using Android.App.Job;
using Android.Content;
using AlvaVel.Helpers;

namespace AlvaVel.Services
{
    /// <summary>
    /// Scheduled service job (job 376768, scheduled by StartReceiver and MainActivity; switch SJ).
    /// It writes SJTick and asks the server for the last position of each partner in LocationDB.db
    /// (GeoUtils.SearchingGeoClient). Then it schedules itself again (RepeatingJob).
    /// </summary>
    [Service(Name = "eu.telrivio.AlvaVel.Services.ServiceJob", Permission = "android.permission.BIND_JOB_SERVICE", Exported = true)]
    public class ServiceJob : RepeatingJob
    {
        public const int JobId = 376768;

        protected override void ScheduleNext()
        {
            Schedule(this);
        }

        protected override async Task DoWork()
        {
            utilitys _Utils = new utilitys();
            string SJ = await _Utils.Vretrieveset("SJ");
            if (SJ != null && SJ.Contains("0"))
            {
                return;
            }
            await _Utils.Vsaveset("SJTick", DateTime.UtcNow.Ticks.ToString());

            DB_Partner _partner = new DB_Partner();
            GeoUtils _geo = new GeoUtils();
            foreach (LocationDB partner in await _partner.ReadData())
            {
                if (!string.IsNullOrEmpty(partner.DeviceID))
                {
                    await _geo.SearchingGeoClient(partner.DeviceID);
                }
            }
        }

        /// <summary>
        /// Schedules the job as StartReceiver does (after 15 min at the earliest, 15.5 min at the latest),
        /// unless it is already pending.
        /// </summary>
        public static void Schedule(Context context)
        {
            ScheduleUnlessPending(context, JobId, typeof(ServiceJob), builder => builder
                .SetPersisted(true)
                .SetBackoffCriteria(10000, BackoffPolicy.Linear)
                .SetMinimumLatency(900000)
                .SetOverrideDeadline(930000));
        }
    }
}
