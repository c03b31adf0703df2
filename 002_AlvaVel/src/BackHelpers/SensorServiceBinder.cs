using Android.OS;

namespace AlvaVel.BackHelpers
{
    /// <summary>
    /// Gibt einem gebundenen Client im selben Prozess die laufende SensorService-Instanz; IsBound
    /// wird nur hier abgelegt, die Aufrufer setzen und lesen es.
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
