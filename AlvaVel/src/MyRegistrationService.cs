/*
 * Registers the Android device for push messages. Register builds the shared NotificationHub once,
 * starts this IntentService and records a timestamp. OnHandleIntent then sets up Firebase,
 * subscribes to topics, registers the FCM token with the hub under tag EUSP and stores the results
 * in the NEUSP shared preferences. MyInstanceIDListenerService runs Register again when the
 * instance ID token changes. BWutilitys reads and writes string values in the same NEUSP
 * preferences file.
 */
using System;
using System.Linq;
using System.Text;
using WindowsAzure.Messaging;
using Android.Util;
using System.Threading.Tasks;
using System.Threading;
using Android.App;
using Android.Content;
using Firebase;
using Firebase.Messaging;
using Android.Gms.Common;
using Android.OS;
using Java.Net;
using System.Net.Http;
using Android.Preferences;
using Android.Content.Res;
using AlvaVel.Helpers;

namespace AlvaVel
{
    [Service(Name = "eu.telrivio.AlvaVel.MyRegistrationService", Exported = true, Permission = "android.permission.BIND_JOB_SERVICE")]
    public class MyRegistrationService : IntentService
    {

        /// <summary>
        /// Static, so one hub serves all calls; Init builds it only while it is null.
        /// </summary>
        static NotificationHub hub;
        CancellationTokenSource _cts;
        public const string TAG = "AZURE-NOTIFICATION-HUBS";
        public const string GCM_SENDER_ID = "YOUR_GCM_SENDER_ID";
        public const string HUB_NAME = "androidpushhub";
        public const string HUB_LISTEN_SECRET = "Endpoint=sb://androidpushhub.example/;SharedAccessKeyName=Listen2018;SharedAccessKey=YOUR_SHARED_ACCESS_KEY";

        /// <summary>
        /// Raised near the end of OnHandleIntent with the FCM token, on the service's worker
        /// thread.
        /// </summary>
        public static event Action<string> TokenRefreshed; 
        
        static string Tag = typeof(MyRegistrationService) + ": ";
        static int MY_JOB_ID = 301001;


        /// <summary>
        /// If building the hub throws, the error is only logged and hub stays null, so
        /// OnHandleIntent skips the hub registration.
        /// </summary>
        static void Init(Context context)
        {


            try
            {
                if (hub == null)
                {
                    string AconnectionString = ConnectionString.CreateUsingSharedAccessKeyWithListenAccess
                    (new Java.Net.URI("sb://androidpushhub.example/"), HUB_LISTEN_SECRET);

                    hub = new NotificationHub(HUB_NAME, AconnectionString, context);
                }

            }
            catch (Exception err)
            {
                Android.Util.Log.Info(MyRegistrationService.Tag, err.Message.ToString());
            }
        }


