// Stand-in of Android.App.Job: the JobScheduler runs a scheduled JobService when the job's
// minimum latency has passed on the phone's clock (StandIn.Phone.Wait).
using Android.Content;
using Android.OS;

namespace Android.App.Job
{
    public enum BackoffPolicy
    {
        Linear = 0,
    }

    public class JobInfo : Java.Lang.Object
    {
        public int Id { get; private set; }
        public ComponentName Service { get; private set; }
        public long MinLatencyMillis { get; private set; }
        public long MaxExecutionDelayMillis { get; private set; }
        public bool IsPersisted { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly JobInfo job = new JobInfo();
            bool constrained;

            public Builder(int jobId, ComponentName jobService)
            {
                job.Id = jobId;
                job.Service = jobService;
            }

            public Builder SetPersisted(bool isPersisted) { job.IsPersisted = isPersisted; return this; }
            public Builder SetBackoffCriteria(long initialBackoffMillis, BackoffPolicy backoffPolicy) => this;
            public Builder SetMinimumLatency(long minLatencyMillis) { job.MinLatencyMillis = minLatencyMillis; constrained = true; return this; }
            public Builder SetOverrideDeadline(long maxExecutionDelayMillis) { job.MaxExecutionDelayMillis = maxExecutionDelayMillis; constrained = true; return this; }
            public Builder SetRequiresBatteryNotLow(bool batteryNotLow) { constrained |= batteryNotLow; return this; }

            /// <summary>As on a phone, a job without any constraint is refused (IllegalArgumentException).</summary>
            public JobInfo Build() => constrained ? job : throw new Java.Lang.RuntimeException("IllegalArgumentException: a job needs at least one constraint");
        }
    }

    public class JobWorkItem : Java.Lang.Object
    {
        public JobWorkItem(Intent intent)
        {
            Intent = intent;
        }

        public Intent Intent { get; }
    }

    public class JobParameters : Java.Lang.Object
    {
        internal JobParameters(JobInfo job)
        {
            JobId = job.Id;
        }

        public int JobId { get; }
    }

    public class JobScheduler : Java.Lang.Object
    {
        public const int ResultSuccess = 1;

        public int Schedule(JobInfo job)
        {
            StandIn.Phone.ScheduleJob(job);
            return ResultSuccess;
        }

        public int Enqueue(JobInfo job, JobWorkItem work) => Schedule(job);

        public JobInfo GetPendingJob(int jobId) => StandIn.Phone.PendingJob(jobId);
    }

    public abstract class JobService : Service
    {
        public abstract bool OnStartJob(JobParameters @params);

        public abstract bool OnStopJob(JobParameters @params);

        public void JobFinished(JobParameters @params, bool wantsReschedule) { }

        public override IBinder OnBind(Intent intent) => null;
    }
}
