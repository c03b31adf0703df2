// Stand-in of Com.Amazon.Identity.Auth.Device.Authorization.Api: the app declares a manager and
// reads the token key; no call asks for an authorization (no Amazon sign-in server here).
namespace Com.Amazon.Identity.Auth.Device.Authorization.Api
{
    public class AmazonAuthorizationManager : Java.Lang.Object
    {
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
