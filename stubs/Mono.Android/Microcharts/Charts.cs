// Stand-in of Microcharts (charts, entries, Android ChartView): the chart keeps its entries; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using SkiaSharp;

namespace Microcharts
{
    public class ChartEntry
    {
        public ChartEntry(float? value) { Value = value; }

        public float? Value { get; }
        public string Label { get; set; }
        public string ValueLabel { get; set; }
        public SKColor Color { get; set; } = SKColors.Black;
    }

    public abstract class Chart
    {
        IEnumerable<ChartEntry> entries = new ChartEntry[0];

        public IEnumerable<ChartEntry> Entries { get => entries; set => entries = value?.ToList() ?? new List<ChartEntry>(); }
    }

    public class PointChart : Chart
    {
    }

    public class LineChart : PointChart
    {
    }

    public class BarChart : PointChart
    {
    }
}

namespace Microcharts.Droid
{
    public class ChartView : Android.Views.View
    {
        public ChartView(Context context) : base(context) { }

        public Chart Chart { get; set; }
    }
}

namespace SkiaSharp
{
    /// <summary>Stand-in of SkiaSharp.SKColor, the color type of Microcharts' entries.</summary>
    public readonly struct SKColor
    {
        public SKColor(byte red, byte green, byte blue, byte alpha = 255)
        {
            Red = red;
            Green = green;
            Blue = blue;
            Alpha = alpha;
        }

        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
        public byte Alpha { get; }

        public static SKColor Parse(string hexString)
        {
            var c = Android.Graphics.Color.ParseColor(hexString.StartsWith("#") ? hexString : "#" + hexString);
            return new SKColor(c.R, c.G, c.B, c.A);
        }

        public override string ToString() => "#" + Alpha.ToString("x2") + Red.ToString("x2") + Green.ToString("x2") + Blue.ToString("x2");
    }

    public static class SKColors
    {
        public static SKColor Black => new SKColor(0, 0, 0);
    }
}
