/*
 * Builds the path of TrackDatabase.db in the personal folder and checks whether the file exists,
 * without creating or opening it.
 */
using System;
using System.IO;
using Environment = System.Environment;

namespace AlvaVel.Helpers
{
    class GpsData
    {
        public async void CreateDB()
        {
            var sqliteFilename = "TrackDatabase.db";

            var path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var _path = System.IO.Path.Combine(path, sqliteFilename);
            var c = File.Exists(_path);
        }
    }
}
