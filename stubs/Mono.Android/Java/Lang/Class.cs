// Stand-in of Java.Lang.Class: the Java class of a managed type.
using System;

namespace Java.Lang
{
    public sealed class Class : Object
    {
        Class(Type type)
        {
            Type = type;
        }

        internal Type Type { get; }

        public string Name => Type.FullName;

        public static Class FromType(Type type) => new Class(type);

        /// <summary>A resource of the class's package; the stand-in classes carry none (null, as Java answers).</summary>
        public Java.Net.URL GetResource(string name) => null;

        public Class[] GetClasses() => Array.ConvertAll(Type.GetNestedTypes(), FromType);

        public override string ToString() => "class " + Name;
    }
}
