/*
 * Wraps a Java class as a managed peer and exposes its four integer mode constants (0 to 3) and a
 * no-argument constructor. Every handle and type property reads from the shared static _members,
 * which ties the Java class name to this managed type, so _members must be set up before any of
 * them is used.
 */
using System;
using Java.Interop;
using Android.Runtime;

namespace IO.Telrivo.Poiclib
{
    // Metadata.xml XPath class reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButtonMode']"
    [global::Android.Runtime.Register("io/flic/poiclib/FlicButtonMode", DoNotGenerateAcw = true)]
    public class FlicButtonMode : global::Java.Lang.Object
    {

        /// <summary>
        /// Gives the JNI class handle that _members resolves for the Java class.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Gives the base class the Java class handle and managed type of this wrapper.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java reference, and transfer decides who owns that handle.
        /// </summary>
        protected FlicButtonMode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        internal static readonly JniPeerMembers _members =  new XAPeerMembers ("io/flic/poiclib/FlicButtonMode", typeof (FlicButtonMode));

        // Metadata.xml XPath field reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButtonMode']/field[@name='Active']"
        [Register ("Active")]
        public const int Active = (int) 2;

        // Metadata.xml XPath field reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButtonMode']/field[@name='PowerSave']"
        [Register ("PowerSave")]
        public const int PowerSave = (int) 1;

        // Metadata.xml XPath field reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButtonMode']/field[@name='SuperActive']"
        [Register ("SuperActive")]
        public const int SuperActive = (int) 3;

        // Metadata.xml XPath field reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButtonMode']/field[@name='UltraPowerSave']"
        [Register ("UltraPowerSave")]
        public const int UltraPowerSave = (int) 0;

        // Metadata.xml XPath constructor reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButtonMode']/constructor[@name='FlicButtonMode' and count(parameter)=0]"
        [Register (".ctor", "()V", "")]
        public unsafe FlicButtonMode () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero handle means a Java peer is already attached, so a second Java object is
            // never created.
            if (Handle != IntPtr.Zero)
                return;

                       // Starts creating the Java object with the "()V" signature, passing the
                       // runtime type so that subclasses are handled too.
                       var __id = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
            // Takes ownership of the returned local reference and attaches it to this instance.
            SetHandle (__id.Handle, JniHandleOwnership.TransferLocalRef);
            // Finishes constructing the Java object once this instance already holds its handle.
            _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
        }

    }
}
