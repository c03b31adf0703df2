/*
 * Stores and reads string settings in one multi-process SharedPreferences file, running each
 * access on a thread-pool task.
 */
using Android.App;
using Android.Content;
using System;
using System.Threading.Tasks;

namespace AlvaVel
{
    internal class BW3utilitys
    {
        /// <summary>
        /// Per instance, so the lock only serializes writes made through the same BW3utilitys
        /// object.
        /// </summary>
        private object thisLock = new object();

        public async Task<bool> Vsaveset(string VarName, string value)
        {
            // use locking since we write this from different threads and this can cause race conditions
            // causing app crash
            return await Task.Run<bool>(() =>
            {
                lock (thisLock)
                {
                    // Each write opens its own editor, stores one key, persists it and disposes of
                    // the editor.
                    var tempPrefsEditorHandle = Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess).Edit();
                    tempPrefsEditorHandle.PutString(VarName, value);
                    tempPrefsEditorHandle.Apply();
                    tempPrefsEditorHandle.Commit();
                    tempPrefsEditorHandle.Dispose();
                    return true;
                }
            });
        }

        public async Task<string> Vretrieveset(string VarName)
        {
            return await Task.Run<string>(() =>
            {
           
                // Returns null when the key was never saved, which callers test for.
                return  Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess).GetString(VarName, null);
         
            });
        }

    }
}
