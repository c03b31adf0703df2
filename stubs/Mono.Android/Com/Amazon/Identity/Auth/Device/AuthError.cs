// Stand-in of Com.Amazon.Identity.Auth.Device.AuthError: why a Login with Amazon call failed.
namespace Com.Amazon.Identity.Auth.Device
{
    public class AuthError : Java.Lang.Exception
    {
    }
}
