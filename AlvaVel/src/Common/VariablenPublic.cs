/*
 * Holds application-wide state as static fields, each exposed through a static property whose
 * getter and setter read and write the field directly, with no checks, locking or change notice.
 * Screens, activities and timers pass values by one side setting a property and another reading it
 * later, so the order of those calls is the only contract. For example, the article viewer reads
 * HttpContent, ArtImageURL, ArtHeader, ArtShare and ArtLink, which an earlier caller must already
 * have set. Flags and license values are mostly strings that default to "0" or empty rather than
 * booleans. Fields with no initializer start as null, 0 or DateTime.MinValue.
 */
using Android.Speech.Tts;
using System;
using System.Threading;
using Xamarin.Forms;




namespace AlvaVel.Common
{
    /// <summary>
    /// The class is not static but has only static members, so callers use the type name and no
    /// instance carries its own data. Values last for the life of the process and are shared by
    /// every thread, including System.Threading.Timer callbacks, which run on thread-pool threads.
    /// </summary>
    class VariablenPublic
    {
        /// <summary>
        /// Boolean flags start false, but the string-typed flags further down start as "0". Code
        /// that tests those must compare text, not truth values.
        /// </summary>
        private static bool v_AllowFineLocation = false;
        private static bool v_StartPageDestroy = false;
        private static bool v_StartPageFocus = false;
        /// <summary>
        /// Has no initializer, so reads return null until something assigns a value, unlike most
        /// string fields here, which start as "0" or empty.
        /// </summary>
        private static string v_LiveTrackingLicense;
        /// <summary>
        /// The three timers start null. The properties only store references, so nothing in this
        /// class starts, stops or disposes a timer.
        /// </summary>
        private static System.Threading.Timer v_Rtimer;
        private static System.Threading.Timer v_Stimer;
        private static System.Threading.Timer v_Timer;
        /// <summary>
        /// Also starts null, so a caller that runs string methods such as Contains on it before it
        /// is set gets a NullReferenceException.
        /// </summary>
        private static string v_AmpelStatus;
        private static bool v_AppInit = false;
        /// <summary>
        /// Plain int that starts at 0. No range is enforced, so negative or very large values are
        /// stored as given.
        /// </summary>
        private static int v_FragDelay = 0;
        /// <summary>
        /// The only field here whose default is a full web address. WebURL returns it until a
        /// caller assigns another value.
        /// </summary>
        private static string v_WebURL = "https://feeds.feedburner.com/TelriVio/tpxS";
        private static string v_AppVersion;
        /// <summary>
        /// Starts null and keeps whatever Bitmap object is assigned. Replacing it does not recycle
        /// the earlier bitmap.
        /// </summary>
        private static Android.Graphics.Bitmap v_BitMapPublic = null;
        private static bool v_MDrawer = false;
        private static bool v_OutGeoFenceAktiv = false;
        /// <summary>
        /// Store IDs and license flags from here on default to "0". Readers that test with
        /// Contains("0") match that default, but they also match any value that contains the digit,
        /// such as "10".
        /// </summary>
        private static string v_StoreID_Debug = "0";
        private static string v_DebugAktiv = "0";
        /// <summary>
        /// Search box text starts as an empty string, not null, so string methods can be called on
        /// it before any assignment.
        /// </summary>
        private static string v_GeoDBSearchBox = "";
        private static string v_ADMAlertActiv = "0";
        private static string v_ADMLicense = "0";
        private static string v_GeoSearchMe = "0";
        private static string v_StoreID_Administration = "0";

        // SMS Alert
        private static string v_SMSAllertLicAktive = "0";
        /// <summary>
        /// The SMS store IDs and license values share the "0" default. Nothing in this class links
        /// a license field to its store ID or checks one against the other.
        /// </summary>
        private static string v_StoreID_SMSAllert = "0";
        private static string v_StoreID_TwilioSMS = "0";
        private static string v_TwilioSMSLicense = "0";

