/*
 * Lets managed code drive a Java button object through JNI, reading its state, sending it commands
 * and receiving its callbacks as .NET events. Property getters and command methods call the
 * matching Java method through the shared _members table, keyed by "name.signature" strings. Each
 * member is paired with a cached delegate and a static n_ method that Java can call back into, so
 * a managed subclass's overrides run when Java invokes them. Every event shares one listener
 * implementor, created on the first subscription and registered through AddEventListener, then
 * unregistered once its last handler is removed.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace IO.Telrivo.Poiclib {
	// Metadata.xml XPath class reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']"
	[global::Android.Runtime.Register ("io/flic/poiclib/FlicButton", DoNotGenerateAcw=true)]
	public class FlicButton : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/field[@name='STATE_CONNECTED']"
		[global::Android.Runtime.Register ("STATE_CONNECTED")]
		public static int StateConnected {
			// Reads the Java static int field directly on each access, so no value is cached on
			// the managed side. The ".I" suffix is the JNI type descriptor for int and has to
			// match the field's declared type.
			get {
				return _members.StaticFields.GetInt32Value ("STATE_CONNECTED.I");
			}
			// Writes into the Java class's static field itself, so the new value is seen by all
			// Java code that reads it, not only by this wrapper.
			set {
				_members.StaticFields.SetValue ("STATE_CONNECTED.I", value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/field[@name='STATE_CONNECTING']"
		[global::Android.Runtime.Register ("STATE_CONNECTING")]
		public static int StateConnecting {
			// One of the int codes that ConnectionState can be compared against; it is looked up
			// from the Java class each time rather than copied into a constant.
			get {
				return _members.StaticFields.GetInt32Value ("STATE_CONNECTING.I");
			}
			set {
				_members.StaticFields.SetValue ("STATE_CONNECTING.I", value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/field[@name='STATE_DISCONNECTED']"
		[global::Android.Runtime.Register ("STATE_DISCONNECTED")]
		public static int StateDisconnected {
			// Read from Java on every access, like the other state codes, so callers should
			// compare ConnectionState with this property instead of a literal number.
			get {
				return _members.StaticFields.GetInt32Value ("STATE_DISCONNECTED.I");
			}
			set {
				_members.StaticFields.SetValue ("STATE_DISCONNECTED.I", value);
			}
		}

		/// <summary>
		/// Shared JNI lookup table for this class, built once for the type from its Java class
		/// name. Every field read, method call and virtual dispatch in this file goes through it;
		/// it resolves each "name.signature" key, such as "getName.()Ljava/lang/String;", to the
		/// Java member.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("io/flic/poiclib/FlicButton", typeof (FlicButton));

		/// <summary>
		/// Exposes the JNI handle of the Java class this type binds; `new` hides the base member of
		/// the same name so callers get this class's handle rather than the base class's.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		/// <summary>
		/// Hands the base Java.Lang.Object this class's lookup table, so inherited plumbing
		/// resolves members against this Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		#pragma warning disable 0169
		/// <summary>
		/// Together with ThresholdType, tells the base class which Java class and managed type this
		/// wrapper binds, letting it tell a plain wrapper apart from a managed subclass of it.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed type registered in _members; a subclass's runtime type differs from it,
		/// which is how the two cases are distinguished.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
		#pragma warning restore 0169

		/// <summary>
		/// Used when the runtime wraps an existing Java object; transfer says whether this wrapper
		/// takes over the reference or leaves it with the caller. No other constructor is declared
		/// here, so instances only come from existing Java objects.
		/// </summary>
		protected FlicButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Returns a Java Integer object rather than an int, so the Java side can represent "no
		/// value" as null; callers must not assume a number is present.
		/// </summary>
		public virtual unsafe Java.Lang.Integer BatteryLevel {
			// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/method[@name='getBatteryLevel' and count(parameter)=0]"
			[Register ("getBatteryLevel", "()Ljava/lang/Integer;", "GetGetBatteryLevelHandler")]
			get {
				// Calls getBatteryLevel virtually on the Java object and wraps the returned
				// reference; TransferLocalRef makes the wrapper own that local reference so it is
				// released through the wrapper, not leaked.
				return global::Java.Lang.Object.GetObject<Java.Lang.Integer> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getBatteryLevel.()Ljava/lang/Integer;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed path of BatteryLevel, kept in a static field so
		/// it stays reachable for as long as Java may call it.
		/// </summary>
		static Delegate cb_getBatteryLevel;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute above; the runtime asks for it when binding native
		/// methods for a managed subclass. The delegate is built on first request and returned from
		/// the cache afterward.
		/// </summary>
		static Delegate GetGetBatteryLevelHandler ()
		{
			if (cb_getBatteryLevel == null)
				cb_getBatteryLevel = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBatteryLevel);
			return cb_getBatteryLevel;
		}

		/// <summary>
		/// Entry point Java calls: finds the managed peer for native__this without taking over the
		/// reference (DoNotTransfer), reads the virtual property so an override runs, and returns
		/// the Integer as a fresh local handle for Java.
		/// </summary>
		static IntPtr n_GetBatteryLevel (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<IO.Telrivo.Poiclib.FlicButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).BatteryLevel);
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns the Java string converted to a managed string; the JNI local reference is not
		/// kept after conversion.
		/// </summary>
		public virtual unsafe string BdAddr {
			// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/method[@name='getBdAddr' and count(parameter)=0]"
			[Register ("getBdAddr", "()Ljava/lang/String;", "GetGetBdAddrHandler")]
			get {
				// GetString copies the Java string's characters into a .NET string and, because of
				// TransferLocalRef, releases the local reference the call produced.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getBdAddr.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the BdAddr callback, created lazily by the handler below.
		/// </summary>
		static Delegate cb_getBdAddr;
#pragma warning disable 0169
		/// <summary>
		/// Builds the BdAddr callback delegate once and hands back the same instance on later
		/// requests.
		/// </summary>
		static Delegate GetGetBdAddrHandler ()
		{
			if (cb_getBdAddr == null)
				cb_getBdAddr = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBdAddr);
			return cb_getBdAddr;
		}

		/// <summary>
		/// Reverse direction of BdAddr: NewString turns the managed result into a new Java string
		/// local reference, which is what the ()Ljava/lang/String; signature expects Java to
		/// receive.
		/// </summary>
		static IntPtr n_GetBdAddr (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<IO.Telrivo.Poiclib.FlicButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).BdAddr);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same string round trip as BdAddr, calling getButtonUuid on the Java object.
		/// </summary>
		public virtual unsafe string ButtonUuid {
			// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/method[@name='getButtonUuid' and count(parameter)=0]"
			[Register ("getButtonUuid", "()Ljava/lang/String;", "GetGetButtonUuidHandler")]
			get {
				// The key pairs the method name with its JNI signature; a mismatch in either part
				// means the method cannot be resolved.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getButtonUuid.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the ButtonUuid callback.
		/// </summary>
		static Delegate cb_getButtonUuid;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the ButtonUuid callback delegate and reuses it afterward.
		/// </summary>
		static Delegate GetGetButtonUuidHandler ()
		{
			if (cb_getButtonUuid == null)
				cb_getButtonUuid = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetButtonUuid);
			return cb_getButtonUuid;
		}

		/// <summary>
		/// Lets Java read a subclass's ButtonUuid override, returning it as a new Java string
		/// reference.
		/// </summary>
		static IntPtr n_GetButtonUuid (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<IO.Telrivo.Poiclib.FlicButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ButtonUuid);
		}
#pragma warning restore 0169

		/// <summary>
		/// Plain int from getConnectionState; compare it with StateConnected, StateConnecting and
		/// StateDisconnected read from the same Java class.
		/// </summary>
		public virtual unsafe int ConnectionState {
			// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/method[@name='getConnectionState' and count(parameter)=0]"
			[Register ("getConnectionState", "()I", "GetGetConnectionStateHandler")]
			get {
				// Primitive return, so no reference or ownership handling is needed, unlike the
				// object-returning getters.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getConnectionState.()I", this, null);
			}
		}

		/// <summary>
		/// Cached delegate for the ConnectionState callback.
		/// </summary>
		static Delegate cb_getConnectionState;
#pragma warning disable 0169
		/// <summary>
		/// First call builds the delegate with an int-returning signature matching "()I"; later
		/// calls reuse it.
		/// </summary>
		static Delegate GetGetConnectionStateHandler ()
		{
			if (cb_getConnectionState == null)
				cb_getConnectionState = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetConnectionState);
			return cb_getConnectionState;
		}

		/// <summary>
		/// Returns the subclass's int directly, since primitives cross JNI without wrapping.
		/// </summary>
		static int n_GetConnectionState (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<IO.Telrivo.Poiclib.FlicButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ConnectionState;
		}
#pragma warning restore 0169

		/// <summary>
		/// The "()Z" signature is JNI's boolean return, surfaced here as a C# bool.
		/// </summary>
		public virtual unsafe bool IsVerified {
			// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/method[@name='isVerified' and count(parameter)=0]"
			[Register ("isVerified", "()Z", "GetIsVerifiedHandler")]
			get {
				// Calls isVerified virtually on the Java object on each access; the result is not
				// cached.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isVerified.()Z", this, null);
			}
		}

		/// <summary>
		/// Cached delegate for the IsVerified callback.
		/// </summary>
		static Delegate cb_isVerified;
#pragma warning disable 0169
		/// <summary>
		/// Creates the bool-returning callback delegate on first request and caches it.
		/// </summary>
		static Delegate GetIsVerifiedHandler ()
		{
			if (cb_isVerified == null)
				cb_isVerified = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsVerified);
			return cb_isVerified;
		}

		/// <summary>
		/// Java-facing entry that reads the possibly overridden IsVerified of the managed peer.
		/// </summary>
		static bool n_IsVerified (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<IO.Telrivo.Poiclib.FlicButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsVerified;
		}
#pragma warning restore 0169

		/// <summary>
		/// Fetched from Java each time; the managed string is a copy, so changes on the Java side
		/// need a fresh read.
		/// </summary>
		public virtual unsafe string Name {
			// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/method[@name='getName' and count(parameter)=0]"
			[Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler")]
			get {
				// Converts and releases the Java string reference in one step.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getName.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the Name callback.
		/// </summary>
		static Delegate cb_getName;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the Name callback delegate.
		/// </summary>
		static Delegate GetGetNameHandler ()
		{
			if (cb_getName == null)
				cb_getName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetName);
			return cb_getName;
		}

		/// <summary>
		/// Returns the managed Name as a new Java string for the Java caller.
		/// </summary>
		static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<IO.Telrivo.Poiclib.FlicButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Name);
		}
#pragma warning restore 0169

		/// <summary>
		/// Int read from getPressCount on every access, with no managed copy kept.
		/// </summary>
		public virtual unsafe int PressCount {
			// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/method[@name='getPressCount' and count(parameter)=0]"
			[Register ("getPressCount", "()I", "GetGetPressCountHandler")]
			get {
				// Virtual call, so a Java subclass's override of getPressCount is the one invoked.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getPressCount.()I", this, null);
			}
		}

		/// <summary>
		/// Cached delegate for the PressCount callback.
		/// </summary>
		static Delegate cb_getPressCount;
#pragma warning disable 0169
		/// <summary>
		/// Builds the PressCount callback delegate once.
		/// </summary>
		static Delegate GetGetPressCountHandler ()
		{
			if (cb_getPressCount == null)
				cb_getPressCount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetPressCount);
			return cb_getPressCount;
		}

		/// <summary>
		/// Reads PressCount from the managed peer for a Java caller.
		/// </summary>
		static int n_GetPressCount (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<IO.Telrivo.Poiclib.FlicButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).PressCount;
		}
#pragma warning restore 0169

		/// <summary>
		/// Like BatteryLevel, a Java Integer object rather than int, so the value may be absent.
		/// </summary>
		public virtual unsafe Java.Lang.Integer Revision {
			// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/method[@name='getRevision' and count(parameter)=0]"
			[Register ("getRevision", "()Ljava/lang/Integer;", "GetGetRevisionHandler")]
			get {
				// Wraps the returned Integer reference and takes ownership of it through
				// TransferLocalRef.
				return global::Java.Lang.Object.GetObject<Java.Lang.Integer> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getRevision.()Ljava/lang/Integer;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the Revision callback.
		/// </summary>
		static Delegate cb_getRevision;
#pragma warning disable 0169
		/// <summary>
		/// Creates the Revision callback delegate on first use.
		/// </summary>
		static Delegate GetGetRevisionHandler ()
		{
			if (cb_getRevision == null)
				cb_getRevision = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRevision);
			return cb_getRevision;
		}

		/// <summary>
		/// Returns the subclass's Integer to Java as a local handle.
		/// </summary>
		static IntPtr n_GetRevision (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<IO.Telrivo.Poiclib.FlicButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Revision);
		}
#pragma warning restore 0169

		/// <summary>
		/// Another string getter, following the same copy-and-release path as Name.
		/// </summary>
		public virtual unsafe string SerialNumber {
			// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/method[@name='getSerialNumber' and count(parameter)=0]"
			[Register ("getSerialNumber", "()Ljava/lang/String;", "GetGetSerialNumberHandler")]
			get {
				// The local reference from getSerialNumber is released once its text has been
				// copied.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getSerialNumber.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the SerialNumber callback.
		/// </summary>
		static Delegate cb_getSerialNumber;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the SerialNumber callback delegate.
		/// </summary>
		static Delegate GetGetSerialNumberHandler ()
		{
			if (cb_getSerialNumber == null)
				cb_getSerialNumber = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSerialNumber);
			return cb_getSerialNumber;
		}

		/// <summary>
		/// Turns the managed SerialNumber into a new Java string for the Java caller.
		/// </summary>
		static IntPtr n_GetSerialNumber (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<IO.Telrivo.Poiclib.FlicButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SerialNumber);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/method[@name='addEventListener' and count(parameter)=1 and parameter[1][@type='io.flic.poiclib.FlicButtonListener']]"
		[Register ("addEventListener", "(Lio/flic/poiclib/FlicButtonListener;)V", "GetAddEventListener_Lio_flic_poiclib_FlicButtonListener_Handler")]
		public virtual unsafe void AddEventListener (global::IO.Telrivo.Poiclib.IFlicButtonListener listener)
		{
			// One argument slot allocated on the stack, so no heap allocation; it only lives for
			// this call.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null listener is passed to Java as a null reference. Otherwise the cast to
			// Java.Lang.Object must succeed to reach its JNI handle, so a listener that is not a
			// Java.Lang.Object throws InvalidCastException.
			__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("addEventListener.(Lio/flic/poiclib/FlicButtonListener;)V", this, __args);
			// Keeps the listener reachable until the Java call has returned, so it cannot be
			// collected while Java is still using the handle taken from it.
			GC.KeepAlive (listener);
		}
		/// <summary>
		/// Cached delegate for the AddEventListener callback.
		/// </summary>
		static Delegate cb_addEventListener_Lio_flic_poiclib_FlicButtonListener_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the three-argument callback delegate (env, this, listener) once and caches it.
		/// </summary>
		static Delegate GetAddEventListener_Lio_flic_poiclib_FlicButtonListener_Handler ()
		{
			if (cb_addEventListener_Lio_flic_poiclib_FlicButtonListener_ == null)
				cb_addEventListener_Lio_flic_poiclib_FlicButtonListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddEventListener_Lio_flic_poiclib_FlicButtonListener_);
			return cb_addEventListener_Lio_flic_poiclib_FlicButtonListener_;
		}
#pragma warning restore 0169

		/// <summary>
		/// Java-to-managed path: both the button and the listener arrive as JNI references, neither
		/// of which this method takes over.
		/// </summary>
		static void n_AddEventListener_Lio_flic_poiclib_FlicButtonListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			IO.Telrivo.Poiclib.FlicButton __this = global::Java.Lang.Object.GetObject<IO.Telrivo.Poiclib.FlicButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Resolves the Java listener reference to its managed IFlicButtonListener form before
			// handing it to the possibly overridden method.
			global::IO.Telrivo.Poiclib.IFlicButtonListener listener = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.IFlicButtonListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.AddEventListener (listener);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/method[@name='connect' and count(parameter)=0]"
		[Register ("connect", "()V", "GetConnectHandler")]
		public virtual unsafe void Connect ()
		{
			// No arguments, so null is passed instead of an argument buffer.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("connect.()V", this, null);
		}
		/// <summary>
		/// Cached delegate for the Connect callback.
		/// </summary>
		static Delegate cb_connect;
#pragma warning disable 0169
		/// <summary>
		/// Creates the Connect callback delegate on first request.
		/// </summary>
		static Delegate GetConnectHandler ()
		{
			if (cb_connect == null)
				cb_connect = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Connect);
			return cb_connect;
		}
#pragma warning restore 0169

		/// <summary>
		/// Runs the managed peer's Connect, including any subclass override, when Java calls it.
		/// </summary>
		static void n_Connect (IntPtr jnienv, IntPtr native__this)
		{
			IO.Telrivo.Poiclib.FlicButton __this = global::Java.Lang.Object.GetObject<IO.Telrivo.Poiclib.FlicButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Connect ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/method[@name='disconnectOrAbortPendingConnection' and count(parameter)=0]"
		[Register ("disconnectOrAbortPendingConnection", "()V", "GetDisconnectOrAbortPendingConnectionHandler")]
		public virtual unsafe void DisconnectOrAbortPendingConnection ()
		{
			// Forwards the call to the Java object unchanged.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("disconnectOrAbortPendingConnection.()V", this, null);
		}
		/// <summary>
		/// Cached delegate for the DisconnectOrAbortPendingConnection callback.
		/// </summary>
		static Delegate cb_disconnectOrAbortPendingConnection;
#pragma warning disable 0169
		/// <summary>
		/// Creates and caches the delegate for this callback.
		/// </summary>
		static Delegate GetDisconnectOrAbortPendingConnectionHandler ()
		{
			if (cb_disconnectOrAbortPendingConnection == null)
				cb_disconnectOrAbortPendingConnection = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_DisconnectOrAbortPendingConnection);
			return cb_disconnectOrAbortPendingConnection;
		}
#pragma warning restore 0169

		/// <summary>
		/// Dispatches a Java call to the managed peer's DisconnectOrAbortPendingConnection.
		/// </summary>
		static void n_DisconnectOrAbortPendingConnection (IntPtr jnienv, IntPtr native__this)
		{
			IO.Telrivo.Poiclib.FlicButton __this = global::Java.Lang.Object.GetObject<IO.Telrivo.Poiclib.FlicButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DisconnectOrAbortPendingConnection ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/method[@name='factoryReset' and count(parameter)=0]"
		[Register ("factoryReset", "()V", "GetFactoryResetHandler")]
		public virtual unsafe void FactoryReset ()
		{
			// Forwards the call to the Java object unchanged.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("factoryReset.()V", this, null);
		}
		/// <summary>
		/// Cached delegate for the FactoryReset callback.
		/// </summary>
		static Delegate cb_factoryReset;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the FactoryReset callback delegate.
		/// </summary>
		static Delegate GetFactoryResetHandler ()
		{
			if (cb_factoryReset == null)
				cb_factoryReset = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_FactoryReset);
			return cb_factoryReset;
		}
#pragma warning restore 0169

		/// <summary>
		/// Dispatches a Java call to the managed peer's FactoryReset.
		/// </summary>
		static void n_FactoryReset (IntPtr jnienv, IntPtr native__this)
		{
			IO.Telrivo.Poiclib.FlicButton __this = global::Java.Lang.Object.GetObject<IO.Telrivo.Poiclib.FlicButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.FactoryReset ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/method[@name='readRemoteRssi' and count(parameter)=0]"
		[Register ("readRemoteRssi", "()Z", "GetReadRemoteRssiHandler")]
		public virtual unsafe bool ReadRemoteRssi ()
		{
			// Returns the Java method's boolean as given.
			return _members.InstanceMethods.InvokeVirtualBooleanMethod ("readRemoteRssi.()Z", this, null);
		}
		/// <summary>
		/// Cached delegate for the ReadRemoteRssi callback.
		/// </summary>
		static Delegate cb_readRemoteRssi;
#pragma warning disable 0169
		/// <summary>
		/// Creates the bool-returning ReadRemoteRssi delegate once.
		/// </summary>
		static Delegate GetReadRemoteRssiHandler ()
		{
			if (cb_readRemoteRssi == null)
				cb_readRemoteRssi = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_ReadRemoteRssi);
			return cb_readRemoteRssi;
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns the peer's ReadRemoteRssi result back to Java.
		/// </summary>
		static bool n_ReadRemoteRssi (IntPtr jnienv, IntPtr native__this)
		{
			IO.Telrivo.Poiclib.FlicButton __this = global::Java.Lang.Object.GetObject<IO.Telrivo.Poiclib.FlicButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ReadRemoteRssi ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/method[@name='removeEventListener' and count(parameter)=1 and parameter[1][@type='io.flic.poiclib.FlicButtonListener']]"
		[Register ("removeEventListener", "(Lio/flic/poiclib/FlicButtonListener;)V", "GetRemoveEventListener_Lio_flic_poiclib_FlicButtonListener_Handler")]
		public virtual unsafe void RemoveEventListener (global::IO.Telrivo.Poiclib.IFlicButtonListener listener)
		{
			// Same argument marshalling as AddEventListener: a single stack-allocated slot.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// Null becomes a null Java reference; any other listener must be a Java.Lang.Object
			// for the cast to succeed.
			__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("removeEventListener.(Lio/flic/poiclib/FlicButtonListener;)V", this, __args);
			// Keeps the listener reachable until Java has finished with its handle.
			GC.KeepAlive (listener);
		}
		/// <summary>
		/// Cached delegate for the RemoveEventListener callback.
		/// </summary>
		static Delegate cb_removeEventListener_Lio_flic_poiclib_FlicButtonListener_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the RemoveEventListener callback delegate once.
		/// </summary>
		static Delegate GetRemoveEventListener_Lio_flic_poiclib_FlicButtonListener_Handler ()
		{
			if (cb_removeEventListener_Lio_flic_poiclib_FlicButtonListener_ == null)
				cb_removeEventListener_Lio_flic_poiclib_FlicButtonListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemoveEventListener_Lio_flic_poiclib_FlicButtonListener_);
			return cb_removeEventListener_Lio_flic_poiclib_FlicButtonListener_;
		}
#pragma warning restore 0169

		/// <summary>
		/// Converts both Java references to managed objects without taking ownership, then calls
		/// the possibly overridden method.
		/// </summary>
		static void n_RemoveEventListener_Lio_flic_poiclib_FlicButtonListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			IO.Telrivo.Poiclib.FlicButton __this = global::Java.Lang.Object.GetObject<IO.Telrivo.Poiclib.FlicButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Resolves the Java listener to its managed form, mirroring the AddEventListener path.
			global::IO.Telrivo.Poiclib.IFlicButtonListener listener = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.IFlicButtonListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.RemoveEventListener (listener);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/method[@name='returnTemporaryMode' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("returnTemporaryMode", "(I)V", "GetReturnTemporaryMode_IHandler")]
		public virtual unsafe void ReturnTemporaryMode (int flicButtonMode)
		{
			// The int is copied into the argument slot by value; unlike the listener methods,
			// there is no object to keep alive afterward.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (flicButtonMode);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("returnTemporaryMode.(I)V", this, __args);
		}
		/// <summary>
		/// Cached delegate for the ReturnTemporaryMode callback.
		/// </summary>
		static Delegate cb_returnTemporaryMode_I;
#pragma warning disable 0169
		/// <summary>
		/// Creates the int-taking callback delegate on first use.
		/// </summary>
		static Delegate GetReturnTemporaryMode_IHandler ()
		{
			if (cb_returnTemporaryMode_I == null)
				cb_returnTemporaryMode_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_ReturnTemporaryMode_I);
			return cb_returnTemporaryMode_I;
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes Java's int straight through to the managed peer.
		/// </summary>
		static void n_ReturnTemporaryMode_I (IntPtr jnienv, IntPtr native__this, int flicButtonMode)
		{
			IO.Telrivo.Poiclib.FlicButton __this = global::Java.Lang.Object.GetObject<IO.Telrivo.Poiclib.FlicButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ReturnTemporaryMode (flicButtonMode);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/method[@name='setEventListener' and count(parameter)=1 and parameter[1][@type='io.flic.poiclib.FlicButtonListener']]"
		[Register ("setEventListener", "(Lio/flic/poiclib/FlicButtonListener;)V", "GetSetEventListener_Lio_flic_poiclib_FlicButtonListener_Handler")]
		public virtual unsafe void SetEventListener (global::IO.Telrivo.Poiclib.IFlicButtonListener listener)
		{
			// Same marshalling as AddEventListener, but calls setEventListener on the Java side.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setEventListener.(Lio/flic/poiclib/FlicButtonListener;)V", this, __args);
			// Prevents collection of the listener until the Java call has returned.
			GC.KeepAlive (listener);
		}
		/// <summary>
		/// Cached delegate for the SetEventListener callback.
		/// </summary>
		static Delegate cb_setEventListener_Lio_flic_poiclib_FlicButtonListener_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the SetEventListener callback delegate.
		/// </summary>
		static Delegate GetSetEventListener_Lio_flic_poiclib_FlicButtonListener_Handler ()
		{
			if (cb_setEventListener_Lio_flic_poiclib_FlicButtonListener_ == null)
				cb_setEventListener_Lio_flic_poiclib_FlicButtonListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetEventListener_Lio_flic_poiclib_FlicButtonListener_);
			return cb_setEventListener_Lio_flic_poiclib_FlicButtonListener_;
		}
#pragma warning restore 0169

		/// <summary>
		/// Java-to-managed dispatch for SetEventListener, resolving both references first.
		/// </summary>
		static void n_SetEventListener_Lio_flic_poiclib_FlicButtonListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			IO.Telrivo.Poiclib.FlicButton __this = global::Java.Lang.Object.GetObject<IO.Telrivo.Poiclib.FlicButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.IFlicButtonListener listener = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.IFlicButtonListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.SetEventListener (listener);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/method[@name='setLED' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("setLED", "(IIII)V", "GetSetLED_IIIIHandler")]
		public virtual unsafe void SetLED (int intensity, int type, int speed, int duration)
		{
			// Four stack slots, one per int in the (IIII) signature.
			JniArgumentValue* __args = stackalloc JniArgumentValue [4];
			// Slot order must match the Java parameter order: SetLED(a, b, c, d) fills slots 0 to
			// 3 with intensity, type, speed and duration in turn; swapping two assignments would
			// silently send values to the wrong parameters.
			__args [0] = new JniArgumentValue (intensity);
			__args [1] = new JniArgumentValue (type);
			__args [2] = new JniArgumentValue (speed);
			__args [3] = new JniArgumentValue (duration);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setLED.(IIII)V", this, __args);
		}
		/// <summary>
		/// Cached delegate for the SetLED callback.
		/// </summary>
		static Delegate cb_setLED_IIII;
#pragma warning disable 0169
		/// <summary>
		/// Creates the six-parameter delegate (env, this and four ints) once.
		/// </summary>
		static Delegate GetSetLED_IIIIHandler ()
		{
			if (cb_setLED_IIII == null)
				cb_setLED_IIII = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int, int, int>) n_SetLED_IIII);
			return cb_setLED_IIII;
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards the four ints from Java to the managed peer in the same order.
		/// </summary>
		static void n_SetLED_IIII (IntPtr jnienv, IntPtr native__this, int intensity, int type, int speed, int duration)
		{
			IO.Telrivo.Poiclib.FlicButton __this = global::Java.Lang.Object.GetObject<IO.Telrivo.Poiclib.FlicButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetLED (intensity, type, speed, duration);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/method[@name='setMode' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setMode", "(I)V", "GetSetMode_IHandler")]
		public virtual unsafe void SetMode (int flicButtonMode)
		{
			// The mode int is passed by value in a single slot.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (flicButtonMode);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setMode.(I)V", this, __args);
		}
		/// <summary>
		/// Cached delegate for the SetMode callback.
		/// </summary>
		static Delegate cb_setMode_I;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the SetMode callback delegate.
		/// </summary>
		static Delegate GetSetMode_IHandler ()
		{
			if (cb_setMode_I == null)
				cb_setMode_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetMode_I);
			return cb_setMode_I;
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes Java's mode value to the managed peer's SetMode.
		/// </summary>
		static void n_SetMode_I (IntPtr jnienv, IntPtr native__this, int flicButtonMode)
		{
			IO.Telrivo.Poiclib.FlicButton __this = global::Java.Lang.Object.GetObject<IO.Telrivo.Poiclib.FlicButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetMode (flicButtonMode);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/method[@name='setTemporaryMode' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setTemporaryMode", "(I)V", "GetSetTemporaryMode_IHandler")]
		public virtual unsafe void SetTemporaryMode (int flicButtonMode)
		{
			// The mode int is passed by value in a single slot, like SetMode.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (flicButtonMode);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setTemporaryMode.(I)V", this, __args);
		}
		/// <summary>
		/// Cached delegate for the SetTemporaryMode callback.
		/// </summary>
		static Delegate cb_setTemporaryMode_I;
#pragma warning disable 0169
		/// <summary>
		/// Creates the SetTemporaryMode callback delegate on first use.
		/// </summary>
		static Delegate GetSetTemporaryMode_IHandler ()
		{
			if (cb_setTemporaryMode_I == null)
				cb_setTemporaryMode_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetTemporaryMode_I);
			return cb_setTemporaryMode_I;
		}
#pragma warning restore 0169

		/// <summary>
		/// Dispatches Java's call to the managed peer's SetTemporaryMode.
		/// </summary>
		static void n_SetTemporaryMode_I (IntPtr jnienv, IntPtr native__this, int flicButtonMode)
		{
			IO.Telrivo.Poiclib.FlicButton __this = global::Java.Lang.Object.GetObject<IO.Telrivo.Poiclib.FlicButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetTemporaryMode (flicButtonMode);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='io.flic.poiclib']/class[@name='FlicButton']/method[@name='turnOffLED' and count(parameter)=0]"
		[Register ("turnOffLED", "()V", "GetTurnOffLEDHandler")]
		public virtual unsafe void TurnOffLED ()
		{
			// Forwards the call to the Java object with no arguments.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("turnOffLED.()V", this, null);
		}
		/// <summary>
		/// Cached delegate for the TurnOffLED callback.
		/// </summary>
		static Delegate cb_turnOffLED;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the TurnOffLED callback delegate.
		/// </summary>
		static Delegate GetTurnOffLEDHandler ()
		{
			if (cb_turnOffLED == null)
				cb_turnOffLED = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_TurnOffLED);
			return cb_turnOffLED;
		}
#pragma warning restore 0169

		/// <summary>
		/// Runs the managed peer's TurnOffLED when Java calls it.
		/// </summary>
		static void n_TurnOffLED (IntPtr jnienv, IntPtr native__this)
		{
			IO.Telrivo.Poiclib.FlicButton __this = global::Java.Lang.Object.GetObject<IO.Telrivo.Poiclib.FlicButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.TurnOffLED ();
		}

		/// <summary>
		/// Weak reference to the one listener implementor that every event in this class shares.
		/// Being weak, this field alone does not keep the implementor alive.
		/// </summary>
		WeakReference weak_implementor_AddEventListener;
		WeakReference weak_implementor_SetEventListener;

		/// <summary>
		/// Adding a handler reuses the live implementor if there is one; otherwise it creates one
		/// through __CreateIFlicButtonListenerImplementor, registers it with AddEventListener and
		/// stores it. The handler is then attached to that implementor's matching delegate.
		/// Example: subscribing here first and then to Ready makes one Java registration, not two.
		/// </summary>
		public event global::System.EventHandler<global::IO.Telrivo.Poiclib.BootCounterUpdatedEventArgs> BootCounterUpdated {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						__CreateIFlicButtonListenerImplementor,
						AddEventListener,
						__h => __h.OnBootCounterUpdatedHandler += value);
			}
			// Removing detaches the handler, then asks __IsEmpty whether any handler remains on
			// the implementor. Example: with handlers on this event and ButtonUpOrDown, removing
			// this one keeps the Java listener; removing the last one calls RemoveEventListener.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor.__IsEmpty,
						__v => RemoveEventListener (__v), 
						__h => __h.OnBootCounterUpdatedHandler -= value);
			}
		}

		/// <summary>
		/// Shares the same implementor and weak reference as every other event, so its
		/// subscriptions count toward the same empty check.
		/// </summary>
		public event global::System.EventHandler<global::IO.Telrivo.Poiclib.ButtonClickOrHoldEventArgs> ButtonClickOrHold {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						__CreateIFlicButtonListenerImplementor,
						AddEventListener,
						__h => __h.OnButtonClickOrHoldHandler += value);
			}
			// Unregisters from Java only once no handler of any event remains on the implementor.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor.__IsEmpty,
						__v => RemoveEventListener (__v), 
						__h => __h.OnButtonClickOrHoldHandler -= value);
			}
		}

		/// <summary>
		/// Uses the same add path: the implementor is created and registered with Java only if none
		/// is live.
		/// </summary>
		public event global::System.EventHandler<global::IO.Telrivo.Poiclib.ButtonSingleOrDoubleClickEventArgs> ButtonSingleOrDoubleClick {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						__CreateIFlicButtonListenerImplementor,
						AddEventListener,
						__h => __h.OnButtonSingleOrDoubleClickHandler += value);
			}
			// Same shared removal logic, keyed on the OnButtonSingleOrDoubleClickHandler delegate.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor.__IsEmpty,
						__v => RemoveEventListener (__v), 
						__h => __h.OnButtonSingleOrDoubleClickHandler -= value);
			}
		}

		/// <summary>
		/// Attaches to the shared implementor through OnButtonSingleOrDoubleClickOrHoldHandler.
		/// </summary>
		public event global::System.EventHandler<global::IO.Telrivo.Poiclib.ButtonSingleOrDoubleClickOrHoldEventArgs> ButtonSingleOrDoubleClickOrHold {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						__CreateIFlicButtonListenerImplementor,
						AddEventListener,
						__h => __h.OnButtonSingleOrDoubleClickOrHoldHandler += value);
			}
			// Detaching here leaves the Java listener in place while other events still have
			// handlers.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor.__IsEmpty,
						__v => RemoveEventListener (__v), 
						__h => __h.OnButtonSingleOrDoubleClickOrHoldHandler -= value);
			}
		}

		/// <summary>
		/// Same shared-implementor subscription, through OnButtonUpOrDownHandler.
		/// </summary>
		public event global::System.EventHandler<global::IO.Telrivo.Poiclib.ButtonUpOrDownEventArgs> ButtonUpOrDown {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						__CreateIFlicButtonListenerImplementor,
						AddEventListener,
						__h => __h.OnButtonUpOrDownHandler += value);
			}
			// Removal follows the same rule: the Java listener goes away only after the last
			// handler is removed.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor.__IsEmpty,
						__v => RemoveEventListener (__v), 
						__h => __h.OnButtonUpOrDownHandler -= value);
			}
		}

		/// <summary>
		/// Attaches through OnConnectHandler on the shared implementor.
		/// </summary>
		public event global::System.EventHandler<global::IO.Telrivo.Poiclib.ConnectEventArgs> ConnectEvent {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						__CreateIFlicButtonListenerImplementor,
						AddEventListener,
						__h => __h.OnConnectHandler += value);
			}
			// Removing the last remaining handler, whichever event it belongs to, is what triggers
			// RemoveEventListener.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor.__IsEmpty,
						__v => RemoveEventListener (__v), 
						__h => __h.OnConnectHandler -= value);
			}
		}

		/// <summary>
		/// Attaches through OnConnectionFailedHandler on the shared implementor.
		/// </summary>
		public event global::System.EventHandler<global::IO.Telrivo.Poiclib.ConnectionFailedEventArgs> ConnectionFailed {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						__CreateIFlicButtonListenerImplementor,
						AddEventListener,
						__h => __h.OnConnectionFailedHandler += value);
			}
			// Same empty check and Java unregistration as the other events.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor.__IsEmpty,
						__v => RemoveEventListener (__v), 
						__h => __h.OnConnectionFailedHandler -= value);
			}
		}

		/// <summary>
		/// Attaches through OnDisconnectHandler on the shared implementor.
		/// </summary>
		public event global::System.EventHandler<global::IO.Telrivo.Poiclib.DisconnectEventArgs> Disconnect {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						__CreateIFlicButtonListenerImplementor,
						AddEventListener,
						__h => __h.OnDisconnectHandler += value);
			}
			// Unregisters from Java only once every event has lost its handlers.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor.__IsEmpty,
						__v => RemoveEventListener (__v), 
						__h => __h.OnDisconnectHandler -= value);
			}
		}

		/// <summary>
		/// Attaches through OnGotRevisionHandler on the shared implementor.
		/// </summary>
		public event global::System.EventHandler<global::IO.Telrivo.Poiclib.GotRevisionEventArgs> GotRevision {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						__CreateIFlicButtonListenerImplementor,
						AddEventListener,
						__h => __h.OnGotRevisionHandler += value);
			}
			// Same removal rule as the other events.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor.__IsEmpty,
						__v => RemoveEventListener (__v), 
						__h => __h.OnGotRevisionHandler -= value);
			}
		}

		/// <summary>
		/// Attaches through OnReadRemoteRssiHandler on the shared implementor.
		/// </summary>
		public event global::System.EventHandler<global::IO.Telrivo.Poiclib.ReadRemoteRssiEventArgs> ReadRemoteRssiEvent {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						__CreateIFlicButtonListenerImplementor,
						AddEventListener,
						__h => __h.OnReadRemoteRssiHandler += value);
			}
			// Removal follows the shared empty check.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor.__IsEmpty,
						__v => RemoveEventListener (__v), 
						__h => __h.OnReadRemoteRssiHandler -= value);
			}
		}

		/// <summary>
		/// Attaches through OnReadyHandler on the shared implementor.
		/// </summary>
		public event global::System.EventHandler<global::IO.Telrivo.Poiclib.ReadyEventArgs> Ready {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						__CreateIFlicButtonListenerImplementor,
						AddEventListener,
						__h => __h.OnReadyHandler += value);
			}
			// Same shared removal; the weak reference is shared with every other event.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::IO.Telrivo.Poiclib.IFlicButtonListener, global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor>(
						ref weak_implementor_AddEventListener,
						global::IO.Telrivo.Poiclib.IFlicButtonListenerImplementor.__IsEmpty,
						__v => RemoveEventListener (__v), 
						__h => __h.OnReadyHandler -= value);
			}
		}

		/// <summary>
		/// Factory the event add paths call when no live implementor exists; it is given this
		/// button as its constructor argument.
		/// </summary>
		IFlicButtonListenerImplementor __CreateIFlicButtonListenerImplementor ()
		{
			return new IFlicButtonListenerImplementor (this);
		}
	}
}
