// Stand-in of Firebase.FirebaseApp: the app's Firebase instances (made by InitializeApp).
using System.Collections.Generic;
using Android.Content;

namespace Firebase
{
    public class FirebaseApp : Java.Lang.Object
    {
        static readonly List<FirebaseApp> apps = new List<FirebaseApp>();

        public static FirebaseApp InitializeApp(Context context)
        {
            lock (apps)
            {
                if (apps.Count == 0)
                    apps.Add(new FirebaseApp());
                return apps[0];
            }
        }

        public static void ClearInstancesForTest()
        {
            lock (apps)
                apps.Clear();
        }
    }
}
