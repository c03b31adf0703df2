// Stand-in of Android.Locations.Geocoder: the app names the type in a using alias and calls
// nothing of it (no geocoding server answers here).
namespace Android.Locations
{
    public class Geocoder : Java.Lang.Object
    {
    }
}
