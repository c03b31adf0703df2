/*
 * Exposes a Java manager class and its scan result codes to C# through JNI. Each public member
 * forwards to the Java method named in its Register attribute by looking it up in the shared
 * _members table with a "name.signature" key. Managed arguments are turned into JNI handles, and
 * returned handles are wrapped as managed peers. Every virtual member also has a static n_
 * callback and a getter that builds a delegate for it on first use, so that Java calls on a
 * managed subclass reach the C# override. The static members (Init, InitAndGetInstance, Instance,
 * ErrorCodeToString) have no such callback.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;
using Java.Interop;

namespace Alvavel.Telrivio.EU.Flic2lib {
	/// <summary>
	/// DoNotGenerateAcw=true binds this type to the existing Java class named here instead of
	/// emitting a Java wrapper class for it.
	/// </summary>
	[global::Android.Runtime.Register ("alvavel/telrivio/eu/flic2lib/Flic2Manager", DoNotGenerateAcw=true)]
	public class Flic2Manager : global::Java.Lang.Object {
		/// <summary>
		/// Cached callback delegates, one for each overridable Java method. Each is null until its
		/// Get...Handler method first runs and is reused after that. Because the static field holds
		/// the delegate, it stays reachable for as long as native code may call it.
		/// </summary>
		static Delegate? cb_getButtons;
		static Delegate cb_forgetButton_Lalvavel_telrivio_eu_flic2lib_Flic2Button_;
		static Delegate cb_getButtonByBdAddr_Ljava_lang_String_;
		static Delegate cb_setLogger_Lalvavel_telrivio_eu_flic2lib_LoggerInterface_;
		static Delegate cb_startScan_Lalvavel_telrivio_eu_flic2lib_Flic2ScanCallback_;
		static Delegate cb_stopScan;
		/// <summary>
		/// JNI class handle for the bound Java class, taken from _members; the static initializer
		/// at the end of the class has already run before this can be read.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports this binding's own Java class handle, next to ThresholdType below, both taken
		/// from _members.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object reference. transfer states whether this wrapper takes over
		/// the reference or leaves it with the caller.
		/// </summary>
		protected Flic2Manager (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Named as the connector in the Register attribute on Buttons; supplies the delegate
		/// through which Java getButtons calls on a managed subclass reach n_GetButtons.
		/// </summary>
		static Delegate GetGetButtonsHandler ()
		{
			if (cb_getButtons == null)
				cb_getButtons = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetButtons);
			return cb_getButtons;
		}

		/// <summary>
		/// Java-to-managed entry point. It finds the managed peer for native__this with
		/// DoNotTransfer, because the JNI caller still owns that reference. It then reads the
		/// possibly overridden Buttons property and returns a new local reference to a Java list
		/// for the caller to consume.
		/// </summary>
		static IntPtr n_GetButtons (IntPtr jnienv, IntPtr native__this)
		{
			global::Alvavel.Telrivio.EU.Flic2lib.Flic2Manager __this = global::Java.Lang.Object.GetObject<global::Alvavel.Telrivio.EU.Flic2lib.Flic2Manager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JavaList<global::Alvavel.Telrivio.EU.Flic2lib.Flic2Button>.ToLocalJniHandle (__this.Buttons);
		}

		public virtual unsafe global::System.Collections.Generic.IList<global::Alvavel.Telrivio.EU.Flic2lib.Flic2Button> Buttons {
			// Metadata.xml XPath method reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2Manager']/method[@name='getButtons' and count(parameter)=0]"
			[Register ("getButtons", "()Ljava/util/List;", "GetGetButtonsHandler")]
			get {
				// Every read makes a fresh JNI call to getButtons. TransferLocalRef hands the
				// returned local reference to the JavaList wrapper, so nothing is left to release
				// here.
				return global::Android.Runtime.JavaList<global::Alvavel.Telrivio.EU.Flic2lib.Flic2Button>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod ("getButtons.()Ljava/util/List;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public static unsafe global::Alvavel.Telrivio.EU.Flic2lib.Flic2Manager Instance {
			// Metadata.xml XPath method reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2Manager']/method[@name='getInstance' and count(parameter)=0]"
			[Register ("getInstance", "()Lalvavel/telrivio/eu/flic2lib/Flic2Manager;", "")]
			get {
				// Static member with an empty connector in Register, so it cannot be overridden.
				// The returned local reference is passed to GetObject with TransferLocalRef, which
				// takes ownership of it.
				const string __id = "getInstance.()Lalvavel/telrivio/eu/flic2lib/Flic2Manager;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				return global::Java.Lang.Object.GetObject<global::Alvavel.Telrivio.EU.Flic2lib.Flic2Manager> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The int goes by value in a one-slot argument array on the stack. The returned Java
		/// string is converted, and its local reference is released because of TransferLocalRef.
		/// </summary>
		[Register ("errorCodeToString", "(I)Ljava/lang/String;", "")]
		public static unsafe string ErrorCodeToString (int code)
		{
			const string __id = "errorCodeToString.(I)Ljava/lang/String;";

			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (code);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		/// <summary>
		/// Lazily builds and caches the delegate for n_ForgetButton; named as the connector on
		/// ForgetButton.
		/// </summary>
		static Delegate GetForgetButton_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Handler ()
		{
			if (cb_forgetButton_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ == null)
				cb_forgetButton_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ForgetButton_Lalvavel_telrivio_eu_flic2lib_Flic2Button_);
			return cb_forgetButton_Lalvavel_telrivio_eu_flic2lib_Flic2Button_;
		}

		/// <summary>
		/// Called from Java; native_button may be a Java null, in which case button is null and is
		/// passed on as such.
		/// </summary>
		static void n_ForgetButton_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ (IntPtr jnienv, IntPtr native__this, IntPtr native_button)
		{
			global::Alvavel.Telrivio.EU.Flic2lib.Flic2Manager __this = global::Java.Lang.Object.GetObject<global::Alvavel.Telrivio.EU.Flic2lib.Flic2Manager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Alvavel.Telrivio.EU.Flic2lib.Flic2Button? button = global::Java.Lang.Object.GetObject<global::Alvavel.Telrivio.EU.Flic2lib.Flic2Button> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.ForgetButton (button);
		}

		[Register ("forgetButton", "(Lalvavel/telrivio/eu/flic2lib/Flic2Button;)V", "GetForgetButton_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Handler")]
		public virtual unsafe void ForgetButton (global::Alvavel.Telrivio.EU.Flic2lib.Flic2Button? button)
		{
			try {
				var __args = stackalloc JniArgumentValue [1];
				// A null button is sent as IntPtr.Zero, which Java receives as null; otherwise the
				// peer's own handle is passed.
				__args [0] = new JniArgumentValue ((object?) button == null ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("forgetButton.(Lalvavel/telrivio/eu/flic2lib/Flic2Button;)V", this, __args);
			} finally {
				// Keeps the managed peer reachable until the Java call has returned. Without this,
				// the collector could finalize the wrapper as soon as Handle was read and release
				// its Java reference in mid-call.
				GC.KeepAlive (button);
			}
		}

		/// <summary>
		/// Lazily builds and caches the delegate for n_GetButtonByBdAddr; named as the connector on
		/// GetButtonByBdAddr.
		/// </summary>
		static Delegate GetGetButtonByBdAddr_Ljava_lang_String_Handler ()
		{
			if (cb_getButtonByBdAddr_Ljava_lang_String_ == null)
				cb_getButtonByBdAddr_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetButtonByBdAddr_Ljava_lang_String_);
			return cb_getButtonByBdAddr_Ljava_lang_String_;
		}

		/// <summary>
		/// Reads the Java string with DoNotTransfer, since the caller owns that reference. It then
		/// calls the possibly overridden managed method and hands its result back as a new local
		/// reference.
		/// </summary>
		static IntPtr n_GetButtonByBdAddr_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_bdAddr)
		{
			global::Alvavel.Telrivio.EU.Flic2lib.Flic2Manager __this = global::Java.Lang.Object.GetObject<global::Alvavel.Telrivio.EU.Flic2lib.Flic2Manager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? bdAddr = JNIEnv.GetString (native_bdAddr, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetButtonByBdAddr (bdAddr));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2Manager']/method[@name='getButtonByBdAddr' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getButtonByBdAddr", "(Ljava/lang/String;)Lalvavel/telrivio/eu/flic2lib/Flic2Button;", "GetGetButtonByBdAddr_Ljava_lang_String_Handler")]
		public virtual unsafe global::Alvavel.Telrivio.EU.Flic2lib.Flic2Button? GetButtonByBdAddr (string? bdAddr)
		{
			// NewString creates a local reference that this method owns. The finally block deletes
			// it even if the Java call throws, so repeated calls do not build up local references.
			IntPtr native_bdAddr = JNIEnv.NewString (bdAddr);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_bdAddr);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getButtonByBdAddr.(Ljava/lang/String;)Lalvavel/telrivio/eu/flic2lib/Flic2Button;", this, __args);
				// The Java result may be null, which gives a null managed button; a found button
				// comes back wrapped with ownership of the local reference.
				return global::Java.Lang.Object.GetObject<global::Alvavel.Telrivio.EU.Flic2lib.Flic2Button> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_bdAddr);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2Manager']/method[@name='init' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.os.Handler']]"
		[Register ("init", "(Landroid/content/Context;Landroid/os/Handler;)V", "")]
		public static unsafe void Init (global::Android.Content.Context? context, global::Android.OS.Handler? handler)
		{
			// Static two-argument overload: context and handler may each be null and are then
			// passed as Java null. Both are kept alive until the call returns.
			const string __id = "init.(Landroid/content/Context;Landroid/os/Handler;)V";

			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((object?) context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((object?) handler == null ? IntPtr.Zero : ((global::Java.Lang.Object) handler).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (context);
				GC.KeepAlive (handler);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2Manager']/method[@name='init' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='alvavel.telrivio.eu.flic2lib.HandlerInterface'] and parameter[3][@type='alvavel.telrivio.eu.flic2lib.LoggerInterface']]"
		[Register ("init", "(Landroid/content/Context;Lalvavel/telrivio/eu/flic2lib/HandlerInterface;Lalvavel/telrivio/eu/flic2lib/LoggerInterface;)V", "")]
		public static unsafe void Init (global::Android.Content.Context? context, global::Alvavel.Telrivio.EU.Flic2lib.IHandlerInterface? handler, global::Alvavel.Telrivio.EU.Flic2lib.ILoggerInterface? logger)
		{
			// The handler and logger interfaces are cast to Java.Lang.Object to get their handles.
			// An implementation that does not derive from Java.Lang.Object therefore throws
			// InvalidCastException here, before Java is called.
			const string __id = "init.(Landroid/content/Context;Lalvavel/telrivio/eu/flic2lib/HandlerInterface;Lalvavel/telrivio/eu/flic2lib/LoggerInterface;)V";

			try {
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((object?) context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (handler == null ? IntPtr.Zero : ((global::Java.Lang.Object) handler).Handle);
				__args [2] = new JniArgumentValue (logger == null ? IntPtr.Zero : ((global::Java.Lang.Object) logger).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (context);
				GC.KeepAlive (handler);
				GC.KeepAlive (logger);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2Manager']/method[@name='initAndGetInstance' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.os.Handler']]"
		[Register ("initAndGetInstance", "(Landroid/content/Context;Landroid/os/Handler;)Lalvavel/telrivio/eu/flic2lib/Flic2Manager;", "")]
		public static unsafe global::Alvavel.Telrivio.EU.Flic2lib.Flic2Manager InitAndGetInstance (global::Android.Content.Context? context, global::Android.OS.Handler? handler)
		{
			// Takes the same arguments as the two-argument Init, but also returns the manager,
			// wrapped with ownership of the returned local reference.
			const string __id = "initAndGetInstance.(Landroid/content/Context;Landroid/os/Handler;)Lalvavel/telrivio/eu/flic2lib/Flic2Manager;";

			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((object?) context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((object?) handler == null ? IntPtr.Zero : ((global::Java.Lang.Object) handler).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Alvavel.Telrivio.EU.Flic2lib.Flic2Manager> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (context);
				GC.KeepAlive (handler);
			}
		}

		/// <summary>
		/// Lazily builds and caches the delegate for n_SetLogger; named as the connector on
		/// SetLogger.
		/// </summary>
		static Delegate GetSetLogger_Lalvavel_telrivio_eu_flic2lib_LoggerInterface_Handler ()
		{
			if (cb_setLogger_Lalvavel_telrivio_eu_flic2lib_LoggerInterface_ == null)
				cb_setLogger_Lalvavel_telrivio_eu_flic2lib_LoggerInterface_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetLogger_Lalvavel_telrivio_eu_flic2lib_LoggerInterface_);
			return cb_setLogger_Lalvavel_telrivio_eu_flic2lib_LoggerInterface_;
		}

		/// <summary>
		/// Java-side setLogger calls arrive here. The logger reference is looked up without taking
		/// ownership and may resolve to null.
		/// </summary>
		static void n_SetLogger_Lalvavel_telrivio_eu_flic2lib_LoggerInterface_ (IntPtr jnienv, IntPtr native__this, IntPtr native_logger)
		{
			global::Alvavel.Telrivio.EU.Flic2lib.Flic2Manager __this = global::Java.Lang.Object.GetObject<global::Alvavel.Telrivio.EU.Flic2lib.Flic2Manager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Alvavel.Telrivio.EU.Flic2lib.ILoggerInterface? logger = global::Java.Lang.Object.GetObject<global::Alvavel.Telrivio.EU.Flic2lib.ILoggerInterface> (native_logger, JniHandleOwnership.DoNotTransfer);
			__this.SetLogger (logger);
		}

		[Register ("setLogger", "(Lalvavel/telrivio/eu/flic2lib/LoggerInterface;)V", "GetSetLogger_Lalvavel_telrivio_eu_flic2lib_LoggerInterface_Handler")]
		public virtual unsafe void SetLogger (global::Alvavel.Telrivio.EU.Flic2lib.ILoggerInterface? logger)
		{
			try {
				var __args = stackalloc JniArgumentValue [1];
				// As with Init, a non-null logger must derive from Java.Lang.Object, or the cast
				// throws before the Java call.
				__args [0] = new JniArgumentValue (logger == null ? IntPtr.Zero : ((global::Java.Lang.Object) logger).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setLogger.(Lalvavel/telrivio/eu/flic2lib/LoggerInterface;)V", this, __args);
			} finally {
				GC.KeepAlive (logger);
			}
		}

		/// <summary>
		/// Lazily builds and caches the delegate for n_StartScan; named as the connector on
		/// StartScan.
		/// </summary>
		static Delegate GetStartScan_Lalvavel_telrivio_eu_flic2lib_Flic2ScanCallback_Handler ()
		{
			if (cb_startScan_Lalvavel_telrivio_eu_flic2lib_Flic2ScanCallback_ == null)
				cb_startScan_Lalvavel_telrivio_eu_flic2lib_Flic2ScanCallback_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_StartScan_Lalvavel_telrivio_eu_flic2lib_Flic2ScanCallback_);
			return cb_startScan_Lalvavel_telrivio_eu_flic2lib_Flic2ScanCallback_;
		}

		/// <summary>
		/// Forwards a Java startScan call to the managed StartScan, passing the callback peer found
		/// for the incoming reference, or null.
		/// </summary>
		static void n_StartScan_Lalvavel_telrivio_eu_flic2lib_Flic2ScanCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_flic2ScanCallback)
		{
			global::Alvavel.Telrivio.EU.Flic2lib.Flic2Manager __this = global::Java.Lang.Object.GetObject<global::Alvavel.Telrivio.EU.Flic2lib.Flic2Manager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Alvavel.Telrivio.EU.Flic2lib.IFlic2ScanCallback? flic2ScanCallback = global::Java.Lang.Object.GetObject<global::Alvavel.Telrivio.EU.Flic2lib.IFlic2ScanCallback> (native_flic2ScanCallback, JniHandleOwnership.DoNotTransfer);
			__this.StartScan (flic2ScanCallback);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2Manager']/method[@name='startScan' and count(parameter)=1 and parameter[1][@type='alvavel.telrivio.eu.flic2lib.Flic2ScanCallback']]"
		[Register ("startScan", "(Lalvavel/telrivio/eu/flic2lib/Flic2ScanCallback;)V", "GetStartScan_Lalvavel_telrivio_eu_flic2lib_Flic2ScanCallback_Handler")]
		public virtual unsafe void StartScan (global::Alvavel.Telrivio.EU.Flic2lib.IFlic2ScanCallback? flic2ScanCallback)
		{
			try {
				var __args = stackalloc JniArgumentValue [1];
				// A null callback is passed to Java as null. A non-null one must be a
				// Java.Lang.Object so that its handle can be taken.
				__args [0] = new JniArgumentValue (flic2ScanCallback == null ? IntPtr.Zero : ((global::Java.Lang.Object) flic2ScanCallback).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("startScan.(Lalvavel/telrivio/eu/flic2lib/Flic2ScanCallback;)V", this, __args);
			} finally {
				GC.KeepAlive (flic2ScanCallback);
			}
		}

		/// <summary>
		/// Lazily builds and caches the delegate for n_StopScan; named as the connector on
		/// StopScan.
		/// </summary>
		static Delegate GetStopScanHandler ()
		{
			if (cb_stopScan == null)
				cb_stopScan = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_StopScan);
			return cb_stopScan;
		}

		/// <summary>
		/// Java-side stopScan calls land here and go on to the possibly overridden managed
		/// StopScan.
		/// </summary>
		static void n_StopScan (IntPtr jnienv, IntPtr native__this)
		{
			global::Alvavel.Telrivio.EU.Flic2lib.Flic2Manager __this = global::Java.Lang.Object.GetObject<global::Alvavel.Telrivio.EU.Flic2lib.Flic2Manager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.StopScan ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2Manager']/method[@name='stopScan' and count(parameter)=0]"
		[Register ("stopScan", "()V", "GetStopScanHandler")]
		public virtual unsafe void StopScan ()
		{
			// Takes no arguments, so null is passed as the argument pointer.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("stopScan.()V", this, null);
		}

		/// <summary>
		/// Binds the Java class name to this managed type. Every static and instance call above
		/// resolves its Java method through this object.
		/// </summary>
		static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers ("alvavel/telrivio/eu/flic2lib/Flic2Manager", typeof (Flic2Manager));
	}

	/// <summary>
	/// Exposes the result codes of the Java scan callback class as C# constants: 0 is success and 1
	/// to 7 are the failure cases. Being const, the values are compiled into calling code.
	/// </summary>
	[global::Android.Runtime.Register ("alvavel/telrivio/eu/flic2lib/Flic2ScanCallback", DoNotGenerateAcw=true)]
	public abstract class Flic2ScanCallback : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2ScanCallback']/field[@name='RESULT_FAILED_ALREADY_RUNNING']"
		[Register ("RESULT_FAILED_ALREADY_RUNNING")]
		public const int ResultFailedAlreadyRunning = (int) 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2ScanCallback']/field[@name='RESULT_FAILED_BLUETOOTH_OFF']"
		[Register ("RESULT_FAILED_BLUETOOTH_OFF")]
		public const int ResultFailedBluetoothOff = (int) 2;

		// Metadata.xml XPath field reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2ScanCallback']/field[@name='RESULT_FAILED_BUTTON_ALREADY_CONNECTED_TO_OTHER_DEVICE']"
		[Register ("RESULT_FAILED_BUTTON_ALREADY_CONNECTED_TO_OTHER_DEVICE")]
		public const int ResultFailedButtonAlreadyConnectedToOtherDevice = (int) 5;

		// Metadata.xml XPath field reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2ScanCallback']/field[@name='RESULT_FAILED_CONNECT_TIMED_OUT']"
		[Register ("RESULT_FAILED_CONNECT_TIMED_OUT")]
		public const int ResultFailedConnectTimedOut = (int) 6;

		// Metadata.xml XPath field reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2ScanCallback']/field[@name='RESULT_FAILED_NO_NEW_BUTTONS_FOUND']"
		[Register ("RESULT_FAILED_NO_NEW_BUTTONS_FOUND")]
		public const int ResultFailedNoNewButtonsFound = (int) 4;

		// Metadata.xml XPath field reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2ScanCallback']/field[@name='RESULT_FAILED_SCAN_ERROR']"
		[Register ("RESULT_FAILED_SCAN_ERROR")]
		public const int ResultFailedScanError = (int) 3;

		// Metadata.xml XPath field reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2ScanCallback']/field[@name='RESULT_FAILED_VERIFY_TIMED_OUT']"
		[Register ("RESULT_FAILED_VERIFY_TIMED_OUT")]
		public const int ResultFailedVerifyTimedOut = (int) 7;

		// Metadata.xml XPath field reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2ScanCallback']/field[@name='RESULT_SUCCESS']"
		[Register ("RESULT_SUCCESS")]
		public const int ResultSuccess = (int) 0;

		/// <summary>
		/// The internal constructor means only code in this assembly can derive from this class.
		/// </summary>
		internal Flic2ScanCallback () {}
	}

	/// <summary>
	/// Bound to the same Java class as Flic2ScanCallback and inherits all of its constants. The
	/// true flag in Obsolete makes any use a compile error.
	/// </summary>
	[global::Android.Runtime.Register ("alvavel/telrivio/eu/flic2lib/Flic2ScanCallback", DoNotGenerateAcw=true)]
	[global::System.Obsolete ("Use the 'Flic2ScanCallback' type. This type will be removed in a future release.", true)]
	public abstract class Flic2ScanCallbackConsts : global::Alvavel.Telrivio.EU.Flic2lib.Flic2ScanCallback {
		/// <summary>
		/// With a private constructor, nothing can create or derive from this type.
		/// </summary>
		private Flic2ScanCallbackConsts () {}
	}
}

#pragma warning restore 1591
