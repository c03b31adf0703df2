/*
 * Shows one article, handed over through VariablenPublic, in a WebView. It offers spoken playback,
 * a favorite toggle that stores the article for offline reading, and an optional share button.
 * OnCreate copies the article fields and reads the stored dark-mode and speech settings to pick a
 * theme. It then inflates the layout, edits the shared HTML and loads it, checks the offline
 * database to set the favorite icon, and wires the button handlers. Because OnCreate is async
 * void, Android regains control at the first await, and the layout and handlers are set up only
 * once the stored settings have been read.
 */
using System;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Xamarin.Essentials;
using Android.Graphics;
using System.Net.Http;
using AlvaVel.Common;
using AlvaVel.Helpers;

namespace AlvaVel
{
    /// <summary>
    /// Not the launcher activity. It expects VariablenPublic to have been filled before it starts.
    /// </summary>
    [Activity(Label = "@string/app_name", MainLauncher = false, Theme = "@style/Theme.MyTheme")]
    class HTMLContentViewActivity : Activity
    {
        ImageButton Playbtn;
        ImageButton Stopntn;
        ImageButton Favbtn;
        ImageButton ShareButton;

        /// <summary>
        /// Offline store used both to test whether the article is saved and to save or delete it,
        /// keyed by ArtHeader.
        /// </summary>
        DB_OfflineDB _OfflineDB;

        /// <summary>
        /// Local copies taken at the start of OnCreate. This HttpContent keeps the unedited markup
        /// even after the shared value is rewritten for display.
        /// </summary>
        private string HttpContent;
        private string ArtImageURL;
        private string ArtHeader;
        /// <summary>
        /// Mirrors whether the article is saved. The favorite handler flips it together with the
        /// icon after each save or delete call.
        /// </summary>
        private bool DBFound;
        private bool SpeachOn;
        private bool Share;
        /// <summary>
        /// Set only when ArtShare was raised; the share handler itself reads
        /// VariablenPublic.ArtLink instead.
        /// </summary>
        private string Link;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var res = this.Resources;
            HttpContent = VariablenPublic.HttpContent;
            ArtImageURL = VariablenPublic.ArtImageURL;
            ArtHeader = VariablenPublic.ArtHeader;

            // Share 
            if (VariablenPublic.ArtShare)
            {
                // Clearing the flag makes sharing one-shot: an article opened later without the
                // flag raised again gets an invisible share button.
                VariablenPublic.ArtShare = false;
                Link = VariablenPublic.ArtLink;
                Share = true;
            }

            //DarkMode Prüfen

            utilitys UtilitysHelper = new utilitys();
            bool DarkModeEnabled = false;

            // Any stored value containing "1" turns dark mode on; null, meaning never stored,
            // leaves it off.
            string storedDarkMode = await UtilitysHelper.Vretrieveset("DarkModeEnabled");

            if (storedDarkMode != null)
            {
                if (storedDarkMode.Contains("1"))
                {
                    DarkModeEnabled = true;
                }
            }

            bool DarkText = false;

            // Activity Theme Print ( Only: AndroidVersion 29 = Dark Mode )
            if ((DarkModeEnabled == true) && ((int)Build.VERSION.SdkInt >= 29))
            {
                // The theme changes only on API level 29 or later with dark mode on. UiMode must
                // equal exactly NightYes plus TypeNormal; any other combination gets the light
                // print theme. SetTheme runs before SetContentView so the inflated layout uses it.
                if (this.Resources.Configuration.UiMode == (Android.Content.Res.UiMode.NightYes | Android.Content.Res.UiMode.TypeNormal))
                {
                    base.SetTheme(Resource.Style.Theme_MyTheme_Print_Darkmode);
                    DarkText = true;
                }
                else
                {
                    base.SetTheme(Resource.Style.Theme_MyTheme_Print);
                }
            }

            // Offline Lesen über TextToSpeach
            string storedSpeachOn = await UtilitysHelper.Vretrieveset("SpeachOn");

            if (storedSpeachOn != null)
            {
                if (storedSpeachOn.Contains("1"))
                {
                    SpeachOn = true;
                }
            }
            else
            {
                // With no stored value, speech defaults to on and that default is saved, so the
                // next start finds "1".
                await UtilitysHelper.Vsaveset("SpeachOn", "1");
                SpeachOn = true;
            }

            if (SpeachOn == true)
            {
                TextToSpeechImplementation vop = new TextToSpeechImplementation();
                vop.Speak(this, "Ausgewählter Artikel: " + ArtHeader);
            }
          
            // Create your application here
            SetContentView(Resource.Layout.activity_htmlpage);

            _OfflineDB = new DB_OfflineDB();

            WebView wwb = FindViewById<WebView>(Resource.Id.videowebcontent);

            Playbtn = FindViewById<ImageButton>(Resource.Id.Playbtn);
            Stopntn = FindViewById<ImageButton>(Resource.Id.Stopntn);
            Favbtn = FindViewById<ImageButton>(Resource.Id.Favbtn);
            ShareButton = FindViewById<ImageButton>(Resource.Id.ShareButton);

            if (Share == false)
            {
                // Invisible hides the button but keeps its space in the layout.
                ShareButton.Visibility = ViewStates.Invisible;
            }

            if (DarkText == true)
            {
                // Adds white paragraph text for the dark theme. The style goes into the shared
                // value, not into the local copy that is saved offline.
                VariablenPublic.HttpContent = "<style> p { color: white; } </style>" + VariablenPublic.HttpContent;
            }

