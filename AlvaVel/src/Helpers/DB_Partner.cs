/*
 * Keeps partner contacts in two SQLite files in the personal folder. LocationDB.db pairs a name
 * with a device ID, and SMSPartnerPDB.db pairs a phone number with the same device ID. That device
 * ID is the only link between the two, so a lookup by name for a phone, or by phone for a name,
 * passes through it, and SaveToDB and DeleteFromDB write to both files in turn. Each method opens
 * and closes its own connections; the only instance state is PDBitemlist, which each search method
 * rebuilds. Several lookups return marker strings instead of null when nothing is found.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SQLite;
using System.Linq;

namespace AlvaVel.Helpers
{
    class DB_Partner
    {
        /// <summary>
        /// Holds the matches of the most recent search; the search methods replace it with a new
        /// list on each call and return only its first element.
        /// </summary>
        List<string> PDBitemlist;

        //*********************************************
        //Wenn DB für Partner nicht vorhanden
        //*********************************************
        public async Task<bool> CreateDB()
        {
            //Wenn DB nicht vorhanden dann anlegen

            //DB für Position anlegen
            var Filename = "LocationDB.db";
            string dbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var ifExist = System.IO.File.Exists(dbPath + @"/" + Filename);
            // Awaiting the one-millisecond delay lets the rest of the method run as a continuation
            // after it.
            await Task.Delay(1);
            if (!ifExist)
            {
                try
                {
                    var db = new SQLiteConnection(System.IO.Path.Combine(dbPath, Filename), true);
                    db.CreateTable<LocationDB>();
                    db.Close();
                }
                catch
                {
                    // A failure while creating LocationDB returns false straight away, so the SMS
                    // file is not created in that case either.
                    return false;
                }
            }

            //DB für SMS anlegen
            var SMSFilename = "SMSPartnerPDB.db";
            string SMSdbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var ifExistSMS = System.IO.File.Exists(SMSdbPath + @"/" + SMSFilename);
            await Task.Delay(1);
            if (!ifExistSMS)
            {
                try
                {
                    var db = new SQLiteConnection(System.IO.Path.Combine(SMSdbPath, SMSFilename), true);
                    db.CreateTable<SMSDB>();
                    db.Close();
                    // True here, or at the final return, means LocationDB.db exists or was just
                    // created, and so does SMSPartnerPDB.db.
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        //*********************************************
        //Prüfen, ob der der Name schon existiert
        //*********************************************
        public async Task<bool> NameExist(string Name)
        {
            var dbName = "LocationDB.db";
            var dbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var ifExists = System.IO.File.Exists(dbPath + @"/" + dbName);

            // As in ArtikelExist, opening the connection creates a missing file, so the table is
            // created only when the file was absent before this call.
            var db = new SQLiteConnection(System.IO.Path.Combine(dbPath, dbName), true);

            //DB besteht nicht dann anlegen
            if (!ifExists)
            {
                try
                {
                    db.CreateTable<LocationDB>();
                }
                catch { }
            }
            //DB prüfen
            List<LocationDB> returnDB = db.Query<LocationDB>("select * from LocationDB where Name = ?", Name);
            db.Close();
            // The match is on the exact Name value; more than one matching row still just gives
            // true.
            if (returnDB.Count > 0)
            {
                return true;
            }
            return false;
        }

        //*********************************************
        //Name, Device und SMS-Nummer in DB speichern
        //*********************************************
        public async Task<bool> SaveToDB(string Name, string DeviceID, string SMSNummer)
        {
            //DB = Name, Device
            var dbName = "LocationDB.db";
            // The SaveToDB inserts run on separate connections with no shared transaction, so an
            // exception during the SMS insert leaves the LocationDB row already written.
            var dbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var db = new SQLiteConnection(System.IO.Path.Combine(dbPath, dbName), true);
            // No duplicate check is made, so saving an existing name adds a second row; NameExist
            // is the lookup for that.
            LocationDB SaveDB = new LocationDB()
            {
                Name = Name,
                DeviceID = DeviceID
            };
            db.Insert(SaveDB);
            db.Close();

            //SMSDB = Device, 
            var SMSdbName = "SMSPartnerPDB.db";
            var SMSdbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var SMSdb = new SQLiteConnection(System.IO.Path.Combine(SMSdbPath, SMSdbName), true);
            // The SMS row reuses the same DeviceID, which is the key that SearchSMSDeviceByName
            // follows from name to phone and that SearchDeviceByPhoneID follows from phone to
            // name.
            SMSDB SaveSMSDB = new SMSDB()
            {
                Phone = SMSNummer,
                DeviceID = DeviceID
            };
            SMSdb.Insert(SaveSMSDB);
            SMSdb.Close();
            return true;
        }

        //*********************************************
        //DB Lesen
        //*********************************************
        public async Task<List<LocationDB>> ReadData()
        {
            // Gives every LocationDB row in table order; the list is empty when the file was
            // missing or the table has no rows.
            List<LocationDB> PartnerList = new List<LocationDB>();

            //Öffne DB
            var dbName = "LocationDB.db";
            var dbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

            var ifExists = System.IO.File.Exists(dbPath + @"/" + dbName);
            var db = new SQLiteConnection(System.IO.Path.Combine(dbPath, dbName), true);

            if (ifExists)
            {
                //Prüfen ob Table leer ist
                var SQLCount = db.Table<LocationDB>().Count();

                // When the count is zero the loop is skipped and the list stays empty.
                if (SQLCount != 0)
                {
                    //Daten werden in Liste hinzugefügt
                    foreach (var item in db.Table<LocationDB>())
                    {
                        PartnerList.Add(item);
                    }
                }
            }
            else
            {
                //DB besteht nicht dann anlegen
                try
                {
                    // Reached only when the file was absent, so the connection above has just
                    // created an empty file and the table is added to it.
                    db.CreateTable<LocationDB>();
                }
                catch { }
            }
            //...close the db
            db.Close();
            await Task.Delay(1);

            return PartnerList;
        }

        //*********************************************
        //DB Lesen schneller
        //*********************************************
        public async Task<List<string>> ReadDataByName()
        {
            // Same steps as ReadData, but only the Name column is collected, in table order, so
            // duplicate names appear more than once.
            List<string> itemlist = new List<string>();

            //Öffne DB
            var dbName = "LocationDB.db";
            var dbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

            var ifExists = System.IO.File.Exists(dbPath + @"/" + dbName);
            var db = new SQLiteConnection(System.IO.Path.Combine(dbPath, dbName), true);

            if (ifExists)
            {
                //Prüfen ob Table leer ist
                var SQLCount = db.Table<LocationDB>().Count();

                if (SQLCount != 0)
                {
                    //Daten werden in Liste hinzugefügt
                    foreach (var item in db.Table<LocationDB>())
                    {
                        itemlist.Add(item.Name);
                    }
                }
            }
            else
            {
                try
                {
                    db.CreateTable<LocationDB>();
                }
                catch { }
            }
            db.Close();
            await Task.Delay(1);

            return itemlist;
        }

        //*****************************************************
        //Sucht nach DeviceID in Datenbank
        //*****************************************************
        public async Task<string> SearchDeviceByName(string Name)
        {
            var dbName = "LocationDB.db";
            var dbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var ifExists = System.IO.File.Exists(dbPath + @"/" + dbName);
            // When the file was absent, this method returns "Kein Eintrag" without querying and
            // does not create the table.
            var db = new SQLiteConnection(System.IO.Path.Combine(dbPath, dbName), true);

            if (ifExists)
            {
                List<LocationDB> returnDB = db.Query<LocationDB>("select * from LocationDB where Name = ?", Name);

                PDBitemlist = new List<string>();
                if (returnDB.Count > 0)
                {
                    if (PDBitemlist != null)
                    {
                        //Clear list
                        PDBitemlist.Clear();
                    }

                    foreach (LocationDB item in returnDB)
                    {
                        PDBitemlist.Add(item.DeviceID);
                    }
                    db.Close();

                    // When several rows share the name, the first in query order decides the
                    // device ID.
                    return PDBitemlist[0];
                }
                db.Close();
                // The same marker is returned when the file exists but no row matches, so callers
                // cannot tell the two cases apart.
                return "Kein Eintrag";
            }
            return "Kein Eintrag";
        }

        //*****************************************************
        //SMS Device suchen
        //*****************************************************
        public async Task<string> SearchSMSDeviceByName(string Name)
        {
            // Resolves a name to a phone in two steps. The name gives a DeviceID from LocationDB,
            // and that DeviceID gives a Phone from SMSDB. The result is "NF" when either file is
            // missing and "NE" when either step finds no row. For example, if name A maps to
            // device d1 and SMSDB has d1 with a phone number, that number is returned.
            var dbName = "LocationDB.db";
            var dbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var ifExists = System.IO.File.Exists(dbPath + @"/" + dbName);
            var db = new SQLiteConnection(System.IO.Path.Combine(dbPath, dbName), true);

            if (ifExists)
            {
                var returnDB = db.Query<LocationDB>("select * from LocationDB where Name = ?", Name).FirstOrDefault();

                if (returnDB != null)
                {
                    var DeviceID = returnDB.DeviceID;

                    // LocationDB is closed before the SMS file is opened, so only one connection
                    // is open at a time.
                    db.Close();

                    //**************************
                    //SMS DB öffnen und Phone abfragen
                    //**************************
                    var SMSdbName = "SMSPartnerPDB.db";
                    var SMSdbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                    // The file is checked before connecting so that a missing SMS file is not
                    // created by the lookup.
                    var ifSMSExists = System.IO.File.Exists(SMSdbPath + @"/" + SMSdbName);
                    if (!ifSMSExists)
                    {
                        return "NF";
                    }
                    var SMSdb = new SQLiteConnection(System.IO.Path.Combine(SMSdbPath, SMSdbName), true);

                    // Only the first SMS row for this device is used.
                    var SMSreturnDB = SMSdb.Query<SMSDB>("select * from SMSDB where DeviceID = ?", DeviceID).FirstOrDefault();
                    SMSdb.Close();

                    if (SMSreturnDB != null)
                    {
                        var Phone = SMSreturnDB.Phone;
                        return Phone;
                    }
                    else
                    {
                        return "NE";
                    }
                }
                db.Close();
                return "NE";
            }
            return "NF";
        }

        //*******************************************************
        //Sucht nach DictNamePlayerList in Datenbank by Device
        //*******************************************************
        public async Task<string> SearchDeviceByID(string SearchDevice)
        {
            // Reverse of SearchDeviceByName: maps a DeviceID to the first stored Name, or to "Kein
            // Eintrag".
            var dbName = "LocationDB.db";
            var dbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var ifExists = System.IO.File.Exists(dbPath + @"/" + dbName);
            // The connection is opened only when the file exists, so this lookup never creates the
            // file.
            if (ifExists)
            {
                var db = new SQLiteConnection(System.IO.Path.Combine(dbPath, dbName), true);

                // Only the argument is trimmed, so a " d1 " argument matches a stored "d1", but a
                // stored value with spaces does not match.
                string IDDevice = SearchDevice.Trim();
                List<LocationDB> returnDB = db.Query<LocationDB>("select * from LocationDB where DeviceID = ?", IDDevice);

                PDBitemlist = new List<string>();
                if (returnDB.Count > 0)
                {
                    if (PDBitemlist != null)
                    {
                        //Clear list
                        PDBitemlist.Clear();
                    }

                    foreach (LocationDB item in returnDB)
                    {
                        PDBitemlist.Add(item.Name);
                    }
                    db.Close();

                    return PDBitemlist[0];
                }
                db.Close();
                return "Kein Eintrag";
            }
            return "Kein Eintrag";
        }

        //*****************************************************
        //Sucht nach DictNamePlayerList in Datenbank by Phone
        //*****************************************************
        public async Task<string> SearchDeviceByPhoneID(string SearchDevice)
        {
            //***********************
            //SMS DB
            //***********************
            var SMSdbName = "SMSPartnerPDB.db";
            // The first stage uses the SMS file when it exists. If a row's Phone equals the
            // trimmed argument, the argument is replaced by that row's DeviceID. Otherwise the
            // argument is used unchanged as a device ID in the second stage. Example: " 123 " is
            // trimmed to "123", a row with phone 123 and device d1 turns the search into d1, and
            // LocationDB then gives the name stored for d1.
            var SMSdbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var ifExistsSMS = System.IO.File.Exists(SMSdbPath + @"/" + SMSdbName);
            if (ifExistsSMS)
            {
                var SMSdb = new SQLiteConnection(System.IO.Path.Combine(SMSdbPath, SMSdbName), true);
                string IDDevice = SearchDevice.Trim();
                var SMSreturnDB = SMSdb.Query<SMSDB>("select * from SMSDB where Phone = ?", IDDevice);
                List<string> SMSPDBitemlist = new List<string>();

                if (SMSreturnDB.Count > 0)
                {
                    if (SMSPDBitemlist != null)
                    {
                        //Clear list
                        SMSPDBitemlist.Clear();
                    }
                    foreach (SMSDB item in SMSreturnDB)
                    {
                        SMSPDBitemlist.Add(item.DeviceID);
                    }
                    SMSdb.Close();
                    // With several rows for the same phone, the first row's DeviceID is used.
                    SearchDevice = SMSPDBitemlist[0];
                }
            }

            //***********************
            //Location DB
            //***********************
            var dbName = "LocationDB.db";
            var dbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var ifExists = System.IO.File.Exists(dbPath + @"/" + dbName);

            var db = new SQLiteConnection(System.IO.Path.Combine(dbPath, dbName), true);

            // The argument is trimmed again because, when no phone matched, SearchDevice still
            // holds the untrimmed input.
            string ID = SearchDevice.Trim();
            List<LocationDB> returnDB = db.Query<LocationDB>("select * from LocationDB where DeviceID = ?", ID);

            PDBitemlist = new List<string>();
            if (returnDB.Count > 0)
            {
                if (PDBitemlist != null)
                {
                    //Clear list
                    PDBitemlist.Clear();
                }

                foreach (LocationDB item in returnDB)
                {
                    PDBitemlist.Add(item.Name);
                }
                db.Close();
                // The first name for that device is returned; "Kein Eintrag" follows when none
                // matches.
                return PDBitemlist[0];
            }
            db.Close();
            return "Kein Eintrag";
        }


        //************************************************
        //Name wird aus Datenbank wird gelöscht
        //************************************************
        public async Task<bool> DeleteFromDB(string Name)
        {
            //Get Device ID
            var dbName = "LocationDB.db";
            // Deletes a partner from both files, using the device ID read from LocationDB to find
            // the SMS row.
            var dbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

            var db = new SQLiteConnection(System.IO.Path.Combine(dbPath, dbName), true);

            string DeviceID = "";
            // Only the first row with this name is removed, and its DeviceID is kept for the
            // second step.
            var ReturnDB = db.Query<LocationDB>("select * from LocationDB where Name = ?", Name).FirstOrDefault();
            if (ReturnDB != null)
            {
                DeviceID = ReturnDB.DeviceID;
                // The delete runs inside a transaction on the same connection, so it commits
                // before the connection is closed.
                db.RunInTransaction(() => { db.Delete(ReturnDB); });
            }
            db.Close();

            //Finde SMSNummer und lösche
            var SMSdbName = "SMSPartnerPDB.db";
            var SMSdbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var SMSdb = new SQLiteConnection(System.IO.Path.Combine(SMSdbPath, SMSdbName), true);

            // Only the first SMS row with this DeviceID is removed; other phones stored for the
            // same device remain.
            var SMSReturnDB = SMSdb.Query<SMSDB>("select * from SMSDB where DeviceID = ?", DeviceID).FirstOrDefault();
            if (SMSReturnDB != null)
            {
                SMSdb.RunInTransaction(() => { SMSdb.Delete(SMSReturnDB); });
            }
            SMSdb.Close();

            // Returns true whether or not any row was deleted.
            return true;
        }
    }

    /// <summary>
    /// Row shape for LocationDB.db: a name and its device ID, with Id assigned on insert.
    /// </summary>
    public class LocationDB
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        public string Name { get; set; }
        public string DeviceID { get; set; }
    }
    /// <summary>
    /// Row shape for SMSPartnerPDB.db: a phone number tied to a device ID, which is the value that
    /// links it to LocationDB.
    /// </summary>
    public class SMSDB
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int Id { get; set; }
        public string Phone { get; set; }
        public string DeviceID { get; set; }
    }
}
