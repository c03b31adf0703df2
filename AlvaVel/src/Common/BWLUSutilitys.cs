/*
 * Stores and reads string values in the shared-preferences file "NEUSP", opened in multi-process
 * mode, on a thread-pool task so that callers can await them. Vsaveset writes under an instance
 * lock and always reports true, and Vretrieveset returns null for a key that was never saved.
 */
using Android.App;
using Android.Content;
using System;
using System.Text;
using System.Threading.Tasks;



namespace AlvaVel.Common
{
    class BWLUSutilitys
    {
        /// <summary>
        /// The lock belongs to the instance, so it only orders writes made through the same
        /// BWLUSutilitys object; reads do not take it.
        /// </summary>
        private object thisLock = new object();

        public async Task<Boolean> Vsaveset(string VarName, string value)
        {
            var result = await Task.Run(() =>

            {
                lock (thisLock)
                {
                    var prefs = Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
                    var prefEditor = prefs.Edit();
                    prefEditor.PutString(VarName, value);
                    prefEditor.Apply();
                    prefEditor.Commit();
                    prefEditor.Dispose();

                    return true;
                }
            });

            return result;
        }


        public async Task<string> Vretrieveset(string VarName)
        {
            var result = await Task.Run(() =>

            {
                var prefs2 = Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
                // Callers test for this null default to detect a key that was never stored.
                string des = prefs2.GetString(VarName, null);

                return des;
            });

            return result;

        }


    }
}
