using System;
using System.Threading.Tasks;
using Android.App.Job;
using Android.Content;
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

        /// <summary>
        /// Plant den Job jobType unter jobId ein, sofern er nicht schon ansteht (ein erneutes
        /// Einplanen würde seine Wartezeit neu beginnen); settings legt Zeiten und Wiederholung fest.
        /// </summary>
        protected static void ScheduleUnlessPending(Context context, int jobId, Type jobType, Func<JobInfo.Builder, JobInfo.Builder> settings)
        {
            JobScheduler jobScheduler = (JobScheduler)context.GetSystemService(Context.JobSchedulerService);
            if (jobScheduler.GetPendingJob(jobId) != null)
            {
                return;
            }
            ComponentName component = new ComponentName(context, Java.Lang.Class.FromType(jobType));
            jobScheduler.Schedule(settings(new JobInfo.Builder(jobId, component)).Build());
        }
    }
}
