/*
 * Holds one process-wide object that starts and binds the app's background services and hands out
 * the bound instances. The static constructor builds the single instance. Its constructor starts
 * and binds the location and binder-listener services on thread-pool tasks, then calls StartSensor
 * and StartBTDevice, which read stored flags and start their service only when those flags allow.
 * Each connection's ServiceConnected is forwarded through a matching App event, and each service
 * property reads that connection's Binder, so callers must wait for the event before reading the
 * property.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using AlvaVel.BackHelpers;
using AlvaVel.Common;
using AlvaVel.Helpers;
using AlvaVel.Services;
using AndroidX.Core.App;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaVel
{
    public class App
    {


		/// <summary>
		/// Each connection field is assigned inside the background task that binds it. The sensor
		/// and Bluetooth ones are assigned only when their stored flags allow, so any of them can
		/// still be null when read.
		/// </summary>
		protected LocationUpdate2020Connection locationUpdateServiceConnection;
        protected ServiceBinderListnerConnection serviceBinderListnerConnection;
        protected SensorServiceConnection sensorServiceConnection;
        protected BTDeviceServiceConnection btdeviceServiceConnection;
        private static App current;
        /// <summary>
        /// This is the only instance, created once by the static constructor; the protected
        /// constructor keeps other code from making more.
        /// </summary>
        public static App Current
        {
            get
            {
                return current;
            }
        }
        /// <summary>
        /// Binder stays null until the system calls back after BindService, so read this only after
        /// LocationServiceConnected has fired; before that it throws.
        /// </summary>
        public LocationUpdate2020 LocationUpdateService
        {
            get
            {
                if (locationUpdateServiceConnection.Binder == null)
                    throw new System.Exception("Service not bound yet");
                return locationUpdateServiceConnection.Binder.Service;
            }
        }
        public ServiceBinderListner ServiceBinderListner
        {
            get
            {
                if (serviceBinderListnerConnection.Binder == null)
                    throw new System.Exception("Service not bound yet");
                return serviceBinderListnerConnection.Binder.Service;
            }
        }
        /// <summary>
        /// SensorService is bound only when StartSensor found its flags set, so with SensorState
        /// off this property never becomes usable.
        /// </summary>
        public SensorService SensorService
        {
            get
            {
                if (sensorServiceConnection.Binder == null)
                    throw new System.Exception("Service not bound yet");
                return sensorServiceConnection.Binder.Service;
            }
        }
        /// <summary>
        /// This is usable only after StartBTDevice found BTDeviceActive on and
        /// BTDeviceServiceConnected has fired.
        /// </summary>
        public BluetoothConnectionHandler BTDeviceService
        {
            get
            {
                if (btdeviceServiceConnection.Binder == null)
                    throw new System.Exception("Service not bound yet");
                return btdeviceServiceConnection.Binder.Service;
            }
        }

        /// <summary>
        /// Each event starts with an empty delegate, so raising it with no subscribers does not
        /// throw. Each one re-raises its connection's ServiceConnected with App as sender.
        /// </summary>
        public event EventHandler<ServiceConnectedEventArgs> LocationServiceConnected = delegate { };
        public event EventHandler<ServiceConnectedEventArgs> ServiceBinderListnerConnected = delegate { };
        public event EventHandler<ServiceConnectedEventArgs> SensorServiceConnected = delegate { };
        public event EventHandler<ServiceConnectedEventArgs> BTDeviceServiceConnected = delegate { };


        static App()
        {
            current = new App();
        }
        protected readonly string logTag = "App";

        /// <summary>
        /// This runs from the static constructor on the first use of App. StartSensor and
        /// StartBTDevice are async void and return at their first await, so the constructor
        /// finishes before their flags are read.
        /// </summary>
        protected App()
        {
            // new Task(...).Start() runs the start and bind calls on the thread pool rather than
            // on the caller's thread.
            new Task(() =>
            {
                Log.Debug(logTag, "Calling StartService");
                // Starting the service as well as binding it keeps it alive after the binding
                // ends. A service started this way must itself call StartForeground promptly, as
                // Android requires.
                global::Android.App.Application.Context.StartForegroundService(new Intent(global::Android.App.Application.Context, typeof(LocationUpdate2020)));

                locationUpdateServiceConnection = new LocationUpdate2020Connection(null);
                locationUpdateServiceConnection.ServiceConnected += (sender, e) =>
                {
                    Log.Debug(logTag, "Service Connected");
                    LocationServiceConnected(this, e);
                };
                Intent locationUpdateServiceIntent = new Intent(global::Android.App.Application.Context, typeof(LocationUpdate2020));
                Log.Debug(logTag, "Calling service binding");
                // Bind.AutoCreate creates the service if it is not already running when the bind
                // happens.
                global::Android.App.Application.Context.BindService(locationUpdateServiceIntent, locationUpdateServiceConnection, Bind.AutoCreate);
            }).Start();


            new Task(() =>
            {
                Log.Debug(logTag, "Calling StartService");
                global::Android.App.Application.Context.StartForegroundService(new Intent(global::Android.App.Application.Context, typeof(ServiceBinderListner)));

                serviceBinderListnerConnection = new ServiceBinderListnerConnection(null);
                serviceBinderListnerConnection.ServiceConnected += (sender, e) =>
                {
                    Log.Debug(logTag, "Service Connected");
                    ServiceBinderListnerConnected(this, e);
                };
                Intent ServiceBinderListnerIntent = new Intent(global::Android.App.Application.Context, typeof(ServiceBinderListner));
                Log.Debug(logTag, "Calling service binding");
                global::Android.App.Application.Context.BindService(ServiceBinderListnerIntent, serviceBinderListnerConnection, Bind.AutoCreate);
            }).Start();


            StartSensor();
            StartBTDevice();

        }

        /// <summary>
        /// Starts SensorService only if the stored SensorState contains "1" and PowerState does
        /// not; a null read counts as off. Example: SensorState "1" with PowerState "0" starts it,
        /// while PowerState "1" skips it and leaves sensorServiceConnection null.
        /// </summary>
        protected async void StartSensor()
        {
            utilitys _util = new utilitys();

            bool SensorState = false;
            var temp = await _util.Vretrieveset("SensorState");
            if(temp != null && temp.Contains("1"))
            {
                SensorState = true;
            }

                
            bool PowerState = false;
            temp = await _util.Vretrieveset("PowerState");
            if(temp != null && temp.Contains("1"))
            {
                PowerState = true;
            }

            if (SensorState == true && !PowerState)
            {
                new Task(() =>
                {
                    Log.Debug(logTag, "Calling StartService");
                    global::Android.App.Application.Context.StartForegroundService(new Intent(global::Android.App.Application.Context, typeof(SensorService)));
                    sensorServiceConnection = new SensorServiceConnection(null);
                    sensorServiceConnection.ServiceConnected += (sender, e) =>
                    {
                        Log.Debug(logTag, "Service Connected");
                        SensorServiceConnected(this, e);
                    };
                    Intent SensorServiceIntent = new Intent(global::Android.App.Application.Context, typeof(SensorService));
                    Log.Debug(logTag, "Calling service binding");
                    global::Android.App.Application.Context.BindService(SensorServiceIntent, sensorServiceConnection, Bind.AutoCreate);
                }).Start();
            }
        }

        /// <summary>
        /// Uses the same pattern for BluetoothConnectionHandler, gated only by BTDeviceActive.
        /// Because the test is Contains, a value such as "10" also counts as on.
        /// </summary>
        protected async void StartBTDevice()
        {

            utilitys _util = new utilitys();

            bool BTDeviceActive = false;
            var temp = await _util.Vretrieveset("BTDeviceActive");
            if (temp != null && temp.Contains("1"))
            {
                BTDeviceActive = true;
            }

            if (BTDeviceActive)
            {
                new Task(() =>
                {
                    Log.Debug(logTag, "Calling StartService");
                    global::Android.App.Application.Context.StartForegroundService(new Intent(global::Android.App.Application.Context, typeof(BluetoothConnectionHandler)));
                    btdeviceServiceConnection = new BTDeviceServiceConnection(null);
                    btdeviceServiceConnection.ServiceConnected += (sender, e) =>
                    {
                        Log.Debug(logTag, "Service Connected");
                        BTDeviceServiceConnected(this, e);
                    };
                    Intent ConnectServiceIntent = new Intent(global::Android.App.Application.Context, typeof(BluetoothConnectionHandler));
                    Log.Debug(logTag, "Calling service binding");
                    global::Android.App.Application.Context.BindService(ConnectServiceIntent, btdeviceServiceConnection, Bind.AutoCreate);
                }).Start();
            }
        }
    }
}
