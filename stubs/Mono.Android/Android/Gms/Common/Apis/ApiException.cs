// Stand-in of Android.Gms.Common.Apis: ApiException (a failed Play services call, with its status
// code) and Api.
namespace Android.Gms.Common.Apis
{
    public class ApiException : Java.Lang.Exception
    {
        public ApiException(int statusCode, string message) : base(statusCode + ": " + message)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }

    public class Api : Java.Lang.Object
    {
    }
}
