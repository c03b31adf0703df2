// Stand-in of IO.Telrivo.Lib, the Flic v1 library (outside code): the app's link to the Flic
// app (StandIn.FlicApp), which owns the buttons. Grabbing a button goes through the Flic app's
// grab screen; the buttons' events come back as io.flic.FLICLIB_EVENT broadcasts.
using System;
using Android.App;
using Android.Content;

namespace IO.Telrivo.Lib
{
    public interface IFlicManagerInitializedCallback : IDisposable
    {
        void OnInitialized(FlicManager manager);
    }

    public class FlicAppNotInstalledException : Exception
    {
        public FlicAppNotInstalledException() : base("The Flic app is not installed.") { }
    }

    public class FlicManager
    {
        internal const int GrabRequestCode = 0x1F1C;
        static readonly FlicManager instance = new FlicManager();

        internal static string AppId { get; private set; }

        public static void SetAppCredentials(string appId, string appSecret, string appName)
        {
            if (!StandIn.FlicApp.Installed)
                throw new FlicAppNotInstalledException();
            AppId = appId;
        }

        /// <summary>Hands the manager to the callback once the Flic app answers.</summary>
        public static FlicManager GetInstance(Context context, IFlicManagerInitializedCallback callback)
        {
            if (!StandIn.FlicApp.Installed)
                throw new FlicAppNotInstalledException();
            callback.OnInitialized(instance);
            return instance;
        }

        public Intent CreateIntentForInitiateGrabButton() => new Intent(Application.Context, typeof(StandIn.FlicApp.GrabActivity));

        public void InitiateGrabButton(Activity activity) => activity.StartActivityForResult(CreateIntentForInitiateGrabButton(), GrabRequestCode);

        /// <summary>The grabbed button, or null when the result is not a completed grab.</summary>
        public FlicButton CompleteGrabButton(int requestCode, int resultCode, Intent data)
        {
            var address = data?.GetStringExtra(StandIn.FlicApp.ButtonExtra);
            if (requestCode != GrabRequestCode || resultCode != (int)Result.Ok || address == null)
                return null;
            return new FlicButton(address);
        }
    }

    public class FlicButton
    {
        internal FlicButton(string address)
        {
            Address = address;
        }

        public string Address { get; }

        /// <summary>Asks the Flic app to broadcast this button's events of the given kinds (FlicBroadcastFlags).</summary>
        public void RegisterListenForBroadcast(int flags) => StandIn.FlicApp.Listen(Address, flags);
    }

    public static class FlicBroadcastFlags
    {
        public const int UpOrDown = 1;
        public const int SingleOrDoubleClick = 4;
        public const int Removed = 16;
    }
}
