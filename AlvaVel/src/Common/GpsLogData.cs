using SQLite;

namespace AlvaVel.Common
{
    /// <summary>
    /// A row of the table in TrackDatabase.db: a stored track point. SQLite assigns Id
    /// on insert.
    /// </summary>
    public class GpsLogData
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int Id { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public double Speed { get; set; }
        public double Heading { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public bool Valid { get; set; }
    }

    /// <summary>
    /// A track point in memory before it is written to the database; with it Distance, the
    /// distance to the previous point in metres.
    /// </summary>
    public class GpsList : GpsLogData
    {
        public double Distance { get; set; }
    }
}
