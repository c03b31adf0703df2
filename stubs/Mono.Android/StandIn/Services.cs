// Stand-in phone: running services, bindings, the phone's clock, alarms and scheduled jobs.
// Component callbacks run on the main (UI) thread, as on a phone.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.App.Job;
using Android.Content;
using Android.OS;

namespace StandIn
{
    public static partial class Phone
    {
        static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
        static readonly List<(object Key, long Due, long Interval, Action Fire)> alarms = new List<(object, long, long, Action)>();
        static readonly Dictionary<int, (JobInfo Job, long Due)> jobs = new Dictionary<int, (JobInfo, long)>();
        static int startId;

        /// <summary>Milliseconds the phone's clock has run since boot (moved by Wait).</summary>
        public static long Clock { get; private set; }

        /// <summary>The services running now.</summary>
        public static IReadOnlyCollection<Service> Services => services.Values;

        /// <summary>Every intent that started or stopped a service, in order ("start"/"stop").</summary>
        public static readonly List<(string What, Intent Intent)> ServiceCalls = new List<(string, Intent)>();

        internal static void OnMain(Action action) => Looper.MainLooper.Run(action);

        static Service Running(Type type, Intent intent)
        {
            if (services.TryGetValue(type, out var service))
                return service;
            service = (Service)Activator.CreateInstance(type, true);
            services[type] = service;
            service.OnCreate();
            return service;
        }

        internal static ComponentName StartService(Intent intent)
        {
            ServiceCalls.Add(("start", intent));
            if (intent.ComponentType == null)
                return null;
            OnMain(() => Running(intent.ComponentType, intent).OnStartCommand(intent, 0, ++startId));
            return new ComponentName(Application.Context, intent.ComponentType);
        }

        internal static bool StopService(Type type)
        {
            bool stopped = false;
            OnMain(() =>
            {
                if (services.Remove(type, out var service))
                {
                    service.Destroyed = true;
                    service.OnDestroy();
                    stopped = true;
                }
            });
            return stopped;
        }

        internal static bool StopService(Service service)
        {
            bool stopped = false;
            OnMain(() =>
            {
                if (services.TryGetValue(service.GetType(), out var running) && running == service)
                    services.Remove(service.GetType());
                if (!service.Destroyed)
                {
                    service.Destroyed = true;
                    service.OnDestroy();
                    stopped = true;
                }
            });
            return stopped;
        }

        internal static bool StopService(Intent intent)
        {
            ServiceCalls.Add(("stop", intent));
            return intent.ComponentType != null && StopService(intent.ComponentType);
        }

        internal static bool BindService(Intent intent, IServiceConnection connection)
        {
            if (intent.ComponentType == null)
                return false;
            OnMain(() =>
            {
                var binder = Running(intent.ComponentType, intent).OnBind(intent);
                connection.OnServiceConnected(new ComponentName(Application.Context, intent.ComponentType), binder);
            });
            return true;
        }

        internal static void Schedule(object key, long dueMillis, long intervalMillis, Action fire)
        {
            lock (alarms)
            {
                alarms.RemoveAll(a => Equals(a.Key, key));
                alarms.Add((key, Clock + dueMillis, intervalMillis, fire));
            }
        }

        internal static void ScheduleJob(JobInfo job)
        {
            lock (jobs) jobs[job.Id] = (job, Clock + job.MinLatencyMillis);
        }

        internal static JobInfo PendingJob(int id)
        {
            lock (jobs) return jobs.TryGetValue(id, out var j) ? j.Job : null;
        }

        /// <summary>Moves the phone's clock on; alarms and jobs that fall due run, in time order.</summary>
        public static void Wait(TimeSpan time)
        {
            long end = Clock + (long)time.TotalMilliseconds;
            while (true)
            {
                (object Key, long Due, long Interval, Action Fire) alarm;
                (JobInfo Job, long Due) job;
                lock (alarms) alarm = alarms.Where(a => a.Due <= end).OrderBy(a => a.Due).FirstOrDefault();
                lock (jobs) job = jobs.Values.Where(j => j.Due <= end).OrderBy(j => j.Due).FirstOrDefault();
                if (alarm.Fire == null && job.Job == null)
                    break;
                if (job.Job != null && (alarm.Fire == null || job.Due <= alarm.Due))
                {
                    Clock = Math.Max(Clock, job.Due);
                    lock (jobs) jobs.Remove(job.Job.Id);
                    RunJob(job.Job);
                }
                else
                {
                    Clock = Math.Max(Clock, alarm.Due);
                    lock (alarms)
                    {
                        alarms.Remove(alarm);
                        if (alarm.Interval > 0)
                            alarms.Add((alarm.Key, alarm.Due + alarm.Interval, alarm.Interval, alarm.Fire));
                    }
                    alarm.Fire();
                }
            }
            Clock = end;
            Looper.MainLooper.Drain();
        }

        static void RunJob(JobInfo job) => OnMain(() =>
        {
            var service = Running(job.Service.Type, null);
            // The system binds the job's service; one that is no JobService never gets its job.
            if (service is JobService jobService)
                jobService.OnStartJob(new JobParameters(job));
            else
                service.OnBind(new Intent(Application.Context, job.Service.Type));
        });

        static void ResetServices()
        {
            services.Clear();
            ServiceCalls.Clear();
            lock (alarms) alarms.Clear();
            lock (jobs) jobs.Clear();
            Clock = 0;
        }
    }
}
