using SQLite;

namespace AlvaVel.BackHelpers
{
    /// <summary>
    /// Eine Zeile in Moving.db: ein Bewegungswert des Sensordienstes. Die Werte sind Text, wie
    /// SensorService sie formatiert; TimeStamp sind UTC-Ticks.
    /// </summary>
    public class MovingDBB
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int Id { get; set; }
        public string TimeStamp { get; set; }
        public string Winkel { get; set; }
        public string MoveSpeed { get; set; }
        public string Beschl { get; set; }
    }
}
