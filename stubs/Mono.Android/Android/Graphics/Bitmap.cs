// Stand-in of Android.Graphics.Bitmap and BitmapFactory: an image decoded from bytes keeps
// its size; data that is no PNG, JPEG, GIF or BMP image decodes to null, as on a phone.
using System.Linq;

namespace Android.Graphics
{
    public class Bitmap
    {
        internal Bitmap(byte[] data, int width, int height)
        {
            Data = data;
            Width = width;
            Height = height;
        }

        public enum CompressFormat
        {
            Png,
        }

        internal byte[] Data { get; }

        /// <summary>Writes the image to the stream (the stand-in keeps the bytes it was decoded from).</summary>
        public bool Compress(CompressFormat format, int quality, System.IO.Stream stream)
        {
            stream.Write(Data, 0, Data.Length);
            return true;
        }
        public int Width { get; }
        public int Height { get; }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeStream(System.IO.Stream stream)
        {
            var bytes = new System.IO.MemoryStream();
            stream.CopyTo(bytes);
            return DecodeByteArray(bytes.ToArray(), 0, (int)bytes.Length);
        }

        /// <summary>A drawable of the app: its art is a blank 1x1 placeholder; an unknown id fails as on a phone.</summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
        {
            if (Android.Content.Res.ResourceTable.NameOf("Drawable", id) == null)
                throw new Android.Content.Res.Resources.NotFoundException("drawable resource ID #0x" + id.ToString("x"));
            return new Bitmap(System.Array.Empty<byte>(), 1, 1);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var d = data.Skip(offset).Take(length).ToArray();
            bool Starts(params byte[] magic) => d.Length >= magic.Length && d.Take(magic.Length).SequenceEqual(magic);
            int Big(int at) => (d[at] << 24) | (d[at + 1] << 16) | (d[at + 2] << 8) | d[at + 3];
            if (Starts(0x89, 0x50, 0x4E, 0x47) && d.Length >= 24)
                return new Bitmap(d, Big(16), Big(20));
            if (Starts(0x47, 0x49, 0x46) && d.Length >= 10)
                return new Bitmap(d, d[6] | (d[7] << 8), d[8] | (d[9] << 8));
            if (Starts(0x42, 0x4D) && d.Length >= 26)
                return new Bitmap(d, d[18] | (d[19] << 8) | (d[20] << 16) | (d[21] << 24), d[22] | (d[23] << 8) | (d[24] << 16) | (d[25] << 24));
            if (Starts(0xFF, 0xD8, 0xFF))
                for (int i = 2; i + 9 < d.Length; i++)
                    if (d[i] == 0xFF && (d[i + 1] == 0xC0 || d[i + 1] == 0xC2))
                        return new Bitmap(d, (d[i + 7] << 8) | d[i + 8], (d[i + 5] << 8) | d[i + 6]);
            return null;
        }
    }
}
