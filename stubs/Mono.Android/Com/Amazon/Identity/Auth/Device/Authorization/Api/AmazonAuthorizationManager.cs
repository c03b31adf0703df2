// Stand-in of Com.Amazon.Identity.Auth.Device.Authorization.Api: no Amazon sign-in server here,
// every authorization is refused (the listener gets OnError).
using Android.Content;
using Android.OS;
using Com.Amazon.Identity.Auth.Device.Shared;

namespace Com.Amazon.Identity.Auth.Device.Authorization.Api
{
    public class AmazonAuthorizationManager : Java.Lang.Object
    {
        public AmazonAuthorizationManager(Context context, Bundle options)
        {
        }

        public void Authorize(string[] scopes, Bundle options, IAPIListener listener)
        {
            StandIn.Phone.Post(() => listener?.OnError(new AuthError("Login with Amazon refused")));
        }
    }

    public static class AuthzConstants
    {
        public sealed class BUNDLE_KEY : Java.Lang.Object
        {
            BUNDLE_KEY(string val)
            {
                Val = val;
            }

            public static BUNDLE_KEY Token { get; } = new BUNDLE_KEY("com.amazon.identity.auth.device.authorization.token");

            public string Val { get; }
        }
    }
}
