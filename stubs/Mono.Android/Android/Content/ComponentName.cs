// Stand-in of Android.Content.ComponentName and IServiceConnection.
using System;
using System.Linq;
using Android.OS;

namespace Android.Content
{
    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context context, Java.Lang.Class cls)
        {
            Type = cls.Type;
        }

        public ComponentName(Context context, Type type)
        {
            Type = type;
        }

        internal Type Type { get; }

        /// <summary>The Java class name (the [Service]/[Activity] Name, else Xamarin's generated one)
        /// without the package part when it starts with the app's package.</summary>
        public string ShortClassName
        {
            get
            {
                var named = Type.GetCustomAttributes(true).Select(a => a.GetType().GetProperty("Name")?.GetValue(a) as string).FirstOrDefault(n => n != null)
                    ?? "crc64" + ((uint)Type.FullName.GetHashCode()).ToString("x8") + "." + Type.Name;
                const string package = "eu.telrivio.AlvaVel";
                return named.StartsWith(package + ".") ? named.Substring(package.Length) : named;
            }
        }
    }

    public interface IServiceConnection
    {
        void OnServiceConnected(ComponentName name, IBinder service);
        void OnServiceDisconnected(ComponentName name);
    }

    [Flags]
    public enum Bind
    {
        AutoCreate = 1,
    }
}
