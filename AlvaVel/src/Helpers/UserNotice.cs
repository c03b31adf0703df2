using System;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AlvaVel.Common;


namespace AlvaVel.Helpers
{
    /// <summary>
    /// Shows the location-permission notices and handles their buttons. One instance holds one
    /// dialog at a time: a second call replaces DialogBox, checkRemindMe and Appcontext, which the
    /// handlers use.
    /// </summary>
    public class UserNotice
    {
        /// <summary>
        /// Notice shown before asking for background location. It is async void, so callers cannot
        /// await it or see its exceptions. The prompt is skipped when "Show_LocationNotice" holds
        /// "1", which the checkbox writes.
        /// </summary>
        public async void DialogMessageBackgroundLocation(Activity context)
        {
            var resources = Application.Context.Resources;

            // Kept for ActivityCompat.RequestPermissions in Press_OK_BS, which needs an Activity
            // rather than the application context.
            Appcontext = context;
            var _utils = new utilitys();
            // True means the dialog is suppressed.
            bool ShowDialog = false;
            
            var ShowLocationNoticeOK = await _utils.Vretrieveset("Show_LocationNotice");
            if (ShowLocationNoticeOK != null)
            {
                if (ShowLocationNoticeOK.Contains("1"))
                {
                    ShowDialog = true;
                }
            }

            View viewDiag = LayoutInflater.From(context).Inflate(Resource.Layout.UserNoticestandard, null);
            checkRemindMe = viewDiag.FindViewById<CheckBox>(Resource.Id.RemindMe);


            // The spoken notice runs before the suppression check, so it plays even when no dialog
            // appears.
            if (AlvaVel.MainActivity.SpeachOn == true)
            {
                var converter = new TextToSpeechImplementation();
                converter.Speak(context, context.GetString(Resource.String.LocationNoticeVoice));
            }


            if (ShowDialog == false)
            {

                var AlertDia = new AndroidX.AppCompat.App.AlertDialog.Builder(context);
                AlertDia.SetCancelable(true);
                AlertDia.SetPositiveButton(Resource.String.Continue, Press_OK_BS);
                AlertDia.SetNegativeButton(Resource.String.DisAllow, Press_DisAllow_BS);
                AlertDia.SetNeutralButton(Resource.String.TBCancel, Press_Cancel);
                AlertDia.SetView(viewDiag);
                AlertDia.SetTitle(Resource.String.notice);
                DialogBox = AlertDia.Create();
                DialogBox.Show();
            }
            else
            {
                return;
            }


            // This handler is attached only when the dialog is shown. Each click stores the choice
            // at once, whichever button later closes the dialog.
            checkRemindMe.Click += async delegate
            {
                if (checkRemindMe.Checked == true)
                {
                    CheckedReminder = true;
                    await _utils.Vsaveset("Show_LocationNotice", "1");
                }

                if (checkRemindMe.Checked == false)
                {
                    CheckedReminder = false;
                    await _utils.Vsaveset("Show_LocationNotice", "0");
                }
            };


        }

        /// <summary>
        /// Same flow as the background notice, but keyed on "Show_LocationNotice_fine", so the two
        /// prompts are suppressed separately. Both dialogs share the same button handlers.
        /// </summary>
        public async void DialogMessageLocation(Activity context)
        {
            var resources = Application.Context.Resources;

            Appcontext = context;
            var _utils = new utilitys();
            bool ShowDialog = false;

            var ShowLocationNotice = await _utils.Vretrieveset("Show_LocationNotice_fine");
            if (ShowLocationNotice != null)
            {
                if (ShowLocationNotice.Contains("1"))
                {
                    ShowDialog = true;
                }
            }

            if (AlvaVel.MainActivity.SpeachOn == true)
            {
                var converter = new TextToSpeechImplementation();
                converter.Speak(context, context.GetString(Resource.String.LocationNoticeVoiceOnD));
            }

            View viewDiag = LayoutInflater.From(context).Inflate(Resource.Layout.UserNoticestandardLocation, null);
            checkRemindMe = viewDiag.FindViewById<CheckBox>(Resource.Id.RemindMe);


            if (ShowDialog == false)
            {

                var AlertDia = new AndroidX.AppCompat.App.AlertDialog.Builder(context);
                AlertDia.SetCancelable(true);
                AlertDia.SetPositiveButton(Resource.String.Continue, Press_OK_BS);
                AlertDia.SetNegativeButton(Resource.String.DisAllow, Press_DisAllow_BS);
                AlertDia.SetNeutralButton(Resource.String.TBCancel, Press_Cancel);
                AlertDia.SetView(viewDiag);
                AlertDia.SetTitle(Resource.String.notice);
                DialogBox = AlertDia.Create();
                DialogBox.Show();
            }
            else
            {
                return;
            }



            checkRemindMe.Click += async delegate
            {
                if (checkRemindMe.Checked == true)
                {
                    CheckedReminder = true;
                    await _utils.Vsaveset("Show_LocationNotice_fine", "1");

                }

                if (checkRemindMe.Checked == false)
                {
                    CheckedReminder = false;
                    await _utils.Vsaveset("Show_LocationNotice_fine", "0");
                }
            };


        }

