// Stand-in of Android.Gms.Common.Apis: ApiException (a failed Play services call, with its status
// code), Statuses (a call's status), CommonStatusCodes and Api.
namespace Android.Gms.Common.Apis
{
    public class ApiException : Java.Lang.Exception
    {
        public int StatusCode { get; }
    }

    public class Statuses : Java.Lang.Object
    {
        public int StatusCode { get; }
    }

    public static class CommonStatusCodes
    {
        public const int Success = 0;
    }

    public class Api : Java.Lang.Object
    {
    }
}