        // Geo Fence
        private static string v_StoreID_GeoFence = "0";
        private static string v_GeoFenceLicense = "0";
        private static string v_GeoFenceAktiv = "0";
        /// <summary>
        /// Interval, coordinates and radii of the geofence are kept as text defaulting to "0". Any
        /// numeric use needs the reader to parse it, and nothing here checks the format.
        /// </summary>
        private static string v_GeoFenceInt = "0";
        private static string v_GeoFenceLali1 = "0";
        private static string v_GeoFenceLong1 = "0";
        private static string v_GeoFenceR1 = "0";
        private static string v_GeoFenceToast = "0";
        private static string v_GeoFenceSMS = "0";
        private static string v_GeoFenceR2 = "0";
        private static string v_GeoFenceR3 = "0";
        /// <summary>
        /// Alert switches are real booleans starting false, unlike the "0"/"1" strings used for the
        /// license flags above.
        /// </summary>
        private static bool v_AlertActive = false;
        private static bool v_AlertStartPage = false;
        private static bool v_AlertSendPos = false;
        private static bool v_AlertSendID = false;
        /// <summary>
        /// The five SMS and five e-mail slots start as empty strings, so a reader can test their
        /// length without a null check.
        /// </summary>
        private static string v_AlertSMS1 = "";
        private static string v_AlertSMS2 = "";
        private static string v_AlertSMS3 = "";
        private static string v_AlertSMS4 = "";
        private static string v_AlertSMS5 = "";
        private static string v_AlertEMAIL1 = "";
        private static string v_AlertEMAIL2 = "";
        private static string v_AlertEMAIL3 = "";
        private static string v_AlertEMAIL4 = "";
        private static string v_AlertEMAIL5 = "";
        private static string v_AlertSMSText = "";
        private static string v_AlertSubject = "";
        private static string v_Alert = "";
        /// <summary>
        /// With no initializer this starts at DateTime.MinValue, which stays in place until a
        /// caller records a run time.
        /// </summary>
        private static DateTime v_BackLastTaskRun;


        // ( Store System )
        private static int v_GeoStoreCount = 0;
        private static int v_GeoStoreCountSum = 0;
        /// <summary>
        /// Like BackLastTaskRun, both timestamps start at DateTime.MinValue until assigned.
        /// </summary>
        private static DateTime v_GeoLastStore;
        private static DateTime v_GeoLastRun;
        /// <summary>
        /// Sensor change markers and the X, Y and Z velocity parts are stored as text, all empty
        /// until a sensor handler writes them.
        /// </summary>
        private static string v_AccmeterChange = "";
        private static string v_GyroChange = "";
        private static string v_AngularVelocityX = "";
        private static string v_AngularVelocityY = "";
        private static string v_AngularVelocityZ = "";
        private static string v_GyroVelocityX = "";
        private static string v_GyroVelocityY = "";
        private static string v_GyroVelocityZ = "";
        private static string v_ActivityChange = "";
        private static string v_GeoSearchDate = "";
        private static string v_GeoSearchLalitude = "";
        private static string v_GeoSearchLongitude = "";
        private static string v_GeoLicenseAktive = "";
        private static string v_GeoLicense = "";
        /// <summary>
        /// Current latitude and longitude are strings, empty until a location update assigns them.
        /// Readers must parse them before doing any arithmetic.
        /// </summary>
        private static string v_GeoLalitude = "";
        private static string v_GeoLongitude = "";
        private static string v_GeoIsUpdate = "";
        private static string v_GeoStatus = "";
        /// <summary>
        /// Empty until assigned; nothing here reads the device, it only keeps what a caller stores.
        /// </summary>
        private static string v_DeviceHardwareID = "";

        // Offline Book 
        private static string v_StoreID_OfflineBook = "";

        //Advertising Access Key
        private static string v_StoreID_Advertising = "";

        //Web Update Package
        private static string v_WebUpdateU = "";
        /// <summary>
        /// Unlike the other store IDs, the offline-book and advertising IDs and their enabled flags
        /// start empty rather than "0". A check for "0" therefore does not match them before they
        /// are set.
        /// </summary>
        private static string v_AdvertisingEnabled = "";
        private static string v_OfflineBookEnabled = "";

        //Web Update Paket
        private static string v_WebUpdateP = "";

        // Database Update Check ( Schlüssel )
        private static string v_DatabaseUpdateRequired = "";
        private static string v_DatabaseDateBook = "";
        private static string v_DatabasePath = "";
        private static string v_CheckedLicence = "";
        /// <summary>
        /// Starts empty. The article viewer hides its favorite button and replaces the spoken text
        /// when this contains "0", so the empty default counts as licensed there.
        /// </summary>
        private static string v_LizenzStatus = "";

        // Cortana VoiceID
        private static string v_CortanaVoiceID = "";


        // Message Hub
        private static string v_ClientRegistrationID = "";


