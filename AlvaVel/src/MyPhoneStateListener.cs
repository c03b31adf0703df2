/*
 * Reacts to each signal strength report by recomputing the shared StartPage flags isOnline and
 * isWifi, then showing or hiding the StartPage offline warning widget. The reported signal level
 * is also stored in the shared GSMStrange value, so other code that reads it sees the latest
 * level.
 */
using System.Linq;
using Android.Content.Res;
using Android.Telephony;
using Android.Views;
using Xamarin.Essentials;
using static AlvaVel.StartPage;

namespace AlvaVel
{
    class MyPhoneStateListener : PhoneStateListener
    {
        int GSMStrength;
        public MyPhoneStateListener(int GSMStrength)
        {
            this.GSMStrength = GSMStrength;
        }
        public override void OnSignalStrengthsChanged(SignalStrength signalStrength)
        {
            base.OnSignalStrengthsChanged(signalStrength);
            GSMStrange = signalStrength.Level;
            var current = Connectivity.NetworkAccess;
            var profiles = Connectivity.ConnectionProfiles;

            isOnline = false;
            isWifi = false;



            if (current == NetworkAccess.Internet)
            {
                isOnline = true;
            }
            // Internet access alone counts only with a signal level of 3 or more. For example,
            // Internet access with level 2 gives offline, unless a WiFi profile below sets it back
            // to online.
            if (isOnline && GSMStrange < 3)
            {
                isOnline = false;
            }

            if (profiles != null)
            {
                if (profiles.Contains(ConnectionProfile.WiFi))
                {
                    isOnline = true;
                }
                if (isOnline == false)
                {
                    Resources res = Android.App.Application.Context.Resources;
                    StartPage.mywidget.Text = res.GetString(Resource.String.warnung_offline);
                    mywidget.Visibility = ViewStates.Visible;
                }
                else
                {
                    // Any exception while hiding the widget is swallowed, so the listener keeps
                    // handling later reports.
                    try
                    {
                        mywidget.Visibility = ViewStates.Gone;
                    }
                    catch
                    { }
                }
            }

            else
            {
                // Without profile data the warning is hidden, whatever isOnline holds.
                try
                {
                    mywidget.Visibility = ViewStates.Gone;
                }
                catch
                { }
            }
        }
    }
}
