/*
 * Runs the app's start-up work once the device finishes booting. It reads stored flags, starts
 * location work, may open MainActivity and start Flic2StartupService, registers with
 * MyRegistrationService, resets a sensor flag, sets two repeating alarms and schedules two
 * periodic jobs. Flags are strings tested with Contains, and null reads fall back to "0". The
 * public fields GeoLicenseAktiv, GeoFenceAktiv and TrackingOn are shared state, refilled from
 * storage by OnReceive and by the Start/Stop methods before each decision. SendToast shows
 * progress text only when ADMLicense contains "1".
 */
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Widget;
using AlvaVel.BackHelpers;
using AlvaVel.Common;
using AndroidX.Core.App;
using AlvaVel.Services;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Java.Lang;
using Java.Util;
using Xamarin.Essentials;
using ClassType = Java.Lang.Class;
using Exception = System.Exception;
using Math = System.Math;

namespace AlvaVel
{
    /// <summary>
    /// Requires the sender to hold RECEIVE_BOOT_COMPLETED and filters on ActionBootCompleted, so
    /// the system's boot broadcast is what reaches this receiver.
    /// </summary>
    [BroadcastReceiver(Name = "eu.telrivio.AlvaVel.StartReceiver", Enabled = true, Exported = true, Permission = "android.permission.RECEIVE_BOOT_COMPLETED")]
    [IntentFilter(new[] { Intent.ActionBootCompleted })]
    public class StartReceiver : BroadcastReceiver
    {
        public string GeoFenceLali1;
        public string GeoFenceLong1;
        public string GeoFenceR1;
        public string GeoFenceR2;
        public string ADMLicense;
        Context context;

