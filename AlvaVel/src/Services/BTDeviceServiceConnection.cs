using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Java.Lang;

namespace AlvaVel.Services
{
    /// <summary>
    /// Binds the Bluetooth LE service and starts its work once connected.
    /// </summary>
    public class BTDeviceServiceConnection : Java.Lang.Object, IServiceConnection
    {
        protected BlueToothLEBinder binder;

        public BlueToothLEBinder Binder
        {
            get { return binder; }
            set { binder = value; }
        }

        /// <summary>
        /// The empty delegate keeps the event non-null, so it can be raised without a null check.
        /// </summary>
        public event EventHandler<ServiceConnectedEventArgs> ServiceConnected = delegate { };

        public BTDeviceServiceConnection(BlueToothLEBinder binder)
        {
            if (binder != null)
            {
                this.binder = binder;
            }
        }

        public async void OnServiceConnected(ComponentName name, IBinder service)
        {
          

                // A binder of any other type is ignored, and IsBound is left unchanged.
                if (service is BlueToothLEBinder serviceBinder)
                {
                    binder = serviceBinder;
                    binder.IsBound = true;

                    Android.Util.Log.Debug("ServiceConnection", "OnServiceConnected Called");

                    // Raised before the services start, so subscribers get the binder first.
                    ServiceConnected(this, new ServiceConnectedEventArgs() { Binder = service });
                    
                    await serviceBinder.Service.ServiceBinderStartServices();
                }
  
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            // Expects binder to have been set by the constructor or by OnServiceConnected.
            binder.IsBound = false;
            Android.Util.Log.Debug("ServiceConnection", "Service unbound");
        }

        public async Task<string> Vretrieveset(string VarName)
        {
            // Returns null for a key that was never saved. The delay only makes the method
            // asynchronous.
            var prefs = Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
            string somePref = prefs.GetString(VarName, null);


            await Task.Delay(1);
            return somePref;
        }
    }
}
