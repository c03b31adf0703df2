// Stand-in of the Java VM under JNI: the handle table (Java objects, strings, classes, method
// ids), each Java object's managed peer, and the calls into the Java side. The Java side of a
// class is a C# stand-in named JavaLibs. + its Java name (JavaLibs.io.flic.poiclib.FlicButton for
// io/flic/poiclib/FlicButton, '$' as '+'); its methods have their Java names. A Java object without
// such a stand-in is a plain C# object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Android.Runtime;
using Java.Interop;

namespace StandIn
{
    public static class Jvm
    {
        static readonly Dictionary<IntPtr, object> handles = new Dictionary<IntPtr, object>();
        static readonly Dictionary<object, Java.Lang.Object> peers = new Dictionary<object, Java.Lang.Object>(ReferenceEqualityComparer.Instance);
        static long lastHandle;

        /// <summary>A new reference to a Java object; IntPtr.Zero for null.</summary>
        public static IntPtr NewRef(object value)
        {
            if (value == null)
                return IntPtr.Zero;
            lock (handles)
            {
                var handle = new IntPtr(++lastHandle);
                handles[handle] = value;
                return handle;
            }
        }

        public static object Deref(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            lock (handles)
                return handles.TryGetValue(handle, out var value) ? value : throw new InvalidOperationException("JNI: deleted reference " + handle);
        }

        public static void DeleteRef(IntPtr handle)
        {
            lock (handles)
                handles.Remove(handle);
        }

        /// <summary>The managed object that stands for this Java object, if any.</summary>
        public static Java.Lang.Object PeerOf(object value)
        {
            lock (peers)
                return value != null && peers.TryGetValue(value, out var peer) ? peer : null;
        }

        internal static void AddPeer(object value, Java.Lang.Object peer)
        {
            lock (peers)
                peers.TryAdd(value, peer);
        }

        internal static Type JavaSide(string jniName) => typeof(Jvm).Assembly.GetType("JavaLibs." + jniName.Replace('/', '.').Replace('$', '+'));

        internal static string ClassName(object value)
        {
            var type = value.GetType();
            if (type.Namespace != null && type.Namespace.StartsWith("JavaLibs."))
                return type.FullName.Substring("JavaLibs.".Length).Replace('.', '/').Replace('+', '$');
            return value is string ? "java/lang/String" : value is JniType ? "java/lang/Class" : value is IList ? "java/util/ArrayList" : "java/lang/Object";
        }

        /// <summary>A new Java object of the class: its stand-in made with these arguments, else a plain object.</summary>
        internal static object New(string jniName, object[] args)
        {
            var type = JavaSide(jniName);
            return type == null ? new object() : Activator.CreateInstance(type, args);
        }

        /// <summary>
        /// A virtual Java call: a managed peer whose type is not a binding (a managed subclass or
        /// implementor) gets it when it binds the method; otherwise the Java class's own method runs.
        /// </summary>
        public static object Call(object target, string name, string signature, params object[] args)
        {
            var peer = PeerOf(target);
            var method = peer == null || peer.GetType().GetCustomAttribute<RegisterAttribute>(false)?.DoNotGenerateAcw == true
                ? null : ManagedMethod(peer.GetType(), name, signature);
            if (method == null)
                return CallJava(target, name, args);
            var parameters = method.GetParameters();
            return ToJava(Invoke(method, peer, args.Select((arg, i) => ToManaged(arg, parameters[i].ParameterType)).ToArray()));
        }

        /// <summary>The Java class's own method (a non-virtual call): the stand-in's method of that name and arity.</summary>
        internal static object CallJava(object target, string name, object[] args) => Invoke(JavaMethod(target.GetType(), name, args.Length, false), target, args);

        internal static object CallStatic(string jniName, string name, object[] args) => Invoke(JavaMethod(JavaSide(jniName), name, args.Length, true), null, args);

        internal static FieldInfo StaticField(string jniName, string encodedField)
        {
            return JavaSide(jniName)?.GetField(Split(encodedField).Name) ?? throw new MissingFieldException("java.lang.NoSuchFieldError: " + jniName + "." + encodedField);
        }

        static MethodInfo JavaMethod(Type type, string name, int arity, bool isStatic)
        {
            return type?.GetMethods().FirstOrDefault(m => m.Name == name && m.IsStatic == isStatic && m.GetParameters().Length == arity)
                ?? throw new MissingMethodException("java.lang.NoSuchMethodError: " + type + "." + name);
        }

        static MethodInfo ManagedMethod(Type type, string name, string signature)
        {
            return type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Concat(type.GetInterfaces().SelectMany(i => i.GetMethods()))
                .FirstOrDefault(m => m.GetCustomAttribute<RegisterAttribute>(true) is RegisterAttribute r && r.Name == name && r.Signature == signature);
        }

        static object Invoke(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>A Java value as the managed type wants it: the peer (or a new wrapper) of a Java object.</summary>
        internal static object ToManaged(object value, Type type)
        {
            if (value == null || type.IsPrimitive || type == typeof(string))
                return value;
            var handle = NewRef(value);
            try
            {
                return Java.Lang.Object.GetObject(handle, JniHandleOwnership.DoNotTransfer, type);
            }
            finally
            {
                DeleteRef(handle);
            }
        }

        internal static object ToJava(object value) => value is IJavaObject peer ? Deref(peer.Handle) : value;

        internal static (string Name, string Signature) Split(string encodedMember)
        {
            int dot = encodedMember.IndexOf('.');
            return (encodedMember.Substring(0, dot), encodedMember.Substring(dot + 1));
        }

        /// <summary>The arguments of a JNI call as Java values, read by the method's signature.</summary>
        internal static unsafe object[] FromJni(string signature, JniArgumentValue* args)
        {
            var values = new List<object>();
            for (int i = 1; signature[i] != ')'; i++)
            {
                var arg = args[values.Count];
                values.Add(signature[i] switch { 'Z' => arg.z, 'I' => arg.i, 'J' => arg.j, _ => Deref(arg.l) });
                while (signature[i] == '[')
                    i++;
                if (signature[i] == 'L')
                    i = signature.IndexOf(';', i);
            }
            return values.ToArray();
        }
    }
}
