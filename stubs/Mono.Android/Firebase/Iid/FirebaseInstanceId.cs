// Stand-in of Firebase.Iid.FirebaseInstanceId: the phone's push token (StandIn.Phone.PushToken).
namespace Firebase.Iid
{
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        public string Token => StandIn.Phone.PushToken;
    }
}
