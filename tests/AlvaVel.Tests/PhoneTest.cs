using System;
using System.IO;
using System.Linq;
using AlvaVel.Helpers;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlvaVel.Tests
{
    /// <summary>Each test boots the stand-in phone in a fresh data folder.</summary>
    public abstract class PhoneTest : IDisposable
    {
        protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "alvavel-test-" + Guid.NewGuid().ToString("N"));

        protected PhoneTest()
        {
            _ = typeof(Resource).Assembly; // the app, installed on the phone
            StandIn.Phone.Boot(DataFolder);
        }

        protected static string Setting(string key) => new utilitys().Vretrieveset(key).Result;

        protected static void Store(string key, string value) => new utilitys().Vsaveset(key, value).Wait();

        /// <summary>A push to the app's messaging service, its text in the data key "message".</summary>
        protected static void Push(string message) => Phone.Push(new System.Collections.Generic.Dictionary<string, string> { ["message"] = message });

        protected static string Text(int id) => Android.App.Application.Context.Resources.GetString(id);

        /// <summary>Launches MainActivity on the fresh phone and accepts the AGB dialog.</summary>
        protected static void FirstStart()
        {
            Phone.Launch("MainActivity");
            Assert.True(Phone.Until(() => Phone.Dialog != null && Phone.DialogButtons(Phone.Dialog).Count() == 2, 20000), "no AGB dialog");
            Phone.AnswerDialog("positive");
            Assert.True(Phone.Until(() => Setting("AGB") == "1" && Phone.FindView("webViewStart").IsShown));
        }

        public void Dispose()
        {
            // The next test's phone is a new process: the BLE handler's 30 s timer must not tick into it.
            foreach (var handler in StandIn.Phone.Services.OfType<AlvaVel.Common.BluetoothConnectionHandler>().ToList())
                handler.StopSelf();
            StandIn.Phone.Shutdown();
            try { Directory.Delete(DataFolder, true); }
            catch (IOException) { } // the app's last async writes may still land there
        }
    }
}
