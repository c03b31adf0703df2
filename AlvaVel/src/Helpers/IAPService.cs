/*
 * Assigns the in-app product identifiers to shared static fields and connects to the store through
 * the Plugin.InAppBilling API. GetIAPState writes the identifiers each time it runs, then awaits a
 * store connection. CheckStoreLicense reads a stored preference, connects, and fetches the in-app
 * purchases, and it returns true once the connection succeeds. saveset and retrieveset write and
 * read the same preference key in one preferences file.
 */
using Android.Content;
using Plugin.InAppBilling;
using System;
using System.Text;
using System.Threading.Tasks;

namespace AlvaVel.Helpers
{
    public class IAPService
    {
        public async Task<Boolean> GetIAPState()
        {
            var context = Android.App.Application.Context;
            var resources = context.Resources;


            // The identifiers go into Common.VariablenPublic static fields, so any reader sees the
            // values from the latest call.
            Common.VariablenPublic.StoreID_Advertising = "STORE_ID_ADVERTISING";
            Common.VariablenPublic.StoreID_OfflineBook = "STORE_ID_OFFLINEBOOK";
            Common.VariablenPublic.StoreID_GeoFence = "STORE_ID_GEOFENCE";
            Common.VariablenPublic.GeoLicense = "STORE_ID_GEOLICENSE";
            Common.VariablenPublic.StoreID_TwilioSMS = "STORE_ID_TWILIOSMS";
            Common.VariablenPublic.StoreID_SMSAllert = "STORE_ID_SMSALLERT";
            Common.VariablenPublic.StoreID_Administration = "STORE_ID_ADMINISTRATION";
            Common.VariablenPublic.StoreID_Debug = "STORE_ID_DEBUG";

            await ReadLicensefromStore(Common.VariablenPublic.StoreID_OfflineBook);

            // Returns false whatever the connection outcome.
            return false;
        }

        public async Task<Boolean> ReadLicensefromStore(String productId)
        {
            // False means the billing connection could not be made; true means it was made.
            if (!await CrossInAppBilling.Current.ConnectAsync(true))
            {
                //Zurück wenn nicht verbunden
                return false;
            }
            return true;
        }

        public async Task<Boolean> CheckStoreLicense()
        {
            retrieveset();

            var billing = CrossInAppBilling.Current;
            if (!await billing.ConnectAsync(true))
            {
                //Zurück wenn nicht verbunden
                return false;
            }

            // Only in-app purchases are listed here, not subscriptions.
            var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);
            return true;
        }


        protected void saveset()
        {
            // MultiProcess mode opens the preferences file so that other processes of the app can
            // also read it.
            var prefs = Android.App.Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
            var prefEditor = prefs.Edit();
            prefEditor.PutString("PrefName", "Some value");
            // Apply queues the write and Commit writes it synchronously; both store the same edit.
            prefEditor.Apply();
            prefEditor.Commit();
            prefEditor.Dispose();
        }
        protected void retrieveset()
        {
            var prefs = Android.App.Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
            // Reads the key written by saveset, which is null when saveset has never run.
            var prefName = prefs.GetString("PrefName", null);
        }
    }
}
