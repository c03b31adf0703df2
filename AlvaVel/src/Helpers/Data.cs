using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AlvaVel.BackHelpers;
using AlvaVel.Fragments;
using Microcharts;
using SkiaSharp;
using SQLite;

namespace AlvaVel.Helpers
{
    /// <summary>
    /// Builds the charts of the calibration (MovSetting) from the motion values in Moving.db. Each
    /// Chart method reads one column, sets in MovSetting the peak value (Peak...) and the upper
    /// limit of the usual movements (Max..., the 90 % quantile) and returns two charts of the
    /// latest values: [0] as bars, [1] as a line. Values above the stored threshold
    /// (Accelermin, Magnetmin, GyroMinrad) are red, the others green.
    /// </summary>
    public static class Data
    {
        public static double Accelermin { get; set; }
        public static double Magnetmin { get; set; }
        public static double GyroMinrad { get; set; }

        // A chart shows this many of the newest values; Peak and Max apply to all values.
        const int ChartEntries = 50;

        public static Chart[] ChartMooveSpeed()
        {
            var values = ReadColumn(r => r.MoveSpeed);
            MovSetting.PeakBeschleunigung = Format(Peak(values));
            MovSetting.MaxBeschleunigung = Format(Quantile90(values));
            return BuildCharts(values, Accelermin);
        }

        public static Chart[] ChartBeschleunigung()
        {
            var values = ReadColumn(r => r.Beschl);
            MovSetting.PeakGKraft = Format(Peak(values));
            MovSetting.MaxGKraft = Format(Quantile90(values));
            return BuildCharts(values, Magnetmin);
        }

        public static Chart[] ChartFallwinkel()
        {
            var values = ReadColumn(r => r.Winkel);
            MovSetting.PeakWinkel = Format(Peak(values));
            MovSetting.MaxWinkel = Format(Quantile90(values));
            return BuildCharts(values, GyroMinrad);
        }

        // Reads the column of all rows in insertion order, from the same file as MovSetting.
        // "NA" (no gyroscope value) counts as 0, as it does there.
        static List<KeyValuePair<long, double>> ReadColumn(Func<MovingDBB, string> column)
        {
            var values = new List<KeyValuePair<long, double>>();
            string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            if (!System.IO.File.Exists(System.IO.Path.Combine(folderPath, "Moving.db")))
            {
                return values;
            }
            SQLiteConnection conn = new SQLiteConnection(System.IO.Path.Combine(folderPath, "Moving.db"), true);
            try
            {
                foreach (MovingDBB row in conn.Query<MovingDBB>("select * from MovingDBB order by Id"))
                {
                    long.TryParse(row.TimeStamp, out long ticks);
                    values.Add(new KeyValuePair<long, double>(ticks, ParseValue(column(row))));
                }
            }
            finally
            {
                conn.Close();
            }
            return values;
        }

        static double ParseValue(string text)
        {
            if (text == null || text.Contains("NA"))
            {
                return 0.0;
            }
            double.TryParse(text.Trim().Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out double value);
            return value;
        }

        static double Peak(List<KeyValuePair<long, double>> values)
        {
            return values.Count == 0 ? 0.0 : values.Max(v => v.Value);
        }

        static double Quantile90(List<KeyValuePair<long, double>> values)
        {
            if (values.Count == 0)
            {
                return 0.0;
            }
            var sorted = values.Select(v => v.Value).OrderBy(v => v).ToList();
            int index = (int)Math.Ceiling(sorted.Count * 0.9) - 1;
            return sorted[Math.Max(index, 0)];
        }

        // Text in the notation of the current culture, as SensorService stores the values and
        // MovSetting reads them back.
        static string Format(double value)
        {
            return value.ToString("0.00");
        }

        static Chart[] BuildCharts(List<KeyValuePair<long, double>> values, double threshold)
        {
            var entries = values.Skip(Math.Max(values.Count - ChartEntries, 0)).Select(v => new ChartEntry((float)v.Value)
            {
                Label = v.Key > 0 ? new DateTime(v.Key, DateTimeKind.Utc).ToLocalTime().ToString("HH:mm:ss") : "",
                ValueLabel = Format(v.Value),
                Color = v.Value > threshold ? SKColor.Parse("#e74c3c") : SKColor.Parse("#2ecc71")
            }).ToList();

            return new Chart[]
            {
                new BarChart() { Entries = entries },
                new LineChart() { Entries = entries }
            };
        }
    }
}
