/*
 * Saves and reads string settings in the Android shared-preferences file named NEUSP, opened in
 * multi-process mode, and copies the alert and SMS settings into the static fields of
 * VariablenPublic. Vsaveset writes one key, and Vretrieveset returns one key or null.
 * ReadAlertParameters calls Vretrieveset once per key in a fixed order and overwrites each field
 * according to whether its key is stored. A saved value shows up in VariablenPublic only once
 * ReadAlertParameters runs after the save.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using AlvaVel.Helpers;

namespace AlvaVel.Common
{
   internal class BTutilitys
    {
        /// <summary>
        /// Opens the preferences anew on each call and writes with Commit, which stores the value
        /// before returning. The method has no await, so its task is already finished when
        /// returned, and it reports true whatever Commit returns.
        /// </summary>
        public async Task<bool> Vsaveset(string VarName, string value)
        {

            ISharedPreferences prefs = Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
            ISharedPreferencesEditor editor = prefs.Edit();
            editor.PutString(VarName, value);   // value to store
            editor.Commit();
            return true;
        }
        /// <summary>
        /// A key that was never stored comes back as null, which is how ReadAlertParameters tells a
        /// missing setting from a stored one. The one-millisecond delay makes the read complete
        /// asynchronously.
        /// </summary>
        public async Task<string> Vretrieveset(string VarName)
        {
            ISharedPreferences prefs = Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
            string somePref = prefs.GetString(VarName, null);
            await Task.Delay(1);
            return somePref;
        }

        /// <summary>
        /// Text settings overwrite VariablenPublic only when their key is stored. For the flags,
        /// any stored value containing "1" sets true (for example "1" or "10"), and a missing key
        /// sets false. Any other stored value sets AlertSendPos and AlertSendID false but leaves
        /// AlertActive as it is, which the alert pipelines force true without fine location.
        /// </summary>
        public async Task<bool> ReadAlertParameters()
        {
            // Each key is awaited in turn, so the VariablenPublic fields change one after another
            // rather than all at once.
            var Temp = await Vretrieveset("AlertSMSText");
            if (Temp!=null)
            {
                VariablenPublic.AlertSMSText = Temp.ToString();
            }

            var v6 = await Vretrieveset("AlertActive");
            if (v6 != null)
            {
                if (v6.ToString().Contains("1"))
                {
                    VariablenPublic.AlertActive = true;
                }
            }
            else
            {
                VariablenPublic.AlertActive = false;
            }

            var v7 = await Vretrieveset("AlertSendPos");
            if (v7!=null)
            {
                VariablenPublic.AlertSendPos = v7.ToString().Contains("1");
            }
            else
            {
                VariablenPublic.AlertSendPos = false;
            }

            var v8 = await Vretrieveset("AlertSendID");
            if (v8!=null)
            {
                VariablenPublic.AlertSendID = v8.ToString().Contains("1");
            }
            else
            {
                VariablenPublic.AlertSendID = false;
            }

            var v9 = await Vretrieveset("AlertSMS1");
            if (v9!=null)
            {
                VariablenPublic.AlertSMS1 = v9.ToString();
            }

            var v10 = await Vretrieveset("AlertSMS2");
            if (v10!=null)
            {
                VariablenPublic.AlertSMS2 = v10.ToString();
            }

            var v11 = await Vretrieveset("AlertSMS3");
            if (v11!=null)
            {
                VariablenPublic.AlertSMS3 = v11.ToString();
            }

            var v12 = await Vretrieveset("AlertSMS4");
            if (v12 != null)
            {
                VariablenPublic.AlertSMS4 = v12.ToString();
            }

            var v13 = await Vretrieveset("AlertSMS5");
            if (v13 != null)
            {
                VariablenPublic.AlertSMS5 = v13.ToString();
            }

            // The license values are copied exactly as stored; their content is not checked here.
            var v14 = await Vretrieveset("TwilioSMSLicense");
            if (v14!=null)
            {
                VariablenPublic.TwilioSMSLicense = v14.ToString();
            }

            var v15 = await Vretrieveset("SMSAllertLicAktive");
            if (v15!=null)
            {
                VariablenPublic.SMSAllertLicAktive = v15.ToString();
            }
            // True is returned on every path, so the result marks completion and says nothing
            // about which keys were found.
            return true;
        }


    }
}