        private static string v_ToastStatus = "";
        /// <summary>
        /// Holds the article HTML handed to the viewer. The viewer rewrites this shared value in
        /// place, so any later reader sees the edited markup rather than what was first stored.
        /// </summary>
        private static string v_HttpContent = "";
        private static string v_ArtImageURL = "";
        private static string v_ArtHeader = "";
        private static string v_ArtLink = "";
        /// <summary>
        /// One-shot flag: the viewer sets it back to false as soon as it reads it and takes ArtLink
        /// at that moment. Each new share must raise it again.
        /// </summary>
        private static bool v_ArtShare = false;

        // Toast
        private static string v_NotifyMSGID = "";
        private static string v_ToastMessage = "";
        private static string v_ToastMessageLong = "";
        private static string v_ToastURL = "";
        private static string v_ToastPictureURL = "";

        // LiveTile
        private static string v_LiveTfrom = "";
        private static string v_LiveTsubject = "";
        private static string v_LiveTBody = "";
        private static string v_LiveTArguments = "";

        //Ampel Footer
        private static Xamarin.Forms.TextCell v_LastArtikel;
        /// <summary>
        /// These hold Xamarin.Forms view objects themselves, so whoever assigns one shares that
        /// same object with every reader. The object stays reachable as long as it is stored here.
        /// </summary>
        private static Xamarin.Forms.Image v_LastArtikelI;

        //Artikel Kategorie
        private static string v_KategorieURL = "";
        private static string v_CortanaKategorie = "";
        /// <summary>
        /// Android text-to-speech engine reference, null until some caller creates and assigns one.
        /// </summary>
        private static TextToSpeech v_TextToSpeak;

        /// <summary>
        /// Media element reference, null until assigned. Readers must check for null before use.
        /// </summary>
        private static InTheHand.Forms.MediaElement v_MyMediaElement;

        //NeueBücher
        private static string v_SelectBookCategory = "";
        private static string v_BookSearchBox = "";
        private static string v_SelectOfflineDBLabel = "";

        //OfflineDB
        private static string v_OfflineDBSearchBox = "";

        /// <summary>
        /// Null until assigned, because the backing field has no initializer.
        /// </summary>
        public static string LiveTrackingLicense
        {
            get { return v_LiveTrackingLicense; }
            set { v_LiveTrackingLicense = value; }
        }

        /// <summary>
        /// Starts false; this class never asks for or checks any permission, it only stores the
        /// value.
        /// </summary>
        public static bool AllowFineLocation
        {
            get { return v_AllowFineLocation; }
            set { v_AllowFineLocation = value; }
        }

        public static bool StartPageDestroy
        {
            get { return v_StartPageDestroy; }
            set { v_StartPageDestroy = value; }
        }

        // Start Page – OnFocus IsFocused
        public static bool StartPageFocus
        {
            get { return v_StartPageFocus; }
            set { v_StartPageFocus = value; }
        }

        /// <summary>
        /// Assigning a new timer replaces only the reference. The timer stored before keeps running
        /// unless the caller disposes it first. The same holds for Stimer and Timer.
        /// </summary>
        public static Timer Rtimer
        {
            get { return v_Rtimer; }
            set { v_Rtimer = value; }
        }

        public static Timer Stimer
        {
            get { return v_Stimer; }
            set { v_Stimer = value; }
        }

        /// <summary>
        /// This property's name is the same as the System.Threading.Timer type, so inside this
        /// class that type is written with its namespace or through the using directive.
        /// </summary>
        public static Timer Timer
        {
            get { return v_Timer; }
            set { v_Timer = value; }
        }

        /// <summary>
        /// Returns null until first assigned, so callers should not run string methods on it before
        /// that.
        /// </summary>
        public static string AmpelStatus
        {
            get { return v_AmpelStatus; }
            set { v_AmpelStatus = value; }
        }

        /// <summary>
        /// Starts false; a caller sets it once its own setup has run, and readers use it to skip
        /// repeating that setup.
        /// </summary>
        public static bool AppInit
        {
            get { return v_AppInit; }
            set { v_AppInit = value; }
        }

        /// <summary>
        /// No clamping: whatever int is assigned is returned unchanged.
        /// </summary>
        public static int FragDelay
        {
            get { return v_FragDelay; }
            set { v_FragDelay = value; }
        }

        public static string WebURL
        {
            get { return v_WebURL; }
            set { v_WebURL = value; }
        }

