/*
 * Reacts to screen-off, screen-on and user-present broadcasts. It reads the stored switches
 * through BW8utilitys and decides whether to start the AlertButton activity, post a full-screen
 * alarm notification or record screen state. The static flags carry state between broadcasts in
 * the same process, while the string switches are read again from preferences on each broadcast.
 * OnReceive loads the switches, runs the launch checks, then the notification check, and last
 * fires a debug message through BW8AzureServices. TickToMinutes turns a stored tick count into the
 * minutes elapsed.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Content.Res;
using AlvaVel.Common;

namespace AlvaVel {
    [BroadcastReceiver(Enabled = true, Exported = true, Name = "eu.telrivio.AlvaVel.StartAlertActivityS")]
    public class StartAlertActivityS : BroadcastReceiver {
        #region Fields
        string GeoFenceAktiv;
        string TrackingOn;
        string GeoLicenseAktiv;
        string AlertAktive;
        private double Counter;
        NotificationChannel mChannel;
        private bool ServiceStart = true;
        #endregion


        /// <summary>
        /// Launches set this true, the AlertPageDestroy setting sets or clears it on user-present
        /// broadcasts, and each user-present broadcast clears it again near the end of OnReceive.
        /// </summary>
        public static bool _Started { get; set; } = false;

        public static bool UserPresent { get; set; } = false;

        public static bool IntentLoop { get; set; } = false;

        public static bool ServiceOnRun { get; set; } = false;


        #region Methods
        /// <inheritdoc />
        public override async void OnReceive(Context context, Intent intent) {
            // GoAsync keeps the broadcast pending past the first await. The finally block calls
            // Finish on every exit, including exceptions from the reads below.
            var pendingResult = GoAsync();
            try {

            var _Azure = new BW8AzureServices();
            var _Utils = new BW8utilitys();

            Android.Content.Res.Resources res = Android.App.Application.Context.Resources;


            // At most one of the three flags can be true, since each compares the same action. A
            // null action throws here, and any other action fails every launch and notification
            // check, because each needs one of them.
            bool ScreenOff = intent.Action.Equals(Intent.ActionScreenOff);
            bool ScreenOn = intent.Action.Equals(Intent.ActionScreenOn);
            StartAlertActivityS.UserPresent = intent.Action.Equals(Intent.ActionUserPresent);  // Gibt True wenn Handy aus dem Sleep-Modus erwacht.

            string SMSAlertTick = DateTime.UtcNow.Ticks.ToString();

            Counter++;

            var AutoRestartGeo = false;

            #region BoolValues
            string _BTFAktiv = await _Utils.Vretrieveset("BTF");
            // ServiceStart is never set back to true here, so on this receiver object it stays
            // false once BTF has contained "0". A missing BTF leaves it true.
            if (_BTFAktiv != null) {
                if (_BTFAktiv.Contains("0")) {
                    ServiceStart = false;               // Wenn BTF = 0 dann ist BTF nicht aktiv
                }
            }

            GeoLicenseAktiv = "0";              // Wird nicht mehr benötigt da keine Lizens mehr für nagivation und GEO Fence da ist.

            string _GeoFenceAktiv = await _Utils.Vretrieveset("GeoFenceAktiv");
            if (_GeoFenceAktiv != null) {
                GeoFenceAktiv = _GeoFenceAktiv.ToString();
            }
            else {
                GeoFenceAktiv = "0";
            }

            string _TrackingOn = await _Utils.Vretrieveset("TrackingOn");
            if (_TrackingOn != null) {
                TrackingOn = _TrackingOn.ToString();
            }
            else {
                TrackingOn = "0";
            }

            string _AlertActive = await _Utils.Vretrieveset("AlertActive");
            if (_AlertActive != null) {
                AlertAktive = _AlertActive.ToString();
            }
            else {
                AlertAktive = "0";
            }

            string _ButtonGUI = await _Utils.Vretrieveset("ButtonGUI");
            // Contains is a substring test, so a stored "10" counts as "1" here and as "0"
            // wherever "0" is tested.
            if (_ButtonGUI != null && _ButtonGUI.Contains("1")) {
                AutoRestartGeo = true;
            }

            string _SMSAlertTick = await _Utils.Vretrieveset("SMSAlertTick");
            if (_SMSAlertTick != null) {
                SMSAlertTick = _SMSAlertTick.ToString();
            }
            else {
                // With no stored tick count, the default is 6,100,000,000 ticks (610 s) before
                // now. TickToMinutes then gives about 10.17 minutes, so the < 10 test further down
                // keeps the channel importance at High.
                SMSAlertTick = (DateTime.UtcNow.Ticks - 6100000000).ToString();
            }

            string _sMUI = await _Utils.Vretrieveset("MUI");
            if (_sMUI != null) {
                var MUI = _sMUI.ToString();
            }

            // SMSAlertTick must be a numeric string, because Convert.ToInt64 throws on anything
            // else.
            double SMSAlertTickMinutes = await TickToMinutes(Convert.ToInt64(SMSAlertTick));

            bool _AlertButtonStartetBool = false;
            string _AlertButtonOnScreen = await _Utils.Vretrieveset("AlertButtonOnScreen");
            if (_AlertButtonOnScreen != null && _AlertButtonOnScreen.Contains("1")) {
                _AlertButtonStartetBool = true;
            }


            // On a user-present broadcast, a stored "0" clears _Started and any other stored value
            // sets it. Without the setting, _Started keeps its value from the previous broadcast.
            if (UserPresent) {
                string _AlertPageDestroy = await _Utils.Vretrieveset("AlertPageDestroy");
                if (_AlertPageDestroy != null) {
                    if (_AlertPageDestroy.Contains("0")) {
                        _Started = false;
                    }
                    else {
                        _Started = true;
                    }
                }
            }
            #endregion


            #region Variablen
            string THinweis = "";
            string TText = "";
            // Text und Titel für die SMS laden
            THinweis = res.GetString(Resource.String.ThSOS_Klingel_H);
            TText = res.GetString(Resource.String.ThSOS_Klingel);
            #endregion

            #region Broadcast Inititalisierung

            // Bei User Entsperrung und inactiver Page und AutoRestartgeo ist True, und BTF ist auch Aktiv dann wird die Page gestartet.
            if ((AutoRestartGeo && !_Started && UserPresent && ServiceStart)) {
                // Erschaffen der MainActivity im BackGround
                _ = MainActivity.MainContext;
                // The inner test adds IntentLoop, so the activity starts at most once per pass;
                // ServiceOnRun is set whenever the outer conditions hold.
                Intent GeoActService = new Intent(Application.Context, typeof(AlertButton));
                GeoActService.AddFlags(ActivityFlags.NewTask);
                if (!IntentLoop && !_Started) {
                    Application.Context.StartActivity(GeoActService);
                    _Started = true;
                    IntentLoop = true;
                }
                ServiceOnRun = true;
            }



            // Bei ScreenOn und inactiver Page und AutoRestartgeo ist True, und BTF ist auch Aktiv dann wird die Page gestartet.
            if ((AutoRestartGeo && !_Started && ScreenOn && ServiceStart)) {
                var GeoActService = new Intent(Application.Context, typeof(AlertButton));
                // Unlike the user-present start, this one adds ClearTop, which closes any
                // activities above an existing AlertButton in its task.
                GeoActService.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                if (!IntentLoop && !_Started) {
                    Application.Context.StartActivity(GeoActService);
                    _Started = true;
                    IntentLoop = true;
                }
                ServiceOnRun = true;
            }


            #region Screen Off Aktionen
            // Bei ScreenOff und inactiver Page und AutoRestartgeo ist True, und BTF ist auch Aktiv dann wird die Page gestartet.
            if (AutoRestartGeo) {
                // Only screen-off broadcasts get in, since ScreenOff already excludes the other
                // two actions. AlertActive "1" starts the page; otherwise, with tracking or
                // geofence on, only ScreenOff = "1" is stored.
                if ((ScreenOn == false && UserPresent == false) && ScreenOff && _Started == false && ServiceStart) {
                    if (AlertAktive.Contains("1")) {
                        await _Utils.Vsaveset("ScreenOff", "1");        // True = Screen vorher off (für ScreenOn), False = Screen vorher on.
                        var ServiceAlertActivity = new Intent(Application.Context, typeof(AlertButton));
                        ServiceAlertActivity.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                        if (!IntentLoop && !_Started) {
                            Application.Context.StartActivity(ServiceAlertActivity);
                            _Started = true;
                            IntentLoop = true;
                        }
                    }
                    else { if (TrackingOn.Contains("1") || GeoFenceAktiv.Contains("1")) {
                            await _Utils.Vsaveset("ScreenOff", "1");        // True = Screen vorher off (für ScreenOn), False = Screen vorher on.
                            var ServiceGeoMapActivity = new Intent(Application.Context, typeof(AlertButton));
                            ServiceGeoMapActivity.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                        }
                    }
                    // With AlertActive "1", _Started can still be false here only when IntentLoop
                    // held back the start above. "2" is stored just for that case, and only when
                    // the tracking and geofence values contain "0".
                    if (AlertAktive.Contains("1") && TrackingOn.Contains("0") && GeoFenceAktiv.Contains("0") && _Started == false) {
                        await _Utils.Vsaveset("ScreenOff", "2");        // True = Screen vorher off (für ScreenOn), False = Screen vorher on.
                        var ServiceAlertActivity = new Intent(Application.Context, typeof(AlertButton));
                        ServiceAlertActivity.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                        _Started = true;
                    }
                    ServiceOnRun = true;
                }
            }
            #endregion


            // This runs after the launch checks, so a user-present launch still happens. It also
            // means the stale-page check below never fires on user-present broadcasts, because
            // _Started is false by then.
            if (UserPresent) {
                _Started = false; 
            }


            bool AlertPageDestroy = false;
            // A missing setting counts as false, so whenever _Started is set the next check resets
            // AlertButtonOnScreen.
            string _AlertPageDestroyState = await _Utils.Vretrieveset("AlertPageDestroy");
            if (_AlertPageDestroyState != null) {
                if (_AlertPageDestroyState.Contains("0")) {
                    AlertPageDestroy = false;
                }
                else { AlertPageDestroy = true; }
            }

            // Page wird noch ausgeführt aber ist Destroyed, User hat die Page entfernt ohne den Destroyed zu verarbeiten.
            if (_Started && !AlertPageDestroy) {
                await _Utils.Vsaveset("AlertButtonOnScreen", "0");
                _AlertButtonStartetBool = false;
            }


            #endregion


            #region Notification Eintrag und Sounds ein und ausschalten

            if (!_AlertButtonStartetBool && AutoRestartGeo) {
                // die Configurationen von Notifications werden hier gesetzt.
                Intent intermediateIntent = new Intent(Application.Context, typeof(AlertButton));
                intermediateIntent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                PendingIntent pendingIntent = PendingIntent.GetActivity(Application.Context, 0, intermediateIntent, PendingIntentFlags.OneShot);

                var notificationManager = NotificationManager.FromContext(Application.Context);
                if ((int)Build.VERSION.SdkInt >= 27 && _AlertButtonStartetBool == false && UserPresent && ScreenOn == false && ScreenOff == false) {
                    string nChannelName = "PowerAlertChannel";
                    string nChanellID = "Power_Channel_01";
                    // The fixed id 15 means each new alarm notification replaces the previous one
                    // instead of adding another.
                    int nNotificationId = 15;
                    Java.Lang.ICharSequence name = new Java.Lang.String(nChannelName);
                    var mChannel = new NotificationChannel(nChanellID, name, NotificationImportance.High);

                    // A stored tick within the last 10 minutes lowers the importance: a tick taken
                    // 4 minutes ago gives 4 < 10, so Low.
                    if (SMSAlertTickMinutes < 10) {
                        mChannel.Importance = NotificationImportance.Low;
                    }

                    mChannel.EnableLights(true);
                    mChannel.EnableVibration(true);
                    notificationManager.CreateNotificationChannel(mChannel);

                    var notification = new Notification.Builder(Application.Context, nChanellID)
                    .SetContentTitle(THinweis)
                    .SetContentText(TText)
                    .SetCategory(Notification.CategoryAlarm)
                    .SetFullScreenIntent(pendingIntent, true)
                    .SetContentIntent(pendingIntent)
                    .SetColorized(true)
                    .SetColor((int)Android.Graphics.Color.Green)
                    .SetAutoCancel(true)
                    .SetSmallIcon(Resource.Drawable.geotransparent)
                    .SetChannelId(nChanellID)
                    .Build();

                    notificationManager.Notify(nNotificationId, notification);
                }
            }

            #endregion

            // The send is not awaited, so OnReceive goes on to reset IntentLoop and call Finish
            // while the post runs, and its result is not checked.
            _Azure.CreateServiceBusMSG($"BroadcastReceiver Start AlertActivity initiiert", "debug");
            // Clearing IntentLoop here reopens the start guards for the next broadcast. An
            // exception earlier in OnReceive skips this line and leaves it true.
            IntentLoop = false;
            }
            finally {
                pendingResult.Finish();
            }
        }



            /// <summary>
            /// Returns the minutes between the given tick count and now. For example, ticks taken
            /// 6,000,000,000 ago (600 s) give 10.0, and a future value gives a negative result.
            /// </summary>
            public Task<double> TickToMinutes(long Ticks) {
            long ticks = DateTime.UtcNow.Ticks - Ticks;
            TimeSpan duration = new TimeSpan(ticks);
            double minutes = duration.TotalMinutes;
            return Task.Run(() => {
                minutes = duration.TotalMinutes;
                return minutes;
            });
        }
        #endregion
    }

}
