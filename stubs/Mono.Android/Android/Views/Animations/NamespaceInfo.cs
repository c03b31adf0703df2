// Stand-in of Android.Views.Animations: the app imports the namespace and uses none of its
// types, so it holds only this marker.
namespace Android.Views.Animations
{
    internal static class NamespaceInfo
    {
    }
}
