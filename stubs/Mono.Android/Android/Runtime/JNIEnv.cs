// Stand-in of Android.Runtime.JNIEnv and JValue: references, strings, classes and method calls
// of the stand-in JVM (StandIn.Jvm), as the binding libraries call them.
using System;
using System.Runtime.InteropServices;
using Java.Interop;
using StandIn;

namespace Android.Runtime
{
    /// <summary>One argument of a JNIEnv call, laid out like Java.Interop's JniArgumentValue.</summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct JValue
    {
        [FieldOffset(0)] bool z;
        [FieldOffset(0)] int i;
        [FieldOffset(0)] IntPtr l;

        public JValue(bool value) : this() { z = value; }
        public JValue(int value) : this() { i = value; }
        public JValue(IntPtr value) : this() { l = value; }
        public JValue(IJavaObject value) : this() { l = value == null ? IntPtr.Zero : value.Handle; }
    }

    public static unsafe class JNIEnv
    {
        public static IntPtr StartCreateInstance(string jniClassName, string signature) => Jvm.NewRef(Jvm.New(jniClassName, Array.Empty<object>()));

        public static void FinishCreateInstance(IntPtr instance, string signature)
        {
        }

        public static IntPtr NewString(string value) => Jvm.NewRef(value);

        public static string GetString(IntPtr value, JniHandleOwnership transfer) => (string)Take(value, transfer);

        public static Array GetArray(IntPtr array, JniHandleOwnership transfer, Type elementType) => (Array)Take(array, transfer);

        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : Jvm.NewRef(Jvm.Deref(value.Handle));

        public static IntPtr NewGlobalRef(IntPtr value) => Jvm.NewRef(Jvm.Deref(value));

        public static void DeleteLocalRef(IntPtr value) => Jvm.DeleteRef(value);

        public static void DeleteGlobalRef(IntPtr value) => Jvm.DeleteRef(value);

        public static IntPtr GetObjectClass(IntPtr value) => Jvm.NewRef(JniType.Of(Jvm.ClassName(Jvm.Deref(value))));

        public static string GetClassNameFromInstance(IntPtr value) => Jvm.ClassName(Jvm.Deref(value));

        public static bool IsInstanceOf(IntPtr value, IntPtr klass)
        {
            var name = ((JniType)Jvm.Deref(klass)).Name;
            var type = Jvm.JavaSide(name);
            var target = Jvm.Deref(value);
            return type != null ? type.IsInstanceOfType(target) : Jvm.ClassName(target) == name;
        }

        /// <summary>A method id is a handle to the method's "name.signature".</summary>
        public static IntPtr GetMethodID(IntPtr klass, string name, string signature) => Jvm.NewRef(name + "." + signature);

        public static void CallVoidMethod(IntPtr instance, IntPtr method) => Call(instance, method, null);
        public static void CallVoidMethod(IntPtr instance, IntPtr method, JValue* args) => Call(instance, method, args);
        public static bool CallBooleanMethod(IntPtr instance, IntPtr method) => (bool)Call(instance, method, null);

        static object Call(IntPtr instance, IntPtr method, JValue* args)
        {
            var (name, signature) = Jvm.Split((string)Jvm.Deref(method));
            return Jvm.Call(Jvm.Deref(instance), name, signature, Jvm.FromJni(signature, (JniArgumentValue*)args));
        }

        static object Take(IntPtr value, JniHandleOwnership transfer)
        {
            var target = Jvm.Deref(value);
            if (transfer != JniHandleOwnership.DoNotTransfer)
                Jvm.DeleteRef(value);
            return target;
        }
    }
}
