// Stand-in of Android.Gms.Maps.Model: the app imports the namespace and uses none of its
// types, so it holds only this marker.
namespace Android.Gms.Maps.Model
{
    internal static class NamespaceInfo
    {
    }
}
