/*
 * Reacts to the charger being connected or disconnected by recording PowerState in the NEUSP
 * preferences and starting or stopping SensorService. A broadcast whose CHECK extra contains
 * "QSCHECK" only records PowerCheck as PASSED. Preference access runs on thread-pool threads, and
 * GoAsync keeps the broadcast open across those awaits.
 */
using AlvaVel;
using AlvaVel.BackHelpers;
using System;
using System.Threading.Tasks;
using static Android.App.ActivityManager.RunningAppProcessInfo;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Net;
using Android.Util;

namespace AlvaVel.Services
{
    [BroadcastReceiver(Enabled = true, Exported = true, Name = "eu.telrivio.AlvaVel.Services.UserPowerService", Permission = Android.Manifest.Permission.BindJobService)]
    [IntentFilter(new string[] { Android.Content.Intent.ActionPowerConnected, Android.Content.Intent.ActionPowerDisconnected })]
    public class UserPowerService : BroadcastReceiver
    {
        private object thisLock = new object();
        bool PowerOff = false;
        bool PowerOn = false;



        public override async void OnReceive(Context context, Intent intent)
        {
            // GoAsync lets the awaits outlive OnReceive's return; each path must end in
            // pendingResult.Finish, as both the early return and the end of the method do.
            var pendingResult = GoAsync();
            String ServiceCheck = intent.GetStringExtra("CHECK");


            bool SensorServiceStarted = false;
            // Read before any write, so the power-on branch acts on the flag's value from when the
            // broadcast arrived.
            var SensorServiceStartedRaw = await Vretrieveset("SensorServiceStarted");
            if (SensorServiceStartedRaw != null && SensorServiceStartedRaw.Contains("1"))
                SensorServiceStarted = true;


            if (ServiceCheck != null)
            {
                if (ServiceCheck.Contains("QSCHECK"))
                {
                    await Vsaveset("PowerCheck", "PASSED");
                    pendingResult.Finish();
                    return;
                }

            }
            else
            {
                // Writing null removes PowerCheck; a CHECK value without "QSCHECK" leaves it
                // unchanged and falls through to the power handling.
                await Vsaveset("PowerCheck", null);
            }


            // Any other action leaves both flags false, so only the PowerCheck handling above
            // takes effect.
            PowerOn = intent.Action.Equals(Android.Content.Intent.ActionPowerConnected);
            PowerOff = intent.Action.Equals(Android.Content.Intent.ActionPowerDisconnected);



            if (PowerOff == true)
            {
                await Vsaveset("PowerState", "0");


                Boolean SensorState = false;
                var iniVarRaw = await Vretrieveset("SensorState");
                if (iniVarRaw != null && iniVarRaw.Contains("1"))
                    SensorState = true;


                // On disconnect, SensorService starts only when SensorState contains "1".
                if (SensorState)
                {

                    Intent intentSensorService = new Intent(Android.App.Application.Context, typeof(AlvaVel.BackHelpers.SensorService));
                    Android.App.Application.Context.StartService(intentSensorService);

                }


            }


            if (PowerOn == true)
            {
                await Vsaveset("PowerState", "1");

                if (SensorServiceStarted)
                {
                    // The flag is reset before stopping, so a later connect stops SensorService
                    // again only after the flag is set back to "1".
                    await Vsaveset("SensorServiceStarted", "0");

                    Intent intentSensorService = new Intent(Android.App.Application.Context, typeof(AlvaVel.BackHelpers.SensorService));
                    Android.App.Application.Context.StopService(intentSensorService);
                }


            }

            pendingResult.Finish();




        }



        public async Task<string> Vretrieveset(String VarName)
        {
            return await Task.Run(() =>
            {
                var prefs = Android.App.Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
                return prefs.GetString(VarName, null);
            });
        }

        // thisLock belongs to this receiver instance, so it orders only this object's writes; null
        // as value removes the key.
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






    }
}
