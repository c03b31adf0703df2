/*
 * Drives a Quick Settings tile from settings stored in the NEUSP shared preferences. When the tile
 * starts listening it flashes, then measures the minutes elapsed since the stored LCSTick and
 * GFSTick timestamps against limits, and keeps the tile blinking for about 100 seconds if either
 * is stale. Stopping listening cancels that blinking through the shared CancellationTokenSource
 * and shows the off icon. A tap opens AlertButton while the device is locked and MainActivity
 * otherwise. Unbinding, and destruction when fine location is allowed, start LocationUpdate2020 as
 * a foreground service if it is not already running, reporting errors through SendToast.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Service.QuickSettings;
using Android.Widget;
using AlvaVel;
using AlvaVel.BackHelpers;
using AlvaVel.Common;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AlvaVel.Services
{
    [Service(Name = "eu.telrivio.AlvaVel.Services.QSTileService",
            Exported = true,
            Enabled = true,
            Icon = "@drawable/Icon_Pixel",
            Label = "EUS",
            Permission = Android.Manifest.Permission.BindQuickSettingsTile)]

    [IntentFilter(new[] { "android.service.quicksettings.action.QS_TILE" })]  //Our application now responding with this Action
    public class QSTileService : TileService
    {
        // Per-instance lock that orders Vsaveset writes from this object only; UserPowerService
        // writes the same preferences under its own lock.
        private object thisLock = new object();
        // The last stored timestamps as tick strings and the minutes elapsed since them, refreshed
        // on each OnStartListening.
        string LCSTick;
        string GFSTick;
        double LCSMinutes;
        double GFSMinutes;
        // Owned by the current listening session: OnStartListening replaces it and OnStopListening
        // cancels it, which ends the blink loop through the token passed to Task.Delay.
        CancellationTokenSource blinkCts;

        // async void, so the framework call returns at the first await and the checks and blinking
        // continue as continuations.
        public override async void OnStartListening()
        {
            base.OnStartListening();
            // Cancel a blink loop left from an earlier session so it stops at its next delay
            // instead of fighting the new one over the tile state.
            blinkCts?.Cancel();
            blinkCts = new CancellationTokenSource();
            var blinkToken = blinkCts.Token;
            // Every flag starts true; only LCCheck and GFCheck are changed below, and any false
            // flag starts the long blink.
            bool PWCheck = true;    // check for power allow
            bool SMSCheck = true;   // check for SMS ini allow
            bool GFCheck = true;   // check for GeoFence ini need
            bool LCCheck = true;   // check for LocationUpdate ini allow

            // Active, Inactive, Active flash with 400 ms gaps and a 1 s pause; these delays ignore
            // blinkToken, so cancelling cannot cut them short.
            await SetTitle(true);
            await Task.Delay(400);
            await SetTitle(false);
            await Task.Delay(400);
            await SetTitle(true);
            await Task.Delay(1000);


            bool AllowFineLocation = false;
            // Fine location counts as allowed only when the stored value contains "1"; a missing
            // key leaves it false and skips the location check.
            var AllowFinelocationRaw = await Vretrieveset("AllowFineLocation");
            if (AllowFinelocationRaw != null && AllowFinelocationRaw.Contains("1"))
                AllowFineLocation = true;

            if (AllowFineLocation)
            {
                var LCSTickRaw = await Vretrieveset("LCSTick");

                // A missing LCSTick falls back to the current time, giving an elapsed time near
                // zero.
                if (LCSTickRaw != null)
                    LCSTick = LCSTickRaw.ToString();
                else
                    LCSTick = DateTime.UtcNow.Ticks.ToString();

                // A stored value that is not a whole number makes Convert.ToInt64 throw here.
                LCSMinutes = await TickToMinutes(Convert.ToInt64(LCSTick));

                // Check if Location ini is bigger than 3 mins
                var UpdateIntervalInMillisecondsRaw = await Vretrieveset("UpdateIntervalInMilliseconds");
                if (UpdateIntervalInMillisecondsRaw != null)
                    UpdateIntervalInMillisecondsRaw.ToString();

                double UpdateIntervalInMillisecondsMinutes = (((Convert.ToDouble(UpdateIntervalInMillisecondsRaw) / 1000) / 60));

                // Example: LCSTick 4 minutes old against a 3-minute interval gives 4 > 3, so
                // LCCheck fails and the tile blinks.
                if (LCSMinutes > UpdateIntervalInMillisecondsMinutes)
                    LCCheck = false;

            }



            bool GeoFenceAktiv = false;
            var GeoFenceAktivRaw = await Vretrieveset("GeoFenceAktiv");
            // Same rule as fine location: the geofence check runs only when GeoFenceAktiv contains
            // "1".
            if (GeoFenceAktivRaw != null && GeoFenceAktivRaw.Contains("1"))
                GeoFenceAktiv = true;
            if (GeoFenceAktiv == true)
            {
                var GFSTickRaw = await Vretrieveset("GFSTick");

                if (GFSTickRaw != null)
                    GFSTick = GFSTickRaw.ToString();
                else
                    GFSTick = DateTime.UtcNow.Ticks.ToString();

                GFSMinutes = await TickToMinutes(Convert.ToInt64(GFSTick));

                // Fixed 2-minute limit: a GFSTick 5 minutes old gives 5 > 2 and fails; a missing
                // GFSTick falls back to now and passes.
                if (GFSMinutes > 2)
                    GFCheck = false;
            }


            // PWCheck and SMSCheck stay true in this method, so only a stale location or geofence
            // timestamp reaches the blink loop.
            if (PWCheck == false || SMSCheck == false || LCCheck == false || GFCheck == false)
            {
                // Each pass waits 10 × 1400 ms plus 4 × 700 ms = 16.8 s, so six passes last about
                // 100.8 s unless blinkToken is cancelled.
                int counter = 0;
                // Cancellation surfaces as OperationCanceledException from Task.Delay and is
                // swallowed, leaving the tile in whatever state it was last given.
                try
                {
                    do
                    {
                        await Task.Delay(1400, blinkToken);
                        await SetTitle(false);
                        await Task.Delay(1400, blinkToken);
                        await SetTitle(true);
                        await Task.Delay(1400, blinkToken);
                        await SetTitle(false);
                        await Task.Delay(1400, blinkToken);
                        await SetTitle(true);
                        await Task.Delay(1400, blinkToken);
                        await SetTitle(true);
                        await Task.Delay(700, blinkToken);
                        await SetTitle(true);
                        await Task.Delay(700, blinkToken);
                        await SetTitle(true);
                        await Task.Delay(700, blinkToken);
                        await SetTitle(true);
                        await Task.Delay(700, blinkToken);
                        await Task.Delay(1400, blinkToken);
                        await SetTitle(false);
                        await Task.Delay(1400, blinkToken);
                        await SetTitle(true);
                        await Task.Delay(1400, blinkToken);
                        await SetTitle(false);
                        await Task.Delay(1400, blinkToken);
                        await SetTitle(true);
                        await Task.Delay(1400, blinkToken);
                        counter++;
                    } while (counter < 6);
                }
                catch (OperationCanceledException)
                {
                }
            }
            else
            {
                // With every check passing, the tile is simply left Active.
                await SetTitle(true);
            }

        }

        public override void OnClick()
        {
            base.OnClick();
            // IsLocked is true while the device is locked, which routes the tap to AlertButton
            // instead of MainActivity.
            if (IsLocked)
            {
                var toClick = new Intent(this, typeof(AlvaVel.Common.AlertButton));
                // NewTask is required because the activity is started from a service context;
                // ClearTop reuses an existing instance by closing activities above it.
                toClick.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                StartActivity(toClick);
            }
            else
            {
                var toClick = new Intent(this, typeof(MainActivity));
                toClick.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                StartActivity(toClick);
            }
        }


        public override void OnTileAdded()
        {
            base.OnTileAdded();
        }

        public override void OnTileRemoved()
        {
            base.OnTileRemoved();
        }

        // Reads settings after base.OnDestroy and may start LocationUpdate2020; as async void, the
        // work continues after the framework call returns.
        public override async void OnDestroy()
        {
            base.OnDestroy();
            Helpers.utilitys _Utils = new Helpers.utilitys();

            // Unlike OnStartListening, a missing AllowFineLocation key counts as allowed here;
            // only a stored value containing "0" prevents the start.
            bool AllowFineLocation = true;
            String JobSchedulerMSG = "";
            String TrackingOn = "";
            String GeoLicenseAktiv = "";
            String GeoFenceAktiv = "";

            var AllowFinelocationRaw = await _Utils.Vretrieveset("AllowFineLocation");
            if (AllowFinelocationRaw != null && AllowFinelocationRaw.ToString().Contains("0"))
                AllowFineLocation = false;


            // Missing flags default to "0".
            var GeoFenceAktivRaw = await _Utils.Vretrieveset("GeoFenceAktiv");
            if (GeoFenceAktivRaw != null)
                GeoFenceAktiv = GeoFenceAktivRaw.ToString();
            else
                GeoFenceAktiv = "0";


            var GeoLicenseAktivRaw = await _Utils.Vretrieveset("GeoLicenseAktiv");
            if (GeoLicenseAktivRaw != null)
                GeoLicenseAktiv = GeoLicenseAktivRaw.ToString();
            else
                GeoLicenseAktiv = "0";


            var TrackingOnRaw = await _Utils.Vretrieveset("TrackingOn");
            if (TrackingOnRaw != null)
                TrackingOn = TrackingOnRaw.ToString();
            else
                TrackingOn = "0";


            if (AllowFineLocation)
            {
                try
                {
                    var intentLocUpdate = new Intent(Android.App.Application.Context, typeof(LocationUpdate2020));

                    // The service is started only when IsServiceRunning finds no match, so a
                    // running instance is not started again.
                    if (IsServiceRunning(typeof(LocationUpdate2020)) == false)
                        Android.App.Application.Context.StartForegroundService(intentLocUpdate);


                    JobSchedulerMSG = "Location Update Service wurde gestartet. " + JobSchedulerMSG;
                }
                catch (Exception ex)
                {
                    var info1 = ex.Message.ToString();
                    JobSchedulerMSG = JobSchedulerMSG + " LUS err " + ex.Message.ToString();
                    try
                    {
                        // SendToast shows the message only when ADMLicense contains "1", so errors
                        // are otherwise silent; failures thrown while starting it are ignored.
                        SendToast(JobSchedulerMSG);
                    }
                    catch { }
                }

                if ((GeoLicenseAktiv.Contains("1")) && (TrackingOn.Contains("1") != true))
                    if (GeoFenceAktiv.Contains("1") == true)
                    {
                    }
            }

        }

        public override void OnStopListening()
        {
            base.OnStopListening();
            // Cancelling ends any blink loop at its next delay before the tile is reset to the off
            // icon and Inactive state; failures updating the tile are ignored.
            blinkCts?.Cancel();
            try
            {
                Tile qsTile = QsTile;

                qsTile.Icon = Icon.CreateWithResource(this, Resource.Drawable.Icon_Pixel_Off);
                qsTile.Label = "EUS";
                qsTile.State = TileState.Inactive;

                qsTile.UpdateTile();
            }
            catch
            {

            }
        }

        // Starts LocationUpdate2020 whenever the tile service is unbound and it is not already
        // running, without the AllowFineLocation check that OnDestroy applies.
        public override bool OnUnbind(Intent intent)
        {
            base.OnUnbind(intent);
            String JobSchedulerMSG = "";
            try
            {
                var intentLocUpdate = new Intent(Android.App.Application.Context, typeof(LocationUpdate2020));

                if (IsServiceRunning(typeof(LocationUpdate2020)) == false)
                    Android.App.Application.Context.StartForegroundService(intentLocUpdate);

                JobSchedulerMSG = "Location Update Service wurde gestartet. " + JobSchedulerMSG;
            }
            catch (Exception ex)
            {
                JobSchedulerMSG = JobSchedulerMSG + " LUS err " + ex.Message.ToString();
                try
                {
                    SendToast(JobSchedulerMSG);
                }
                catch { }
            }
            catch { }
            // Returning true asks Android to call OnRebind rather than OnBind when a client binds
            // again.
            return true;
        }

        public override IBinder OnBind(Intent intent)
        {
            return base.OnBind(intent);
        }



        // Reads ADMLicense on a worker thread and, only if it contains "1", posts the toast to the
        // main looper, because the continuation may not run on a thread that has a looper.
        public async void SendToast(String message)
        {
            String ADMLicenseActive = "0";
            Helpers.utilitys _Utils = new Helpers.utilitys();
            var ADMLicense = await _Utils.Vretrieveset("ADMLicense");
            if (ADMLicense != null)
                ADMLicenseActive = ADMLicense.ToString();
            else
                ADMLicenseActive = "0";

            if (ADMLicenseActive.Contains("1"))
            {
                new Handler(Looper.MainLooper).Post(() =>
                {
                    try
                    {
                        Toast.MakeText(Android.App.Application.Context, message, ToastLength.Long).Show();
                    }
                    catch
                    {

                    }

                });

            }
        }


        // Matches when a running service's short class name appears inside the managed type's
        // string name; a substring match is enough.
        public bool IsServiceRunning(System.Type ClassTypeof)
        {
            var activityManager = Application.Context.GetSystemService(Context.ActivityService).Class.GetResource("UserPoweerService");

            // int.MaxValue asks for as many entries as the system will return.
            foreach (var service in ((ActivityManager)ApplicationContext.GetSystemService(ActivityService)).GetRunningServices(int.MaxValue))
            {
                if (ClassTypeof.ToString().Contains(service.Service.ShortClassName))
                {
                    return true;
                }
            }
            return false;
        }

        // Reads one string from the NEUSP preferences on a thread-pool thread; a missing key
        // yields null, which callers treat as off or replace with a default.
        public async Task<string> Vretrieveset(String VarName)
        {
            return await Task.Run(() =>
            {
                var prefs = Android.App.Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
                return prefs.GetString(VarName, null);
            });
        }

        // Writes one string under thisLock on a thread-pool thread; passing null as value removes
        // the key, as SharedPreferences defines.
        public async Task<bool> Vsaveset(String VarName, String value)
        {

            return await Task.Run(() =>
            {
                lock (thisLock)
                {


                    var prefs = Android.App.Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
                    var prefEditor = prefs.Edit();
                    prefEditor.PutString(VarName, value);
                    prefEditor.Apply();
                    prefEditor.Commit();
                    prefEditor.Dispose();
                    return true;

                }
            });
        }


        // The difference is taken when the method is called, not when the task runs: ticks from 90
        // seconds ago give 1.5 minutes, and a future tick gives a negative value.
        public Task<double> TickToMinutes(long Ticks)
        {

            long dif = DateTime.UtcNow.Ticks - Ticks;
            TimeSpan time = new TimeSpan(dif);
            return Task.Run(() =>
            {
                return time.TotalMinutes;
            });
        }

        // Sets the tile's state rather than its text: always the normal icon and label "EUS",
        // Active for true and Inactive for false, then UpdateTile pushes the change, all on a
        // thread-pool thread.
        public async Task<bool> SetTitle(bool state)
        {

            return await Task.Run(() =>
            {
                Tile qsTile = QsTile;

                qsTile.Icon = Icon.CreateWithResource(this, Resource.Drawable.Icon_Pixel);
                qsTile.Label = "EUS";

                if (state == true)
                    qsTile.State = TileState.Active;

                if (state == false)
                    qsTile.State = TileState.Inactive;

                qsTile.UpdateTile();
                return true;

            });


        }


    }
}
