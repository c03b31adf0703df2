using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using AlvaVel.Common;
using AlvaVel.Helpers;

namespace AlvaVel.Services
{
    /// <summary>
    /// The "Service Binder" service (switch SBS in the settings): a foreground service that App
    /// starts and binds. Every minute it writes SBSTick and checks the location service by its
    /// LCSTick: if that is older than two query intervals (at least 5 minutes), it restarts
    /// LocationUpdate2020; if the service stays silent after that too, it sets LCSError to "1", which the
    /// settings report as a fault of the geo services. SBS "0" stops the service.
    /// </summary>
    [Service(Name = "eu.telrivio.AlvaVel.Services.ServiceBinderListner", Exported = false)]
    public class ServiceBinderListner : Service
    {
        private const string TAG = "ServiceBinderListner";
        private const int NotifyID = 12;
        private const int TickMilliseconds = 60000;

        private IBinder binder;
        private System.Threading.Timer _timer;
        private bool _restartedLocation;

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            ForegroundNotice.Start(this, NotifyID, "Hintergrunddienste werden überwacht.");
            if (_timer == null)
            {
                _timer = new System.Threading.Timer(OnTick, null, 0, TickMilliseconds);
            }
            return StartCommandResult.Sticky;
        }

        public override IBinder OnBind(Intent intent)
        {
            binder = new ServiceBinderListnerBinder(this);
            return binder;
        }

        public override void OnDestroy()
        {
            _timer?.Dispose();
            _timer = null;
            base.OnDestroy();
        }

        private async void OnTick(object state)
        {
            utilitys _Utils = new utilitys();
            try
            {
                string SBS = await _Utils.Vretrieveset("SBS");
                if (SBS != null && SBS.Contains("0"))
                {
                    StopSelf();
                    return;
                }
                await _Utils.Vsaveset("SBSTick", DateTime.UtcNow.Ticks.ToString());
                await CheckLocationService(_Utils);
            }
            catch (Exception e)
            {
                Log.Info(TAG, e.Message);
            }
        }

        private async Task CheckLocationService(utilitys _Utils)
        {
            string LCS = await _Utils.Vretrieveset("LCS");
            string AllowFineLocation = await _Utils.Vretrieveset("AllowFineLocation");
            if ((LCS != null && LCS.Contains("0")) || (AllowFineLocation != null && AllowFineLocation.Contains("0")))
            {
                return;
            }
            string LCSTick = await _Utils.Vretrieveset("LCSTick");
            if (LCSTick == null || !long.TryParse(LCSTick, out long ticks))
            {
                return;
            }

            double intervalMinutes = 5;
            string interval = await _Utils.Vretrieveset("UpdateIntervalInMilliseconds");
            if (interval != null && double.TryParse(interval, out double ms))
            {
                intervalMinutes = Math.Max(intervalMinutes, 2 * ms / 60000);
            }

            double minutes = new TimeSpan(DateTime.UtcNow.Ticks - ticks).TotalMinutes;
            if (minutes <= intervalMinutes)
            {
                _restartedLocation = false;
                return;
            }
            if (_restartedLocation)
            {
                await _Utils.Vsaveset("LCSError", "1");
                return;
            }
            _restartedLocation = true;
            Log.Info(TAG, "LocationUpdate2020 seit " + minutes.ToString("0.0") + " Minuten ohne Meldung, Neustart");
            Application.Context.StartForegroundService(new Intent(Application.Context, typeof(LocationUpdate2020)));
        }
    }

    /// <summary>
    /// Gives a bound client in the same process the running ServiceBinderListner instance.
    /// </summary>
    public class ServiceBinderListnerBinder : Binder
    {
        protected ServiceBinderListner service;
        public ServiceBinderListner Service => service;
        public bool IsBound { get; set; }
        public ServiceBinderListnerBinder(ServiceBinderListner service)
        {
            this.service = service;
        }
    }
}
