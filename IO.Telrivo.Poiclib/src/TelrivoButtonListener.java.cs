/*
 * Lets managed code use a Java object that implements io.telrivo.poiclib.TelrivoButtonListener as
 * an IFlicButtonListener, and lets Java call back into managed listeners. Each callback has a
 * static cached delegate, built by a Get…Handler method around a static n_ method; that method
 * converts incoming JNI handles into managed peers and forwards to the interface. Each callback
 * also has an instance method that looks up and caches a JNI method ID on first use, packs its
 * arguments into a stack JValue array, and calls Java through JNIEnv.CallVoidMethod. The
 * constructor must finish first, since every method-ID lookup reads the class_ref it creates, and
 * Dispose releases that reference.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Android.Bluetooth;
namespace IO.Telrivo.Poiclib {
	/// <summary>
	/// Wraps a Java object that implements TelrivoButtonListener so managed code can call it
	/// through the interface. DoNotGenerateAcw keeps the build from emitting a Java callable
	/// wrapper, because the Java type already exists.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("io/telrivo/poiclib/TelrivoButtonListener", DoNotGenerateAcw=true)]
	internal class IFlicButtonListenerInvoker : Java.Lang.Object, IFlicButtonListener {
		/// <summary>
		/// Handle of the listener Java class as registered in _members, used here only by Validate
		/// for the instance check. Unlike class_ref, it is not tied to one instance and is never
		/// deleted here. Because it is a property and not a field, it reads _members when called,
		/// so it does not depend on _members being declared last.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the base class the shared static peer-member table, so every invoker instance
		/// resolves the same Java type.
		/// </summary>
		public override Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the runtime class of this particular Java object, not the listener type; the
		/// Java.Lang.Object base reads it together with ThresholdType.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The managed type recorded in _members, which is IFlicButtonListenerInvoker itself.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global JNI reference to this object's runtime class, created in the constructor and
		/// released in Dispose, where it is reset to IntPtr.Zero. Every GetMethodID call below
		/// resolves against it, so it must be set before the first callback call.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the managed peer for the handle, reusing one the runtime already tracks. The
		/// transfer argument decides whether the caller's JNI reference is taken over or left
		/// alone.
		/// </summary>
		public static IFlicButtonListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IFlicButtonListener> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base-constructor argument list, so a handle to an object that is not a
		/// listener instance throws InvalidCastException before Java.Lang.Object receives it. The
		/// message names the object's actual Java class and the expected one. A valid handle is
		/// returned unchanged.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "io.telrivo.poiclib.TelrivoButtonListener"));
			return handle;
		}

		/// <summary>
		/// Deletes the class reference before the base releases the object handle. Zeroing the
		/// field makes a second Dispose skip the delete instead of freeing the same global
		/// reference twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs first through the base initializer; the body then caches this object's
		/// class for later method lookups.
		/// </summary>
		public IFlicButtonListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference, which is valid only within the current JNI
			// frame.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			// Promoted to a global reference so class_ref stays usable in later calls and on other
			// threads.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			// The local reference is no longer needed once the global one exists. Deleting it
			// keeps local references from piling up.
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Static, so one JNI-callable delegate for onBootCounterUpdated is shared by all
		/// instances. It is built on first request and reused afterwards.
		/// </summary>
		static Delegate cb_onBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II;
#pragma warning disable 0169
		/// <summary>
		/// Wraps n_OnBootCounterUpdated with JNINativeWrapper.CreateDelegate. The Action type lists
		/// the JNI environment, this, the button handle and two ints, in the same order as the
		/// static method's parameters.
		/// </summary>
		static Delegate GetOnBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_IIHandler ()
		{
			if (cb_onBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II == null)
				cb_onBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, int>) n_OnBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II);
			return cb_onBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II;
		}

		/// <summary>
		/// Java-to-managed entry: jnienv and native__this come from JNI, native_p0 is the button as
		/// a raw handle, and the ints pass through unchanged.
		/// </summary>
		static void n_OnBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2)
		{
			// Both lookups use DoNotTransfer because the handles belong to the calling Java frame,
			// so the managed peers must not take ownership of them.
			global::IO.Telrivo.Poiclib.IFlicButtonListener __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.IFlicButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.FlicButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Dispatches through the interface, so whichever managed object is the peer of
			// native__this receives the call.
			__this.OnBootCounterUpdated (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance method-ID cache, where IntPtr.Zero means not yet looked up. The first call
		/// pays for GetMethodID and later calls reuse the cached ID.
		/// </summary>
		IntPtr id_onBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II;
		/// <summary>
		/// Managed-to-Java direction. The descriptor (Lio/telrivo/poiclib/TelrivoButton;II)V reads
		/// as one object of that class, two ints and a void return, so the JValue array holds
		/// exactly three entries in that order.
		/// </summary>
		public unsafe void OnBootCounterUpdated (global::IO.Telrivo.Poiclib.FlicButton p0, int p1, int p2)
		{
			if (id_onBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II == IntPtr.Zero)
				id_onBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II = JNIEnv.GetMethodID (class_ref, "onBootCounterUpdated", "(Lio/telrivo/poiclib/TelrivoButton;II)V");
			// The argument block lives on the stack only for this call. Each index must match its
			// position in the descriptor, or Java receives a value of the wrong type in that slot.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			// Calls through the object's own handle, so Java applies normal virtual dispatch to
			// whatever class implements the listener.
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II, __args);
		}

		/// <summary>
		/// Same pattern, for onButtonClickOrHold. After the button handle, its Action type carries
		/// a bool, an int and two more bools.
		/// </summary>
		static Delegate cb_onButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
#pragma warning disable 0169
		static Delegate GetOnButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZHandler ()
		{
			if (cb_onButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ == null)
				cb_onButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool, int, bool, bool>) n_OnButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ);
			return cb_onButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
		}

		/// <summary>
		/// Forwards the four primitives in the order received. The two trailing bools share a type,
		/// so swapping them here would compile and go unnoticed.
		/// </summary>
		static void n_OnButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1, int p2, bool p3, bool p4)
		{
			global::IO.Telrivo.Poiclib.IFlicButtonListener __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.IFlicButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.FlicButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnButtonClickOrHold (p0, p1, p2, p3, p4);
		}
#pragma warning restore 0169

		IntPtr id_onButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
		/// <summary>
		/// In the descriptor, ZIZZ after the button means boolean, int, boolean, boolean. That
		/// gives five JValue slots: the button at index 0, then p1 to p4 at indexes 1 to 4.
		/// </summary>
		public unsafe void OnButtonClickOrHold (global::IO.Telrivo.Poiclib.FlicButton p0, bool p1, int p2, bool p3, bool p4)
		{
			if (id_onButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ == IntPtr.Zero)
				id_onButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ = JNIEnv.GetMethodID (class_ref, "onButtonClickOrHold", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V");
			JValue* __args = stackalloc JValue [5];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			__args [4] = new JValue (p4);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ, __args);
		}

		/// <summary>
		/// onButtonSingleOrDoubleClick has the same ZIZZ shape and delegate type as
		/// onButtonClickOrHold, but keeps its own cache because each native method needs its own
		/// delegate.
		/// </summary>
		static Delegate cb_onButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
#pragma warning disable 0169
		static Delegate GetOnButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZHandler ()
		{
			if (cb_onButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ == null)
				cb_onButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool, int, bool, bool>) n_OnButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ);
			return cb_onButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
		}

		/// <summary>
		/// This method and its click-or-hold neighbour forward identical parameter lists; only the
		/// interface method they call tells them apart.
		/// </summary>
		static void n_OnButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1, int p2, bool p3, bool p4)
		{
			global::IO.Telrivo.Poiclib.IFlicButtonListener __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.IFlicButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.FlicButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnButtonSingleOrDoubleClick (p0, p1, p2, p3, p4);
		}
#pragma warning restore 0169

		IntPtr id_onButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
		/// <summary>
		/// Only the name string distinguishes this method from the click-or-hold method, since both
		/// use the same descriptor.
		/// </summary>
		public unsafe void OnButtonSingleOrDoubleClick (global::IO.Telrivo.Poiclib.FlicButton p0, bool p1, int p2, bool p3, bool p4)
		{
			if (id_onButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ == IntPtr.Zero)
				id_onButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ = JNIEnv.GetMethodID (class_ref, "onButtonSingleOrDoubleClick", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V");
			JValue* __args = stackalloc JValue [5];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			__args [4] = new JValue (p4);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ, __args);
		}

		/// <summary>
		/// Delegate for the only callback with three trailing booleans, the ZIZZZ shape.
		/// </summary>
		static Delegate cb_onButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ;
#pragma warning disable 0169
		static Delegate GetOnButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZHandler ()
		{
			if (cb_onButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ == null)
				cb_onButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool, int, bool, bool, bool>) n_OnButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ);
			return cb_onButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ;
		}

		/// <summary>
		/// Forwards five primitives after the button: p1, then the int p2, then p3, p4 and p5.
		/// </summary>
		static void n_OnButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1, int p2, bool p3, bool p4, bool p5)
		{
			global::IO.Telrivo.Poiclib.IFlicButtonListener __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.IFlicButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.FlicButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnButtonSingleOrDoubleClickOrHold (p0, p1, p2, p3, p4, p5);
		}
#pragma warning restore 0169

		IntPtr id_onButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ;
		/// <summary>
		/// One object plus Z, I, Z, Z, Z gives six arguments, hence JValue[6] filled at indexes 0
		/// through 5.
		/// </summary>
		public unsafe void OnButtonSingleOrDoubleClickOrHold (global::IO.Telrivo.Poiclib.FlicButton p0, bool p1, int p2, bool p3, bool p4, bool p5)
		{
			if (id_onButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ == IntPtr.Zero)
				id_onButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ = JNIEnv.GetMethodID (class_ref, "onButtonSingleOrDoubleClickOrHold", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZZ)V");
			JValue* __args = stackalloc JValue [6];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			__args [4] = new JValue (p4);
			__args [5] = new JValue (p5);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ, __args);
		}

		/// <summary>
		/// onButtonUpOrDown uses the ZIZZ shape again, with its own delegate cache.
		/// </summary>
		static Delegate cb_onButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
#pragma warning disable 0169
		static Delegate GetOnButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZHandler ()
		{
			if (cb_onButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ == null)
				cb_onButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool, int, bool, bool>) n_OnButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ);
			return cb_onButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
		}

		/// <summary>
		/// Converts only the button handle; the four primitives are forwarded unchanged.
		/// </summary>
		static void n_OnButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1, int p2, bool p3, bool p4)
		{
			global::IO.Telrivo.Poiclib.IFlicButtonListener __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.IFlicButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.FlicButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnButtonUpOrDown (p0, p1, p2, p3, p4);
		}
#pragma warning restore 0169

		IntPtr id_onButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
		/// <summary>
		/// Five JValue slots, as in the other ZIZZ callbacks; the name string onButtonUpOrDown
		/// selects the Java method.
		/// </summary>
		public unsafe void OnButtonUpOrDown (global::IO.Telrivo.Poiclib.FlicButton p0, bool p1, int p2, bool p3, bool p4)
		{
			if (id_onButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ == IntPtr.Zero)
				id_onButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ = JNIEnv.GetMethodID (class_ref, "onButtonUpOrDown", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V");
			JValue* __args = stackalloc JValue [5];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			__args [4] = new JValue (p4);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ, __args);
		}

		/// <summary>
		/// Delegate for onConnect. Its Action takes only three handles because the button is the
		/// sole argument.
		/// </summary>
		static Delegate cb_onConnect_Lio_telrivo_poiclib_TelrivoButton_;
#pragma warning disable 0169
		static Delegate GetOnConnect_Lio_telrivo_poiclib_TelrivoButton_Handler ()
		{
			if (cb_onConnect_Lio_telrivo_poiclib_TelrivoButton_ == null)
				cb_onConnect_Lio_telrivo_poiclib_TelrivoButton_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnConnect_Lio_telrivo_poiclib_TelrivoButton_);
			return cb_onConnect_Lio_telrivo_poiclib_TelrivoButton_;
		}

		/// <summary>
		/// With no primitives, only the button handle needs converting before forwarding.
		/// </summary>
		static void n_OnConnect_Lio_telrivo_poiclib_TelrivoButton_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::IO.Telrivo.Poiclib.IFlicButtonListener __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.IFlicButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.FlicButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnConnect (p0);
		}
#pragma warning restore 0169

		IntPtr id_onConnect_Lio_telrivo_poiclib_TelrivoButton_;
		/// <summary>
		/// The descriptor (Lio/telrivo/poiclib/TelrivoButton;)V takes a single JValue slot.
		/// </summary>
		public unsafe void OnConnect (global::IO.Telrivo.Poiclib.FlicButton p0)
		{
			if (id_onConnect_Lio_telrivo_poiclib_TelrivoButton_ == IntPtr.Zero)
				id_onConnect_Lio_telrivo_poiclib_TelrivoButton_ = JNIEnv.GetMethodID (class_ref, "onConnect", "(Lio/telrivo/poiclib/TelrivoButton;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onConnect_Lio_telrivo_poiclib_TelrivoButton_, __args);
		}

		/// <summary>
		/// Delegate for onConnectionFailed, which takes the button handle plus one int.
		/// </summary>
		static Delegate cb_onConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I;
#pragma warning disable 0169
		static Delegate GetOnConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_IHandler ()
		{
			if (cb_onConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I == null)
				cb_onConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_OnConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I);
			return cb_onConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I;
		}

		/// <summary>
		/// The int is forwarded exactly as received, with no range check here.
		/// </summary>
		static void n_OnConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::IO.Telrivo.Poiclib.IFlicButtonListener __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.IFlicButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.FlicButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnConnectionFailed (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_onConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I;
		/// <summary>
		/// Two JValue slots, the button and then the int, following the descriptor suffix I)V.
		/// </summary>
		public unsafe void OnConnectionFailed (global::IO.Telrivo.Poiclib.FlicButton p0, int p1)
		{
			if (id_onConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I == IntPtr.Zero)
				id_onConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I = JNIEnv.GetMethodID (class_ref, "onConnectionFailed", "(Lio/telrivo/poiclib/TelrivoButton;I)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I, __args);
		}

		/// <summary>
		/// Delegate for onDisconnect. Its Action ends with an int and then a bool, matching the IZ
		/// suffix.
		/// </summary>
		static Delegate cb_onDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ;
#pragma warning disable 0169
		static Delegate GetOnDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZHandler ()
		{
			if (cb_onDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ == null)
				cb_onDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, bool>) n_OnDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ);
			return cb_onDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ;
		}

		/// <summary>
		/// Forwards the int and bool unchanged after converting the button handle.
		/// </summary>
		static void n_OnDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, bool p2)
		{
			global::IO.Telrivo.Poiclib.IFlicButtonListener __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.IFlicButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.FlicButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnDisconnect (p0, p1, p2);
		}
#pragma warning restore 0169

		IntPtr id_onDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ;
		/// <summary>
		/// The descriptor fixes the order as int then boolean, and the JValue entries below must
		/// follow it.
		/// </summary>
		public unsafe void OnDisconnect (global::IO.Telrivo.Poiclib.FlicButton p0, int p1, bool p2)
		{
			if (id_onDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ == IntPtr.Zero)
				id_onDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ = JNIEnv.GetMethodID (class_ref, "onDisconnect", "(Lio/telrivo/poiclib/TelrivoButton;IZ)V");
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ, __args);
		}

		/// <summary>
		/// Delegate for onGotRevision, which takes the button handle plus one int.
		/// </summary>
		static Delegate cb_onGotRevision_Lio_telrivo_poiclib_TelrivoButton_I;
#pragma warning disable 0169
		static Delegate GetOnGotRevision_Lio_telrivo_poiclib_TelrivoButton_IHandler ()
		{
			if (cb_onGotRevision_Lio_telrivo_poiclib_TelrivoButton_I == null)
				cb_onGotRevision_Lio_telrivo_poiclib_TelrivoButton_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_OnGotRevision_Lio_telrivo_poiclib_TelrivoButton_I);
			return cb_onGotRevision_Lio_telrivo_poiclib_TelrivoButton_I;
		}

		/// <summary>
		/// Forwards the int unchanged after converting the button handle.
		/// </summary>
		static void n_OnGotRevision_Lio_telrivo_poiclib_TelrivoButton_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::IO.Telrivo.Poiclib.IFlicButtonListener __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.IFlicButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.FlicButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnGotRevision (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_onGotRevision_Lio_telrivo_poiclib_TelrivoButton_I;
		/// <summary>
		/// Same two-slot layout as onConnectionFailed; only the method name tells them apart.
		/// </summary>
		public unsafe void OnGotRevision (global::IO.Telrivo.Poiclib.FlicButton p0, int p1)
		{
			if (id_onGotRevision_Lio_telrivo_poiclib_TelrivoButton_I == IntPtr.Zero)
				id_onGotRevision_Lio_telrivo_poiclib_TelrivoButton_I = JNIEnv.GetMethodID (class_ref, "onGotRevision", "(Lio/telrivo/poiclib/TelrivoButton;I)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onGotRevision_Lio_telrivo_poiclib_TelrivoButton_I, __args);
		}

		/// <summary>
		/// Delegate for onReadRemoteRssi, which has the same button-plus-two-ints shape as
		/// onBootCounterUpdated.
		/// </summary>
		static Delegate cb_onReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II;
#pragma warning disable 0169
		static Delegate GetOnReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_IIHandler ()
		{
			if (cb_onReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II == null)
				cb_onReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, int>) n_OnReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II);
			return cb_onReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II;
		}

		/// <summary>
		/// Both ints pass through in the order Java supplied them.
		/// </summary>
		static void n_OnReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2)
		{
			global::IO.Telrivo.Poiclib.IFlicButtonListener __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.IFlicButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.FlicButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnReadRemoteRssi (p0, p1, p2);
		}
#pragma warning restore 0169

		IntPtr id_onReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II;
		/// <summary>
		/// Three slots, the button plus two ints, matching the boot-counter call layout.
		/// </summary>
		public unsafe void OnReadRemoteRssi (global::IO.Telrivo.Poiclib.FlicButton p0, int p1, int p2)
		{
			if (id_onReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II == IntPtr.Zero)
				id_onReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II = JNIEnv.GetMethodID (class_ref, "onReadRemoteRssi", "(Lio/telrivo/poiclib/TelrivoButton;II)V");
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II, __args);
		}

		/// <summary>
		/// Delegate for onReady, which takes the button as its only argument, like onConnect.
		/// </summary>
		static Delegate cb_onReady_Lio_telrivo_poiclib_TelrivoButton_;
#pragma warning disable 0169
		static Delegate GetOnReady_Lio_telrivo_poiclib_TelrivoButton_Handler ()
		{
			if (cb_onReady_Lio_telrivo_poiclib_TelrivoButton_ == null)
				cb_onReady_Lio_telrivo_poiclib_TelrivoButton_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnReady_Lio_telrivo_poiclib_TelrivoButton_);
			return cb_onReady_Lio_telrivo_poiclib_TelrivoButton_;
		}

		/// <summary>
		/// Only the button handle is converted, then the call is forwarded.
		/// </summary>
		static void n_OnReady_Lio_telrivo_poiclib_TelrivoButton_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::IO.Telrivo.Poiclib.IFlicButtonListener __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.IFlicButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.FlicButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnReady (p0);
		}
#pragma warning restore 0169

		IntPtr id_onReady_Lio_telrivo_poiclib_TelrivoButton_;
		/// <summary>
		/// A single-slot call, like OnConnect.
		/// </summary>
		public unsafe void OnReady (global::IO.Telrivo.Poiclib.FlicButton p0)
		{
			if (id_onReady_Lio_telrivo_poiclib_TelrivoButton_ == IntPtr.Zero)
				id_onReady_Lio_telrivo_poiclib_TelrivoButton_ = JNIEnv.GetMethodID (class_ref, "onReady", "(Lio/telrivo/poiclib/TelrivoButton;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onReady_Lio_telrivo_poiclib_TelrivoButton_, __args);
		}

		/// <summary>
		/// Static peer-member table that names the Java listener type and binds it to this invoker.
		/// java_class_ref, JniPeerMembers and ThresholdType all read from it, and every instance
		/// shares it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new JniPeerMembers ("io/telrivo/poiclib/TelrivoButtonListener", typeof (IFlicButtonListenerInvoker));
	}

}
