// Stand-in of Android.Graphics.Color: an ARGB value with the named colors and parsing of "#RRGGBB"/"#AARRGGBB".
using System;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color : IEquatable<Color>
    {
        readonly int argb;

        public Color(int argb) { this.argb = argb; }
        public Color(int r, int g, int b) : this(r, g, b, 255) { }
        public Color(int r, int g, int b, int a) { argb = (a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255); }

        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;
        public int ToArgb() => argb;

        public static Color Rgb(int r, int g, int b) => new Color(r, g, b);

        public static Color ParseColor(string colorString)
        {
            var s = colorString.TrimStart('#');
            if (colorString.StartsWith("#") && (s.Length == 6 || s.Length == 8))
            {
                uint v = uint.Parse(s, NumberStyles.HexNumber);
                if (s.Length == 6)
                    v |= 0xFF000000;
                return new Color(unchecked((int)v));
            }
            throw new ArgumentException("Unknown color");
        }

        public static implicit operator int(Color c) => c.argb;

        public bool Equals(Color other) => argb == other.argb;
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => argb;
        public override string ToString() => "#" + ((uint)argb).ToString("X8");

        public static Color Transparent => new Color(0);
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color Green => new Color(unchecked((int)0xFF008000));
        public static Color Yellow => new Color(unchecked((int)0xFFFFFF00));
        public static Color LightGray => new Color(unchecked((int)0xFFD3D3D3));
        public static Color IndianRed => new Color(unchecked((int)0xFFCD5C5C));
    }
}
