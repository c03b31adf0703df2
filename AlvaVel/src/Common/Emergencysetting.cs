/*
 * Opens a hub screen whose four buttons lead to the geo, location, personal-parameter and
 * voice-call settings screens. On create it reads the speech and dark-mode settings, applies a
 * theme on API 29 and above, and lays out the buttons. The two location buttons are enabled only
 * when fine location permission is already granted; otherwise a location notice dialog is shown.
 * Each click handler may first speak a prompt and then starts its target activity.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Gms.Location;
using Android.Locations;
using Android.OS;
using Android.Util;
using Android.Widget;
using AndroidX.Core.Content;
using AlvaVel.Helpers;


namespace AlvaVel.Common
{
    [Activity(Label = "External Settings", Theme = "@style/Theme.MyTheme", MainLauncher = false, Icon = "@drawable/ic_settings_black_48dp", TaskAffinity = "eu.telrivio.AlvaVel.Emergencysetting", Exported = true, Name = "eu.telrivio.AlvaVel.Emergencysetting")]
    class Emergencysetting : Activity
    {


        Button button1, button2, button3, button4;


        /// <summary>
        /// Set from the stored setting in OnCreate, but the click handlers below check
        /// MainActivity.SpeachOn instead.
        /// </summary>
        public static bool SpeachOn { get; set; }
        public static double y { get; set; }
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            utilitys prog = new utilitys();


            //Abfrage TTS
            string Res = await prog.Vretrieveset("SpeachOn");
            // A missing speech setting is stored as "1", so speech defaults to on.
            if (Res != null) { if (Res.Contains("1")) { SpeachOn = true; } }
            else { await prog.Vsaveset("SpeachOn", "1"); SpeachOn = true; }
            //Abfrage Darkmode
            bool DarkModeEnabled = false;
            string storedDarkMode = await prog.Vretrieveset("DarkModeEnabled");
            if (storedDarkMode != null) { if (storedDarkMode.Contains("1")) { DarkModeEnabled = true; } }
            if (DarkModeEnabled == true)
            {

                // The theme is changed only on API 29 and above, and before SetContentView so the
                // layout picks it up.
                if ((int)Build.VERSION.SdkInt >= 29)
                {
                    if (Resources.Configuration.UiMode == (Android.Content.Res.UiMode.NightYes | Android.Content.Res.UiMode.TypeNormal))
                    {
                        SetTheme(Resource.Style.MyTheme_Dark);
                    }
                    else
                    {
                        SetTheme(Resource.Style.MyTheme_Light);
                    }
                }
            }

            SetContentView(Resource.Layout.EmergencySetting);

            button1 = FindViewById<Button>(Resource.Id.button1);
            button2 = FindViewById<Button>(Resource.Id.button2);
            button3 = FindViewById<Button>(Resource.Id.button3);
            button4 = FindViewById<Button>(Resource.Id.button4);


            // Both location buttons start disabled and are enabled only in the branch where
            // permission is already granted when the screen is created.
            button1.Enabled = false;
            button2.Enabled = false;

            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessFineLocation) != Android.Content.PM.Permission.Granted)
            {
                // Without fine location permission, the notice dialog is shown and buttons 1 and 2
                // stay disabled for this instance.
                var StartNotice = new UserNotice();
                StartNotice.DialogMessageLocation(this);

            }
            else
            {
                button1.Enabled = true;
                button2.Enabled = true;
            }



            button1.Click += Button1_Click;
            button2.Click += Button2_Click;
            button3.Click += Button3_Click;
            button4.Click += Button4_Click;




        }

        

        /// <summary>
        /// Speaks the PA_GPS prompt when MainActivity's speech flag is on, then opens SettingGeo.
        /// SingleTop reuses that activity if it is already on top instead of stacking a second
        /// copy.
        /// </summary>
        private void Button1_Click(object sender, EventArgs e)
        {

            Resources res = Resources;
            if (MainActivity.SpeachOn == true) //Sprachausgabe
            {
                var tts = new TextToSpeechImplementation();
                // A new speech object is created on each click.
                tts.Speak(this, res.GetString(Resource.String.PA_GPS));

            }

            var intent = new Intent(this, typeof(SettingGeo));
            // GrantWriteUriPermission is added only on API 29 and above while MainActivity reports
            // dark mode on; the same test is repeated in every handler.
            if ((int)Build.VERSION.SdkInt >= 29 && MainActivity.DarkModeEnabled == true) { intent.AddFlags(ActivityFlags.GrantWriteUriPermission); }
            intent.AddFlags(ActivityFlags.SingleTop);
            StartActivity(intent);

        }

        private void Button2_Click(object sender, EventArgs e)
        {

            if (MainActivity.SpeachOn == true) //Sprachausgabe
            {
                var tts = new TextToSpeechImplementation();
                Resources res = Resources;
                tts.Speak(this, res.GetString(Resource.String.PA_ALP));
            }


            // Unlike the other three buttons, this intent has no SingleTop flag, so each click can
            // stack a new SettingLocation.
            var intent = new Intent(this, typeof(SettingLocation));
            if ((int)Build.VERSION.SdkInt >= 29 && MainActivity.DarkModeEnabled == true) { intent.AddFlags(ActivityFlags.GrantWriteUriPermission); }
            StartActivity(intent);

        }

        private void Button3_Click(object sender, EventArgs e)
        {

            if (MainActivity.SpeachOn == true) //Sprachausgabe
            {
                var tts = new TextToSpeechImplementation();
                Resources res = Resources;
                tts.Speak(this, res.GetString(Resource.String.PA_Tele));
            }



            // Opens the personal parameter screen after the optional PA_Tele prompt.
            var intent = new Intent(this, typeof(AlertPersonalParameters));
            intent.AddFlags(ActivityFlags.SingleTop);
            if ((int)Build.VERSION.SdkInt >= 29 && MainActivity.DarkModeEnabled == true) { intent.AddFlags(ActivityFlags.GrantWriteUriPermission); }
            StartActivity(intent);

        }
        private void Button4_Click(object sender, EventArgs e)
        {

            if (MainActivity.SpeachOn == true) //Sprachausgabe
            {
                var tts = new TextToSpeechImplementation();
                Resources res = Resources;
                tts.Speak(this, res.GetString(Resource.String.PA_Notruf));
            }

            // Opens VoiceCallSettings after the optional PA_Notruf prompt.
            var intent = new Intent(this, typeof(VoiceCallSettings));
            intent.AddFlags(ActivityFlags.SingleTop);
            if ((int)Build.VERSION.SdkInt >= 29 && MainActivity.DarkModeEnabled == true) { intent.AddFlags(ActivityFlags.GrantWriteUriPermission); }
            StartActivity(intent);


        }




    }
}
