// Stand-in phone: the control surface that the start (stubs/Device) and the tests drive.
// Boot gives the phone a data folder; everything the app stores lands inside it.
using System;
using System.Collections.Concurrent;
using System.IO;

namespace StandIn
{
    public static partial class Phone
    {
        public static string DataFolder { get; private set; }

        /// <summary>The app's files dir (Context.FilesDir, Environment.SpecialFolder.Personal/MyDocuments).</summary>
        public static string FilesFolder => Path.Combine(DataFolder, "files");

        /// <summary>What the app wrote through Android.Util.Log, in order.</summary>
        public static readonly ConcurrentQueue<string> Logcat = new ConcurrentQueue<string>();

        public static event Action ShuttingDown;

        /// <summary>Boots the phone in dataFolder (made when missing).</summary>
        public static void Boot(string dataFolder)
        {
            DataFolder = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(FilesFolder);
            // .NET on Linux reads Personal and MyDocuments from XDG_DOCUMENTS_DIR at each call.
            System.Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", FilesFolder);
            // LocalApplicationData, as Xamarin.Android gives it: files/.local/share.
            System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(FilesFolder, ".local", "share")).FullName);
            Android.Content.SharedPreferences.Reset();
            activities.Clear();
            Broadcasts.Clear();
            lock (registered) registered.Clear();
            ExternalActivities.Clear();
            lock (externalRequests) externalRequests.Clear();
            FlicApp.Reset();
            ResetServices();
            ResetState();
            ResetDevices();
            ResetScreen();
            UiResources.String = (context, id) => Android.Content.Res.Resources.App.GetString(id);
            UiResources.StringArray = (context, id) => Android.Content.Res.Resources.App.GetStringArray(id);
            UiResources.PostToMainThread = action => Android.OS.Looper.MainLooper.Post(action);
            LayoutLoader.Install();
            Notifications.Clear();
            Shade.Clear();
            Channels.Clear();
            Internet.Start();
        }

        public static void Shutdown()
        {
            ShuttingDown?.Invoke();
            Internet.Stop();
            Android.OS.Looper.Reset();
            DataFolder = null;
        }
    }
}
