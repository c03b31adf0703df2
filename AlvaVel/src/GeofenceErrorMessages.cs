/*
 * Turns geofencing failures, either exceptions or Play Services geofence status codes, into fixed
 * German messages for the user.
 */
using Android.Content;
using Android.Content.Res;
using Android.Gms.Common.Apis;
using GeofenceStatusCodes = Android.Gms.Location.GeofenceStatusCodes;

namespace AlvaVel
{
    public static class GeofenceErrorMessages
    {
        /// <summary>
        /// An ApiException is resolved through its status code; any other exception, including
        /// null, gets the generic message below.
        /// </summary>
        public static string GetErrorString(Context context, System.Exception ex)
        {
            if((ex is ApiException AnEx))
            {
                return GetErrorString(context, AnEx.StatusCode);
            }

            return @"Ubekannter Fehler in der HomeZone Überwachung";
        }

        public static string GetErrorString(Context context, int errorCode)
        {
            Resources localResources = context.Resources;
        
            switch(errorCode)
            {
                case GeofenceStatusCodes.GeofenceNotAvailable:
                    return "Homezone Überwachung nicht verfügbar";
                case GeofenceStatusCodes.GeofenceTooManyGeofences:
                    return "Zu viele HomneZone Überwachungsbereiche definiert";
                case GeofenceStatusCodes.GeofenceTooManyPendingIntents:
                    return "Zu viele Überwachungsaufgaben im GeoFence";
                // Covers every status code not listed, including general API errors.
                default:
                    return "unbekannter GeoFence Fehler";
            }
        }
    }
}