        /// <summary>
        /// The "0" stored here is read by GeoUtils as GeoSearchMe and sent to the back end as the
        /// Allow value.
        /// </summary>
        private async void Press_Cancel(object sender, DialogClickEventArgs e)
        {
            var _utils = new utilitys();
            await _utils.Vsaveset("GeoSearchMe", "0");


            if (DialogBox != null)
            {
                DialogBox.Dismiss();
            }
        }

        /// <summary>
        /// On API 29 and later, when fine location is already granted, this opens the app's
        /// settings page so the user can withdraw it there. Otherwise it only closes the dialog.
        /// </summary>
        private void Press_DisAllow_BS(object sender, DialogClickEventArgs e)
        {
            var resources = Application.Context.Resources;


            if ((int)Build.VERSION.SdkInt >= 29)
            {
                if (ContextCompat.CheckSelfPermission(Android.App.Application.Context, Manifest.Permission.AccessFineLocation) == Permission.Granted)
                {
                    Intent intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings,
                        Android.Net.Uri.Parse("package:" + Android.App.Application.Context.PackageName));
                    intent.AddCategory(Intent.CategoryDefault);
                    // NewTask is required because the activity is started from the application
                    // context, not from an Activity.
                    intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                    Android.App.Application.Context.StartActivity(intent);
                }
            }

            if (DialogBox != null)
            {
                DialogBox.Dismiss();
            }
        }

        private void Press_DisAllow_LS(object sender, DialogClickEventArgs e)
        {
            var resources = Application.Context.Resources;

            Intent intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings,
            Android.Net.Uri.Parse("package:" + Android.App.Application.Context.PackageName));
            intent.AddCategory(Intent.CategoryDefault);
            intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
            Android.App.Application.Context.StartActivity(intent);


            if (DialogBox != null)
            {
                DialogBox.Dismiss();
            }
        }


        /// <summary>
        /// Permissions are requested in two steps: fine location first, then background location on
        /// a later press once fine location is granted.
        /// </summary>
        private async void Press_OK_BS(object sender, DialogClickEventArgs e)
        {
            var resources = Application.Context.Resources;

            var _utils = new utilitys();


            if (ContextCompat.CheckSelfPermission(Android.App.Application.Context, Manifest.Permission.AccessFineLocation) != Permission.Granted)
            {
                Toast.MakeText(Application.Context, resources.GetString(Resource.String.AllowforGeo), ToastLength.Long).Show();
                // Both requests use code 1, so the result handler has to look at the permission
                // names to tell them apart.
                ActivityCompat.RequestPermissions(Appcontext, new[] { Manifest.Permission.AccessFineLocation }, 1);
                // Clearing the flag lets the next press, once fine location is granted, make one
                // in-app background request again.
                await _utils.Vsaveset("CheckedAccessBackroudLocation", "0");


            }
            else
            { 
                 await _utils.Vsaveset("AllowFineLocation", "1");
                 // Background location is a separate permission from API 29 on; below that, fine
                 // location is all that is asked for.
                 if ((int)Build.VERSION.SdkInt >= 29)
                 {
                     if (ContextCompat.CheckSelfPermission(Android.App.Application.Context, Manifest.Permission.AccessBackgroundLocation) != Permission.Granted)
                     {
                         bool ACBL = false;
                         var CheckedAccessBackroudLocation = await _utils.Vretrieveset("CheckedAccessBackroudLocation");
                         if (CheckedAccessBackroudLocation != null)
                         {
                             if (CheckedAccessBackroudLocation.Contains("1"))
                             {
                                 ACBL = true;
                             }
                         }

                         // After one in-app background request, later presses go to the app's
                         // settings page instead of asking again.
                         if (ACBL == true)
                         {
                             Intent intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings,
                             Android.Net.Uri.Parse("package:" + Android.App.Application.Context.PackageName));
                             intent.AddCategory(Intent.CategoryDefault);
                             intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                             Android.App.Application.Context.StartActivity(intent);

                         }
                         else
                         {
                             Toast.MakeText(Application.Context, resources.GetString(Resource.String.AllowforGeoB), ToastLength.Long).Show();
                             ActivityCompat.RequestPermissions(Appcontext, new[] { Manifest.Permission.AccessBackgroundLocation }, 1);
                             await _utils.Vsaveset("CheckedAccessBackroudLocation", "1");

                         }
                     }
                 }
            }



            if (DialogBox != null)
            {
                DialogBox.Dismiss();
            }
        }

        Activity Appcontext;
        CheckBox checkRemindMe;
        AndroidX.AppCompat.App.AlertDialog DialogBox;
        /// <summary>
        /// Static, so it reflects the last checkbox click from any instance.
        /// </summary>
        public static bool CheckedReminder { get; set; }
    }

}
