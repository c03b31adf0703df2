// Stand-in of Android.Gms.Maps.GoogleMap: no map tiles here, the map draws nothing.
namespace Android.Gms.Maps
{
    public class GoogleMap : Java.Lang.Object
    {
    }
}