        Notification notification;
        // As an async void method, this returns to the system at its first await, and every later
        // step runs as a continuation. The service starts, the registration and each job
        // scheduling sit in their own try/catch, so one failure does not skip the steps after it.
        // Scheduling failures are noted as short tags in JobSchedulerMSG.
        public override async void OnReceive(Context context, Intent intent)
        {
            var res = context.Resources;

            Helpers.utilitys _Utils = new Helpers.utilitys();

            try
            {
                // The empty catch lets boot work go on if the toast cannot be shown from the
                // receiver context.
                Toast.MakeText(context, res.GetString(Resource.String.boottxt), ToastLength.Long).Show();
            }
            catch
            {

            }

           // Defaults to true: only a stored value containing "0" turns location start-up off, so
           // a missing key keeps it on. Example: "10" turns it off and "1" keeps it on.
           bool AllowFineLocation = true;
            string JobSchedulerMSG = "";

            // Null reads become "0", so the Contains("1") tests further down fail for keys that
            // were never set.
            string temp1 = await _Utils.Vretrieveset("GeoFenceAktiv");
            if (temp1 != null)
            {
                GeoFenceAktiv = temp1.ToString();
            }
            else
            {
                GeoFenceAktiv = "0";
            }
            temp1 =  await _Utils.Vretrieveset("GeoLicenseAktiv");
            if (temp1 != null)
            {
                GeoLicenseAktiv = temp1.ToString();
            }
            else
            {
                GeoLicenseAktiv = "0";
            }
            temp1 = await _Utils.Vretrieveset("TrackingOn");
            if (temp1 != null)
            {
                TrackingOn = temp1.ToString();
            }
            else
            {
                TrackingOn = "0";
            }

            temp1 = await _Utils.Vretrieveset("AllowFineLocation");
            if (temp1 != null && temp1.ToString().Contains("0"))
            {
                AllowFineLocation = false;
            }

            bool Flic2Registered = false;
            temp1 = await _Utils.Vretrieveset("Flic2Button");
            // The button counts as registered only when the stored value is longer than six
            // characters; null or a value such as "none" leaves it false.
            if (temp1 != null && temp1.Length > 6)
            {
                Flic2Registered = true;
            }

            if (AllowFineLocation)
            {
                //.............Starte FIT Job Scheduler ......................................
                try
                {
                    // IsServiceRunning keeps a job from being queued while LocationUpdate2020
                    // already shows as running.
                    if (!IsServiceRunning(typeof(LocationUpdate2020)))
                    {

                        ClassType javaClass = ClassType.FromType(typeof(LocationUpdate2020));
                        ComponentName componentName = new ComponentName(context, javaClass);
                        Android.App.Job.JobInfo.Builder builder;
                        // Job id 372456 names this job. SetPersisted keeps it across reboots,
                        // which requires the RECEIVE_BOOT_COMPLETED permission. A job needs a
                        // constraint: the deadline 0 runs it at once.
                        builder = new Android.App.Job.JobInfo.Builder(372456,
                                                               componentName).SetPersisted(true).SetOverrideDeadline(0);
                        // Wraps the boot intent as the job's work item; Enqueue both schedules the
                        // job and hands it this item.
                        var jobItem = new Android.App.Job.JobWorkItem(intent);
                        Android.App.Job.JobScheduler bootJobScheduler  = (Android.App.Job.JobScheduler)context.GetSystemService(Context.JobSchedulerService);

                        Android.App.Job.JobInfo bootJobInfo = builder.Build();

                        bootJobScheduler.Enqueue(bootJobInfo, jobItem);
                        JobSchedulerMSG = "Location Update Service wurde gestartet. " + JobSchedulerMSG;

                    }

                    // Checked again after the job was enqueued. If the service still does not show
                    // as running, the same work is also handed over through JobIntentService.
                    if (!IsServiceRunning(typeof(LocationUpdate2020)))
                    {

                        Intent processorService = new Intent(Android.App.Application.Context, typeof(LocationUpdate2020));
                        ComponentName component = new ComponentName(Android.App.Application.Context, Java.Lang.Class.FromType(typeof(LocationUpdate2020)));
                        // JobIntentService needs a fixed job id per service class, so 900 here and
                        // MainActivity's 1900 for Flic 2 must stay distinct.
                        JobIntentService.EnqueueWork(Android.App.Application.Context, component, 900, processorService);

                    }


                }
                catch
                {

                    JobSchedulerMSG = JobSchedulerMSG + " LUS err ";
                }

                try
                {


                    // SendToast reads ADMLicense itself and shows this text only if that value
                    // contains "1".
                    SendToast(JobSchedulerMSG);
                   

                }catch
                {

                }



                //                '..Starte nur, wenn Geofence Aktiviert ist....
                if (GeoLicenseAktiv.Contains("1"))
                {
                    if (TrackingOn.Contains("1") || GeoFenceAktiv.Contains("1"))
                    {
                        // NewTask is required because a receiver context has no activity task to
                        // start MainActivity in.
                        Intent mapIntent = new Intent(context, typeof(MainActivity));
                        mapIntent.AddFlags(ActivityFlags.NewTask);
                        context.StartActivity(mapIntent);
                    }
                }
                // Starts regardless of the license flags, but only inside the AllowFineLocation
                // branch.
                if (Flic2Registered)
                {
                    Intent processorService1 = new Intent(Android.App.Application.Context,
                                                          typeof(Flic2StartupService));
                    // A plain service, not a job: it goes to the foreground itself.
                    Android.App.Application.Context.StartForegroundService(processorService1);

                    JobSchedulerMSG = "Flic Button 2 Service wurde gestartet. " + JobSchedulerMSG;
                }

            }

            try
            {
                // Registration runs whether or not location start-up was allowed.
                MyRegistrationService.Register(Android.App.Application.Context);
            }
            catch
            {
                // Handle unable to register;
            }


            //..Setzt Status des SensorServices zurück
            await _Utils.Vsaveset("SensorServiceStarted", "0");




            //'''''''''''''''''''''''''''''''''''''''''' Alarmrepeater '''''''''''''''''''''''''''''''''''''''''
            var alarmIntent = new Intent(context, typeof(BackgroundReceiver));


            // Request code 0 is shared with the provider alarm below, but the two intents name
            // different receiver classes, so they yield separate PendingIntents. On a later boot,
            // UpdateCurrent reuses the existing PendingIntent instead of making another.
            var devicePendingIntent = PendingIntent.GetBroadcast(context, 0, alarmIntent, PendingIntentFlags.UpdateCurrent);
            var manager = (AlarmManager)context.GetSystemService(Context.AlarmService);
            // ElapsedRealtime counts from boot and does not wake the device. The alarm first fires
            // after 30000 ms (30 s), then every 1800000 ms (30 min). Setting it again with an
            // equal PendingIntent replaces the earlier alarm.
            manager.SetRepeating(AlarmType.ElapsedRealtime, 30000, 1800000, devicePendingIntent);

            var providerIntent = new Intent(context, typeof(ProviderChangeReceiver));

            var providerPendingIntent = PendingIntent.GetBroadcast(context, 0, providerIntent, PendingIntentFlags.UpdateCurrent);
            var managerprovider = (AlarmManager)context.GetSystemService(Context.AlarmService);

            // ProviderChangeReceiver fires first after 15 s, then every 30 s. The system may batch
            // repeating alarms, so these times are approximate.
            managerprovider.SetRepeating(AlarmType.ElapsedRealtime, 15000, 30000, providerPendingIntent);
            //'''''''''''''''''''''''''''''''''''''''''' Alarmrepeater Ende '''''''''''''''''''''''''''''''''''''''''
            //'''''''''''''''''''''''''''''''''''''''''' Starte JobScheduler '''''''''''''''''''''''''''''''''''''''''

            Android.App.Job.JobInfo jobInfo;
            Android.App.Job.JobScheduler jobScheduler;
            Android.App.Job.JobInfo runjb;
            try
            {

                ClassType javaClass = ClassType.FromType(typeof(AlvaVel.Services.ServiceJob));
                ComponentName componentName = new ComponentName(context, javaClass);
                // Runs ServiceJob no sooner than 900000 ms (15 min) and no later than 930000 ms
                // (15.5 min) after scheduling. Retries use linear backoff from 10 s, and
                // SetPersisted keeps the job across reboots.
                Android.App.Job.JobInfo.Builder builder = new Android.App.Job.JobInfo.Builder(376768,componentName).SetPersisted(true).SetBackoffCriteria(10000, Android.App.Job.BackoffPolicy.Linear).SetMinimumLatency(900000).SetOverrideDeadline(930000);

                jobInfo = builder.Build();
                jobScheduler = (Android.App.Job.JobScheduler)context.GetSystemService("jobscheduler");


                // GetPendingJob exists only from API 24. Below that, runjb stays null, so the job
                // is always scheduled and the current UTC ticks are stored under SJTick.
                if ((int) Build.VERSION.SdkInt >= 24)
                {
                    runjb = jobScheduler.GetPendingJob(376768);
                }
                else
                {
                    runjb = null;
                    await _Utils.Vsaveset("SJTick", System.DateTime.UtcNow.Ticks.ToString());

                }

                // Scheduling only when no job with this id is pending keeps a reboot from
                // resetting a waiting job; Schedule with the same id would replace it.
                if (runjb == null)
                {
                    jobScheduler.Schedule(jobInfo);

                }
                jobInfo = null;




            }
            catch
            {
                JobSchedulerMSG = " SJ err ";
            }

            //'''''''''''''''''''''''''''''''''''''''''' Starte JobScheduler 2 '''''''''''''''''''''''''''''''''''''''''
            try
            {

                ClassType javaClass = ClassType.FromType(typeof(AlvaVel.Services.WebJob));
                ComponentName componentName = new ComponentName(context, javaClass);
                // WebJob runs no sooner than 300000 ms (5 min) and no later than 900000 ms (15
                // min), with linear backoff from 30 s.
                Android.App.Job.JobInfo.Builder builder = new Android.App.Job.JobInfo.Builder(376967,
                                                                                               componentName).SetPersisted(true).SetBackoffCriteria(30000,Android.App.Job.BackoffPolicy.Linear).SetMinimumLatency(300000).SetOverrideDeadline(900000);
                // SetRequiresBatteryNotLow exists only from API 26; false lets the job run while
                // the battery is low.
                if ((int) Build.VERSION.SdkInt >= 26)
                {
                    builder.SetRequiresBatteryNotLow(false);
                }


                // Here runjb holds the built job and jobInfo holds the pending one, the reverse of
                // the block above.
                runjb = builder.Build();


                jobScheduler = (Android.App.Job.JobScheduler)context.GetSystemService("jobscheduler");

                // As above: below API 24 no pending job is looked up, so the job is always
                // scheduled and WebJobTick receives the current ticks.
                if ((int) Build.VERSION.SdkInt >= 24)
                {
                    jobInfo = jobScheduler.GetPendingJob(376967);
                }
                else
                {
                    jobInfo = null;
                    await _Utils.Vsaveset("WebJobTick", System.DateTime.UtcNow.Ticks.ToString());

                }

                if (jobInfo == null)
                {
                    jobScheduler.Schedule(runjb);
                }


            }
            catch
            {
                JobSchedulerMSG = JobSchedulerMSG + " WJ err ";
            }


        }

