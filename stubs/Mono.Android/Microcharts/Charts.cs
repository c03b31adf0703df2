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
        public SKColor TextColor { get; set; } = SKColors.Gray;
        public SKColor ValueLabelColor { get; set; } = SKColors.Black;
    }

    public abstract class Chart
    {
        IEnumerable<ChartEntry> entries = new ChartEntry[0];

        public IEnumerable<ChartEntry> Entries { get => entries; set => entries = value?.ToList() ?? new List<ChartEntry>(); }
        public float LabelTextSize { get; set; } = 16;
        public float? MinValue { get; set; }
        public float? MaxValue { get; set; }
        public float Margin { get; set; } = 20;
        public SKColor BackgroundColor { get; set; } = SKColors.White;
        public SKColor LabelColor { get; set; } = SKColors.Gray;
        public bool IsAnimated { get; set; } = true;
    }

    public enum Orientation
    {
        Default = 0,
        Horizontal = 1,
        Vertical = 2,
    }

    public enum LineMode
    {
        None = 0,
        Spline = 1,
        Straight = 2,
    }

    public enum PointMode
    {
        None = 0,
        Circle = 1,
        Square = 2,
    }

    public class PointChart : Chart
    {
        public float PointSize { get; set; } = 14;
        public PointMode PointMode { get; set; } = PointMode.Circle;
        public Orientation LabelOrientation { get; set; }
        public Orientation ValueLabelOrientation { get; set; }
    }

    public class LineChart : PointChart
    {
        public float LineSize { get; set; } = 3;
        public LineMode LineMode { get; set; } = LineMode.Spline;
        public byte LineAreaAlpha { get; set; } = 32;
    }

    public class BarChart : PointChart
    {
        public byte BarAreaAlpha { get; set; } = 32;
    }

    public class DonutChart : Chart
    {
        public float HoleRadius { get; set; } = 0.5f;
    }

    public class RadialGaugeChart : Chart
    {
        public float LineSize { get; set; } = 10;
    }

    public class RadarChart : Chart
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
        public static SKColor White => new SKColor(255, 255, 255);
        public static SKColor Gray => new SKColor(128, 128, 128);
        public static SKColor Red => new SKColor(255, 0, 0);
        public static SKColor Green => new SKColor(0, 128, 0);
        public static SKColor Blue => new SKColor(0, 0, 255);
        public static SKColor Transparent => new SKColor(0, 0, 0, 0);
    }
}
