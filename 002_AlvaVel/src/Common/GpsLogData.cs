using SQLite;

namespace AlvaVel.Common
{
    /// <summary>
    /// Eine Zeile der Tabelle in TrackDatabase.db: ein gespeicherter Trackpunkt. SQLite vergibt Id
    /// beim Einfügen.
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
    /// Ein Trackpunkt im Speicher, bevor er in die Datenbank geschrieben wird; dazu Distance, der
    /// Abstand zum vorigen Punkt in Metern.
    /// </summary>
    public class GpsList : GpsLogData
    {
        public double Distance { get; set; }
    }
}
