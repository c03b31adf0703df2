using System;
using System.Threading.Tasks;
using Android.App.Job;
using Android.Content;
using Android.Util;

namespace AlvaVel.Services
{
    /// <summary>
    /// Common flow of ServiceJob and WebJob: the work runs in the background, then the job reports
    /// its end and schedules itself again; this turns the one-off job into a
    /// repeating one.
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
            // true: the work goes on, JobFinished reports its end.
            return true;
        }

        public override bool OnStopJob(JobParameters @params)
        {
            // A stopped run is retried with the job's backoff policy.
            return true;
        }

        /// <summary>
        /// Schedules the job jobType under jobId unless it is already pending (scheduling it
        /// again would restart its waiting time); settings sets the times and the repetition.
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
