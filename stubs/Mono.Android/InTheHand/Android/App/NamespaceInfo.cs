// Stand-in of InTheHand.Android.App (not served for net10): the app imports the namespace and
// uses none of its types, so it holds only this marker.
namespace InTheHand.Android.App
{
    internal static class NamespaceInfo
    {
    }
}
