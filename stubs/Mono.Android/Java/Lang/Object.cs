// Stand-in of Java.Lang.Object: the base of every Java peer (contexts, listeners, bindings). Its
// handle is a reference into the stand-in JVM (StandIn.Jvm); taking a handle makes this object
// the managed peer of that Java object. Also the other java.lang types the bindings name.
using System;
using System.Reflection;
using Android.Runtime;
using Java.Interop;
using StandIn;

namespace Java.Lang
{
    public class Object : IJavaObject, IJavaPeerable
    {
        static readonly JniPeerMembers members = new XAPeerMembers("java/lang/Object", typeof(Object));
        IntPtr handle;

        /// <summary>A managed type's own Java object: a plain java.lang.Object whose calls reach this peer.</summary>
        public Object()
        {
            SetHandle(Jvm.NewRef(new object()), JniHandleOwnership.TransferLocalRef);
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle != IntPtr.Zero)
                SetHandle(handle, transfer);
        }

        public IntPtr Handle => handle;

        public Class Class => Class.FromType(GetType());

        public static implicit operator Object(string value) => new String(value);

        public static implicit operator Object(int value) => new Boxed(value);

        sealed class Boxed : Object
        {
            readonly object value;

            public Boxed(object value) { this.value = value; }

            public override string ToString() => value.ToString();
        }

        public JniObjectReference PeerReference => new JniObjectReference(handle);

        public virtual JniPeerMembers JniPeerMembers => members;

        protected virtual IntPtr ThresholdClass => JniPeerMembers.JniPeerType.PeerReference.Handle;

        protected virtual Type ThresholdType => typeof(Object);

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            handle = transfer == JniHandleOwnership.DoNotTransfer ? Jvm.NewRef(Jvm.Deref(value)) : value;
            Jvm.AddPeer(Jvm.Deref(handle), this);
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return GetObject<T>(handle, transfer);
        }

        /// <summary>The Java object's peer, else a new wrapper of it (an Invoker for an interface or abstract class).</summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return (T)GetObject(handle, transfer, typeof(T));
        }

        internal static object GetObject(IntPtr handle, JniHandleOwnership transfer, Type type)
        {
            if (handle == IntPtr.Zero)
                return null;
            var peer = Jvm.PeerOf(Jvm.Deref(handle));
            if (peer == null || !type.IsInstanceOfType(peer))
                return Activator.CreateInstance(WrapperType(type), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { handle, transfer }, null);
            if (transfer != JniHandleOwnership.DoNotTransfer)
                Jvm.DeleteRef(handle);
            return peer;
        }

        static Type WrapperType(Type type)
        {
            if (type.IsInterface)
            {
                // The invoker that the interface's [Register] names; 001's namespace was renamed,
                // so the name is also looked up in the interface's own namespace.
                string name = type.GetCustomAttribute<RegisterAttribute>().Connector;
                return type.Assembly.GetType(name) ?? type.Assembly.GetType(type.Namespace + "." + name.Substring(name.LastIndexOf('.') + 1));
            }
            return type.IsAbstract ? type.Assembly.GetType(type.FullName + "Invoker") : type;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public sealed class Integer : Object
    {
        internal Integer(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }

    public interface IRunnable : IJavaObject
    {
    }
}
