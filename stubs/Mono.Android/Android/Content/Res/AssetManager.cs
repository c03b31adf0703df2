// Stand-in of Android.Content.Res.AssetManager: opens the files of the app's Assets/ folder,
// embedded in the app assembly. A missing file throws Java.IO.FileNotFoundException's stand-in
// (System.IO.FileNotFoundException), as Open does on a phone.
using System.IO;

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName) => ResourceTable.OpenAsset(fileName);

        public AssetFileDescriptor OpenFd(string fileName)
        {
            using (var stream = ResourceTable.OpenAsset(fileName))
            {
                return new AssetFileDescriptor(fileName, stream.Length);
            }
        }
    }
}
