// Stand-in of Android.Content.ComponentName and IServiceConnection.
using System;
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

        public string ClassName => Type.FullName;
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
