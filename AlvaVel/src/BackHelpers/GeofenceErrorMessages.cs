using Android.Content;
using Android.Gms.Common.Apis;
using System;
using System.Linq;

namespace AlvaVel.BackHelpers
{
    /// <summary>
    /// Class to extract error strings from exceptions
    /// </summary>
    public static class GeofenceErrorMessages
    {
        /// <summary>
        /// Gets the error string from the exception
        /// </summary>
        /// <param name="context"></param>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static string GetErrorString(Context context, Exception ex)
        {
            // Only ApiException carries a status code. Any other exception, including null, gets
            // the fixed generic text.
            if (ex is ApiException)
            {
                return GetErrorString(context, ((ApiException)ex).StatusCode);

            }
            else
                return "Ubekannter Fehler in der HomeZone Überwachung";


        }

        /// <summary>
        /// Gets the error string from specified error code
        /// </summary>
        /// <param name="context"></param>
        /// <param name="errorCode"></param>
        /// <returns></returns>
        public static string GetErrorString(Context context, int errorCode)
        {
            var mResources = context.Resources;
            // Codes other than these three geofence codes, such as general API status codes, fall
            // through to the generic message.
            switch (errorCode)
            {
                case Android.Gms.Location.GeofenceStatusCodes.GeofenceNotAvailable:
                    return "Homezone Überwachung nicht verfügbar";

                case Android.Gms.Location.GeofenceStatusCodes.GeofenceTooManyGeofences:
                    return "Zu viele HomneZone Überwachungsbereiche definiert";

                case Android.Gms.Location.GeofenceStatusCodes.GeofenceTooManyPendingIntents:
                    return "Zu viele Überwachungsaufgaben im GeoFence";

                default:
                    return "unbekannter GeoFence Fehler";
            }
        }
    }


}
