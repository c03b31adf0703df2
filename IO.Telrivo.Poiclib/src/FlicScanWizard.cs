/*
 * Wraps a Java scan-wizard class and its nested callback and error-code classes so managed code
 * can drive the Java object and receive its events. Calls go one way through JNI: Start and Cancel
 * turn managed arguments into JNI handles and invoke the Java methods on the peer. Events come
 * back the other way: Java calls the static n_ methods, which rebuild managed wrappers from the
 * raw handles and dispatch to the virtual Callback methods, so a managed subclass's overrides run.
 * Each class keeps one static JniPeerMembers table that all of its instance calls share to look up
 * and cache Java method IDs.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace IO.Telrivo.Poiclib {
 // Metadata.xml XPath class reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard']"
 [global::Android.Runtime.Register ("io/flic/poiclib/FlicScanWizard", DoNotGenerateAcw=true)]
 public class FlicScanWizard : global::Java.Lang.Object {
 	/// <summary>
 	/// Shared per-type lookup table for the Java class; every instance call below resolves its
 	/// method ID through it by the "name.signature" key.
 	/// </summary>
 	internal static readonly JniPeerMembers _members = new XAPeerMembers ("io/flic/poiclib/FlicScanWizard", typeof (FlicScanWizard));
 	/// <summary>
 	/// Raw JNI class handle of the wrapped Java class, read from the shared member table.
 	/// </summary>
 	internal static IntPtr class_ref {
 		get { return _members.JniPeerType.PeerReference.Handle; }
 	}

 	/// <summary>
 	/// Returns the static table so the base Java.Lang.Object machinery uses this class's members
 	/// rather than a base class's.
 	/// </summary>
 	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
 		get { return _members; }
 	}

 	/// <summary>
 	/// Together with ThresholdType, this tells the base class which Java class and managed type
 	/// mark the boundary between calling Java methods virtually and non-virtually.
 	/// </summary>
 	protected override IntPtr ThresholdClass {
 		get { return _members.JniPeerType.PeerReference.Handle; }
 	}

 	/// <summary>
 	/// When a call is made on an instance whose runtime type is exactly this type, the method
 	/// invocations dispatch virtually into Java; for managed subclasses they call the Java
 	/// implementation non-virtually, so an override that calls base does not loop back into itself.
 	/// </summary>
 	protected override global::System.Type ThresholdType {
 		get { return _members.ManagedPeerType; }
 	}

 	/// <summary>
 	/// Wraps an existing Java object; transfer decides whether this wrapper takes ownership of the
 	/// given JNI reference or makes its own.
 	/// </summary>
 	protected FlicScanWizard (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

 	// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard']/method[@name='cancel' and count(parameter)=0]"
 	[global::Android.Runtime.Register ("cancel", "()V", "GetCancelHandler")]
 	public virtual unsafe void Cancel ()
 	{
 		// No parameters, so the argument pointer is null; the key string must match the JNI
 		// signature exactly or the method lookup fails.
 		_members.InstanceMethods.InvokeVirtualVoidMethod ("cancel.()V", this, null);
 	}

 	// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard']/method[@name='start' and count(parameter)=1 and parameter[1][@type='io.flic.poiclib.FlicScanWizard.Callback']]"
 	[global::Android.Runtime.Register ("start", "(Lio/flic/poiclib/FlicScanWizard$Callback;)V", "GetStart_Lio_flic_poiclib_FlicScanWizard_Callback_Handler")]
 	public virtual unsafe void Start (global::IO.Telrivo.Poiclib.FlicScanWizard.Callback callback)
 	{
 		// Arguments live on the stack for the duration of the JNI call only, so nothing here needs
 		// freeing.
 		JniArgumentValue* __args = stackalloc JniArgumentValue [1];
 		// A null callback is passed to Java as a null reference; otherwise the peer's JNI handle
 		// is sent, not the managed object.
 		__args [0] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
 		_members.InstanceMethods.InvokeVirtualVoidMethod ("start.(Lio/flic/poiclib/FlicScanWizard$Callback;)V", this, __args);
 		// Keeps the managed wrapper reachable until the Java call has returned, so its handle
 		// cannot be released by finalization while Java is still using it.
 		global::System.GC.KeepAlive (callback);
 	}


 	// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard']/method[@name='start' and count(parameter)=2 and parameter[1][@type='io.flic.poiclib.FlicScanWizard.Callback'] and parameter[2][@type='io.flic.poiclib.FlicButtonListener']]"
 	[global::Android.Runtime.Register ("start", "(Lio/flic/poiclib/FlicScanWizard$Callback;Lio/flic/poiclib/FlicButtonListener;)V", "GetStart_Lio_flic_poiclib_FlicScanWizard_Callback_Lio_flic_poiclib_FlicButtonListener_Handler")]
 	public virtual unsafe void Start (global::IO.Telrivo.Poiclib.FlicScanWizard.Callback callback, global::IO.Telrivo.Poiclib.IFlicButtonListener buttonListener)
 	{
 		// Same pattern as the one-argument overload, with the listener in the second slot in the
 		// order the JNI signature declares.
 		JniArgumentValue* __args = stackalloc JniArgumentValue [2];
 		__args [0] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
 		// The explicit cast means a listener implementation that does not derive from
 		// Java.Lang.Object throws InvalidCastException here, before Java is called.
 		__args [1] = new JniArgumentValue ((buttonListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) buttonListener).Handle);
 		_members.InstanceMethods.InvokeVirtualVoidMethod ("start.(Lio/flic/poiclib/FlicScanWizard$Callback;Lio/flic/poiclib/FlicButtonListener;)V", this, __args);
 		// Both wrappers must stay alive across the call because only their raw handles were
 		// passed.
 		global::System.GC.KeepAlive (callback);
 		global::System.GC.KeepAlive (buttonListener);
 	}

 	// Metadata.xml XPath class reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard.Callback']"
 	[global::Android.Runtime.Register ("io/flic/poiclib/FlicScanWizard$Callback", DoNotGenerateAcw=true)]
 	public abstract class Callback : global::Java.Lang.Object {
 		/// <summary>
 		/// Used when wrapping a callback object that already exists on the Java side.
 		/// </summary>
 		protected Callback (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

 		// Metadata.xml XPath constructor reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard.Callback']/constructor[@name='FlicScanWizard.Callback' and count(parameter)=0]"
 		[Register (".ctor", "()V", "")]
 		public unsafe Callback ()
 			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
 		{
 			// If a handle was already set (the object is being created from Java and the peer is
 			// attached during construction), the Java instance exists and must not be created
 			// twice.
 			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
 				return;

 			try {
 				// Passing GetType() rather than Callback makes a managed subclass create an
 				// instance of its own matching Java class, so Java sees the overrides.
 				var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
 				// Turns the returned local reference into a reference owned by this peer; after
 				// this the local reference must not be used again.
 				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
 				// Runs the Java no-argument constructor only after the handle is bound, so any
 				// callback Java makes during construction can already find this peer.
 				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
 			} finally {
 			}
 		}

 		// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard.Callback']/method[@name='onBLEConnected' and count(parameter)=2 and parameter[1][@type='io.flic.poiclib.FlicScanWizard'] and parameter[2][@type='java.lang.String']]"
 		[global::Android.Runtime.Register ("onBLEConnected", "(Lio/flic/poiclib/FlicScanWizard;Ljava/lang/String;)V", "GetOnBLEConnected_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_Handler")]
 		public virtual unsafe void OnBLEConnected (global::IO.Telrivo.Poiclib.FlicScanWizard wizard, string bdAddr)
 		{
 			// Creates a JNI local reference holding a Java copy of the string; it is released in
 			// the finally block even if the call throws, so local references do not pile up.
 			IntPtr native_bdAddr = JNIEnv.NewString (bdAddr);
 			try {
 				// Two slots in signature order: the wizard handle, then the string handle.
 				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
 				__args [0] = new JniArgumentValue ((wizard == null) ? IntPtr.Zero : ((global::Java.Lang.Object) wizard).Handle);
 				__args [1] = new JniArgumentValue (native_bdAddr);
 				// Reached when a subclass calls base or when the object is a plain Java callback;
 				// it runs the Java implementation of the method.
 				_members.InstanceMethods.InvokeVirtualVoidMethod ("onBLEConnected.(Lio/flic/poiclib/FlicScanWizard;Ljava/lang/String;)V", this, __args);
 			} finally {
 				// Deleting here is safe because Java has finished with the argument once the call
 				// returns.
 				JNIEnv.DeleteLocalRef (native_bdAddr);
 			}
 		}

 		// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard.Callback']/method[@name='onCompleted' and count(parameter)=2 and parameter[1][@type='io.flic.poiclib.FlicScanWizard'] and parameter[2][@type='io.flic.poiclib.FlicButton']]"
 		[global::Android.Runtime.Register ("onCompleted", "(Lio/flic/poiclib/FlicScanWizard;Lio/flic/poiclib/FlicButton;)V", "GetOnCompleted_Lio_flic_poiclib_FlicScanWizard_Lio_flic_poiclib_FlicButton_Handler")]
 		public virtual unsafe void OnCompleted (global::IO.Telrivo.Poiclib.FlicScanWizard wizard, global::IO.Telrivo.Poiclib.FlicButton button)
 		{
 			// Both arguments are object handles, so no local references are created and no cleanup
 			// block is needed.
 			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
 			__args [0] = new JniArgumentValue ((wizard == null) ? IntPtr.Zero : ((global::Java.Lang.Object) wizard).Handle);
 			__args [1] = new JniArgumentValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
 			_members.InstanceMethods.InvokeVirtualVoidMethod ("onCompleted.(Lio/flic/poiclib/FlicScanWizard;Lio/flic/poiclib/FlicButton;)V", this, __args);
 		}

 		// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard.Callback']/method[@name='onDiscovered' and count(parameter)=5 and parameter[1][@type='io.flic.poiclib.FlicScanWizard'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int'] and parameter[4][@type='boolean'] and parameter[5][@type='int']]"
 		[global::Android.Runtime.Register ("onDiscovered", "(Lio/flic/poiclib/FlicScanWizard;Ljava/lang/String;IZI)V", "GetOnDiscovered_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_IZIHandler")]
 		public virtual unsafe void OnDiscovered (global::IO.Telrivo.Poiclib.FlicScanWizard wizard, string bdAddr, int rssi, bool isPrivateMode, int revision)
 		{
 			// Only the string argument needs a new local reference; the int and bool values are
 			// passed by value.
 			IntPtr native_bdAddr = JNIEnv.NewString (bdAddr);
 			try {
 				// Five slots, in the order given by "(…;Ljava/lang/String;IZI)V": wizard, string,
 				// int, boolean, int.
 				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
 				__args [0] = new JniArgumentValue ((wizard == null) ? IntPtr.Zero : ((global::Java.Lang.Object) wizard).Handle);
 				__args [1] = new JniArgumentValue (native_bdAddr);
 				__args [2] = new JniArgumentValue (rssi);
 				// The managed bool is converted to a JNI boolean by the JniArgumentValue
 				// constructor.
 				__args [3] = new JniArgumentValue (isPrivateMode);
 				__args [4] = new JniArgumentValue (revision);
 				_members.InstanceMethods.InvokeVirtualVoidMethod ("onDiscovered.(Lio/flic/poiclib/FlicScanWizard;Ljava/lang/String;IZI)V", this, __args);
 			} finally {
 				// Released on every path, including when the Java method throws.
 				JNIEnv.DeleteLocalRef (native_bdAddr);
 			}
 		}

 		// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard.Callback']/method[@name='onFailed' and count(parameter)=2 and parameter[1][@type='io.flic.poiclib.FlicScanWizard'] and parameter[2][@type='int']]"
 		[global::Android.Runtime.Register ("onFailed", "(Lio/flic/poiclib/FlicScanWizard;I)V", "GetOnFailed_Lio_flic_poiclib_FlicScanWizard_IHandler")]
 		public virtual unsafe void OnFailed (global::IO.Telrivo.Poiclib.FlicScanWizard wizard, int flicScanWizardErrorCode)
 		{
 			// The int code is passed through unchanged; the ErrorCode constants below are plain
 			// ints and are not checked here.
 			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
 			__args [0] = new JniArgumentValue ((wizard == null) ? IntPtr.Zero : ((global::Java.Lang.Object) wizard).Handle);
 			__args [1] = new JniArgumentValue (flicScanWizardErrorCode);
 			_members.InstanceMethods.InvokeVirtualVoidMethod ("onFailed.(Lio/flic/poiclib/FlicScanWizard;I)V", this, __args);
 		}

 		// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard.Callback']/method[@name='shouldIgnoreOrAcceptButton' and count(parameter)=3 and parameter[1][@type='io.flic.poiclib.FlicScanWizard'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Runnable']]"
 		[global::Android.Runtime.Register ("shouldIgnoreOrAcceptButton", "(Lio/flic/poiclib/FlicScanWizard;Ljava/lang/String;Ljava/lang/Runnable;)V", "GetShouldIgnoreOrAcceptButton_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_Ljava_lang_Runnable_Handler")]
 		public virtual unsafe void ShouldIgnoreOrAcceptButton (global::IO.Telrivo.Poiclib.FlicScanWizard wizard, string bdAddr, global::Java.Lang.IRunnable acceptCallback)
 		{
 			// Like the other string-taking methods, the string is wrapped in a local reference
 			// that lives only for this call.
 			IntPtr native_bdAddr = JNIEnv.NewString (bdAddr);
 			try {
 				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
 				__args [0] = new JniArgumentValue ((wizard == null) ? IntPtr.Zero : ((global::Java.Lang.Object) wizard).Handle);
 				__args [1] = new JniArgumentValue (native_bdAddr);
 				// acceptCallback is sent as its Java handle; the same cast rule applies, so it
 				// must be a Java.Lang.Object instance or null.
 				__args [2] = new JniArgumentValue ((acceptCallback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) acceptCallback).Handle);
 				_members.InstanceMethods.InvokeVirtualVoidMethod ("shouldIgnoreOrAcceptButton.(Lio/flic/poiclib/FlicScanWizard;Ljava/lang/String;Ljava/lang/Runnable;)V", this, __args);
 			} finally {
 				JNIEnv.DeleteLocalRef (native_bdAddr);
 			}
 		}

 		/// <summary>
 		/// Declared after the methods but, being a static readonly field, it is initialized before
 		/// any instance member of Callback can use it.
 		/// </summary>
 		internal static readonly JniPeerMembers _members = new XAPeerMembers ("io/flic/poiclib/FlicScanWizard$Callback", typeof (Callback));
 		internal static IntPtr class_ref {
 			get { return _members.JniPeerType.PeerReference.Handle; }
 		}

 		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
 			get { return _members; }
 		}

 		protected override IntPtr ThresholdClass {
 			get { return _members.JniPeerType.PeerReference.Handle; }
 		}

 		protected override global::System.Type ThresholdType {
 			get { return _members.ManagedPeerType; }
 		}

 		/// <summary>
 		/// Cached delegate for Java's onBLEConnected entry point; created on first request and then
 		/// reused.
 		/// </summary>
 		static Delegate cb_onBLEConnected_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_;
#pragma warning disable 0169
 		/// <summary>
 		/// Named by the Register attribute on OnBLEConnected; the runtime calls it when a managed
 		/// subclass overrides that method, and binds the returned delegate as the Java native
 		/// method.
 		/// </summary>
 		static Delegate GetOnBLEConnected_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_Handler ()
 		{
 			// JNINativeWrapper.CreateDelegate wraps the target so managed exceptions are caught at
 			// the JNI boundary instead of unwinding into Java frames.
 			if (cb_onBLEConnected_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_ == null)
 				cb_onBLEConnected_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnBLEConnected_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_);
 			return cb_onBLEConnected_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_;
 		}

 		/// <summary>
 		/// Entry point from Java: receives the JNI environment, the callback's own handle and the
 		/// raw arguments.
 		/// </summary>
 		static void n_OnBLEConnected_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_wizard, IntPtr native_bdAddr)
 		{
 			// DoNotTransfer: these are Java-owned local references, so the wrapper must not take
 			// or release them; an existing managed peer is reused if one is registered.
 			global::IO.Telrivo.Poiclib.FlicScanWizard.Callback __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicScanWizard.Callback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
 			global::IO.Telrivo.Poiclib.FlicScanWizard wizard = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicScanWizard> (native_wizard, JniHandleOwnership.DoNotTransfer);
 			// Copies the Java string into a managed string so it stays valid after the JNI frame
 			// ends.
 			string bdAddr = JNIEnv.GetString (native_bdAddr, JniHandleOwnership.DoNotTransfer);
 			// Virtual call, so a managed subclass's override receives the event.
 			__this.OnBLEConnected (wizard, bdAddr);
 		}
#pragma warning restore 0169

 		static Delegate cb_onCompleted_Lio_flic_poiclib_FlicScanWizard_Lio_flic_poiclib_FlicButton_;
#pragma warning disable 0169
 		/// <summary>
 		/// Same lazy pattern for onCompleted; the Action shape must match the n_ method's
 		/// parameters exactly.
 		/// </summary>
 		static Delegate GetOnCompleted_Lio_flic_poiclib_FlicScanWizard_Lio_flic_poiclib_FlicButton_Handler ()
 		{
 			if (cb_onCompleted_Lio_flic_poiclib_FlicScanWizard_Lio_flic_poiclib_FlicButton_ == null)
 				cb_onCompleted_Lio_flic_poiclib_FlicScanWizard_Lio_flic_poiclib_FlicButton_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnCompleted_Lio_flic_poiclib_FlicScanWizard_Lio_flic_poiclib_FlicButton_);
 			return cb_onCompleted_Lio_flic_poiclib_FlicScanWizard_Lio_flic_poiclib_FlicButton_;
 		}

 		/// <summary>
 		/// Both object arguments are wrapped without taking ownership, then passed to the virtual
 		/// OnCompleted.
 		/// </summary>
 		static void n_OnCompleted_Lio_flic_poiclib_FlicScanWizard_Lio_flic_poiclib_FlicButton_ (IntPtr jnienv, IntPtr native__this, IntPtr native_wizard, IntPtr native_button)
 		{
 			global::IO.Telrivo.Poiclib.FlicScanWizard.Callback __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicScanWizard.Callback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
 			global::IO.Telrivo.Poiclib.FlicScanWizard wizard = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicScanWizard> (native_wizard, JniHandleOwnership.DoNotTransfer);
 			global::IO.Telrivo.Poiclib.FlicButton button = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_button, JniHandleOwnership.DoNotTransfer);
 			__this.OnCompleted (wizard, button);
 		}
#pragma warning restore 0169

 		static Delegate cb_onDiscovered_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_IZI;
#pragma warning disable 0169
 		static Delegate GetOnDiscovered_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_IZIHandler ()
 		{
 			// The delegate type carries the int, bool, int primitives directly, matching the "IZI"
 			// part of the signature.
 			if (cb_onDiscovered_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_IZI == null)
 				cb_onDiscovered_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_IZI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, int, bool, int>) n_OnDiscovered_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_IZI);
 			return cb_onDiscovered_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_IZI;
 		}

 		/// <summary>
 		/// Primitive arguments arrive already converted; only the wizard and the string need to be
 		/// rebuilt as managed objects.
 		/// </summary>
 		static void n_OnDiscovered_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_IZI (IntPtr jnienv, IntPtr native__this, IntPtr native_wizard, IntPtr native_bdAddr, int rssi, bool isPrivateMode, int revision)
 		{
 			global::IO.Telrivo.Poiclib.FlicScanWizard.Callback __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicScanWizard.Callback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
 			global::IO.Telrivo.Poiclib.FlicScanWizard wizard = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicScanWizard> (native_wizard, JniHandleOwnership.DoNotTransfer);
 			string bdAddr = JNIEnv.GetString (native_bdAddr, JniHandleOwnership.DoNotTransfer);
 			// Forwards all five values in the same order Java passed them.
 			__this.OnDiscovered (wizard, bdAddr, rssi, isPrivateMode, revision);
 		}
#pragma warning restore 0169

 		static Delegate cb_onFailed_Lio_flic_poiclib_FlicScanWizard_I;
#pragma warning disable 0169
 		static Delegate GetOnFailed_Lio_flic_poiclib_FlicScanWizard_IHandler ()
 		{
 			// Lazy delegate for onFailed; four parameters because the error code is a plain int.
 			if (cb_onFailed_Lio_flic_poiclib_FlicScanWizard_I == null)
 				cb_onFailed_Lio_flic_poiclib_FlicScanWizard_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_OnFailed_Lio_flic_poiclib_FlicScanWizard_I);
 			return cb_onFailed_Lio_flic_poiclib_FlicScanWizard_I;
 		}

 		/// <summary>
 		/// Rebuilds only the wizard; the error code is forwarded as received.
 		/// </summary>
 		static void n_OnFailed_Lio_flic_poiclib_FlicScanWizard_I (IntPtr jnienv, IntPtr native__this, IntPtr native_wizard, int flicScanWizardErrorCode)
 		{
 			global::IO.Telrivo.Poiclib.FlicScanWizard.Callback __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicScanWizard.Callback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
 			global::IO.Telrivo.Poiclib.FlicScanWizard wizard = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicScanWizard> (native_wizard, JniHandleOwnership.DoNotTransfer);
 			__this.OnFailed (wizard, flicScanWizardErrorCode);
 		}
#pragma warning restore 0169

 		static Delegate cb_shouldIgnoreOrAcceptButton_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_Ljava_lang_Runnable_;
#pragma warning disable 0169
 		static Delegate GetShouldIgnoreOrAcceptButton_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_Ljava_lang_Runnable_Handler ()
 		{
 			// Lazy delegate for shouldIgnoreOrAcceptButton, with three object handles after the
 			// environment and this pointer.
 			if (cb_shouldIgnoreOrAcceptButton_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_Ljava_lang_Runnable_ == null)
 				cb_shouldIgnoreOrAcceptButton_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_Ljava_lang_Runnable_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_ShouldIgnoreOrAcceptButton_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_Ljava_lang_Runnable_);
 			return cb_shouldIgnoreOrAcceptButton_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_Ljava_lang_Runnable_;
 		}

 		/// <summary>
 		/// acceptCallback arrives as a Java Runnable handle and is wrapped as IRunnable, so an
 		/// override can hold it and run it later.
 		/// </summary>
 		static void n_ShouldIgnoreOrAcceptButton_Lio_flic_poiclib_FlicScanWizard_Ljava_lang_String_Ljava_lang_Runnable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_wizard, IntPtr native_bdAddr, IntPtr native_acceptCallback)
 		{
 			global::IO.Telrivo.Poiclib.FlicScanWizard.Callback __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicScanWizard.Callback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
 			global::IO.Telrivo.Poiclib.FlicScanWizard wizard = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicScanWizard> (native_wizard, JniHandleOwnership.DoNotTransfer);
 			string bdAddr = JNIEnv.GetString (native_bdAddr, JniHandleOwnership.DoNotTransfer);
 			// GetObject on an interface type yields a managed wrapper through which Run calls back
 			// into the Java object.
 			global::Java.Lang.IRunnable acceptCallback = global::Java.Lang.Object.GetObject<global::Java.Lang.IRunnable> (native_acceptCallback, JniHandleOwnership.DoNotTransfer);
 			// Virtual dispatch to the override, which decides what to do with the Runnable.
 			__this.ShouldIgnoreOrAcceptButton (wizard, bdAddr, acceptCallback);
 		}
#pragma warning restore 0169

	}

	/// <summary>
	/// Concrete type registered under the same Java class name, used when a Java callback object
	/// with no managed peer must be wrapped, because the abstract Callback cannot be instantiated
	/// from a handle.
	/// </summary>
	[global::Android.Runtime.Register ("io/flic/poiclib/FlicScanWizard$Callback", DoNotGenerateAcw=true)]
	internal class CallbackInvoker : Callback {

		/// <summary>
		/// Only ever built around an existing handle; it never creates a Java object of its own.
		/// </summary>
		public CallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}


		/// <summary>
		/// Uses the invoker's own member table, so calls on invoker instances go straight to the
		/// Java implementation.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// `new` hides Callback._members; this table belongs to the invoker type, while the
		/// inherited methods still look up their method IDs through Callback's table.
		/// </summary>
		internal static new readonly JniPeerMembers _members = new JniPeerMembers ("io/flic/poiclib/FlicScanWizard$Callback", typeof (CallbackInvoker));

		/// <summary>
		/// Exposes the invoker's table to the base machinery in place of Callback's.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard.ErrorCode']"
	[global::Android.Runtime.Register ("io/flic/poiclib/FlicScanWizard$ErrorCode", DoNotGenerateAcw=true)]
	public sealed class ErrorCode : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard.ErrorCode']/field[@name='ALREADY_SCANNING']"
		[Register ("ALREADY_SCANNING")]
		public const int AlreadyScanning = (int) 0;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard.ErrorCode']/field[@name='BLUETOOTH_ERROR']"
		[Register ("BLUETOOTH_ERROR")]
		public const int BluetoothError = (int) 8;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard.ErrorCode']/field[@name='BLUETOOTH_OFF']"
		[Register ("BLUETOOTH_OFF")]
		public const int BluetoothOff = (int) 1;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard.ErrorCode']/field[@name='BUTTON_CONNECTION_TIMEOUT']"
		[Register ("BUTTON_CONNECTION_TIMEOUT")]
		public const int ButtonConnectionTimeout = (int) 4;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard.ErrorCode']/field[@name='BUTTON_VERIFY_TIMEOUT']"
		[Register ("BUTTON_VERIFY_TIMEOUT")]
		public const int ButtonVerifyTimeout = (int) 5;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard.ErrorCode']/field[@name='CANCELLED']"
		[Register ("CANCELLED")]
		public const int Cancelled = (int) 9;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard.ErrorCode']/field[@name='INTERNET_FAILURE']"
		[Register ("INTERNET_FAILURE")]
		public const int InternetFailure = (int) 6;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard.ErrorCode']/field[@name='INVALID_BUTTON_RESPONSE']"
		[Register ("INVALID_BUTTON_RESPONSE")]
		public const int InvalidButtonResponse = (int) 7;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard.ErrorCode']/field[@name='NO_BUTTONS_FOUND_DURING_SCAN']"
		[Register ("NO_BUTTONS_FOUND_DURING_SCAN")]
		public const int NoButtonsFoundDuringScan = (int) 2;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicScanWizard.ErrorCode']/field[@name='ONLY_PRIVATE_BUTTONS_FOUND']"
		[Register ("ONLY_PRIVATE_BUTTONS_FOUND")]
		public const int OnlyPrivateButtonsFound = (int) 3;
		/// <summary>
		/// The int constants above mirror Java static fields and are compiled into callers as
		/// literals; together they cover each value from 0 through 9 once, though not in
		/// declaration order.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal, so code outside this assembly cannot construct one; instances only arise from
		/// wrapping existing Java objects.
		/// </summary>
		internal ErrorCode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		/// <summary>
		/// Peer table for the nested Java error-code class; used only by the peer-type properties
		/// above.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("io/flic/poiclib/FlicScanWizard$ErrorCode", typeof (ErrorCode));
	}

 	/// <summary>
 	/// Cached delegate for Java's cancel entry point, so overriding Cancel in a managed subclass
 	/// lets Java calls reach the override.
 	/// </summary>
 	static Delegate cb_cancel;
#pragma warning disable 0169
 	/// <summary>
 	/// Connector named by the Register attribute on Cancel; it creates the delegate once and
 	/// returns the cached one after that.
 	/// </summary>
 	static Delegate GetCancelHandler ()
 	{
 		if (cb_cancel == null)
 			cb_cancel = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Cancel);
 		return cb_cancel;
 	}

 	/// <summary>
 	/// Called from Java with only the environment and the wizard's handle.
 	/// </summary>
 	static void n_Cancel (IntPtr jnienv, IntPtr native__this)
 	{
 		// Finds or creates the managed wrapper for the Java object without taking ownership of the
 		// reference.
 		global::IO.Telrivo.Poiclib.FlicScanWizard __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicScanWizard> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
 		// Virtual call; a managed subclass's override of Cancel runs here.
 		__this.Cancel ();
 	}
#pragma warning restore 0169

 	static Delegate cb_start_Lio_flic_poiclib_FlicScanWizard_Callback_;
#pragma warning disable 0169
 	/// <summary>
 	/// Connector for the one-argument start; the Action has three IntPtrs: environment, this,
 	/// callback.
 	/// </summary>
 	static Delegate GetStart_Lio_flic_poiclib_FlicScanWizard_Callback_Handler ()
 	{
 		if (cb_start_Lio_flic_poiclib_FlicScanWizard_Callback_ == null)
 			cb_start_Lio_flic_poiclib_FlicScanWizard_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Start_Lio_flic_poiclib_FlicScanWizard_Callback_);
 		return cb_start_Lio_flic_poiclib_FlicScanWizard_Callback_;
 	}

 	/// <summary>
 	/// Wraps the incoming callback handle; a Java callback with no managed peer becomes a
 	/// CallbackInvoker.
 	/// </summary>
 	static void n_Start_Lio_flic_poiclib_FlicScanWizard_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native__callback)
 	{
 		global::IO.Telrivo.Poiclib.FlicScanWizard __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicScanWizard> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
 		global::IO.Telrivo.Poiclib.FlicScanWizard.Callback _callback = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicScanWizard.Callback> (native__callback, JniHandleOwnership.DoNotTransfer);
 		// Dispatches to the virtual Start so an override sees the call.
 		__this.Start (_callback);
 	}
#pragma warning restore 0169

 	static Delegate cb_start_Lio_flic_poiclib_FlicScanWizard_Callback_Lio_flic_poiclib_FlicButtonListener_;
#pragma warning disable 0169
 	/// <summary>
 	/// Connector for the two-argument start overload, caching its delegate separately from the
 	/// one-argument form.
 	/// </summary>
 	static Delegate GetStart_Lio_flic_poiclib_FlicScanWizard_Callback_Lio_flic_poiclib_FlicButtonListener_Handler ()
 	{
 		if (cb_start_Lio_flic_poiclib_FlicScanWizard_Callback_Lio_flic_poiclib_FlicButtonListener_ == null)
 			cb_start_Lio_flic_poiclib_FlicScanWizard_Callback_Lio_flic_poiclib_FlicButtonListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Start_Lio_flic_poiclib_FlicScanWizard_Callback_Lio_flic_poiclib_FlicButtonListener_);
 		return cb_start_Lio_flic_poiclib_FlicScanWizard_Callback_Lio_flic_poiclib_FlicButtonListener_;
 	}

 	/// <summary>
 	/// Rebuilds the wizard, the callback and the listener from their handles, all without taking
 	/// ownership.
 	/// </summary>
 	static void n_Start_Lio_flic_poiclib_FlicScanWizard_Callback_Lio_flic_poiclib_FlicButtonListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native__callback, IntPtr native_buttonListener)
 	{
 		global::IO.Telrivo.Poiclib.FlicScanWizard __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicScanWizard> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
 		global::IO.Telrivo.Poiclib.FlicScanWizard.Callback _callback = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicScanWizard.Callback> (native__callback, JniHandleOwnership.DoNotTransfer);
 		// The listener is wrapped through its interface type, giving managed code an object that
 		// calls back into Java.
 		global::IO.Telrivo.Poiclib.IFlicButtonListener buttonListener = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.IFlicButtonListener> (native_buttonListener, JniHandleOwnership.DoNotTransfer);
 		// Resolves to the two-argument virtual Start, matching the overload Java invoked.
 		__this.Start (_callback, buttonListener);
 	}
#pragma warning restore 0169

}
}
