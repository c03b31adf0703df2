// Stand-in of Java.Lang.Throwable and Java.Lang.Exception: Java exceptions as .NET exceptions.
namespace Java.Lang
{
    public class Throwable : System.Exception
    {
        public Throwable() { }

        public Throwable(string message) : base(message) { }

        public string LocalizedMessage => Message;
    }

    public class Exception : Throwable
    {
        public Exception() { }

        public Exception(string message) : base(message) { }
    }
}
