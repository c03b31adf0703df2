/*
 * Completion callback for a location task. On success with a non-null result it stores the result,
 * cast to an Android Location, in Service.Location; otherwise it logs a warning under Service.Tag.
 * Service must be set before the task completes, because both branches use it.
 */
using Android.Gms.Tasks;
using Android.Util;

namespace AlvaVel.Common
{
    public class GetLastLocationOnCompleteListener2020 : Java.Lang.Object, IOnCompleteListener
    {
        public LocationUpdate2020 Service { get; set; }

        public void OnComplete(Task task)
        {
            if (task.IsSuccessful && task.Result != null)
            {
                Service.Location = (Android.Locations.Location)task.Result;
            }
            else
            {
                Log.Warn(Service.Tag, "Failed to get location.");
            }
        }

        


    }
}
