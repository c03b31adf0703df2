/*
 * Looks in a local SQLite file of offline books for a Books row whose Label contains a given text.
 * ArtikelExist returns false without opening anything when the file is absent, and CreateDB only
 * builds the same path and checks whether the file exists.
 */
using System;
using System.Threading.Tasks;
using System.IO;
using Environment = System.Environment;

using SQLite;
using System.Linq;



namespace AlvaVel.Helpers
{
    class DB_BookOffline
    {
        public async void CreateDB()
        {
            var sqliteFilename = "BooksOffline.db";

            var path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var _path = System.IO.Path.Combine(path, sqliteFilename);
            var c = File.Exists(_path);
        }

        public async Task<bool> ArtikelExist(string Artikel)
        {
            var sqliteFilename = "BooksOffline.db";

            var __path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var path = System.IO.Path.Combine(__path, sqliteFilename);
            var c = File.Exists(path);

            if (c == false)
            {
                return false;
            }
            var db = new SQLite.SQLiteConnection(path, true);

            // LIKE with % on both sides is a substring test, case-insensitive for ASCII in SQLite.
            // A % or _ inside Artikel acts as a wildcard, and a null Artikel gives "%%", which
            // matches every non-null label.
            var s = db.Query<Books>("select * from Books where Label Like ?", "%" + Artikel + "%");

            db.Close();

            if (s.Count > 0) { return true; }
            return false;
        }
    }

    public class Books

    {
        /// <summary>
        /// sqlite-net assigns Id on insert and uses it as the table key.
        /// </summary>
        [AutoIncrement, PrimaryKey]
        public int Id { get; set; }

        public string Category { get; set; }
        public string SubCategory { get; set; }
        public string Label { get; set; }
        public string Content { get; set; }
        public string CreationDate { get; set; }
    }
}
