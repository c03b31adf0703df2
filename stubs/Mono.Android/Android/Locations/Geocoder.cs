// Stand-in of Android.Locations.Geocoder and Address: no geocoding server answers here, so no
// address is ever found (an empty list, as a phone without a geocoder backend gives).
using System.Collections.Generic;
using Android.Content;

namespace Android.Locations
{
    public class Address : Java.Lang.Object
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Thoroughfare { get; set; }
        public string SubThoroughfare { get; set; }
        public string PostalCode { get; set; }
        public string Locality { get; set; }
        public string SubLocality { get; set; }
        public string CountryName { get; set; }
        public string CountryCode { get; set; }
        public string AdminArea { get; set; }
        public string FeatureName { get; set; }
        public int MaxAddressLineIndex => -1;

        public string GetAddressLine(int index) => null;
    }

    public class Geocoder : Java.Lang.Object
    {
        public Geocoder(Context context) { }

        public static bool IsPresent => false;

        public IList<Address> GetFromLocation(double latitude, double longitude, int maxResults) => new List<Address>();
    }
}
