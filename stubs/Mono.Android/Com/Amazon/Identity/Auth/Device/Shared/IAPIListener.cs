// Stand-in of Com.Amazon.Identity.Auth.Device.Shared.IAPIListener: the answer of a Login with
// Amazon call.
using Android.OS;

namespace Com.Amazon.Identity.Auth.Device.Shared
{
    public interface IAPIListener
    {
        void OnSuccess(Bundle response);
        void OnError(AuthError error);
    }
}
