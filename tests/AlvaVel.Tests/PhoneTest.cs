using System;
using System.IO;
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

        public void Dispose()
        {
            StandIn.Phone.Shutdown();
            try { Directory.Delete(DataFolder, true); }
            catch (IOException) { } // the app's last async writes may still land there
        }
    }
}
