/*
 * Stores articles in a local SQLite file, OfflineDB.db, kept in the personal folder, using one
 * table mapped from the OfflineDB class. Each method builds the same path, opens its own
 * connection and closes it before returning, so no connection is shared between calls. CreateDB
 * and ArtikelExist create the table only when the file was absent beforehand, while SaveToDB and
 * DeleteFromDB expect the table to exist already. Articles are matched by their Label column.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SQLite;
using System.Linq;

namespace AlvaVel.Helpers
{
    class DB_OfflineDB
    {
        //*********************************************
        //Wenn DB nicht vorhanden dann anlegen
        //*********************************************
        public async void CreateDB()
        {
            var Filename = "OfflineDB.db";
            string dbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            // Existence is checked before any connection is opened, because opening a connection
            // creates the file; once the file exists, the table is taken to be there.
            var ifExist = System.IO.File.Exists(dbPath + @"/" + Filename);

            if (!ifExist)
            {
                try
                {
                    // With sqlite-net, the second argument true stores DateTime values as ticks;
                    // the table is created from the OfflineDB property list.
                    var db = new SQLiteConnection(System.IO.Path.Combine(dbPath, Filename), true);
                    db.CreateTable<OfflineDB>();
                    db.Close();
                }
                catch {  }
            }
        }

        //*********************************************
        //Prüfen, ob der der Name schon existiert
        //*********************************************
        public async Task<bool> ArtikelExist(string Artikel)
        {
            var dbName = "OfflineDB.db";
            var dbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var ifExists = System.IO.File.Exists(dbPath + @"/" + dbName);

            // This connection is opened after the existence check, so on the first call it creates
            // an empty file, and the branch below adds the table to it.
            var db = new SQLiteConnection(System.IO.Path.Combine(dbPath, dbName), true);

            //DB besteht nicht dann anlegen
            if (!ifExists)
            {
                try
                {
                    db.CreateTable<OfflineDB>();
                }
                catch { }
            }
            //DB prüfen
            List<OfflineDB> returnDB = db.Query<OfflineDB>("select * from OfflineDB where Label = ?", Artikel);
            db.Close();
            // The match is on the exact Label, so one or more rows count as found.
            if (returnDB.Count > 0)
            {
                return true;
            }
            return false;
        }

        //*********************************************
        //Artikel in DB speichern
        //*********************************************
        public async Task<bool> SaveToDB(string Artikel, string Link, string content)
        {
            var dbName = "OfflineDB.db";
            var dbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var db = new SQLiteConnection(System.IO.Path.Combine(dbPath, dbName), true);
            // CreationDate is stored as text in the current culture's date format, not as ticks.
            OfflineDB SaveDB = new OfflineDB()
            {
                Label = Artikel,
                PictureLink = Link,
                Content = content,
                CreationDate = DateTime.Now.ToString()
            };
            // Insert fills the auto-increment Id, and no label check happens here, so saving the
            // same label twice leaves two rows; ArtikelExist can be called first to avoid that.
            db.Insert(SaveDB);
            db.Close();
            return true;
        }


        //************************************************
        //Name wird aus Datenbank wird gelöscht
        //************************************************
        public async Task<bool> DeleteFromDB(string Artikel)
        {
            //Find Artikel
            var dbName = "OfflineDB.db";
            var dbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

            var db = new SQLiteConnection(System.IO.Path.Combine(dbPath, dbName), true);

            // Only the first row with this label is removed, so duplicate labels need one call
            // each; the method returns true whether or not a row was found.
            OfflineDB ReturnDB = db.Query<OfflineDB>("select * from OfflineDB where Label = ?", Artikel).FirstOrDefault();
            if (ReturnDB != null)
            {
                db.RunInTransaction(() => { db.Delete(ReturnDB); });
            }
            db.Close();
            return true;
        }
    }

    /// <summary>
    /// Row shape for the OfflineDB table: sqlite-net maps each public property to a column of the
    /// same name, and Id is assigned on insert.
    /// </summary>
    public class OfflineDB
    {
        [SQLite.AutoIncrement]
        [SQLite.PrimaryKey]
        public int Id { get; set; }
        public string Label { get; set; }
        public string PictureLink { get; set; }
        public string Content { get; set; }
        public string CreationDate { get; set; }
    }
}