        /// <summary>
        /// async void, so callers can neither await it nor catch what the preference write throws.
        /// </summary>
        public static async void Register(Context context)
        {


            Init(context);



            context.StartService(new Intent(context, typeof(MyRegistrationService)));
            BWutilitys _utils = new BWutilitys();
            // Stores the current UTC time as a tick count in text form.
            await _utils.Vsaveset("FireBaseFlag", DateTime.UtcNow.Ticks.ToString());



        }
        public static void Unregister(Context context)
        {


            Init(context);
            hub.Unregister();


        }
        protected async override void OnHandleIntent(Intent intent)
        {

            try
            {
                // Every run drops existing FirebaseApp instances and then initialises the default
                // app from this service's context.
                FirebaseApp.ClearInstancesForTest();
                FirebaseApp.InitializeApp(this);
                int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
                // A user-resolvable Play Services problem is only logged and registration
                // continues. Any other problem ends the run before channel, topic or hub work.
                if (resultCode != ConnectionResult.Success)
                {
                    if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                    {
                        var AerrorString = GoogleApiAvailability.Instance.GetErrorString(resultCode);

                        Android.Util.Log.Info(MyRegistrationService.Tag, AerrorString.ToString());
                    }
                    else
                    {

                        Android.Util.Log.Info(MyRegistrationService.Tag, "NotificationServices: Device not supported".ToString());
                        return;
                    }
                }
                // Notification channels exist only from Android 8.0 (API 26). Creating a channel
                // with an existing id again does not add a second one.
                if (Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O)
                {

                    // Create the notification channel
                    var channel = new NotificationChannel("fcm_fallback_notification_channel", "FCM Notifications", Android.App.NotificationImportance.Default);
                    channel.Description = "Special Messages appear in this channel";

                    // Register channel with system
                    NotificationManager notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
                    notificationManager.CreateNotificationChannel(channel);

                }
               
                FirebaseMessaging.Instance.SubscribeToTopic("broker");
                FirebaseMessaging.Instance.SubscribeToTopic("news");
                // Devices whose ADMLicense value contains "1" also get the developer topic.
                if (AlvaVel.Common.VariablenPublic.ADMLicense.Contains("1"))
                {
                    FirebaseMessaging.Instance.SubscribeToTopic("developer");
                }

                // If hub exists and this token is null, the run ends in the catch before
                // TokenRefreshed is raised, at the latest when token.ToString() throws.
                var token = Firebase.Iid.FirebaseInstanceId.Instance.Token;


                if (hub != null)
                {
                    // Registers the FCM token with tag EUSP, so hub sends aimed at that tag reach
                    // this device.
                    var regInfo = hub.Register(token, new[] { "EUSP" });
                    var _utils = new BWutilitys();
                    string x = regInfo.RegistrationId;




                    Log.Debug(MyRegistrationService.TAG, "Azure Registered: {0} -> {1}", regInfo.PNSHandle, regInfo.NotificationHubPath);
                    ISharedPreferencesEditor editor2 = Android.App.Application.Context.
                          GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess).Edit();
                    // MultiProcess mode lets other processes of the app read ClientRegistrationID
                    // and FCM-Instance-Token.
                    editor2.PutString("ClientRegistrationID", x);
                    editor2.Apply();
                    editor2.Commit();


                    editor2.Dispose();

                    ISharedPreferencesEditor editor3 = Android.App.Application.Context.
                    GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess).Edit();
                    editor3.PutString("FCM-Instance-Token",token.ToString());
                    editor3.Apply();
                    editor3.Commit();
                    editor3.Dispose();

                    BWAzureServices _azureServices = new BWAzureServices();
                    // Not awaited, so its result is ignored. The report goes out only when the
                    // stored SRNummer and DebugSwitch settings allow debug sending.
                    _azureServices.CreateServiceBusMSG("Notifiaction Hub ID: " + x, "debug");

                    }

                if (TokenRefreshed != null)
                    TokenRefreshed.Invoke(token);

                Log.Debug(MyRegistrationService.TAG, "FCM OnTokenRefresh: {0}", token);
 
            }
            catch (Exception err)
            {
                Android.Util.Log.Info(MyRegistrationService.Tag, err.Message.ToString());
            }
        }
    }


    [Service(Exported = false), IntentFilter(new[] { "com.google.android.gms.iid.InstanceID" })]
    public class MyInstanceIDListenerService : Android.Gms.Iid.InstanceIDListenerService
    {
        public override void OnTokenRefresh()
        {



            // Runs the whole registration again, so the hub receives the new token.
            MyRegistrationService.Register(this);

        }
    }
    /// <summary>
    /// Both methods run their preference access on a thread-pool thread through Task.Run.
    /// </summary>
    class BWutilitys
    {
        private object thisLock = new object();
        public async Task<bool> Vsaveset(string VarName, string value)
        {
            return await Task.Run(() =>

            {
                // The lock belongs to this instance, so it orders only the saves made through the
                // same BWutilitys object.
                lock (thisLock)
                {
                    ISharedPreferencesEditor editor = Android.App.Application.Context.
                         GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess).Edit();
                    editor.PutString(VarName, value);
                    editor.Apply();
                    editor.Commit();
                    editor.Dispose();
                    return true;
                }
            });

        }
        public async Task<string> Vretrieveset(string VarName)
        {
            return await Task.Run(() =>
            {
                // Returns null when VarName has never been saved.
                return (Android.App.Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess).GetString(VarName, null));
            });

        }
    }
}
