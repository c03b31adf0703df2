using Android.App;
using Android.Content;
using System;
using System.Text;
using System.Threading.Tasks;

namespace AlvaVel
{
    /// <summary>
    /// This is a utility Class that makes it EZ to store simple variables
    /// </summary>
    class BW5utilitys
    {

        /// <summary>
        /// Synchronisation lock for writing the shared preferences
        /// </summary>
        private object thisLock = new Object();

        /// <summary>
        /// this method saves a string in the ANDROID local shared preferences
        /// </summary>
        /// <param name="VarName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public async Task<bool> Vsaveset(string VarName, string value)
        {
            // thisLock belongs to the instance, so writes are serialized only among calls on the
            // same BW5utilitys object.
            return await Task.Run(() =>
            {

                lock (thisLock)
                {
                    // "NEUSP" must match the preferences name used in Vretrieveset.
                    var DSet = Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess).Edit();
                    DSet.PutString(VarName, value);
                    DSet.Apply();
                    // Commit writes synchronously after Apply has queued the same edit, so the
                    // value is stored when the task completes.
                    DSet.Commit();
                    DSet.Dispose();
                    return true; ;

                }

            });

        }
        /// <summary>
        /// Gets a String set in the ANDROID local shared preferences
        /// </summary>
        /// <param name="VarName"></param>
        /// <returns></returns>

        public async Task<string> Vretrieveset(string VarName)
        {
            return await Task.Run(() =>
            {
                string defauTtext = null;
                // Returns null when the key was never saved. Reads take no lock.
                var test2 = Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess).GetString(VarName, defauTtext);
                return test2;
            });

        }
    }
}
