/*
 * Exposes a Java manager object to C#: each property and method builds a JNI method id string,
 * packs any arguments into a stack-allocated JniArgumentValue array, and invokes the Java method
 * through the shared _members table, wrapping returned handles as managed objects. Callers obtain
 * the instance from the static Manager property, and static Init passes a context and two strings
 * to the Java side. Five C# events share one listener implementor, held weakly in
 * weak_implementor_SetEventListener, which is installed through SetEventListener when the first
 * handler is added and cleared once the implementor is empty again. String arguments become JNI
 * local references that are always deleted in a finally block.
 */
using System;
using Android.Runtime;
using Java.Interop;
using System.Collections.Generic;

namespace IO.Telrivo.Poiclib
{
    // Metadata.xml XPath class reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicManager']"
    [global::Android.Runtime.Register("io/flic/poiclib/FlicManager", DoNotGenerateAcw = true)]
    public sealed class FlicManager : global::Java.Lang.Object
    {

        /// <summary>
        /// Raw JNI handle of the Java class named in _members, taken from its resolved peer type;
        /// it is static, so no instance is needed to read it.
        /// </summary>
        internal static IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Hands the base class the same _members table that every call in this class uses, so all
        /// method lookups by name-and-signature strings go through one shared table.
        /// </summary>
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        /// <summary>
        /// Reports the same Java class handle as class_ref and, together with ThresholdType below,
        /// gives the Java.Lang.Object base this binding's own Java class and managed type.
        /// </summary>
        protected override IntPtr ThresholdClass
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        protected override global::System.Type ThresholdType
        {
            get
            {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Codes for the int that BluetoothState returns, going by their Java field names: 10 off,
        /// 11 turning on, 12 on, 13 turning off. The two steady states are not adjacent, so a range
        /// test such as 10 to 12 would also match a transition state.
        /// </summary>
        [Register("BLUETOOTH_STATE_OFF")]
        public const int BluetoothStateOff = 10;

        [Register("BLUETOOTH_STATE_ON")]
        public const int BluetoothStateOn = 12;

        [Register("BLUETOOTH_STATE_TURNING_OFF")]
        public const int BluetoothStateTurningOff = 13;

        [Register("BLUETOOTH_STATE_TURNING_ON")]
        public const int BluetoothStateTurningOn = 11;

        // Metadata.xml XPath field reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicManager']/field[@name='BLUETOOTH_STATE_OFF']"

        // Metadata.xml XPath field reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicManager']/field[@name='BLUETOOTH_STATE_ON']"

        // Metadata.xml XPath field reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicManager']/field[@name='BLUETOOTH_STATE_TURNING_OFF']"

        // Metadata.xml XPath field reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicManager']/field[@name='BLUETOOTH_STATE_TURNING_ON']"

        internal static readonly JniPeerMembers _members = new XAPeerMembers("io/flic/poiclib/FlicManager", typeof(FlicManager));

        /// <summary>
        /// Weak handle to the single IFlicManagerListenerImplementor shared by all five events.
        /// EventHelper creates a new one through __CreateIFlicManagerListenerImplementor whenever
        /// this holds no live target, and because the reference is weak, this field alone does not
        /// keep the implementor alive.
        /// </summary>
        WeakReference weak_implementor_SetEventListener;

        /// <summary>
        /// Wraps an existing Java object handle; transfer says whether the wrapper takes ownership
        /// of the incoming reference. Manager reaches this constructor through GetObject with
        /// TransferLocalRef.
        /// </summary>
        internal FlicManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        // Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicManager']/method[@name='getBluetoothState' and count(parameter)=0]"
        public unsafe int BluetoothState
        {
            [Register("getBluetoothState", "()I", "GetGetBluetoothStateHandler")]
            get
            {
                // The id is the Java method name, a dot, then its JNI signature. Here "()I" means
                // no parameters and an int result, and _members uses the whole string to look up
                // the method on the Java class.
                const string __id = "getBluetoothState.()I";
                // A null argument pointer is how a parameterless call is made. The nonvirtual form
                // calls this class's own Java implementation, which is enough because the type is
                // sealed.
                return _members.InstanceMethods.InvokeNonvirtualInt32Method(__id, this, null);

            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicManager']/method[@name='isScanning' and count(parameter)=0]"
        public unsafe bool IsScanning
        {
            [Register("isScanning", "()Z", "GetIsScanningHandler")]
            get
            {
                // "()Z" declares a boolean result, so this getter needs the Boolean invoker rather
                // than the Int32 one used by BluetoothState.
                const string __id = "isScanning.()Z";
                return _members.InstanceMethods.InvokeNonvirtualBooleanMethod(__id, this, null);

            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicManager']/method[@name='getKnownButtons' and count(parameter)=0]"
        public unsafe IList<global::IO.Telrivo.Poiclib.FlicButton> KnownButtons
        {
            [Register("getKnownButtons", "()Ljava/util/List;", "GetGetKnownButtonsHandler")]
            get
            {
                const string __id = "getKnownButtons.()Ljava/util/List;";
                // The Java method returns a java.util.List, which JavaList wraps as an IList of
                // FlicButton. TransferLocalRef hands the call's local reference to the wrapper, so
                // nothing here deletes it.
                return global::Android.Runtime.JavaList<global::IO.Telrivo.Poiclib.FlicButton>.FromJniHandle(_members.InstanceMethods.InvokeNonvirtualObjectMethod(__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);

            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicManager']/method[@name='getManager' and count(parameter)=0]"
        public unsafe static global::IO.Telrivo.Poiclib.FlicManager Manager 
        {
            [Register("getManager", "()Lio/flic/poiclib/FlicManager;", "GetGetManagerHandler")]
            get
            {
                const string __id = "getManager.()Lio/flic/poiclib/FlicManager;";
                // This is a static call, so no instance is passed. GetObject returns a FlicManager
                // wrapper for the returned handle, reusing a registered managed peer for the same
                // Java object when one exists and otherwise building one through the internal
                // constructor.
                return global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicManager>(_members.StaticMethods.InvokeObjectMethod(__id, null).Handle, JniHandleOwnership.TransferLocalRef);

            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicManager']/method[@name='getMinimumSignalStrength' and count(parameter)=0]"
        public unsafe int MinimumSignalStrength
        {
            [Register("getMinimumSignalStrength", "()I", "GetGetMinimumSignalStrengthHandler")]
            get
            {
                const string __id = "getMinimumSignalStrength.()I";
                return _members.InstanceMethods.InvokeNonvirtualInt32Method(__id, this, null);

            }

            // Setter for the same Java value; the signature "(I)V" takes one int and returns
            // nothing.
            [Register("setMinimumSignalStrength", "(I)V", "GetSetMinimumSignalStrength_IHandler")]
            set
            {
                const string __id = "setMinimumSignalStrength.(I)V";
                // One stack slot holds the single argument. The pointer lives only until this
                // setter returns, which covers the call because the invoke returns only after the
                // Java method does.
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args [0] = new JniArgumentValue (value);
                _members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicManager']/method[@name='getScanWizard' and count(parameter)=0]"
        public unsafe global::IO.Telrivo.Poiclib.FlicScanWizard ScanWizard
        {
            [Register("getScanWizard", "()Lio/flic/poiclib/FlicScanWizard;", "GetGetScanWizardHandler")]
            get
            {
                const string __id = "getScanWizard.()Lio/flic/poiclib/FlicScanWizard;";
                // Wraps the returned FlicScanWizard handle the same way Manager does and takes
                // over its local reference.
                return global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicScanWizard>(_members.InstanceMethods.InvokeNonvirtualObjectMethod(__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);

            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicManager']/method[@name='disconnectAll' and count(parameter)=0]"
        [Register("disconnectAll", "()V", "")]
        public unsafe void DisconnectAll()
        {
            const string __id = "disconnectAll.()V";
            _members.InstanceMethods.InvokeNonvirtualVoidMethod(__id, this, null);
        }

        /// <summary>
        /// All five events follow this pattern against weak_implementor_SetEventListener. Add makes
        /// sure a live implementor is installed, then subscribes value to the matching handler on
        /// it.
        /// </summary>
        public event EventHandler BdAddrRangeSyncFailed {
            add {
                // Inside AddEventHandler the implementor is fetched or created. A newly created
                // implementor is passed to SetEventListener so the Java object calls into it, and
                // then the handler is attached. An implementor that is still live is reused
                // without calling SetEventListener again.
                global::Java.Interop.EventHelper.AddEventHandler<IFlicManagerListener, IFlicManagerListenerImplementor>(
                        ref weak_implementor_SetEventListener,
                        __CreateIFlicManagerListenerImplementor,
                        SetEventListener,
                        (h) => h.OnBdAddrRangeSyncFailedHandler += value);
            }
            remove {
                // Detaches value, then asks IFlicManagerListenerImplementor.__IsEmpty about the
                // implementor. Only when the implementor is empty is the Java listener cleared
                // with SetEventListener(null) and the weak reference dropped.
                global::Java.Interop.EventHelper.RemoveEventHandler<IFlicManagerListener, IFlicManagerListenerImplementor>(
                        ref weak_implementor_SetEventListener,
                        IFlicManagerListenerImplementor.__IsEmpty,
                        (__v) => SetEventListener (null),
                        (h) => h.OnBdAddrRangeSyncFailedHandler -= value);
            }
        }

        /// <summary>
        /// Shares the implementor with the other four events. Removing the last
        /// BluetoothStateChange handler therefore leaves the Java listener installed while
        /// __IsEmpty still reports the implementor as non-empty.
        /// </summary>
        public event EventHandler<BluetoothStateChangeEventArgs> BluetoothStateChange {
            add {
                global::Java.Interop.EventHelper.AddEventHandler<IFlicManagerListener, IFlicManagerListenerImplementor>(
                        ref weak_implementor_SetEventListener,
                        __CreateIFlicManagerListenerImplementor,
                        SetEventListener,
                        (h) => h.OnBluetoothStateChangeHandler += value);
            }
            remove {
                global::Java.Interop.EventHelper.RemoveEventHandler<IFlicManagerListener, IFlicManagerListenerImplementor>(
                        ref weak_implementor_SetEventListener,
                        IFlicManagerListenerImplementor.__IsEmpty,
                        (__v) => SetEventListener (null),
                        (h) => h.OnBluetoothStateChangeHandler -= value);
            }
        }

        public event EventHandler<DiscoverEventArgs> Discover {
            add {
                global::Java.Interop.EventHelper.AddEventHandler<IFlicManagerListener, IFlicManagerListenerImplementor>(
                        ref weak_implementor_SetEventListener,
                        __CreateIFlicManagerListenerImplementor,
                        SetEventListener,
                        (h) => h.OnDiscoverHandler += value);
            }
            remove {
                global::Java.Interop.EventHelper.RemoveEventHandler<IFlicManagerListener, IFlicManagerListenerImplementor>(
                        ref weak_implementor_SetEventListener,
                        IFlicManagerListenerImplementor.__IsEmpty,
                        (__v) => SetEventListener (null),
                        (h) => h.OnDiscoverHandler -= value);
            }
        }

        public event EventHandler<FoundUnknownButtonEventArgs> FoundUnknownButton {
            add {
                global::Java.Interop.EventHelper.AddEventHandler<IFlicManagerListener, IFlicManagerListenerImplementor>(
                        ref weak_implementor_SetEventListener,
                        __CreateIFlicManagerListenerImplementor,
                        SetEventListener,
                        (h) => h.OnFoundUnknownButtonHandler += value);
            }
            remove {
                global::Java.Interop.EventHelper.RemoveEventHandler<IFlicManagerListener, IFlicManagerListenerImplementor>(
                        ref weak_implementor_SetEventListener,
                        IFlicManagerListenerImplementor.__IsEmpty,
                        (__v) => SetEventListener (null),
                        (h) => h.OnFoundUnknownButtonHandler -= value);
            }
        }

        /// <summary>
        /// Like the events above, adding a StartScanFailed handler installs the shared implementor
        /// if none is live, so a first subscription to any of the five events is enough to connect
        /// the Java listener.
        /// </summary>
        public event EventHandler<StartScanFailedEventArgs> StartScanFailed {
            add {
                global::Java.Interop.EventHelper.AddEventHandler<IFlicManagerListener, IFlicManagerListenerImplementor>(
                        ref weak_implementor_SetEventListener,
                        __CreateIFlicManagerListenerImplementor,
                        SetEventListener,
                        (h) => h.OnStartScanFailedHandler += value);
            }
            remove {
                global::Java.Interop.EventHelper.RemoveEventHandler<IFlicManagerListener, IFlicManagerListenerImplementor>(
                        ref weak_implementor_SetEventListener,
                        IFlicManagerListenerImplementor.__IsEmpty,
                        (__v) => SetEventListener (null),
                        (h) => h.OnStartScanFailedHandler -= value);
            }
        }

        /// <summary>
        /// Factory passed to EventHelper; each call makes a fresh implementor bound to this
        /// manager, and EventHelper calls it only when the weak reference has no live target.
        /// </summary>
        IFlicManagerListenerImplementor __CreateIFlicManagerListenerImplementor()
        {
            return new IFlicManagerListenerImplementor (this);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicManager']/method[@name='forgetButton' and count(parameter)=1 and parameter[1][@type='io.flic.poiclib.FlicButton']]"
        [Register("forgetButton", "(Lio/flic/poiclib/FlicButton;)V", "")]
        public unsafe void ForgetButton(global::IO.Telrivo.Poiclib.FlicButton button)
        {
            const string __id = "forgetButton.(Lio/flic/poiclib/FlicButton;)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            // A null button becomes a zero handle, which the Java method receives as null.
            // Otherwise the cast to Java.Lang.Object reaches the wrapper's Handle.
            __args [0] = new JniArgumentValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
            _members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
            // Keeps the button wrapper reachable until the Java call has returned, so a collection
            // during the call cannot release the handle that the call is using.
            GC.KeepAlive (button);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicManager']/method[@name='getButtonByBdAddr' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register("getButtonByBdAddr", "(Ljava/lang/String;)Lio/flic/poiclib/FlicButton;", "")]
        public unsafe global::IO.Telrivo.Poiclib.FlicButton GetButtonByBdAddr(string bdAddr)
        {
            const string __id = "getButtonByBdAddr.(Ljava/lang/String;)Lio/flic/poiclib/FlicButton;";
            // Creates the Java string as a JNI local reference. If it were not deleted, repeated
            // calls on the same thread would keep accumulating local references, and the finally
            // below deletes it.
            IntPtr native_bdAddr = JNIEnv.NewString (bdAddr);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args [0] = new JniArgumentValue (native_bdAddr);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod(__id, this, __args);
                // The returned button handle is wrapped with TransferLocalRef, so the wrapper owns
                // that reference, and only the argument string's reference is deleted in finally.
                return global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Runs whether the Java call returned or threw, freeing the argument string.
                JNIEnv.DeleteLocalRef (native_bdAddr);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicManager']/method[@name='getLogs' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register("getLogs", "(Ljava/lang/String;)[B", "")]
        public unsafe byte[] GetLogs(string metaInfo)
        {
            const string __id = "getLogs.(Ljava/lang/String;)[B";
            // metaInfo goes to Java as a string; the signature "(Ljava/lang/String;)[B" reads as
            // one String parameter and a byte array result.
            IntPtr native_metaInfo = JNIEnv.NewString (metaInfo);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args [0] = new JniArgumentValue (native_metaInfo);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod(__id, this, __args);
                // Converts the returned Java byte array into a managed byte[]. typeof(byte) picks
                // the element type, and the cast only changes the static type of the result.
                return (byte[]) JNIEnv.GetArray(__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
            } finally {
                JNIEnv.DeleteLocalRef (native_metaInfo);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicManager']/method[@name='init' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
        [Register("init", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;)V", "")]
        public unsafe static void Init(global::Android.Content.Context appContext, string appId, string appSecret)
        {
            // Invoked through StaticMethods with no instance, unlike the instance calls above, so
            // it needs no FlicManager to be obtained first.
            const string __id = "init.(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;)V";
            IntPtr native_appId = JNIEnv.NewString (appId);
            IntPtr native_appSecret = JNIEnv.NewString (appSecret);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                // Arguments follow the signature order of context, appId, then appSecret; a null
                // context becomes a zero handle.
                __args [0] = new JniArgumentValue ((appContext == null) ? IntPtr.Zero : ((global::Java.Lang.Object) appContext).Handle);
                __args [1] = new JniArgumentValue (native_appId);
                __args [2] = new JniArgumentValue (native_appSecret);
                _members.StaticMethods.InvokeVoidMethod (__id, __args);
            } finally {
                // Deletes both string references and keeps appContext reachable until this point,
                // even when the call throws.
                JNIEnv.DeleteLocalRef (native_appId);
                JNIEnv.DeleteLocalRef (native_appSecret);
                GC.KeepAlive (appContext);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicManager']/method[@name='isButtonKnown' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register("isButtonKnown", "(Ljava/lang/String;)Z", "")]
        public unsafe bool IsButtonKnown(string bdAddr)
        {
            const string __id = "isButtonKnown.(Ljava/lang/String;)Z";
            IntPtr native_bdAddr = JNIEnv.NewString (bdAddr);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args [0] = new JniArgumentValue (native_bdAddr);
                // Returns the Java boolean directly. The finally still runs after the value is
                // computed, so the string is freed before the caller sees the result.
                return _members.InstanceMethods.InvokeNonvirtualBooleanMethod(__id, this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_bdAddr);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicManager']/method[@name='restartBluetooth' and count(parameter)=0]"
        [Register("restartBluetooth", "()V", "")]
        public unsafe void RestartBluetooth()
        {
            const string __id = "restartBluetooth.()V";
            _members.InstanceMethods.InvokeNonvirtualVoidMethod(__id, this, null);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicManager']/method[@name='setEventListener' and count(parameter)=1 and parameter[1][@type='io.flic.poiclib.FlicManagerListener']]"
        [Register("setEventListener", "(Lio/flic/poiclib/FlicManagerListener;)V", "")]
        public unsafe void SetEventListener(global::IO.Telrivo.Poiclib.IFlicManagerListener listener)
        {
            // The event accessors use this method to install the shared implementor and, with
            // null, to clear it. A direct call sends its listener through the same Java method,
            // while weak_implementor_SetEventListener keeps pointing at the implementor that the
            // events use.
            const string __id = "setEventListener.(Lio/flic/poiclib/FlicManagerListener;)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            // Reads the listener's Handle through a cast to Java.Lang.Object; a null listener is
            // sent as a zero handle.
            __args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
            _members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
            // Keeps the listener wrapper reachable until the Java call returns.
            GC.KeepAlive (listener);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicManager']/method[@name='startScan' and count(parameter)=0]"
        [Register("startScan", "()V", "")]
        public unsafe void StartScan()
        {
            const string __id = "startScan.()V";
            _members.InstanceMethods.InvokeNonvirtualVoidMethod(__id, this, null);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicManager']/method[@name='stopScan' and count(parameter)=0]"
        [Register("stopScan", "()V", "")]
        public unsafe void StopScan()
        {
            // Same call shape as StartScan: no arguments, the void signature "()V", and a
            // nonvirtual invoke on this instance.
            const string __id = "stopScan.()V";
            _members.InstanceMethods.InvokeNonvirtualVoidMethod(__id, this, null);
        }
    }
}
