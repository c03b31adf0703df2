// Stand-in of WindowsAzure.Messaging (Azure Notification Hubs for Android): Register records the
// registration with its tags on the phone (StandIn.Phone.HubRegistrations); nothing leaves here.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace WindowsAzure.Messaging
{
    public static class ConnectionString
    {
        public static string CreateUsingSharedAccessKeyWithListenAccess(Java.Lang.Object endPoint, string accessSecret)
        {
            return CreateUsingSharedAccessKey(endPoint, "DefaultListenSharedAccessSignature", accessSecret);
        }

        /// <summary>"Endpoint=...;SharedAccessKeyName=...;SharedAccessKey=..." as the library builds it.</summary>
        public static string CreateUsingSharedAccessKey(Java.Lang.Object endPoint, string keyName, string accessSecret)
        {
            if (endPoint == null)
                throw new ArgumentException("endPoint");
            if (string.IsNullOrEmpty(keyName))
                throw new ArgumentException("keyName");
            if (string.IsNullOrEmpty(accessSecret))
                throw new ArgumentException("accessSecret");
            return "Endpoint=" + endPoint + ";SharedAccessKeyName=" + keyName + ";SharedAccessKey=" + accessSecret;
        }
    }

    public class Registration : Java.Lang.Object
    {
        internal Registration(string hubPath, string pnsHandle, IEnumerable<string> tags)
        {
            NotificationHubPath = hubPath;
            PNSHandle = pnsHandle;
            Tags = tags.ToList();
            RegistrationId = Guid.NewGuid().ToString();
        }

        public string RegistrationId { get; }

        public string PNSHandle { get; }

        public string NotificationHubPath { get; }

        public IList<string> Tags { get; }
    }

    public class NotificationHub : Java.Lang.Object
    {
        public NotificationHub(string notificationHubPath, string connectionString, Context context)
        {
            if (string.IsNullOrEmpty(notificationHubPath))
                throw new ArgumentException("notificationHubPath");
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentException("connectionString");
            NotificationHubPath = notificationHubPath;
            ConnectionString = connectionString;
        }

        public string NotificationHubPath { get; }

        public string ConnectionString { get; }

        public Registration Register(string pnsHandle, params string[] tags)
        {
            if (string.IsNullOrEmpty(pnsHandle))
                throw new ArgumentException("pnsHandle");
            var registration = new Registration(NotificationHubPath, pnsHandle, tags ?? new string[0]);
            StandIn.Phone.RecordHubRegistration(this, registration);
            return registration;
        }

        public void Unregister()
        {
            StandIn.Phone.RemoveHubRegistrations(this);
        }
    }
}
