using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.AppCompat.App;

namespace AlvaVel.Common
{
    public static class DialogView
    {
        /// <summary>
        /// Only the most recently shown dialog is kept. Showing another one dismisses the
        /// previous dialog and replaces this reference, so CloseDialog dismisses the latest.
        /// </summary>
        private static Android.App.Dialog _currentDialog;
        public static void ShowDialog(string message, Context context)
        {
            LocalShowDialog(message,context as Android.App.Activity);
        }

        public static void CloseDialog(Context context)
        {
           _currentDialog?.Dismiss();
        }
        private static void LocalShowDialog(string message, Android.App.Activity currentActivity)
        {
            if (_currentDialog != null && _currentDialog.IsShowing)
                _currentDialog.Dismiss();
            _currentDialog = new Dialog(currentActivity, Resource.Style.AppTheme_Dialog);
            _currentDialog.RequestWindowFeature((int)Android.Views.WindowFeatures.NoTitle);
            // Back presses and outside taps do not close the dialog. It stays open until
            // CloseDialog is called or another dialog is shown.
            _currentDialog.SetCancelable(false);
            _currentDialog.SetContentView(Resource.Layout.activity_dialogview);

            var _textViewmessage = (AndroidX.AppCompat.Widget.AppCompatTextView)_currentDialog.FindViewById(Resource.Id.textviewMessage);
            _textViewmessage.Text = message;
            _textViewmessage.SetTypeface(Android.Graphics.Typeface.DefaultBold, Android.Graphics.TypefaceStyle.Bold);
            
            _currentDialog.Show();
        }

    }
}
