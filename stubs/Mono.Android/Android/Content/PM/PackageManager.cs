// Stand-in of Android.Content.PM.PackageManager: the packages installed on the phone are the app
// itself (its version from the app's manifest) and the Flic app while it is installed.
using System;

namespace Android.Content.PM
{
    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }
        public string VersionName { get; internal set; }
        public int VersionCode { get; internal set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        internal const string FlicAppPackage = "io.flic.app";

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName == Android.App.Application.Context.PackageName)
                return new PackageInfo { PackageName = packageName, VersionName = StandIn.Phone.AppVersion, VersionCode = int.Parse(StandIn.Phone.AppBuild) };
            if (packageName == FlicAppPackage && StandIn.FlicApp.Installed)
                return new PackageInfo { PackageName = packageName, VersionName = "1.0", VersionCode = 1 };
            throw new NameNotFoundException(packageName);
        }

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}