        // Lists running services through ActivityManager and returns true when the .NET type's
        // name string contains a service's ShortClassName. Because this is a substring test, any
        // running service whose short name occurs in that string counts. From API 26,
        // GetRunningServices reports only the caller's own services.
        public bool IsServiceRunning(System.Type ClassTypeof)
        {
            var manager = (ActivityManager)Android.App.Application.Context.GetSystemService(Context.ActivityService);

            foreach (var service in manager.GetRunningServices(int.MaxValue))
            {

                if (ClassTypeof.ToString().Contains(service.Service.ShortClassName))
                {
                    return true;
                }
            }
            return false;
        }


        // OnReceive and the Start/Stop methods share these fields and refill them from storage
        // before testing them. The "0" defaults make Contains("1") false until a read happens.
        public string GeoLicenseAktiv = "0";
        public string GeoFenceAktiv = "0";
        public string TrackingOn = "0";


        // Loads geofence coordinates, radii and license flags into the fields, using fixed string
        // defaults for keys that read as null.
        private async void ReadSystemSettings()
        {
            Helpers.utilitys _Utils = new Helpers.utilitys();




            var temp = await _Utils.Vretrieveset("GeoFenceLali1");
            if (temp != null)
            {
                GeoFenceLali1 = temp.ToString();
            }
            else
            {
                GeoFenceLali1 = "34.761347";
            }

            temp = await _Utils.Vretrieveset("GeoFenceLong1");
            if (temp != null)
            {
                GeoFenceLong1 = temp.ToString();
            }
            else
            {
                GeoFenceLong1 = "-40.973976";
            }


            temp = await _Utils.Vretrieveset("GeoFenceR1");
            if (temp != null)
            {
                GeoFenceR1 = temp.ToString();
            }
            else
            {
                GeoFenceR1 = "100";
            }
            temp = await _Utils.Vretrieveset("GeoFenceR2");
            if (temp != null)
            {
                GeoFenceR2 = temp.ToString();
            }
            else
            {
                GeoFenceR2 = "500";
            }
            temp = await _Utils.Vretrieveset("GeoLicenseAktiv");
            if (temp != null)
            {
                GeoLicenseAktiv = temp.ToString();
            }
            else
            {
                GeoLicenseAktiv = "0";
            }
            temp = await _Utils.Vretrieveset("GeoFenceAktiv");
            if (temp != null)
            {
                GeoFenceAktiv = temp.ToString();
            }
            else
            {
                GeoFenceAktiv = "0";
            }

            temp = await _Utils.Vretrieveset("ADMLicense");
            if (temp != null)
            {
                ADMLicense = temp.ToString();
            }
            else
            {
                ADMLicense = "0";
            }

        }