        public static string AppVersion
        {
            get { return v_AppVersion; }
            set { v_AppVersion = value; }
        }

        /// <summary>
        /// Setting null drops the stored reference but does not free the bitmap's memory.
        /// </summary>
        public static Android.Graphics.Bitmap BitMapPublic
        {
            get { return v_BitMapPublic; }
            set { v_BitMapPublic = value; }
        }

        public static bool MDrawer
        {
            get { return v_MDrawer; }
            set { v_MDrawer = value; }
        }

        /// <summary>
        /// Boolean kept apart from the string GeoFenceAktiv below. This class does not keep the two
        /// in step.
        /// </summary>
        public static bool OutGeoFenceAktiv
        {
            get { return v_OutGeoFenceAktiv; }
            set { v_OutGeoFenceAktiv = value; }
        }

        //Debug ( Schlüssel )
        public static string StoreID_Debug
        {
            get { return v_StoreID_Debug; }
            set { v_StoreID_Debug = value; }
        }

        /// <summary>
        /// Defaults to "0"; any other text, including an empty string, is stored as given.
        /// </summary>
        public static string DebugAktiv
        {
            get { return v_DebugAktiv; }
            set { v_DebugAktiv = value; }
        }

        public static string GeoDBSearchBox
        {
            get { return v_GeoDBSearchBox; }
            set { v_GeoDBSearchBox = value; }
        }

        //ADM ( Schlüssel )
        public static string ADMAlertActiv
        {
            get { return v_ADMAlertActiv; }
            set { v_ADMAlertActiv = value; }
        }

        public static string ADMLicense
        {
            get { return v_ADMLicense; }
            set { v_ADMLicense = value; }
        }

        /// <summary>
        /// A "0"/"1"-style string, not a bool, so tests must compare the text.
        /// </summary>
        public static string GeoSearchMe
        {
            get { return v_GeoSearchMe; }
            set { v_GeoSearchMe = value; }
        }

        // Administration
        public static string StoreID_Administration
        {
            get { return v_StoreID_Administration; }
            set { v_StoreID_Administration = value; }
        }

        // SMS Alert

        public static string SMSAllertLicAktive
        {
            get { return v_SMSAllertLicAktive; }
            set { v_SMSAllertLicAktive = value; }
        }

        public static string StoreID_SMSAllert
        {
            get { return v_StoreID_SMSAllert; }
            set { v_StoreID_SMSAllert = value; }
        }

        public static string StoreID_TwilioSMS
        {
            get { return v_StoreID_TwilioSMS; }
            set { v_StoreID_TwilioSMS = value; }
        }

        public static string TwilioSMSLicense
        {
            get { return v_TwilioSMSLicense; }
            set { v_TwilioSMSLicense = value; }
        }

        // GeoFence

        public static string StoreID_GeoFence
        {
            get { return v_StoreID_GeoFence; }
            set { v_StoreID_GeoFence = value; }
        }

        public static string GeoFenceLicense
        {
            get { return v_GeoFenceLicense; }
            set { v_GeoFenceLicense = value; }
        }

        /// <summary>
        /// String flag defaulting to "0", unrelated in storage to the boolean OutGeoFenceAktiv.
        /// </summary>
        public static string GeoFenceAktiv
        {
            get { return v_GeoFenceAktiv; }
            set { v_GeoFenceAktiv = value; }
        }

        public static string GeoFenceInt
        {
            get { return v_GeoFenceInt; }
            set { v_GeoFenceInt = value; }
        }

        /// <summary>
        /// Latitude for the fence centre, stored as text under the name as written, defaulting to
        /// "0".
        /// </summary>
        public static string GeoFenceLali1
        {
            get { return v_GeoFenceLali1; }
            set { v_GeoFenceLali1 = value; }
        }

        public static string GeoFenceLong1
        {
            get { return v_GeoFenceLong1; }
            set { v_GeoFenceLong1 = value; }
        }

        public static string GeoFenceR1
        {
            get { return v_GeoFenceR1; }
            set { v_GeoFenceR1 = value; }
        }

        public static string GeoFenceToast
        {
            get { return v_GeoFenceToast; }
            set { v_GeoFenceToast = value; }
        }

        public static string GeoFenceSMS
        {
            get { return v_GeoFenceSMS; }
            set { v_GeoFenceSMS = value; }
        }

