/*
 * Receives a broadcast carrying a Location extra and toasts its text, using the Context property
 * rather than the context passed in, so that property has to be set before a broadcast arrives.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Widget;

namespace AlvaVel.Services
{
    class LocationUpdateServiceBroadcast : BroadcastReceiver
    {
        public Context Context { get; set; }


        public override void OnReceive(Context context, Intent intent)
        {
            Location location = intent.GetParcelableExtra("eu.telrivio.AlvaVel.location") as Location;

            if (location != null)
            {

                try
                {
                    // A missing location skips the toast entirely, and any failure while showing
                    // it is swallowed.
                    Toast.MakeText(Context, location.ToString(), ToastLength.Short).Show();
                }
                catch
                {

                }

            }
        }
    }
}