        // Stores AllowFineLocation as "1" first, so the next boot takes the location branch in
        // OnReceive. It then starts LocationUpdate2020 in the foreground only when GeoLicenseAktiv
        // contains "1" and the service does not already show as running.
        public async void StartLocationServices()
        {
            Helpers.utilitys _Utils = new Helpers.utilitys();


            string temp = await _Utils.Vretrieveset("GeoFenceAktiv");
            if (temp != null)
            {
                GeoFenceAktiv = temp.ToString();
            }
            else
            {
                GeoFenceAktiv = "0";
            }
            temp = await _Utils.Vretrieveset("GeoLicenseAktiv");
            if (temp != null)
            {
                GeoLicenseAktiv = temp.ToString();
            }
            else
            {
                GeoLicenseAktiv = "0";
            }
            temp = await _Utils.Vretrieveset("TrackingOn");
            if (temp != null)
            {
                TrackingOn = temp.ToString();
            }
            else
            {
                TrackingOn = "0";
            }

            await _Utils.Vsaveset("AllowFineLocation", "1");

            if (GeoLicenseAktiv.Contains("1") && IsServiceRunning(typeof(LocationUpdate2020)) == false)
            {
                Intent i = new Intent(Android.App.Application.Context, typeof(LocationUpdate2020));
                Android.App.Application.Context.StartForegroundService(i);

                SendToast("Location Update Service wurde gestartet.");
            }

        }

