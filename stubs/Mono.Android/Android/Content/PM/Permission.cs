// Stand-in of Android.Content.PM.Permission: the answer to a permission check.
namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Portrait = 1,
        Locked = 14,
    }
}