            wwb.Settings.JavaScriptEnabled = true;
            wwb.SetBackgroundColor(Android.Graphics.Color.Transparent);
            wwb.Settings.BuiltInZoomControls = true;
            wwb.Settings.SetSupportZoom(true);

            // Blogger Photo bearbeiten..
            VariablenPublic.HttpContent = VariablenPublic.HttpContent.Replace(".jpg\"", ".jpg\" width='300' " + "\"");

            VariablenPublic.HttpContent = VariablenPublic.HttpContent.Replace("position: relative; top: 0px; box-shadow: 8px 8px 18px 1px rgba(0, 0, 0, 0.5); z-index: 500px; border: 10px solid #206dc5; border-radius: 5px; background-image: linear-gradient(#206dc5, rgba(32, 109, 197, 0)), linear-gradient(35deg, #206dc5, #013a5b);", string.Empty);

            wwb.LoadDataWithBaseURL(null, VariablenPublic.HttpContent, "text/html", "utf-8", null);

            // Database Artikel Exist?
            bool bol = await _OfflineDB.ArtikelExist(ArtHeader);
            DBFound = bol;

            if (DBFound == true)
            {
                Favbtn.SetImageResource(Resource.Drawable.ic_favorite_black_24dp);
            }
            else
            {
                Favbtn.SetImageResource(Resource.Drawable.ic_favorite_border_black_24dp);
            }

            wwb.ScrollBarStyle = ScrollbarStyles.OutsideOverlay;
            wwb.ScrollbarFadingEnabled = false;

            // A license status containing "0" hides the favorite button. The empty default does
            // not match, and a null status would throw here.
            if (VariablenPublic.LizenzStatus.Contains("0") == true)
            {
                Favbtn.Visibility = ViewStates.Invisible;
            }
           
            // Schild Text To Sprich
            Playbtn.Click += delegate
            {
                try
                {
                    Joomla _Joomla = new AlvaVel.Helpers.Joomla();
                    // The spoken text is the edited shared HTML after RemoveJoomlaExtensionsVoice.
                    // In trial state, the VOICETRIAL resource string replaces it.
                    string textspeac = _Joomla.RemoveJoomlaExtensionsVoice(VariablenPublic.HttpContent);

                    TextToSpeechImplementation vop = new TextToSpeechImplementation();

                    if (VariablenPublic.LizenzStatus.Contains("0") == true)
                    {
                        textspeac = res.GetString(Resource.String.VOICETRIAL);
                    }

                    if (vop != null)
                    {
                        vop.Speak(this, textspeac);
                    }
                }
                catch
                {
                    // Any failure while preparing or speaking shows VOICEERROR. The toast is
                    // wrapped too, so an error there is swallowed.
                    try
                    {
                        Toast.MakeText(this, res.GetString(Resource.String.VOICEERROR), ToastLength.Long).Show();
                    }
                    catch { }
                }

            };


            // Schild Text To Sprich Stop
            Stopntn.Click += delegate
            {
                // A fresh instance is made on each click. An exception from SpeakStop is reported
                // with the VOICESTOP toast.
                TextToSpeechImplementation vop = new TextToSpeechImplementation();
 
                if (vop != null)
                {
                    try
                    {
                        vop.SpeakStop();
                    }
                    catch
                    {
                        try
                        {
                            Toast.MakeText(this, res.GetString(Resource.String.VOICESTOP), ToastLength.Long).Show();
                        }
                        catch { }
                    }
                }

            };

            // Offline Lesen
            Favbtn.Click += delegate
            {
                if (DBFound == true)
                {
                    // Delete and save both use the header as key. The save stores the local
                    // unedited HttpContent, not the display version.
                    _OfflineDB.DeleteFromDB(ArtHeader);
                    Favbtn.SetImageResource(Resource.Drawable.ic_favorite_border_black_24dp);
                    DBFound = false;

                    try
                    {
                        Toast.MakeText(this, res.GetString(Resource.String.OFLINEREADOK), ToastLength.Short).Show();
                    }
                    catch { }
                }
                else
                {
                    _OfflineDB.SaveToDB(ArtHeader, ArtImageURL, HttpContent);
                    Favbtn.SetImageResource(Resource.Drawable.ic_favorite_black_24dp);
                    DBFound = true;

                    try
                    {
                        Toast.MakeText(this, res.GetString(Resource.String.OFLINEREADER), ToastLength.Short).Show();
                    }
                    catch { }
                }
            };

            // Share
            ShareButton.Click += ShareNetwor;
        }


        // ------------------
        // ------------------
        // Share Networking
        // --------------------
        // --------------------

        private void ShareNetwor(object sender, EventArgs e)
        {
            // Android App
            var res = Android.App.Application.Context.Resources;
           
            // The message is two resource parts around the header, followed by
            // VariablenPublic.ArtLink as it stands at click time, not the Link captured in
            // OnCreate.
            string xbody = res.GetString(Resource.String.SHAREBODYONE) + ArtHeader + res.GetString(Resource.String.SHAREBODYTWO) + VariablenPublic.ArtLink;
            string chooserTitle = res.GetString(Resource.String.SHARECHOOSER);

            Intent sendIntent = new Intent();
            sendIntent.SetAction(Intent.ActionSend);
            sendIntent.SetType("text/plain");
            sendIntent.PutExtra(Intent.ExtraText, xbody);
            sendIntent.AddFlags(ActivityFlags.GrantReadUriPermission);

            // ACTION_SEND with plain text is wrapped in a chooser, so the user picks the receiving
            // app each time.
            StartActivity(Intent.CreateChooser(sendIntent, chooserTitle));
        }

    }

}
