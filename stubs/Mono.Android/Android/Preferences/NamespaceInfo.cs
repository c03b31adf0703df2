// Stand-in of Android.Preferences: the app imports the namespace and uses none of its
// types, so it holds only this marker.
namespace Android.Preferences
{
    internal static class NamespaceInfo
    {
    }
}