        public static string GeoFenceR2
        {
            get { return v_GeoFenceR2; }
            set { v_GeoFenceR2 = value; }
        }

        public static string GeoFenceR3
        {
            get { return v_GeoFenceR3; }
            set { v_GeoFenceR3 = value; }
        }

        // ALert
        public static bool AlertActive
        {
            get { return v_AlertActive; }
            set { v_AlertActive = value; }
        }

        public static bool AlertStartPage
        {
            get { return v_AlertStartPage; }
            set { v_AlertStartPage = value; }
        }

        public static bool AlertSendPos
        {
            get { return v_AlertSendPos; }
            set { v_AlertSendPos = value; }
        }

        public static bool AlertSendID
        {
            get { return v_AlertSendID; }
            set { v_AlertSendID = value; }
        }

        /// <summary>
        /// Slot values are independent; clearing one slot does not move the others up.
        /// </summary>
        public static string AlertSMS1
        {
            get { return v_AlertSMS1; }
            set { v_AlertSMS1 = value; }
        }

        public static string AlertSMS2
        {
            get { return v_AlertSMS2; }
            set { v_AlertSMS2 = value; }
        }

        public static string AlertSMS3
        {
            get { return v_AlertSMS3; }
            set { v_AlertSMS3 = value; }
        }

        public static string AlertSMS4
        {
            get { return v_AlertSMS4; }
            set { v_AlertSMS4 = value; }
        }

        public static string AlertSMS5
        {
            get { return v_AlertSMS5; }
            set { v_AlertSMS5 = value; }
        }

        public static string AlertEMAIL1
        {
            get { return v_AlertEMAIL1; }
            set { v_AlertEMAIL1 = value; }
        }

        public static string AlertEMAIL2
        {
            get { return v_AlertEMAIL2; }
            set { v_AlertEMAIL2 = value; }
        }

        public static string AlertEMAIL3
        {
            get { return v_AlertEMAIL3; }
            set { v_AlertEMAIL3 = value; }
        }

        public static string AlertEMAIL4
        {
            get { return v_AlertEMAIL4; }
            set { v_AlertEMAIL4 = value; }
        }

        public static string AlertEMAIL5
        {
            get { return v_AlertEMAIL5; }
            set { v_AlertEMAIL5 = value; }
        }

        public static string AlertSMSText
        {
            get { return v_AlertSMSText; }
            set { v_AlertSMSText = value; }
        }

        public static string AlertSubject
        {
            get { return v_AlertSubject; }
            set { v_AlertSubject = value; }
        }

        public static string Alert
        {
            get { return v_Alert; }
            set { v_Alert = value; }
        }

        /// <summary>
        /// Reads DateTime.MinValue until a background run stores its time here.
        /// </summary>
        public static DateTime BackLastTaskRun
        {
            get { return v_BackLastTaskRun; }
            set { v_BackLastTaskRun = value; }
        }

        /// <summary>
        /// Int counter with no upper bound check. An increment past int.MaxValue wraps to
        /// int.MinValue unless the caller's code runs in a checked context.
        /// </summary>
        public static int GeoStoreCount
        {
            get { return v_GeoStoreCount; }
            set { v_GeoStoreCount = value; }
        }

        /// <summary>
        /// Running total kept apart from GeoStoreCount. Nothing here makes the sum follow the
        /// count.
        /// </summary>
        public static int GeoStoreCountSum
        {
            get { return v_GeoStoreCountSum; }
            set { v_GeoStoreCountSum = value; }
        }

        public static DateTime GeoLastStore
        {
            get { return v_GeoLastStore; }
            set { v_GeoLastStore = value; }
        }

        public static DateTime GeoLastRun
        {
            get { return v_GeoLastRun; }
            set { v_GeoLastRun = value; }
        }

        //Accmeter
        public static string AccmeterChange
        {
            get { return v_AccmeterChange; }
            set { v_AccmeterChange = value; }
        }

        //Gyro
        public static string GyroChange
        {
            get { return v_GyroChange; }
            set { v_GyroChange = value; }
        }

        //AngularVelocity
        public static string AngularVelocityX
        {
            get { return v_AngularVelocityX; }
            set { v_AngularVelocityX = value; }
        }

        public static string AngularVelocityY
        {
            get { return v_AngularVelocityY; }
            set { v_AngularVelocityY = value; }
        }

        public static string AngularVelocityZ
        {
            get { return v_AngularVelocityZ; }
            set { v_AngularVelocityZ = value; }
        }

