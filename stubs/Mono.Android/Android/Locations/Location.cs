// Stand-in of Android.Locations.Location: one position fix.
namespace Android.Locations
{
    public class Location : Java.Lang.Object
    {
        public Location(string provider)
        {
            Provider = provider;
        }

        public Location(Location l)
        {
            Provider = l.Provider;
            Latitude = l.Latitude;
            Longitude = l.Longitude;
            Altitude = l.Altitude;
            Accuracy = l.Accuracy;
            Speed = l.Speed;
            Bearing = l.Bearing;
            Time = l.Time;
        }

        public string Provider { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public float Accuracy { get; set; }
        public float Speed { get; set; }
        public float Bearing { get; set; }
        public long Time { get; set; }

        public float DistanceTo(Location dest)
        {
            float[] results = new float[1];
            DistanceBetween(Latitude, Longitude, dest.Latitude, dest.Longitude, results);
            return results[0];
        }

        /// <summary>Great-circle distance in metres (results[0]).</summary>
        public static void DistanceBetween(double startLatitude, double startLongitude, double endLatitude, double endLongitude, float[] results)
        {
            const double r = 6371008.8;
            double dLat = (endLatitude - startLatitude) * System.Math.PI / 180;
            double dLon = (endLongitude - startLongitude) * System.Math.PI / 180;
            double a = System.Math.Sin(dLat / 2) * System.Math.Sin(dLat / 2)
                + System.Math.Cos(startLatitude * System.Math.PI / 180) * System.Math.Cos(endLatitude * System.Math.PI / 180)
                * System.Math.Sin(dLon / 2) * System.Math.Sin(dLon / 2);
            results[0] = (float)(2 * r * System.Math.Asin(System.Math.Min(1, System.Math.Sqrt(a))));
        }

        public override string ToString() => "Location[" + Provider + " " + Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "]";
    }
}
