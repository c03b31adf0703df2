// Stand-in of Java.Interop's JniPeerMembers: each "name.signature" call of a binding goes by its
// JNI class name to the C# stand-in of that Java class (StandIn.Jvm). A virtual call from a
// managed subclass of the binding (base.OnX()) runs the Java class's own method, not the subclass.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using StandIn;

namespace Java.Interop
{
    public interface IJavaPeerable : IDisposable
    {
        JniObjectReference PeerReference { get; }
        JniPeerMembers JniPeerMembers { get; }
    }

    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }

        public bool IsValid => Handle != IntPtr.Zero;
    }

    /// <summary>One argument of a JNI call; its signature tells which field holds it.</summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct JniArgumentValue
    {
        [FieldOffset(0)] internal bool z;
        [FieldOffset(0)] internal int i;
        [FieldOffset(0)] internal long j;
        [FieldOffset(0)] internal IntPtr l;

        public JniArgumentValue(bool value) : this() { z = value; }
        public JniArgumentValue(int value) : this() { i = value; }
        public JniArgumentValue(long value) : this() { j = value; }
        public JniArgumentValue(IntPtr value) : this() { l = value; }
    }

    /// <summary>A Java class; a class reference is a handle to it.</summary>
    public sealed class JniType
    {
        static readonly Dictionary<string, JniType> all = new Dictionary<string, JniType>();

        JniType(string name)
        {
            Name = name;
            PeerReference = new JniObjectReference(Jvm.NewRef(this));
        }

        public string Name { get; }

        public JniObjectReference PeerReference { get; }

        internal static JniType Of(string name)
        {
            lock (all)
            {
                if (!all.TryGetValue(name, out var type))
                    all[name] = type = new JniType(name);
                return type;
            }
        }
    }

    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods(this);
            StaticFields = new JniStaticFields(this);
        }

        public string JniPeerTypeName { get; }
        public Type ManagedPeerType { get; }
        public JniType JniPeerType => JniType.Of(JniPeerTypeName);
        public JniInstanceMethods InstanceMethods { get; }
        public JniStaticMethods StaticMethods { get; }
        public JniStaticFields StaticFields { get; }
    }

    public sealed unsafe class JniInstanceMethods
    {
        readonly JniPeerMembers members;

        internal JniInstanceMethods(JniPeerMembers members)
        {
            this.members = members;
        }

        /// <summary>Makes the Java object of the class (its Java side's constructor runs here).</summary>
        public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
        {
            return new JniObjectReference(Jvm.NewRef(Jvm.New(members.JniPeerTypeName, Jvm.FromJni(constructorSignature, parameters))));
        }

        public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
        {
        }

        public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Invoke(true, encodedMember, self, parameters);
        public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => new JniObjectReference(Jvm.NewRef(Invoke(true, encodedMember, self, parameters)));
        public int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (int)Invoke(true, encodedMember, self, parameters);
        public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (bool)Invoke(true, encodedMember, self, parameters);

        public void InvokeNonvirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Invoke(false, encodedMember, self, parameters);
        public JniObjectReference InvokeNonvirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => new JniObjectReference(Jvm.NewRef(Invoke(false, encodedMember, self, parameters)));
        public int InvokeNonvirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (int)Invoke(false, encodedMember, self, parameters);
        public long InvokeNonvirtualInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (long)Invoke(false, encodedMember, self, parameters);
        public float InvokeNonvirtualSingleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (float)Invoke(false, encodedMember, self, parameters);
        public bool InvokeNonvirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (bool)Invoke(false, encodedMember, self, parameters);

        object Invoke(bool isVirtual, string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
        {
            var (name, signature) = Jvm.Split(encodedMember);
            var target = Jvm.Deref(self.PeerReference.Handle);
            var args = Jvm.FromJni(signature, parameters);
            // Only the binding's own type calls virtually; its managed subclasses get here by
            // base.OnX() and reach the Java class's method.
            return isVirtual && self.GetType() == members.ManagedPeerType
                ? Jvm.Call(target, name, signature, args)
                : Jvm.CallJava(target, name, args);
        }
    }

    public sealed unsafe class JniStaticMethods
    {
        readonly JniPeerMembers members;

        internal JniStaticMethods(JniPeerMembers members)
        {
            this.members = members;
        }

        public void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) => Invoke(encodedMember, parameters);
        public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters) => new JniObjectReference(Jvm.NewRef(Invoke(encodedMember, parameters)));

        object Invoke(string encodedMember, JniArgumentValue* parameters)
        {
            var (name, signature) = Jvm.Split(encodedMember);
            return Jvm.CallStatic(members.JniPeerTypeName, name, Jvm.FromJni(signature, parameters));
        }
    }

    public sealed class JniStaticFields
    {
        readonly JniPeerMembers members;

        internal JniStaticFields(JniPeerMembers members)
        {
            this.members = members;
        }

        public int GetInt32Value(string encodedField) => (int)Jvm.StaticField(members.JniPeerTypeName, encodedField).GetValue(null);
        public void SetValue(string encodedField, int value) => Jvm.StaticField(members.JniPeerTypeName, encodedField).SetValue(null, value);
    }
}
