/*
 * Keeps the app's settings as strings in one shared-preferences file, "NEUSP", and mirrors them to
 * config.xml in the documents folder as a flat run of <Key>Value</Key> pairs. Vsaveset and
 * Vretrieveset are the single-key read and write used by every other method here. InitializeApp
 * builds a device ID, fills defaults on a first run, loads license flags into VariablenPublic, and
 * on a first run calls VcheckConsistency(true). VcheckConsistency compares the preferences with
 * config.xml. On a mismatch it restores missing keys from the file, writes a dump log, and hands
 * that log to VDumpSaveToInternet for upload and reporting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Preferences;
using Android.Provider;
using AndroidX.AppCompat.App;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AlvaVel.Common;
using Java.Util;
using Plugin.CurrentActivity;
using Plugin.DeviceInfo;
using Plugin.InAppBilling;
using MainActivity = AlvaVel.MainActivity;
using Uri = System.Uri;
using Java.Net;

namespace AlvaVel.Helpers
{
    /// <summary>
    /// Holds no settings of its own: every value lives in the "NEUSP" preferences or in files in
    /// the documents folder. Several instances therefore all see the same data, but each one has
    /// its own lock.
    /// </summary>
    class utilitys
    {

        /// <summary>
        /// Serializes Vsaveset calls made through this instance only. Reads aren't locked, and
        /// writes from other utilitys instances aren't held back by it.
        /// </summary>
        private object thisLock = new object();

        /// <summary>
        /// The SMS manager of the SIM in slot index 1 (a subscription ID is no slot index), or the
        /// default one while that slot holds no active SIM.
        /// </summary>
        public static Android.Telephony.SmsManager SmsManagerForSecondSim()
        {
            var subInfo = Android.Telephony.SubscriptionManager.From(Application.Context).GetActiveSubscriptionInfoForSimSlotIndex(1);
            return subInfo == null ? Android.Telephony.SmsManager.Default : Android.Telephony.SmsManager.GetSmsManagerForSubscriptionId(subInfo.SubscriptionId);
        }

//------------------------------------------------------------------------------------------------
//------------------------------------------------------------------------------------------------
        public async Task<bool> Vsaveset(string VarName, string value)
        {

            // Runs the preference write on a thread-pool thread so the caller's thread isn't
            // blocked by the disk write. The result is always true once the write returns without
            // throwing.
            return await Task.Run(() =>
            {

                lock (thisLock)
                {
                    // MultiProcess mode lets other processes of the app open the same "NEUSP"
                    // file. Every method in this class uses that same name, so they all read and
                    // write one store.
                    var prefs = Android.App.Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);

                    var prefEditor = prefs?.Edit();
                    prefEditor.PutString(VarName, value);
                    prefEditor.Apply();
                    // Commit writes to disk synchronously, so the value has been persisted by the
                    // time the task completes with true.
                    prefEditor.Commit();
                    prefEditor.Dispose();
                    return true;
                }
            });
        }
//--------------------------------------------------------------------------
        public async Task<string> Vretrieveset(string VarName)
        {

            return await Task.Run(() =>
            {
                ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
                // A missing key yields null. Callers throughout the class treat null, not an empty
                // string, as "not set yet" and fill defaults on that basis.
                var finalres = prefs.GetString(VarName, null);
                return finalres;
            });

        }
//--------------------------------------------------------------------------
        public async Task<List<KeyValuePair<string, Object>>> VretrievesetDMP()
        {

            // Takes a snapshot of every key and value in the store. The order of the entries
            // follows the preferences map, not insertion order, so the config file and the dump
            // can list keys in different orders from run to run.
            ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
            var Dump = prefs.All.ToList();

            await Task.Delay(1);

            return Dump ;
        }
//--------------------------------------------------------------------------
        public async Task<bool> VwriteDumpFile()
        {

            // Writes a plain-text dump of every preference, one "Key = Value" line each, under a
            // timestamp header. It overwrites VARDumpLog.log, which VDumpSaveToInternet later
            // picks up.
            var Dump = await VretrievesetDMP();
            var DumpString = "";

            if (Dump.Count()!= 0)
            {
                foreach (KeyValuePair<string, Object> dumpentry in Dump)
                {
                    DumpString += dumpentry.Key + " = " + dumpentry.Value + "\r\n";
                }
            }

            // The same file name and folder that VDumpSaveToInternet looks for. If the two names
            // drift apart, that upload finds no file and returns false.
            string ConfigFilePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "VARDumpLog.log");
            String Message1 = $"Time: {DateTime.Now}\r\nError: Consistency\r\n{DumpString}";
            File.WriteAllText(ConfigFilePath, Message1);
            return true;
        }
//--------------------------------------------------------------------------
        public async Task<bool> VcheckConsistency(bool saving)
        {
            // Reconciles the preferences with config.xml. With no file, it writes one from the
            // preferences. If the key counts agree, it returns true, and when saving is true it
            // first rewrites the file from the preferences. If they disagree, it logs the
            // difference, copies values the preferences lack out of the file, and reports the
            // dump. The method always returns true unless it throws.
            var Counter = 0;

            string Doc = System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            string ConfigFilePath = Path.Combine(Doc, "config.xml");
            if (File.Exists(ConfigFilePath))
            {
                // A file longer than 20480 characters is deleted here. The check below then finds
                // no file and takes the branch that regenerates config.xml from the preferences.
                if (System.IO.File.ReadAllText(ConfigFilePath).Length > 20480)
                {
                    System.IO.File.Delete(ConfigFilePath);
                }
            }

            if (File.Exists(ConfigFilePath))
            {
                var DMPSP = await VretrievesetDMP();

                string TextField = System.IO.File.ReadAllText(ConfigFilePath);
                int TextFLeng = TextField.Length;

                // ******** parsing **********
                Counter = 0;
                int KeyCount = 0;
                List<string> Elements = new List<string>();
                // Counts keys by sliding a two-character window over the whole text and counting
                // "</" occurrences. For example, "<A>1</A><B>2</B>" gives KeyCount 2.
                do
                {
                    if (TextField.Substring(Counter, 2).Contains("</"))
                    {
                        KeyCount = KeyCount + 1;
                    }
                    Counter = Counter + 1;
                } while (Counter <= TextFLeng - 2);

                // Accepts the store when it has as many entries as the file has closing tags, or
                // exactly one more. With 60 preferences, KeyCount 60 or 59 passes. KeyCount 50 or
                // 61 falls through to the repair path.
                if ((DMPSP.Count() >= KeyCount) && ((DMPSP.Count() - KeyCount) < 2))
                {
                    if (saving)
                    {
                        // The file is only rewritten when the store has at least one entry, so an
                        // empty store never blanks an existing config.xml.
                        TextField = "";
                        if (DMPSP.Count() != 0)
                        {
                            foreach (KeyValuePair<string, Object> dumpentry in DMPSP)
                            {
                                TextField = TextField + "<" + dumpentry.Key + ">" + dumpentry.Value + "</" + dumpentry.Key + ">";
                            }
                            File.Delete(ConfigFilePath);
                            File.WriteAllText(ConfigFilePath, TextField);
                        }
                    }
                    return true;
                }

                // *********************

                var DumpDiv = "DumpDiv";
                // Records the signed difference under "DumpDiv" before the dump is written, so the
                // dump includes it. With 50 tags in the file and 60 preferences, "-10" is stored.
                var InOut = KeyCount - DMPSP.Count();

                await Vsaveset(DumpDiv, InOut.ToString());
                await VwriteDumpFile();

                // ******** parsing **********
                Counter = 0;
                do
                {
                    // A second pass over the same text collects tag names. For each "</" it reads
                    // characters after it up to the next ">", so "</GeoTrigger>" adds "GeoTrigger"
                    // to Elements.
                    if (TextField.Substring(Counter, 2).Contains("</"))
                    {
                        bool isElementReady = true;
                        int CounterElement = Counter + 2;
                        string ElementNameCand = "";
                        var ElementNamex = "";
                        do
                        {
                            ElementNamex = TextField.Substring(CounterElement, 1);
                            if (!ElementNamex.Contains(">"))
                            {
                                ElementNameCand = ElementNameCand + ElementNamex;
                            }
                            else
                            {
                                Elements.Add(ElementNameCand);
                                isElementReady = false;
                            }
                            CounterElement = CounterElement + 1;
                        } while (isElementReady);
                    }
                    Counter = Counter + 1;
                } while (Counter <= TextFLeng - 2);
                // *********************
                Counter = 0;
                if (Elements.Count() > 0)
                {
                    var Pstr = new StringParsing();
                    // Counter runs in step with the foreach, so Elements[Counter] is always the
                    // current Element.
                    foreach (string Element in Elements)
                    {
                        var ElementV = Elements[Counter];
                        // Any ">" left in the value returned by Parsing is stripped before the
                        // value is stored.
                        var ContentV = Pstr.Parsing(TextField, Elements[Counter]);
                        if (ContentV.Contains(">"))
                        {
                            ContentV = ContentV.Replace(">", "");
                        }
                        var storedValue = await Vretrieveset(ElementV);
                        // Only keys the preferences don't have are written. Values already in the
                        // preferences win over the file, so the repair only adds keys and never
                        // overwrites one.
                        if (storedValue == null)
                        {
                            var saveResult = await Vsaveset(ElementV, ContentV);
                        }
                        Counter = Counter + 1;
                    }
                }
                        // Runs only on the mismatch path, after the missing keys have been
                        // restored.
                        await VDumpSaveToInternet();
            }
            else
            {
                var DMPSP = await VretrievesetDMP();
                var DumpString = "";

                if (DMPSP.Count() != 0)
                {
                    foreach (KeyValuePair<string, Object> dumpentry in DMPSP)
                    {
                        DumpString = DumpString + "<" + dumpentry.Key + ">" + dumpentry.Value + "</" + dumpentry.Key + ">";
                    }
                    // The file is created only when the store has entries. With an empty store no
                    // config.xml appears, and the next call takes this branch again.
                    File.WriteAllText(ConfigFilePath, DumpString);

                }
            }
            return true;
        }
//--------------------------------------------------------------------------
        public async Task<bool> VDumpSaveToInternet()
        {
            // Copies VARDumpLog.log to a file named after the device ID and the current UTC ticks,
            // uploads that copy, then posts a report request and sends status messages through
            // BW0AzureServices. It returns true when reporting is switched off, or when the report
            // request succeeds. It returns false when there is no log or the report request fails.
            var DebugSwitch = await Vretrieveset("DebugSwitch");

            String DeviceIDFX = "";
            var DeviceIDF = await Vretrieveset("DeviceID");
            if (DeviceIDF != null)
            {
                DeviceIDFX = DeviceIDF.ToString();
            }
            else
            {
                DeviceIDFX = "NOT SET";
            }

            // A DebugSwitch value containing "0" ends the method with true before anything is read
            // or sent. First initialization stores "0" here.
            if ((DebugSwitch != null) && DebugSwitch.Contains("0"))
            {
                return true;
            }
            BW0AzureServices _Azure = new BW0AzureServices();

            string Doc = System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            string VARerrorFilePath = Path.Combine(Doc, "VARDumpLog.log");

            if (!File.Exists(VARerrorFilePath))
            {

                return false;
            }

            string VARerrorText = System.IO.File.ReadAllText(VARerrorFilePath);

            // Both names embed the device ID, or "NOT SET" when none is stored, plus UTC ticks.
            // Each name reads the clock separately, so the two tick values can differ.
            String FileName = "VAR-" + DeviceIDFX + "-"+DateTime.UtcNow.Ticks.ToString() + ".log";
            String FileNameSecret = "VAR-" + DeviceIDFX + "-" + DateTime.UtcNow.Ticks.ToString();

            string VARNewerrorFilePath = Path.Combine(Doc, FileName);

            // The copy under the new name is what gets uploaded. The original VARDumpLog.log stays
            // until the upload response matches below.
            File.Copy(VARerrorFilePath, VARNewerrorFilePath, true);

            var VARFSResult = "unknown";
            try
            {
                var FileServer = "https://www.reportserver.example:443/AppSender/upload/upload.aspx";
                var localFile = VARNewerrorFilePath;

                var _WebClient = new WebClient();
                _WebClient.Credentials = new NetworkCredential("YOUR_UPLOAD_USER", "YOUR_UPLOAD_PASSWORD");

                // The server's response body is turned into hyphen-separated hex pairs by
                // BitConverter.ToString. If the upload throws, VARFSResult stays "unknown", and
                // the comparison further down then never matches.
                var responseArray = _WebClient.UploadFile(FileServer, "POST", localFile);
                var responseString = BitConverter.ToString(responseArray);
                VARFSResult = responseString;
            }
            catch
            {

            }

            int ErrorConnect = 0;
            try
            {
                var url = $"https://www.reportserver.example/AppSender/ErrReport.aspx";
                // Only the generated name, without the ".log" extension, goes in the query string.
                // The body is a fixed "ErrorReport" string.
                url = url + "?ErrorText=" + FileNameSecret;
                var httpClient = new System.Net.Http.HttpClient();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                var svcCredentials = Convert.ToBase64String(Encoding.UTF8.GetBytes("YOUR_UPLOAD_USER" + ":" + "YOUR_UPLOAD_PASSWORD"));
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", svcCredentials);
    
                var Body = new StringContent("ErrorReport", Encoding.UTF8);
                var response = await httpClient.PostAsync(url, Body);
                // EnsureSuccessStatusCode throws HttpRequestException on any non-success status,
                // so that case reaches the first catch rather than the else branch. On success,
                // the response's ToString text contains the reason phrase that is tested here.
                if (response.EnsureSuccessStatusCode().ToString().Contains("Ok") ||
                    response.EnsureSuccessStatusCode().ToString().Contains("OK"))
                {
                    await _Azure.CreateServiceBusMSG("Send-Result ErrorReport: " + response.EnsureSuccessStatusCode().ToString(), "debug");

                    // The original log is deleted only when the upload response equals this fixed
                    // byte sequence. Any other response keeps it for the next attempt.
                    if (VARFSResult.Contains("0D-0A-3C-68-74-6D-6C-3E-0D-0A-3C-62-6F-64-79-3E-0D-0A-3C-70-3E-20-55-70-6C-6F-61-64-20-63-6F-6D-70-6C-65-74-65-2E-20-3C-2F-70-3E-0D-0A-3C-2F-62-6F-64-79-3E-0D-0A-3C-2F-68-74-6D-6C-3E"))
                    {
                        File.Delete(VARerrorFilePath);
                    }
                }
                else
                {
                    await _Azure.CreateServiceBusMSG("Send-Result ErrorReport: fehlerhaft: " + response.EnsureSuccessStatusCode().ToString(), "debug");
                }
                await _Azure.CreateServiceBusMSG("DumpReport: " + VARerrorText, "debug");
            }
            catch (HttpRequestException)
            {
                ErrorConnect = 1;
            }
            catch (ConnectException)
            {
                ErrorConnect = 2;
            }
            catch
            {
                return false;
            }

            switch (ErrorConnect)
            {
                case 1:
                    await _Azure.CreateServiceBusMSG("ErrorReport:  Data not send - HTTP Request Exception", "debug");
                    return false;
                case 2:
                    await _Azure.CreateServiceBusMSG("ErrorReport:  Data not send - HTTP Request Exception", "debug");
                    return false;
                default:
                    // Reached when the report request finished without an exception. The
                    // timestamped copy is removed, while the original log stays unless the upload
                    // check above deleted it.
                    File.Delete(VARNewerrorFilePath);
                    break;
            }

            return true;
        }


//--------------------------------------------------------------------------

        public static Stream GenerateStreamFromString(string s)
        {
            // The writer is flushed but not disposed, so the stream stays open. Its position is
            // reset to 0 so a reader starts at the first byte. The caller owns the stream and must
            // dispose it.
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }




//------------------------------------------------------------------------------------------------



        public async Task<bool> AAAInitializeApp()
        {

            return true;
        }



//------------------------------------------------------------------------------------------------
//------------------------------------------------------------------------------------------------
       //---------------------init
    public async Task<bool> InitializeApp()
        {
            // Runs at startup. It derives a hardware ID, seeds every setting with a default when
            // config.xml or the "DualSIM" key is missing, and otherwise keeps the stored DeviceID.
            // It then loads the license flags, fills in individual keys that are still missing,
            // and marks the app initialized. Only on a first init does it write config.xml through
            // VcheckConsistency(true).
            string id = "";
            try
            {
                // Each interface that has a hardware address overwrites id, so the last such
                // interface in the enumeration supplies the ID.
                foreach (var netInterface in Collections.List(NetworkInterface.NetworkInterfaces))
                {
                    byte[] macBytes = (netInterface as NetworkInterface).GetHardwareAddress();
                    if (macBytes == null)
                        continue;
                    StringBuilder res1 = new StringBuilder();
                    foreach (byte b in macBytes)
                    {
                        // Each byte becomes two uppercase hex digits followed by ":". For bytes 0A
                        // 1B 2C 3D 4E 5F this gives "0A:1B:2C:3D:4E:5F:", and the trailing colon
                        // is dropped on the next step.
                        res1.Append(((int)b & 0xFF).ToString("X2") + ":");
                    }

                    id = (res1.ToString()).Remove(res1.Length - 1);
                }
            }
            catch { id = DateTime.UtcNow.Ticks.ToString(); }

            // An ID shorter than 8 characters, including the empty string when no interface
            // reports an address, is replaced by the current UTC ticks. Otherwise the colons are
            // removed, so "0A:1B:2C:3D:4E:5F" becomes "0A1B2C3D4E5F".
            if (id.Length < 8)
            { 
                id = DateTime.UtcNow.Ticks.ToString();
            }
            else
            {
                id = id.Replace(":", "");
            }

            // The result is the hardware part, a hyphen, and the uppercased device ID from
            // CrossDeviceInfo, for example "0A1B2C3D4E5F-ABC123".
            VariablenPublic.DeviceHardwareID = id + "-" + CrossDeviceInfo.Current.Id.ToString().ToLower().ToUpper();
 
            // Seeded with "0" whenever it is missing, whether or not this is a first init.
            if (await Vretrieveset("FileMessageID") == null)
            {
                ISharedPreferencesEditor prefEditorx = Android.App.Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess).Edit();
                prefEditorx.PutString("FileMessageID", "0");
                prefEditorx.Apply();
                prefEditorx.Commit();
                prefEditorx.Dispose();
            }
           

            //Initialisierung auswerten
            bool FirstInit = false;

            string Doc = System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            string ConfigFilePath = Path.Combine(Doc, "config.xml");
            if (File.Exists(ConfigFilePath)){
                FirstInit = false;
            }
            else
            {
                FirstInit = true;
            }

            // A store without "DualSIM" counts as a first init even when config.xml exists. In
            // that case every default below overwrites the values already stored.
            if (await Vretrieveset("DualSIM") == null)
            {
                FirstInit = true;
            }
            //********************************
            if (FirstInit)
            {

                ISharedPreferencesEditor prefEditor = Android.App.Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess).Edit();
                // On a first init the freshly computed ID becomes the stored DeviceID.
                prefEditor.PutString("DeviceID", VariablenPublic.DeviceHardwareID);
                prefEditor.Apply();
                prefEditor.Commit();
                prefEditor.Dispose();

                await Vsaveset("GeoTrigger" , "0");
                await Vsaveset("DualSIM" , "0");
                await Vsaveset("GeoStoreCount", "0");
                await Vsaveset("GeoStoreCountSum", "0");
                await Vsaveset("GeoLastRun" , "0");
                await Vsaveset("AutoRestart", "0");
                await Vsaveset("SecretPush", "0");
                await Vsaveset("GeoStatus", "0");
                
                // SRNummer is the first five characters of the ID. For "0A1B2C3D4E5F-ABC123" that
                // is "0A1B2".
                string r = VariablenPublic.DeviceHardwareID.Substring(0, 5).Trim();
                await Vsaveset("SRNummer", r);
                await Vsaveset("DebugSwitch", "0");
                await Vsaveset("AlertActive", "1");
                await Vsaveset("AlertSendPos", "1");
                await Vsaveset("AlertSendID", "1");
                await Vsaveset("GeoSearchMe","1");
                VariablenPublic.GeoSearchMe = "1";
                await Vsaveset("GeoFenceAktiv", "0");
                await Vsaveset("GeoFenceSMS", "0");
                await Vsaveset("AlertSMSText","Jemand sucht Hilfe - Bitte kontaktieren sie den Absender.");
                await Vsaveset("GeoFenceLali1","34.761347");
                await Vsaveset("GeoFenceLong1","-40.973976");
                await Vsaveset("GeoFenceToast","1");
                await Vsaveset("GeoFenceR1","100");
                await Vsaveset("GeoFenceR2","500");
                await Vsaveset("GeoFenceR3","1000");
                await Vsaveset("Entfernung","0");
                await Vsaveset("GeoMSGID","");
                await Vsaveset("PollTimer","30000");
                await Vsaveset("LastEntfernung","0");
                await Vsaveset("SendAlarm","0");
                await Vsaveset("ToastMsgID","0");
                await Vsaveset("SettingGeo","1");
                await Vsaveset("GeoLicenseAktiv", "0");
                await Vsaveset("SMSAllertLicAktive", "0");
                await Vsaveset("TwilioSMSLicense", "0");
                await Vsaveset("OfflineBookEnabled", "0");
                await Vsaveset("LizenzStatus","0");
                await Vsaveset("LiveTrackingLicense", "0");
                VariablenPublic.ADMLicense = "0";
                await Vsaveset("ADMLicense", "0");
                await Vsaveset("TrackingOn", "0");
                await Vsaveset("LTMODE", "0");
                await Vsaveset("CTMODE", "0");
                await Vsaveset("SpeachOn", "0");
                await Vsaveset("LCS", "1");
                await Vsaveset("GFS", "1");
                await Vsaveset("SS", "1");
                await Vsaveset("SJ", "1");
                await Vsaveset("SBS", "1");
                await Vsaveset("BTF", "1");
                await Vsaveset("ELic", "0");
                await Vsaveset("ELicKey", "0");
                await Vsaveset("ELicTick", "0");
                await Vsaveset("SMS1SIM", "0");
                await Vsaveset("SMS2SIM", "0");
                await Vsaveset("SMS3SIM", "0");
                await Vsaveset("SMS4SIM", "0");
                await Vsaveset("SMS5SIM", "0");
                await Vsaveset("AutoUpdate", "1");
                await Vsaveset("Hinweis", "");
                await Vsaveset("PARTNERDEV", "0");
                await Vsaveset("PARTNERDEVCount", "0");
                await Vsaveset("PARTNERDEVTime", "0");
                await Vsaveset("Rotate", "0");
                await Vsaveset("GeoAutoRestart", "0");

                // *******************
                var VersionCode = Xamarin.Essentials.VersionTracking.CurrentBuild;

                // Records the current build number as reported by Xamarin.Essentials
                // VersionTracking.
                await Vsaveset("VersionCode",VersionCode.ToString());
                // *******************

            }
            else
            {
                // On later starts the stored DeviceID replaces the computed one whenever it
                // doesn't contain it. This keeps the ID stable when the MAC lookup falls back to
                // ticks and produces a new value on every start.
                var devid = await Vretrieveset("DeviceID");
                if ((devid != null))
                {
                    if (!devid.Contains(VariablenPublic.DeviceHardwareID))
                    {
                        VariablenPublic.DeviceHardwareID = devid;
                    }
                }
            }
        
            // Seeds any missing license keys and copies the license flags into VariablenPublic.
            // This happens before the remaining keys are checked below.
            await ReadLizenz();

            var DEVID = await Vretrieveset("DeviceID");
            if (DEVID != null)
            {
                // A stored DeviceID shorter than 5 characters is replaced with the current
                // hardware ID.
                if (DEVID.Length < 5)
                {
                    await Vsaveset("DeviceID", VariablenPublic.DeviceHardwareID);
                }
            }

            VariablenPublic.WebUpdateU = "YOUR_UPLOAD_USER";
            VariablenPublic.WebUpdateP = "YOUR_UPLOAD_PASSWORD";

            if (await Vretrieveset("GeoFenceAktiv") == null)
            {
                await Vsaveset("GeoFenceAktiv", "0");
            }
            
            // These three values are read here but only acted on further down. Nothing in between
            // writes these keys, so the null checks still reflect the state at this point.
            string poll = await Vretrieveset("PollTimer");
            string oent = await Vretrieveset("LastEntfernung");
            string tmsg = await Vretrieveset("ToastMsgID");

            if (await Vretrieveset("LiveTrackingLicense") == null)
            {
                await Vsaveset("LiveTrackingLicense", "0");
            }
            if (await Vretrieveset("LTMODE") == null)
            {
                await Vsaveset("LTMODE", "0");
            }
            if (await Vretrieveset("CTMODE") == null)
            {
                await Vsaveset("CTMODE", "0");
            }
            if (await Vretrieveset("AutoRestart") == null)
            {
                await Vsaveset("AutoRestart", "0");
            }

            if (await Vretrieveset("AutoUpdate") == null)
            {
                await Vsaveset("AutoUpdate", "1");
            }
            if (await Vretrieveset("Hinweis") == null)
            {
                await Vsaveset("Hinweis", "");
            }

            if (await Vretrieveset("PARTNERDEV") == null)
            {
                await Vsaveset("PARTNERDEV", "0");
            }
            if (await Vretrieveset("PARTNERDEVTime") == null)
            {
                await Vsaveset("PARTNERDEVTime", "0");
            }
            if (await Vretrieveset("PARTNERDEVCount") == null)
            {
                await Vsaveset("PARTNERDEVCount", "0");
            }
            if (await Vretrieveset("Rotate") == null)
            {
                await Vsaveset("Rotate", "0");
            }

            var GeoSearchMe = await Vretrieveset("GeoSearchMe");
            if ((GeoSearchMe != null))
            {
                VariablenPublic.GeoSearchMe = GeoSearchMe.ToString();
            }

            if (await Vretrieveset("BlueSec") == null)
            {
                await Vsaveset("BlueSec", "30");
            }
            if (await Vretrieveset("AppSec") == null)
            {
                await Vsaveset("AppSec", "10");
            }
            if (await Vretrieveset("MovSec") == null)
            {
                await Vsaveset("MovSec", "30");
            }


            if (poll == null)
            {
                await Vsaveset("PollTimer", "30000");
            }
            if (oent == null)
            {
                await Vsaveset("LastEntfernung", "0");
            }
            if (tmsg == null)
            {
                await Vsaveset("ToastMsgID", "0");
            }

            VariablenPublic.AppInit = true;
            await Vsaveset("AppInit", "Initialisiert");

            // BTF stands in for the whole group of six flags. They are all reset to "1" only when
            // BTF itself is missing.
            if (await Vretrieveset("BTF") == null)
            {
            await Vsaveset("LCS", "1");
            await Vsaveset("GFS", "1");
            await Vsaveset("SS", "1");
            await Vsaveset("SJ", "1");
            await Vsaveset("SBS", "1");
            await Vsaveset("BTF", "1");
            }


            if (FirstInit)
                    {
                        // Runs only on a first init. When config.xml is missing, this writes it
                        // from the defaults just stored. When it exists, the key counts are
                        // compared as described in VcheckConsistency.
                        await VcheckConsistency(true);
                    }

            return true;
        }

        //-------------------- licese
       
        public async Task<bool> ReadLizenz()
        {


            // Each license key gets "0" if it is absent, then all the flags are copied into
            // VariablenPublic. The last two keys read below aren't seeded here, so they can come
            // back null.
            if (await Vretrieveset("LizenzStatus") == null)
                await Vsaveset("LizenzStatus", "0");

            if (await Vretrieveset("GeoLicenseAktiv") == null)
                await Vsaveset("GeoLicenseAktiv", "0");

            if (await Vretrieveset("SMSAllertLicAktive") == null)
                await Vsaveset("SMSAllertLicAktive", "0");

            if (await Vretrieveset("OfflineBookEnabled") == null)
                await Vsaveset("OfflineBookEnabled", "0");

            if (await Vretrieveset("LiveTrackingLicense") == null)
                await Vsaveset("LiveTrackingLicense", "0");

            VariablenPublic.LizenzStatus = await Vretrieveset("LizenzStatus");
            VariablenPublic.OfflineBookEnabled = await Vretrieveset("OfflineBookEnabled");
            VariablenPublic.GeoLicenseAktive = await Vretrieveset("GeoLicenseAktiv");
            VariablenPublic.SMSAllertLicAktive = await Vretrieveset("SMSAllertLicAktive");
            VariablenPublic.TwilioSMSLicense = await Vretrieveset("TwilioSMSLicense");
            VariablenPublic.ADMLicense = await Vretrieveset("ADMLicense");
            VariablenPublic.LiveTrackingLicense = await Vretrieveset("LiveTrackingLicense");
      
            return true;
        }
//--------------------------------------------------------------------------

        public async Task<bool> ReadAlertParameters()
        {
         
            var AlertSMSText = await Vretrieveset("AlertSMSText");
            if (AlertSMSText != null)
            {
                // Values are copied only when present, so a missing key leaves whatever
                // VariablenPublic already held.
                VariablenPublic.AlertSMSText = AlertSMSText.ToString();
            }

            // A flag becomes true when its value contains "1" and false when the key is missing. A
            // value present without "1" sets AlertSendPos and AlertSendID false but leaves
            // AlertActive unchanged, which the alert pipelines force true without fine location.
            var AlertActive = await Vretrieveset("AlertActive");
            if (AlertActive != null)
            {
                if (AlertActive.ToString().Contains("1"))
                {
                    VariablenPublic.AlertActive = true;
                }
            }else{
                VariablenPublic.AlertActive = false;
            }
            var AlertSendPos = await Vretrieveset("AlertSendPos");
            if (AlertSendPos != null)
            {          
                VariablenPublic.AlertSendPos = AlertSendPos.ToString().Contains("1");
            }else{
                VariablenPublic.AlertSendPos = false;
            }
            var AlertSendID = await Vretrieveset("AlertSendID");
            if (AlertSendID != null)
            {           
                VariablenPublic.AlertSendID = AlertSendID.ToString().Contains("1");
            }else{
                VariablenPublic.AlertSendID = false;
            }

            // The five SMS entries have no defaults anywhere in this class. A missing one keeps
            // the earlier VariablenPublic value.
            var AlertSMS1 = await Vretrieveset("AlertSMS1");
            if (AlertSMS1 != null)
            {
                VariablenPublic.AlertSMS1= AlertSMS1.ToString();
            }
            var AlertSMS2 = await Vretrieveset("AlertSMS2");
            if (AlertSMS2 != null)
            {
               VariablenPublic.AlertSMS2=AlertSMS2.ToString();
            }

            var AlertSMS3 = await Vretrieveset("AlertSMS3");
            if (AlertSMS3 != null)
            {
                VariablenPublic.AlertSMS3 = AlertSMS3.ToString();
            }
            var AlertSMS4 = await Vretrieveset("AlertSMS4");
            if (AlertSMS4 != null)
            {
                VariablenPublic.AlertSMS4 = AlertSMS4.ToString();
            }
            var AlertSMS5 = await Vretrieveset("AlertSMS5");
            if (AlertSMS5 != null)
            {

                VariablenPublic.AlertSMS5 = AlertSMS5.ToString();
            }

            var TwilioSMSLicense = await Vretrieveset("TwilioSMSLicense");

            if (TwilioSMSLicense != null)
            { 
                VariablenPublic.TwilioSMSLicense = TwilioSMSLicense.ToString();
            }
            var SMSAllertLicAktive = await Vretrieveset("SMSAllertLicAktive");
            if (SMSAllertLicAktive != null)
            {
                VariablenPublic.SMSAllertLicAktive = SMSAllertLicAktive.ToString();
            }

            return true;
        }
        //--------------------------------------------------------------------------

        public async Task<bool> ReadGeoSettings()
        {
            
            // Loads the geo state into VariablenPublic. Convert.ToDateTime and Convert.ToInt32
            // turn a missing key (null) into DateTime.MinValue and 0.
            VariablenPublic.GeoSearchMe=(await Vretrieveset("GeoSearchMe")).ToString();
            VariablenPublic.GeoLalitude=await Vretrieveset("GeoLalitude");
            VariablenPublic.GeoLongitude=await Vretrieveset("GeoLongitude");
            VariablenPublic.GeoLastRun = Convert.ToDateTime(await Vretrieveset("GeoLastRun"));
            VariablenPublic.GeoLastStore = Convert.ToDateTime(await Vretrieveset("GeoLastStore"));
            VariablenPublic.GeoStoreCount = Convert.ToInt32(await Vretrieveset("GeoStoreCount"));
            VariablenPublic.GeoStoreCountSum = Convert.ToInt32(await Vretrieveset("GeoStoreCountSum"));
            await Task.Delay(1);
           
            return true;
        }

//------------------------------------------------------------------------------------------------


        public void DialogMessage(Context context, string message)
        {
            // When speech is on, the message is also read aloud before the dialog is shown.
            if (MainActivity.SpeachOn)
            {
                var tts = new TextToSpeechImplementation();
                tts.Speak(context, message);
            }

            // The dialog can be dismissed with back or an outside tap. The OK button closes it
            // through the default button behaviour, since its handler does nothing.
            new AndroidX.AppCompat.App.AlertDialog.Builder(context).SetCancelable(true).SetPositiveButton("OK", Press_OK).SetMessage(message).SetTitle("Hinweis !").Show();
            return;
        }

        private void Press_OK(object sender, DialogClickEventArgs e)
        {
        }
    }
}
