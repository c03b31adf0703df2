// Stand-in of Android.Runtime's binding support: [Register], handle ownership, IJavaObject,
// XAPeerMembers, JNINativeWrapper and JavaList<T>, as the binding libraries call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Java.Interop;
using StandIn;

namespace Android.Runtime
{
    /// <summary>The Java name (and for a method its JNI signature and connector) a C# member binds.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor | AttributeTargets.Field)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, string signature, string connector)
        {
            Name = name;
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }
        public string Signature { get; }
        public string Connector { get; }

        /// <summary>True on a binding of an existing Java class: its Java side is the stand-in's, not this C# type.</summary>
        public bool DoNotGenerateAcw { get; set; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType)
        {
        }
    }

    public static class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    /// <summary>A java.util.List (on the Java side a C# list of Java objects) to and from a list of peers.</summary>
    public sealed class JavaList<T>
    {
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle == IntPtr.Zero)
                return null;
            var items = ((IList)Jvm.Deref(handle)).Cast<object>().Select(item => (T)Jvm.ToManaged(item, typeof(T))).ToList();
            if (transfer != JniHandleOwnership.DoNotTransfer)
                Jvm.DeleteRef(handle);
            return items;
        }

        public static IntPtr ToLocalJniHandle(IList<T> items)
        {
            return items == null ? IntPtr.Zero : Jvm.NewRef(items.Select(item => Jvm.ToJava(item)).ToList());
        }
    }
}
