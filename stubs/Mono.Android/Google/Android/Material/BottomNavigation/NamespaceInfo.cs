// Stand-in of Google.Android.Material.BottomNavigation: the app imports the namespace and uses none of its
// types, so it holds only this marker.
namespace Google.Android.Material.BottomNavigation
{
    internal static class NamespaceInfo
    {
    }
}