        // Starts GeofenceTransitionsIntentService as a plain started service and opens
        // MainActivity, but only when both GeoLicenseAktiv and GeoFenceAktiv contain "1".
        public async void StartGeofenceServices()
        {
            Helpers.utilitys _Utils = new Helpers.utilitys();


            string temp = await _Utils.Vretrieveset("GeoFenceAktiv");
            if (temp != null)
            {
                GeoFenceAktiv = temp.ToString();
            }
            else
            {
                GeoFenceAktiv = "0";
            }
            temp = await _Utils.Vretrieveset("GeoLicenseAktiv");
            if (temp != null)
            {
                GeoLicenseAktiv = temp.ToString();
            }
            else
            {
                GeoLicenseAktiv = "0";
            }
            temp = await _Utils.Vretrieveset("TrackingOn");
            if (temp != null)
            {
                TrackingOn = temp.ToString();
            }
            else
            {
                TrackingOn = "0";
            }

            if (GeoLicenseAktiv.Contains("1") && GeoFenceAktiv.Contains("1"))
            {
                Intent processorService = new Intent(Android.App.Application.Context, typeof(GeofenceTransitionsIntentService));

                Android.App.Application.Context.StartService(processorService);

                SendToast("GeofenceTransitionService wurde gestartet.");


                Intent mapIntent = new Intent(Android.App.Application.Context, typeof(MainActivity));
                mapIntent.AddFlags(ActivityFlags.NewTask);
                Android.App.Application.Context.StartActivity(mapIntent);
            }

        }

        // Stops nothing itself and only reports whether location services may stop. It returns
        // false when the license flag and either geofencing or tracking contain "1". Example:
        // license "1", geofence "0" and tracking "1" give false, while license "0" always gives
        // true.
        public async Task<bool> StopLocationServices()
        {
            Helpers.utilitys _Utils = new Helpers.utilitys();


            string temp = await _Utils.Vretrieveset("GeoFenceAktiv");
            if (temp != null)
            {
                GeoFenceAktiv = temp.ToString();
            }
            else
            {
                GeoFenceAktiv = "0";
            }
            temp = await _Utils.Vretrieveset("GeoLicenseAktiv");
            if (temp != null)
            {
                GeoLicenseAktiv = temp.ToString();
            }
            else
            {
                GeoLicenseAktiv = "0";
            }
            temp = await _Utils.Vretrieveset("TrackingOn");
            if (temp != null)
            {
                TrackingOn = temp.ToString();
            }
            else
            {
                TrackingOn = "0";
            }

            if (GeoLicenseAktiv.Contains("1"))
            {
                if (GeoFenceAktiv.Contains("1") || TrackingOn.Contains("1"))
                {
                    return false;
                }
            }
            return true;

        }


        //  Zeigt Toast nur wenn ADMLicense aktiviert
        public async void SendToast(string message)
        {
            // The key is read on every call rather than taken from the ADMLicense field, so the
            // toast follows the currently stored value.
            string ADMLicense = "0";

            Helpers.utilitys _Utils = new Helpers.utilitys();



            string temp = await _Utils.Vretrieveset("ADMLicense");
            if (temp != null)
            {
                ADMLicense = temp.ToString();
            }
            else
            {
                ADMLicense = "0";
            }

     if (ADMLicense.Contains("1"))
     {
         // Toast needs a looper thread, and after the await this code may run elsewhere, so the
         // toast is posted to the main looper. Its empty catch keeps a failing toast from ending
         // the app.
         Handler mainLooper = new Handler(Looper.MainLooper);
         Action myAction = () => {
             try
             {
                 Toast.MakeText(Android.App.Application.Context, message, ToastLength.Long).Show();
             }
             catch
             {

             }
         };
         mainLooper.Post(myAction);
        }


        }


    }
}
