// Stand-in of Android.Content.Res.AssetFileDescriptor: names one file of the app's Assets/ and
// its length; a player reads the file by that name (MediaPlayer.SetDataSource).
namespace Android.Content.Res
{
    public class AssetFileDescriptor : Java.Lang.Object
    {
        internal AssetFileDescriptor(string name, long length)
        {
            AssetName = name;
            Length = length;
        }

        internal string AssetName { get; }

        public long Length { get; }
    }
}