        //GyroVelocity
        public static string GyroVelocityX
        {
            get { return v_GyroVelocityX; }
            set { v_GyroVelocityX = value; }
        }

        public static string GyroVelocityY
        {
            get { return v_GyroVelocityY; }
            set { v_GyroVelocityY = value; }
        }

        public static string GyroVelocityZ
        {
            get { return v_GyroVelocityZ; }
            set { v_GyroVelocityZ = value; }
        }

        //Activity
        public static string ActivityChange
        {
            get { return v_ActivityChange; }
            set { v_ActivityChange = value; }
        }

        // GeoLocation
        public static string GeoSearchDate
        {
            get { return v_GeoSearchDate; }
            set { v_GeoSearchDate = value; }
        }

        public static string GeoSearchLalitude
        {
            get { return v_GeoSearchLalitude; }
            set { v_GeoSearchLalitude = value; }
        }

        public static string GeoSearchLongitude
        {
            get { return v_GeoSearchLongitude; }
            set { v_GeoSearchLongitude = value; }
        }

        // GeoLicense
        public static string GeoLicenseAktive
        {
            get { return v_GeoLicenseAktive; }
            set { v_GeoLicenseAktive = value; }
        }

        public static string GeoLicense
        {
            get { return v_GeoLicense; }
            set { v_GeoLicense = value; }
        }

        /// <summary>
        /// Empty until a location fix is stored. An empty string will not parse as a number.
        /// </summary>
        public static string GeoLalitude
        {
            get { return v_GeoLalitude; }
            set { v_GeoLalitude = value; }
        }

        public static string GeoLongitude
        {
            get { return v_GeoLongitude; }
            set { v_GeoLongitude = value; }
        }

        public static string GeoIsUpdate
        {
            get { return v_GeoIsUpdate; }
            set { v_GeoIsUpdate = value; }
        }

        public static string GeoStatus
        {
            get { return v_GeoStatus; }
            set { v_GeoStatus = value; }
        }

        /// <summary>
        /// Empty until assigned by whatever code reads the device identifier.
        /// </summary>
        public static string DeviceHardwareID
        {
            get { return v_DeviceHardwareID; }
            set { v_DeviceHardwareID = value; }
        }

        //Offline Book
        public static string StoreID_OfflineBook
        {
            get { return v_StoreID_OfflineBook; }
            set { v_StoreID_OfflineBook = value; }
        }

        //Advertising Access Key
        public static string StoreID_Advertising
        {
            get { return v_StoreID_Advertising; }
            set { v_StoreID_Advertising = value; }
        }

        /// <summary>
        /// Both update values default to empty and are passed through unchanged.
        /// </summary>
        public static string WebUpdateU
        {
            get { return v_WebUpdateU; }
            set { v_WebUpdateU = value; }
        }

        public static string AdvertisingEnabled
        {
            get { return v_AdvertisingEnabled; }
            set { v_AdvertisingEnabled = value; }
        }

        public static string OfflineBookEnabled
        {
            get { return v_OfflineBookEnabled; }
            set { v_OfflineBookEnabled = value; }
        }

        //Web Update Paket
        public static string WebUpdateP
        {
            get { return v_WebUpdateP; }
            set { v_WebUpdateP = value; }
        }

        // Database Update Check ( Schlüssel )
        public static string DatabaseUpdateRequired
        {
            // Empty by default, so a reader comparing against "0" or "1" finds neither until it is
            // set.
            get { return v_DatabaseUpdateRequired; }
            set { v_DatabaseUpdateRequired = value; }
        }

        public static string DatabaseDateBook
        {
            get { return v_DatabaseDateBook; }
            set { v_DatabaseDateBook = value; }
        }

        public static string DatabasePath
        {
            get { return v_DatabasePath; }
            set { v_DatabasePath = value; }
        }

        public static string CheckedLicence
        {
            get { return v_CheckedLicence; }
            set { v_CheckedLicence = value; }
        }

        /// <summary>
        /// The viewer calls Contains("0") on this value, so assigning null here would make that
        /// call throw. The empty default avoids that.
        /// </summary>
        public static string LizenzStatus
        {
            get { return v_LizenzStatus; }
            set { v_LizenzStatus = value; }
        }

        // Cortana VoiceID
        public static string CortanaVoiceID
        {
            get { return v_CortanaVoiceID; }
            set { v_CortanaVoiceID = value; }
        }


