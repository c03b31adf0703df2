using System;
using System.Threading.Tasks;
using Android.App.Job;
using Android.Util;

namespace AlvaVel.Services
{
    /// <summary>
    /// Gemeinsamer Ablauf von ServiceJob und WebJob: die Arbeit läuft im Hintergrund, danach meldet
    /// der Job sein Ende und plant sich selbst wieder ein, so wird aus dem einmaligen Job ein
    /// wiederkehrender.
    /// </summary>
    public abstract class RepeatingJob : JobService
    {
        protected abstract Task DoWork();

        protected abstract void ScheduleNext();

        public override bool OnStartJob(JobParameters @params)
        {
            Task.Run(async () =>
            {
                try
                {
                    await DoWork();
                }
                catch (Exception e)
                {
                    Log.Info(GetType().Name, e.Message);
                }
                JobFinished(@params, false);
                ScheduleNext();
            });
            // true: die Arbeit läuft weiter, JobFinished meldet ihr Ende.
            return true;
        }

        public override bool OnStopJob(JobParameters @params)
        {
            // Ein abgebrochener Lauf wird mit der Rückzugsstrategie des Jobs wiederholt.
            return true;
        }
    }
}
