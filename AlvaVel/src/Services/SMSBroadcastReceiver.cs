using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Telephony;
using AlvaVel.Common;
using AlvaVel.Helpers;
using SQLite;

namespace AlvaVel.Services
{
    /// <summary>
    /// Receives incoming SMS (SMS_RECEIVED; MainActivity, LocationUpdate2020 and SettingLocation
    /// register it while SMSReceiver holds "1"). Encrypted partner SMS ("EUSCrypt:")
    /// are decrypted and stored in SMSDatabase.db, encrypted anew for this device, the way
    /// SendSMS reads them: with the app's key plus the DeviceID. With AllowRemoteCallTrigger an
    /// SMS "ANRUF" or "CALL" from one of the alarm SMS numbers (AlertSMS1..5) calls that number.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = true)]
    public class SMSBroadcastReceiver : BroadcastReceiver
    {
        private const string CryptPrefix = "EUSCrypt:";
        // The same key as in SendSMS.
        private const string CryptoKey = "YOUR_CRYPTO_KEY";

        public override async void OnReceive(Context context, Intent intent)
        {
            if (intent.Action != Android.Provider.Telephony.Sms.Intents.SmsReceivedAction)
            {
                return;
            }

            utilitys _Utils = new utilitys();
            string smsReceiver = await _Utils.Vretrieveset("SMSReceiver");
            if (smsReceiver == null || !smsReceiver.Contains("1"))
            {
                return;
            }

            SmsMessage[] messages = Android.Provider.Telephony.Sms.Intents.GetMessagesFromIntent(intent);
            if (messages == null)
            {
                return;
            }

            // A long SMS comes in several parts; they are joined per sender.
            foreach (var group in messages.Where(m => m != null).GroupBy(m => m.OriginatingAddress))
            {
                string sender = group.Key ?? "";
                string body = string.Concat(group.Select(m => m.MessageBody));

                if (body.StartsWith(CryptPrefix))
                {
                    await StoreCryptoSMS(sender, body.Substring(CryptPrefix.Length));
                }
                else
                {
                    await CheckRemoteCall(sender, body);
                }
            }
        }

        /// <summary>
        /// Stores the message in SMSDatabase.db. If it cannot be decrypted with the app's key,
        /// it is stored unchanged; the list then shows it as not
        /// readable.
        /// </summary>
        private async System.Threading.Tasks.Task StoreCryptoSMS(string sender, string payload)
        {
            utilitys _Utils = new utilitys();
            string text = payload;
            try
            {
                string Encrypt_Key = Crypto.Encrypt(CryptoKey, CryptoKey);
                string outer = Crypto.Decrypt(payload, Encrypt_Key);
                string key2 = outer.Substring(0, 7);
                string message = Crypto.Decrypt(outer.Substring(7), key2 + Encrypt_Key);

                // The inbox's key: as in SendSMS.DecryptMSG, the DeviceID when it is longer
                // than 5 characters.
                string deviceKey = "YOUR_DEFAULT_KEY";
                string DeviceID = await _Utils.Vretrieveset("DeviceID");
                if (DeviceID != null && DeviceID.Trim().Length > 5)
                {
                    deviceKey = DeviceID.Trim();
                }
                string storeKey = Encrypt_Key + deviceKey;
                string key3 = Crypto.Encrypt(DateTime.UtcNow.Ticks.ToString(), storeKey).Substring(0, 7);
                text = Crypto.Encrypt(key3 + Crypto.Encrypt(message, key3 + storeKey), storeKey);
            }
            catch
            {
            }

            string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var db = new SQLiteConnection(System.IO.Path.Combine(folder, "SMSDatabase.db"));
            try
            {
                db.CreateTable<SMSDatabaseDBB>();
                db.Insert(new SMSDatabaseDBB() { Absender = sender, Text = text, PubDate = DateTime.Now });
            }
            finally
            {
                db.Close();
            }
        }

        private async System.Threading.Tasks.Task CheckRemoteCall(string sender, string body)
        {
            string command = body.Trim().ToUpperInvariant();
            if (command != "ANRUF" && command != "CALL")
            {
                return;
            }

            utilitys _Utils = new utilitys();
            string allow = await _Utils.Vretrieveset("AllowRemoteCallTrigger");
            if (allow == null || !allow.Contains("1"))
            {
                return;
            }

            var known = new List<string>();
            for (int i = 1; i <= 5; i++)
            {
                string number = await _Utils.Vretrieveset("AlertSMS" + i);
                if (number != null)
                {
                    known.Add(number);
                }
            }
            if (!known.Any(n => SameNumber(n, sender)))
            {
                return;
            }

            Intent callIntent = new Intent(Application.Context, typeof(AlvaVel.BackHelpers.CallerServiceIntent));
            callIntent.PutExtra("CallNumber", sender);
            Application.Context.StartService(callIntent);
        }

        // Compares the last 9 digits, so that "+49 170 1234567" and "01701234567" are equal.
        private static bool SameNumber(string a, string b)
        {
            string da = new string(a.Where(char.IsDigit).ToArray());
            string db = new string(b.Where(char.IsDigit).ToArray());
            if (da.Length < 6 || db.Length < 6)
            {
                return false;
            }
            int n = Math.Min(9, Math.Min(da.Length, db.Length));
            return da.Substring(da.Length - n) == db.Substring(db.Length - n);
        }
    }
}