        // Message Hub
        public static string ClientRegistrationID
        {
            get { return v_ClientRegistrationID; }
            set { v_ClientRegistrationID = value; }
        }

        // Toast
        public static string ToastStatus
        {
            get { return v_ToastStatus; }
            set { v_ToastStatus = value; }
        }

        // Artikel Content
        public static string HttpContent
        {
            // Setter stores the reference only; the viewer later assigns a rewritten string back
            // through it.
            get { return v_HttpContent; }
            set { v_HttpContent = value; }
        }

        // Artikel Image URL
        public static string ArtImageURL
        {
            get { return v_ArtImageURL; }
            set { v_ArtImageURL = value; }
        }

        public static string ArtHeader
        {
            get { return v_ArtHeader; }
            set { v_ArtHeader = value; }
        }

        public static string ArtLink
        {
            get { return v_ArtLink; }
            set { v_ArtLink = value; }
        }

        /// <summary>
        /// The viewer clears this to false after reading it, so each share needs the flag raised
        /// again.
        /// </summary>
        public static bool ArtShare
        {
            get { return v_ArtShare; }
            set { v_ArtShare = value; }
        }

        // Toast
        public static string NotifyMSGID
        {
            get { return v_NotifyMSGID; }
            set { v_NotifyMSGID = value; }
        }

        public static string ToastMessage
        {
            get { return v_ToastMessage; }
            set { v_ToastMessage = value; }
        }

        public static string ToastMessageLong
        {
            get { return v_ToastMessageLong; }
            set { v_ToastMessageLong = value; }
        }

        public static string ToastURL
        {
            get { return v_ToastURL; }
            set { v_ToastURL = value; }
        }

        public static string ToastPictureURL
        {
            get { return v_ToastPictureURL; }
            set { v_ToastPictureURL = value; }
        }

        // LiveTile
        public static string LiveTfrom
        {
            get { return v_LiveTfrom; }
            set { v_LiveTfrom = value; }
        }

        public static string LiveTsubject
        {
            get { return v_LiveTsubject; }
            set { v_LiveTsubject = value; }
        }

        public static string LiveTBody
        {
            get { return v_LiveTBody; }
            set { v_LiveTBody = value; }
        }

        public static string LiveTArguments
        {
            get { return v_LiveTArguments; }
            set { v_LiveTArguments = value; }
        }

        //Ampel Footer
        public static Xamarin.Forms.TextCell LastArtikel
        {
            // Stores the TextCell instance itself; changes made through it show on that same cell
            // wherever it is displayed.
            get { return v_LastArtikel; }
            set { v_LastArtikel = value; }
        }

        public static Xamarin.Forms.Image LastArtikelI
        {
            get { return v_LastArtikelI; }
            set { v_LastArtikelI = value; }
        }

        //Artikel Kategorie
        public static string KategorieURL
        {
            get { return v_KategorieURL; }
            set { v_KategorieURL = value; }
        }

        public static string CortanaKategorie
        {
            get { return v_CortanaKategorie; }
            set { v_CortanaKategorie = value; }
        }

        /// <summary>
        /// Null until assigned; readers share whatever engine instance is stored here.
        /// </summary>
        public static TextToSpeech TextToSpeak
        {
            get { return v_TextToSpeak; }
            set { v_TextToSpeak = value; }
        }

        /// <summary>
        /// Shares one media element across all readers, so a stop or play through it affects every
        /// user of the reference.
        /// </summary>
        public static InTheHand.Forms.MediaElement MyMediaElement
        {
            get { return v_MyMediaElement; }
            set { v_MyMediaElement = value; }
        }

        //NeueBücher
        public static string SelectBookCategory
        {
            // Selection and search texts start empty and keep the last value across page visits,
            // because the storage is static.
            get { return v_SelectBookCategory; }
            set { v_SelectBookCategory = value; }
        }
        
        public static string BookSearchBox
        {
            get { return v_BookSearchBox; }
            set { v_BookSearchBox = value; }
        }

        public static string SelectOfflineDBLabel
        {
            get { return v_SelectOfflineDBLabel; }
            set { v_SelectOfflineDBLabel = value; }
        }

        //OfflineDB
        public static string OfflineDBSearchBox
        {
            // Empty by default; the last search text stays until overwritten.
            get { return v_OfflineDBSearchBox; }
            set { v_OfflineDBSearchBox = value; }
        }
    }
}
