using SQLite;

namespace AlvaVel.BackHelpers
{
    /// <summary>
    /// A row in Moving.db: a motion value of the sensor service. The values are text, as
    /// SensorService formats them; TimeStamp is UTC ticks.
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
