/*
 * Saves and reads string settings by key in the shared preferences file "NEUSP", running each
 * access as a thread-pool task. A missing key reads back as null.
 */
using Android.App;
using Android.Content;
using System;
using System.Threading.Tasks;

namespace AlvaVel
{
    class BW8utilitys
    {
        /// <summary>
        /// The lock belongs to this instance, so it only orders writes made through the same
        /// object; callers that create a new instance do not share it.
        /// </summary>
        private object thisLock = new object();

        public async Task<bool> Vsaveset(string VarName, string value)
        {
            return await Task.Run(() =>
            {
                lock (thisLock)
                {
                    var prefs1 = Android.App.Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
                    var prefEditor1 = prefs1.Edit();
                    prefEditor1.PutString(VarName, value);
                    prefEditor1.Apply();
                    prefEditor1.Commit();
                    prefEditor1.Dispose();
                    return true;
                }
            });
        }

        public async Task<string> Vretrieveset(string VarName)
        {
            return await Task.Run(() =>
            {
                var prefs1 = Android.App.Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
                var res = prefs1.GetString(VarName, null);

                return res;
            });
        }

    }
}
