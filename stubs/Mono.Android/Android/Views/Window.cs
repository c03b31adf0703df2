// Stand-in of Android.Views.Window: records the flags, soft input mode and colors the app sets.
using Android.Graphics;

namespace Android.Views
{
    [System.Flags]
    public enum WindowManagerFlags
    {
        AllowLockWhileScreenOn = 1,
        DimBehind = 2,
        NotFocusable = 8,
        NotTouchable = 16,
        KeepScreenOn = 128,
        LayoutInScreen = 256,
        Fullscreen = 1024,
        ForceNotFullscreen = 2048,
        Secure = 8192,
        ShowWhenLocked = 524288,
        DismissKeyguard = 4194304,
        TurnScreenOn = 2097152,
        TranslucentStatus = 67108864,
        TranslucentNavigation = 134217728,
        DrawsSystemBarBackgrounds = -2147483648,
    }

    [System.Flags]
    public enum SoftInput
    {
        StateUnspecified = 0,
        StateHidden = 2,
        StateAlwaysHidden = 3,
        StateVisible = 4,
        AdjustResize = 16,
        AdjustPan = 32,
    }

    [System.Flags]
    public enum WindowFeatures
    {
        OptionsPanel = 0,
        NoTitle = 1,
        Progress = 2,
        LeftIcon = 3,
        RightIcon = 4,
        IndeterminateProgress = 5,
        ContextMenu = 6,
        CustomTitle = 7,
        ActionBar = 8,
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
        public int DisplayId => 0;
        public int Width => 1080;
        public int Height => 2340;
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
        public SoftInput SoftInputMode { get; private set; }
        public Color StatusBarColor { get; private set; }
        public Color NavigationBarColor { get; private set; }
        public View DecorView { get; internal set; }

        public WindowFeatures Features { get; private set; }
        public bool RequestFeature(WindowFeatures feature) { Features |= feature; return true; }
        public void AddFlags(WindowManagerFlags flags) { Flags |= flags; }
        public void ClearFlags(WindowManagerFlags flags) { Flags &= ~flags; }
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { Flags = (Flags & ~mask) | (flags & mask); }
        public void SetSoftInputMode(SoftInput mode) { SoftInputMode = mode; }
        public void SetStatusBarColor(Color color) { StatusBarColor = color; }
        public void SetNavigationBarColor(Color color) { NavigationBarColor = color; }
    }
}
