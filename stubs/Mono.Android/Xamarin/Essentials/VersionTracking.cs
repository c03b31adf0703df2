// Stand-in of Xamarin.Essentials.VersionTracking: the app's build (StandIn.Phone.AppBuild) and the
// builds seen, kept in the app's preferences as Essentials does.
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        const string SharedName = "xamarin.essentials.versiontracking";
        const string BuildsKey = "VersionTracking.Builds";

        public static string CurrentBuild => StandIn.Phone.AppBuild;

        public static void Track()
        {
            var builds = Read();
            if (!builds.Contains(CurrentBuild))
            {
                builds.Add(CurrentBuild);
                var editor = Android.App.Application.Context.GetSharedPreferences(SharedName, Android.Content.FileCreationMode.Private).Edit();
                editor.PutString(BuildsKey, string.Join("|", builds));
                editor.Commit();
            }
        }

        static List<string> Read()
        {
            var text = Android.App.Application.Context.GetSharedPreferences(SharedName, Android.Content.FileCreationMode.Private).GetString(BuildsKey, null);
            return string.IsNullOrEmpty(text) ? new List<string>() : text.Split('|').ToList();
        }
    }
}
