// Stand-in of Android.Views.GravityFlags.
namespace Android.Views
{
    [System.Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        Start = 8388611,
    }
}
