// Stand-in of Android.Runtime.ResourceDesignerAttribute: marks the assembly holding the app's
// Resource class (Resource.designer.cs); the stand-in finds the app's resources through it.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; set; }

        public bool IsApplication { get; set; }
    }
}
