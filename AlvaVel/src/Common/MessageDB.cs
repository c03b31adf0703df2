/*
 * One row of the local message table: SQLite-net assigns Id as an autoincrementing primary key on
 * insert, and Date and Message are stored as text.
 */
using SQLite;

namespace AlvaVel.Common
{
    public class MessageDB
    {
        [SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int Id { get; set; }

        public string Date { get; set; }
        public string Message { get; set; }

    }
}
