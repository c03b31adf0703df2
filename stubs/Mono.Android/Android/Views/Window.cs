// Stand-in of Android.Views.Window: records the flags the app sets.
namespace Android.Views
{
    [System.Flags]
    public enum WindowManagerFlags
    {
        Secure = 8192,
        ShowWhenLocked = 524288,
        DismissKeyguard = 4194304,
        TurnScreenOn = 2097152,
    }

    [System.Flags]
    public enum WindowFeatures
    {
        NoTitle = 1,
    }

    public enum SurfaceOrientation
    {
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation180 = 2,
        Rotation270 = 3,
    }

    public enum DisplayState
    {
        Unknown = 0,
        Off = 1,
        On = 2,
        Doze = 3,
        DozeSuspend = 4,
    }

    /// <summary>Stand-in of Android.Views.Display: the phone's screen; State follows the phone's screen on/off.</summary>
    public class Display : Java.Lang.Object
    {
        /// <summary>The screen state, set by the phone (screen on|off).</summary>
        public static DisplayState ScreenState { get; set; } = DisplayState.On;

        /// <summary>The screen's rotation, set by the phone.</summary>
        public static SurfaceOrientation ScreenRotation { get; set; } = SurfaceOrientation.Rotation0;

        public DisplayState State => ScreenState;
        public SurfaceOrientation Rotation => ScreenRotation;
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    internal class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public class Window : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; private set; }
        public View DecorView { get; internal set; }

        public WindowFeatures Features { get; private set; }
        public bool RequestFeature(WindowFeatures feature) { Features |= feature; return true; }
        public void AddFlags(WindowManagerFlags flags) { Flags |= flags; }
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { Flags = (Flags & ~mask) | (flags & mask); }
    }
}
