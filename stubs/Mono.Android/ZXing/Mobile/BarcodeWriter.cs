// Stand-in of ZXing.Mobile.BarcodeWriter (ZXing.Net.Mobile for Android): ZXing.Net's writer whose
// renderer draws the code's modules into an Android Bitmap (black on white, BMP data).
using ZXing.Common;
using ZXing.Rendering;
using Android.Graphics;

namespace ZXing.Mobile
{
    public class BarcodeWriter : BarcodeWriter<Bitmap>
    {
        public BarcodeWriter()
        {
            Renderer = new BitmapRenderer();
        }
    }

    public class BitmapRenderer : IBarcodeRenderer<Bitmap>
    {
        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content) => Render(matrix, format, content, null);

        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            int w = matrix.Width, h = matrix.Height;
            int rowSize = (w * 3 + 3) & ~3;
            var data = new byte[54 + rowSize * h];
            void Int(int at, int v) { data[at] = (byte)v; data[at + 1] = (byte)(v >> 8); data[at + 2] = (byte)(v >> 16); data[at + 3] = (byte)(v >> 24); }
            data[0] = (byte)'B';
            data[1] = (byte)'M';
            Int(2, data.Length);
            Int(10, 54);
            Int(14, 40);
            Int(18, w);
            Int(22, h);
            data[26] = 1;
            data[28] = 24;
            Int(34, rowSize * h);
            for (int y = 0; y < h; y++)
            {
                int row = 54 + (h - 1 - y) * rowSize;
                for (int x = 0; x < w; x++)
                {
                    byte c = matrix[x, y] ? (byte)0 : (byte)255;
                    data[row + x * 3] = c;
                    data[row + x * 3 + 1] = c;
                    data[row + x * 3 + 2] = c;
                }
            }
            return new Bitmap(data, w, h);
        }
    }
}
