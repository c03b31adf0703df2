using Android.OS;

namespace AlvaVel.BackHelpers
{
    /// <summary>
    /// Gives a bound client in the same process the running SensorService instance; IsBound
    /// is only stored here, the callers set and read it.
    /// </summary>
    public class SensorServiceBinder : Binder
    {
        protected SensorService service;
        public SensorService Service => service;
        public bool IsBound { get; set; }
        public SensorServiceBinder(SensorService service)
        {
            this.service = service;
        }
        public SensorService GetSensorService()
        {
            return service;
        }
    }
}
