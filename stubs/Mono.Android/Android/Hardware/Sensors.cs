// Stand-in of Android.Hardware's sensors: SensorManager keeps the listeners the app registers,
// and each event the phone feeds (StandIn.Phone.Sensor) reaches the listeners of that sensor type on the main thread.
using System.Collections.Generic;
using System.Linq;

namespace Android.Hardware
{
    public enum SensorType
    {
        All = -1,
        Accelerometer = 1,
        MagneticField = 2,
        Orientation = 3,
        Gyroscope = 4,
        Light = 5,
        Pressure = 6,
        Proximity = 8,
        Gravity = 9,
        LinearAcceleration = 10,
        RotationVector = 11,
        SignificantMotion = 17,
        StepDetector = 18,
        StepCounter = 19,
    }

    public enum SensorDelay
    {
        Normal = 3,
    }

    public enum SensorStatus
    {
    }

    public class Sensor : Java.Lang.Object
    {
        static readonly Dictionary<SensorType, Sensor> all = new Dictionary<SensorType, Sensor>();

        Sensor(SensorType type)
        {
            Type = type;
        }

        public SensorType Type { get; }

        public string Name => "Stand-in " + Type;

        public string Vendor => "StandIn";

        public override string ToString() => "{Sensor name=\"" + Name + "\", vendor=\"" + Vendor + "\", version=1, type=" + (int)Type + "}";

        internal static Sensor Of(SensorType type)
        {
            lock (all)
            {
                if (!all.TryGetValue(type, out var sensor))
                    all[type] = sensor = new Sensor(type);
                return sensor;
            }
        }
    }

    public class SensorEvent : Java.Lang.Object
    {
        internal SensorEvent(Sensor sensor, float[] values, long timestamp)
        {
            Sensor = sensor;
            Values = values.ToList();
            Timestamp = timestamp;
        }

        public Sensor Sensor { get; }

        public IList<float> Values { get; }

        public long Timestamp { get; }
    }

    public interface ISensorEventListener
    {
        void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy);
        void OnSensorChanged(SensorEvent e);
    }

    public class SensorManager : Java.Lang.Object
    {
        internal static readonly List<(ISensorEventListener Listener, Sensor Sensor)> Registered = new List<(ISensorEventListener, Sensor)>();

        /// <summary>The phone's sensors (all the stand-in phone knows of).</summary>
        public Sensor GetDefaultSensor(SensorType type) => type == SensorType.All ? null : Sensor.Of(type);

        public IList<Sensor> GetSensorList(SensorType type)
        {
            var types = new[] { SensorType.Accelerometer, SensorType.MagneticField, SensorType.Gyroscope, SensorType.StepDetector, SensorType.StepCounter };
            return types.Where(t => type == SensorType.All || t == type).Select(Sensor.Of).ToList();
        }

        public bool RegisterListener(ISensorEventListener listener, Sensor sensor, SensorDelay samplingPeriod)
        {
            if (listener == null || sensor == null)
                return false;
            lock (Registered)
                Registered.Add((listener, sensor));
            return true;
        }

        public void UnregisterListener(ISensorEventListener listener)
        {
            lock (Registered)
                Registered.RemoveAll(r => r.Listener == listener);
        }

        internal static void Deliver(SensorType type, float[] values, long timestamp)
        {
            var sensor = Sensor.Of(type);
            List<ISensorEventListener> listeners;
            lock (Registered)
                listeners = Registered.Where(r => r.Sensor == sensor).Select(r => r.Listener).Distinct().ToList();
            foreach (var listener in listeners)
                StandIn.Phone.OnMainThread(() => listener.OnSensorChanged(new SensorEvent(sensor, values, timestamp)));
        }
    }
}
