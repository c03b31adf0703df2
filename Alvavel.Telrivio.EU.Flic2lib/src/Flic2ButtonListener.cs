/*
 * Lets callbacks raised on the Java side reach overridable C# methods, and lets C# code call the
 * Java implementations of those same methods. Each callback takes one path: Java calls a static n_
 * method through a delegate built lazily by its Get...Handler method, the n_ method turns raw JNI
 * handles into managed wrappers without taking ownership, and then it calls the public virtual
 * method. That virtual method, unless overridden, packs its arguments into a JNI argument array
 * and invokes the Java method through the shared _members table. The same table also supplies the
 * class handle and peer type that the base Java.Lang.Object relies on. The integer constants at
 * the end mirror Java static fields under the names given in their Register attributes.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.Text;

namespace Alvavel.Telrivio.EU.Flic2lib
{
	/// <summary>
	/// Register ties this type to the named Java class, which the runtime uses for every JNI
	/// lookup. DoNotGenerateAcw stops the Android build from emitting a Java wrapper for this class
	/// itself, because the named Java class already exists. C# subclasses still get wrappers of
	/// their own, and those wrappers are what route Java callbacks into overrides.
	/// </summary>
	[global::Android.Runtime.Register ("alvavel/telrivio/eu/flic2lib/Flic2ButtonListener", DoNotGenerateAcw=true)]
	public class Flic2ButtonListener : global::Java.Lang.Object {
		/// <summary>
		/// Each read goes through _members, so this is the same Java class handle that
		/// ThresholdClass returns and that every marshalled call in this class uses.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the shared _members table that the base class and every method below use to
		/// resolve Java methods by name and JNI signature.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, this tells the base Java.Lang.Object which Java class and
		/// managed type this wrapper stands for. The binding layer uses that pair to tell an exact
		/// Flic2ButtonListener apart from a managed subclass.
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
		/// The runtime uses this constructor to wrap a Java object that already exists, and it
		/// creates no Java object. The transfer value decides whether the wrapper takes over the
		/// given JNI reference (TransferLocalRef) or leaves it with the caller (DoNotTransfer).
		/// </summary>
		protected Flic2ButtonListener (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// The ".ctor" name with "()V" marks this as the binding of the Java no-argument
		/// constructor.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public unsafe Flic2ButtonListener () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// When the Java side created the object first and is now activating its managed peer,
			// a handle is already attached at this point. Creating a second Java instance would
			// then detach the wrapper from the object Java actually holds.
			if (Handle != IntPtr.Zero)
				return;

			// The finally block is empty because nothing allocated in this constructor needs
			// releasing on failure.
			try {
				// Construction starts with the runtime type instead of this class, so a C#
				// subclass gets an instance of its own Java wrapper class rather than a plain
				// Flic2ButtonListener. The returned report carries a new local reference.
				var __report = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
				// TransferLocalRef hands the local reference to this wrapper, which replaces it
				// with a long-lived reference of its own, so the local reference must not be used
				// again. SetHandle has to run between the Start and Finish calls so that Finish
				// sees the attached handle.
				SetHandle (__report.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the Java onAllQueuedButtonEventsProcessed callback. It is null until
		/// the first handler call and is reused afterwards. Because the field is static, the
		/// delegate, and the native entry point made from it, stays reachable for as long as Java
		/// may call it.
		/// </summary>
		static Delegate? cb_onAllQueuedButtonEventsProcessed_Lalvavel_telrivio_eu_flic2lib_Flic2Button_;
#pragma warning disable 0169
		/// <summary>
		/// No C# code calls this method. The runtime finds it by the name given as the third
		/// argument of the Register attribute on OnAllQueuedButtonEventsProcessed, so renaming
		/// either side breaks callback registration for subclasses that override that method.
		/// </summary>
		static Delegate GetOnAllQueuedButtonEventsProcessed_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Handler ()
		{
			// JNINativeWrapper.CreateDelegate wraps n_... in the runtime's exception handling, so
			// an exception thrown by a C# override is not left to unwind through Java frames. The
			// cast fixes the delegate type, whose parameters must match those of n_... exactly.
			if (cb_onAllQueuedButtonEventsProcessed_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ == null)
				cb_onAllQueuedButtonEventsProcessed_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnAllQueuedButtonEventsProcessed_Lalvavel_telrivio_eu_flic2lib_Flic2Button_);
			return cb_onAllQueuedButtonEventsProcessed_Lalvavel_telrivio_eu_flic2lib_Flic2Button_;
		}

		/// <summary>
		/// This is the entry point Java calls. jnienv and native__this come first, followed by the
		/// Java arguments in signature order. Every handle is a JNI reference owned by the call
		/// itself and released when it returns, which is why each lookup below uses DoNotTransfer.
		/// </summary>
		static void n_OnAllQueuedButtonEventsProcessed_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ (IntPtr jnienv, IntPtr native__this, IntPtr native_button)
		{
			// GetObject returns the managed peer for the Java object, and may build one through
			// the (IntPtr, JniHandleOwnership) constructor. The ! is sound because JNI never
			// invokes an instance method on a null receiver.
			Flic2ButtonListener __this = global::Java.Lang.Object.GetObject<Flic2ButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The result is nullable because the Java caller may pass null for the button.
			Flic2Button? button = global::Java.Lang.Object.GetObject<Flic2Button> (native_button, JniHandleOwnership.DoNotTransfer);
			// Java only routes this callback here for a managed subclass that overrides the
			// method, so this virtual call lands in that override.
			__this.OnAllQueuedButtonEventsProcessed (button);
		}
#pragma warning restore 0169

		/// <summary>
		/// Register names the Java method, its JNI signature (one Flic2Button object argument, V
		/// for a void return) and the handler method above. The runtime uses these three strings to
		/// connect a C# override to the Java method.
		/// </summary>
		[global::Android.Runtime.Register ("onAllQueuedButtonEventsProcessed", "(Lalvavel/telrivio/eu/flic2lib/Flic2Button;)V", "GetOnAllQueuedButtonEventsProcessed_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Handler")]
		public virtual unsafe void OnAllQueuedButtonEventsProcessed (Flic2Button? button)
		{
			try {
				// The argument array lives on the stack. Its length must equal the number of
				// parameters in the JNI signature, here one.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null button is sent as a zero handle, which Java receives as null.
				__args [0] = new JniArgumentValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
				// The lookup key is the method name plus its JNI signature. For an exact
				// Flic2ButtonListener the call is dispatched virtually in Java. For a managed
				// subclass, as when an override calls base, the call is made non-virtually against
				// this class's Java method, so it runs the Java implementation instead of
				// re-entering the override and recursing.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onAllQueuedButtonEventsProcessed.(Lalvavel/telrivio/eu/flic2lib/Flic2Button;)V", this, __args);
			} finally {
				// Keeps the button wrapper alive until the call returns. Only its raw handle sits
				// in __args, so without this the garbage collector could finalize the wrapper, and
				// release the handle, while Java is still using it.
				global::System.GC.KeepAlive (button);
			}
		}

		/// <summary>
		/// Cached delegate for onBatteryLevelUpdated, filled on first use by the handler method
		/// below it, like the other cb_ fields.
		/// </summary>
		static Delegate? cb_onBatteryLevelUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Lalvavel_telrivio_eu_flic2lib_BatteryLevel_;
#pragma warning disable 0169
		static Delegate GetOnBatteryLevelUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Lalvavel_telrivio_eu_flic2lib_BatteryLevel_Handler ()
		{
			if (cb_onBatteryLevelUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Lalvavel_telrivio_eu_flic2lib_BatteryLevel_ == null)
				cb_onBatteryLevelUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Lalvavel_telrivio_eu_flic2lib_BatteryLevel_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnBatteryLevelUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Lalvavel_telrivio_eu_flic2lib_BatteryLevel_);
			return cb_onBatteryLevelUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Lalvavel_telrivio_eu_flic2lib_BatteryLevel_;
		}

		static void n_OnBatteryLevelUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Lalvavel_telrivio_eu_flic2lib_BatteryLevel_ (IntPtr jnienv, IntPtr native__this, IntPtr native_button, IntPtr native_level)
		{
			Flic2ButtonListener __this = global::Java.Lang.Object.GetObject<Flic2ButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Flic2Button? button = global::Java.Lang.Object.GetObject<Flic2Button> (native_button, JniHandleOwnership.DoNotTransfer);
			// BatteryLevel is converted the same way as the button, as a borrowed reference that
			// the wrapper does not take ownership of.
			BatteryLevel? level = global::Java.Lang.Object.GetObject<BatteryLevel> (native_level, JniHandleOwnership.DoNotTransfer);
			__this.OnBatteryLevelUpdated (button, level);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("onBatteryLevelUpdated", "(Lalvavel/telrivio/eu/flic2lib/Flic2Button;Lalvavel/telrivio/eu/flic2lib/BatteryLevel;)V", "GetOnBatteryLevelUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Lalvavel_telrivio_eu_flic2lib_BatteryLevel_Handler")]
		public virtual unsafe void OnBatteryLevelUpdated (Flic2Button? button, BatteryLevel? level)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
				// Each object argument is converted separately, and a null for either one becomes
				// a zero handle.
				__args [1] = new JniArgumentValue ((level == null) ? IntPtr.Zero : ((global::Java.Lang.Object) level).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onBatteryLevelUpdated.(Lalvavel/telrivio/eu/flic2lib/Flic2Button;Lalvavel/telrivio/eu/flic2lib/BatteryLevel;)V", this, __args);
			} finally {
				// Both wrappers need KeepAlive, because only their raw handles were copied into
				// __args.
				global::System.GC.KeepAlive (button);
				global::System.GC.KeepAlive (level);
			}
		}

		/// <summary>
		/// The ZZJZZ suffix follows the JNI descriptor after the button: two Java booleans (Z), one
		/// long (J) and two more booleans.
		/// </summary>
		static Delegate? cb_onButtonClickOrHold_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZ;
#pragma warning disable 0169
		static Delegate GetOnButtonClickOrHold_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZHandler ()
		{
			if (cb_onButtonClickOrHold_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZ == null)
				cb_onButtonClickOrHold_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZZJZZ_V) n_OnButtonClickOrHold_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZ);
			return cb_onButtonClickOrHold_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZ;
		}

		/// <summary>
		/// Java booleans and longs arrive as plain values and need no lookup, so only the button
		/// handle is converted.
		/// </summary>
		static void n_OnButtonClickOrHold_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_button, bool wasQueued, bool lastQueued, long timestamp, bool isClick, bool isHold)
		{
			Flic2ButtonListener __this = global::Java.Lang.Object.GetObject<Flic2ButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Flic2Button? button = global::Java.Lang.Object.GetObject<Flic2Button> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnButtonClickOrHold (button, wasQueued, lastQueued, timestamp, isClick, isHold);
		}
#pragma warning restore 0169

		/// <summary>
		/// In the signature, Z is a Java boolean and J a Java long, which match C# bool and long.
		/// </summary>
		[global::Android.Runtime.Register ("onButtonClickOrHold", "(Lalvavel/telrivio/eu/flic2lib/Flic2Button;ZZJZZ)V", "GetOnButtonClickOrHold_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZHandler")]
		public virtual unsafe void OnButtonClickOrHold (Flic2Button? button, bool wasQueued, bool lastQueued, long timestamp, bool isClick, bool isHold)
		{
			try {
				// The six slots are in JNI order: button, wasQueued, lastQueued, timestamp,
				// isClick, isHold. Swapping two boolean slots here would pass values to the wrong
				// Java parameters with no error, because nothing checks a JniArgumentValue against
				// the signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
				__args [1] = new JniArgumentValue (wasQueued);
				__args [2] = new JniArgumentValue (lastQueued);
				__args [3] = new JniArgumentValue (timestamp);
				__args [4] = new JniArgumentValue (isClick);
				__args [5] = new JniArgumentValue (isHold);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onButtonClickOrHold.(Lalvavel/telrivio/eu/flic2lib/Flic2Button;ZZJZZ)V", this, __args);
			} finally {
				// Only the button needs KeepAlive, because the other arguments are plain values
				// already copied into __args.
				global::System.GC.KeepAlive (button);
			}
		}

		/// <summary>
		/// Cached delegate for onButtonSingleOrDoubleClick. It shares its delegate type with the
		/// click-or-hold and up-or-down callbacks, but each callback keeps its own cache.
		/// </summary>
		static Delegate? cb_onButtonSingleOrDoubleClick_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZ;
#pragma warning disable 0169
		static Delegate GetOnButtonSingleOrDoubleClick_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZHandler ()
		{
			if (cb_onButtonSingleOrDoubleClick_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZ == null)
				cb_onButtonSingleOrDoubleClick_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZZJZZ_V) n_OnButtonSingleOrDoubleClick_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZ);
			return cb_onButtonSingleOrDoubleClick_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZ;
		}

		/// <summary>
		/// The parameters match n_OnButtonClickOrHold except for the names of the last two flags.
		/// </summary>
		static void n_OnButtonSingleOrDoubleClick_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_button, bool wasQueued, bool lastQueued, long timestamp, bool isSingleClick, bool isDoubleClick)
		{
			Flic2ButtonListener __this = global::Java.Lang.Object.GetObject<Flic2ButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Flic2Button? button = global::Java.Lang.Object.GetObject<Flic2Button> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnButtonSingleOrDoubleClick (button, wasQueued, lastQueued, timestamp, isSingleClick, isDoubleClick);
		}
#pragma warning restore 0169

		/// <summary>
		/// This method has the same JNI signature as OnButtonClickOrHold, so _members tells the two
		/// apart only by method name.
		/// </summary>
		[global::Android.Runtime.Register ("onButtonSingleOrDoubleClick", "(Lalvavel/telrivio/eu/flic2lib/Flic2Button;ZZJZZ)V", "GetOnButtonSingleOrDoubleClick_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZHandler")]
		public virtual unsafe void OnButtonSingleOrDoubleClick (Flic2Button? button, bool wasQueued, bool lastQueued, long timestamp, bool isSingleClick, bool isDoubleClick)
		{
			try {
				// The six slots end with isSingleClick and then isDoubleClick, in the order the
				// signature gives.
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
				__args [1] = new JniArgumentValue (wasQueued);
				__args [2] = new JniArgumentValue (lastQueued);
				__args [3] = new JniArgumentValue (timestamp);
				__args [4] = new JniArgumentValue (isSingleClick);
				__args [5] = new JniArgumentValue (isDoubleClick);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onButtonSingleOrDoubleClick.(Lalvavel/telrivio/eu/flic2lib/Flic2Button;ZZJZZ)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (button);
			}
		}

		/// <summary>
		/// The ZZJZZZ suffix has one more boolean than the other click callbacks, so this entry
		/// needs its own delegate type.
		/// </summary>
		static Delegate? cb_onButtonSingleOrDoubleClickOrHold_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZZ;
#pragma warning disable 0169
		static Delegate GetOnButtonSingleOrDoubleClickOrHold_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZZHandler ()
		{
			if (cb_onButtonSingleOrDoubleClickOrHold_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZZ == null)
				cb_onButtonSingleOrDoubleClickOrHold_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZZJZZZ_V) n_OnButtonSingleOrDoubleClickOrHold_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZZ);
			return cb_onButtonSingleOrDoubleClickOrHold_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZZ;
		}

		/// <summary>
		/// The parameters follow the JNI order: button, wasQueued, lastQueued, timestamp,
		/// isSingleClick, isDoubleClick, isHold.
		/// </summary>
		static void n_OnButtonSingleOrDoubleClickOrHold_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_button, bool wasQueued, bool lastQueued, long timestamp, bool isSingleClick, bool isDoubleClick, bool isHold)
		{
			Flic2ButtonListener __this = global::Java.Lang.Object.GetObject<Flic2ButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Flic2Button? button = global::Java.Lang.Object.GetObject<Flic2Button> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnButtonSingleOrDoubleClickOrHold (button, wasQueued, lastQueued, timestamp, isSingleClick, isDoubleClick, isHold);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("onButtonSingleOrDoubleClickOrHold", "(Lalvavel/telrivio/eu/flic2lib/Flic2Button;ZZJZZZ)V", "GetOnButtonSingleOrDoubleClickOrHold_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZZHandler")]
		public virtual unsafe void OnButtonSingleOrDoubleClickOrHold (Flic2Button? button, bool wasQueued, bool lastQueued, long timestamp, bool isSingleClick, bool isDoubleClick, bool isHold)
		{
			try {
				// Seven slots are needed, with isHold last. The array length and the signature
				// string must change together if a parameter is added.
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
				__args [1] = new JniArgumentValue (wasQueued);
				__args [2] = new JniArgumentValue (lastQueued);
				__args [3] = new JniArgumentValue (timestamp);
				__args [4] = new JniArgumentValue (isSingleClick);
				__args [5] = new JniArgumentValue (isDoubleClick);
				__args [6] = new JniArgumentValue (isHold);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onButtonSingleOrDoubleClickOrHold.(Lalvavel/telrivio/eu/flic2lib/Flic2Button;ZZJZZZ)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (button);
			}
		}

		/// <summary>
		/// Cached delegate for onButtonUpOrDown, built lazily like the others.
		/// </summary>
		static Delegate? cb_onButtonUpOrDown_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZ;
#pragma warning disable 0169
		static Delegate GetOnButtonUpOrDown_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZHandler ()
		{
			if (cb_onButtonUpOrDown_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZ == null)
				cb_onButtonUpOrDown_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZZJZZ_V) n_OnButtonUpOrDown_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZ);
			return cb_onButtonUpOrDown_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZ;
		}

		/// <summary>
		/// isUp and isDown arrive in positions five and six of the Java call, after the timestamp.
		/// </summary>
		static void n_OnButtonUpOrDown_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_button, bool wasQueued, bool lastQueued, long timestamp, bool isUp, bool isDown)
		{
			Flic2ButtonListener __this = global::Java.Lang.Object.GetObject<Flic2ButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Flic2Button? button = global::Java.Lang.Object.GetObject<Flic2Button> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnButtonUpOrDown (button, wasQueued, lastQueued, timestamp, isUp, isDown);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("onButtonUpOrDown", "(Lalvavel/telrivio/eu/flic2lib/Flic2Button;ZZJZZ)V", "GetOnButtonUpOrDown_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ZZJZZHandler")]
		public virtual unsafe void OnButtonUpOrDown (Flic2Button? button, bool wasQueued, bool lastQueued, long timestamp, bool isUp, bool isDown)
		{
			try {
				// The slot order matches the ZZJZZ descriptor: button, wasQueued, lastQueued,
				// timestamp, isUp, isDown.
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
				__args [1] = new JniArgumentValue (wasQueued);
				__args [2] = new JniArgumentValue (lastQueued);
				__args [3] = new JniArgumentValue (timestamp);
				__args [4] = new JniArgumentValue (isUp);
				__args [5] = new JniArgumentValue (isDown);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onButtonUpOrDown.(Lalvavel/telrivio/eu/flic2lib/Flic2Button;ZZJZZ)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (button);
			}
		}

		/// <summary>
		/// Cached delegate for onConnect, one of several single-button callbacks that share a
		/// delegate type but keep separate caches.
		/// </summary>
		static Delegate? cb_onConnect_Lalvavel_telrivio_eu_flic2lib_Flic2Button_;
#pragma warning disable 0169
		static Delegate GetOnConnect_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Handler ()
		{
			if (cb_onConnect_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ == null)
				cb_onConnect_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnConnect_Lalvavel_telrivio_eu_flic2lib_Flic2Button_);
			return cb_onConnect_Lalvavel_telrivio_eu_flic2lib_Flic2Button_;
		}

		/// <summary>
		/// Only the button handle needs converting before the override runs.
		/// </summary>
		static void n_OnConnect_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ (IntPtr jnienv, IntPtr native__this, IntPtr native_button)
		{
			Flic2ButtonListener __this = global::Java.Lang.Object.GetObject<Flic2ButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Flic2Button? button = global::Java.Lang.Object.GetObject<Flic2Button> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnConnect (button);
		}
#pragma warning restore 0169

		/// <summary>
		/// The signature takes one Flic2Button object and returns void.
		/// </summary>
		[global::Android.Runtime.Register ("onConnect", "(Lalvavel/telrivio/eu/flic2lib/Flic2Button;)V", "GetOnConnect_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Handler")]
		public virtual unsafe void OnConnect (Flic2Button? button)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onConnect.(Lalvavel/telrivio/eu/flic2lib/Flic2Button;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (button);
			}
		}

		/// <summary>
		/// Cached delegate for onDisconnect, which has the same shape as onConnect.
		/// </summary>
		static Delegate? cb_onDisconnect_Lalvavel_telrivio_eu_flic2lib_Flic2Button_;
#pragma warning disable 0169
		static Delegate GetOnDisconnect_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Handler ()
		{
			if (cb_onDisconnect_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ == null)
				cb_onDisconnect_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnDisconnect_Lalvavel_telrivio_eu_flic2lib_Flic2Button_);
			return cb_onDisconnect_Lalvavel_telrivio_eu_flic2lib_Flic2Button_;
		}

		static void n_OnDisconnect_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ (IntPtr jnienv, IntPtr native__this, IntPtr native_button)
		{
			Flic2ButtonListener __this = global::Java.Lang.Object.GetObject<Flic2ButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Flic2Button? button = global::Java.Lang.Object.GetObject<Flic2Button> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnDisconnect (button);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("onDisconnect", "(Lalvavel/telrivio/eu/flic2lib/Flic2Button;)V", "GetOnDisconnect_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Handler")]
		public virtual unsafe void OnDisconnect (Flic2Button? button)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onDisconnect.(Lalvavel/telrivio/eu/flic2lib/Flic2Button;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (button);
			}
		}

		/// <summary>
		/// The II suffix marks the two Java int parameters that follow the button.
		/// </summary>
		static Delegate? cb_onFailure_Lalvavel_telrivio_eu_flic2lib_Flic2Button_II;
#pragma warning disable 0169
		static Delegate GetOnFailure_Lalvavel_telrivio_eu_flic2lib_Flic2Button_IIHandler ()
		{
			if (cb_onFailure_Lalvavel_telrivio_eu_flic2lib_Flic2Button_II == null)
				cb_onFailure_Lalvavel_telrivio_eu_flic2lib_Flic2Button_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLII_V) n_OnFailure_Lalvavel_telrivio_eu_flic2lib_Flic2Button_II);
			return cb_onFailure_Lalvavel_telrivio_eu_flic2lib_Flic2Button_II;
		}

		/// <summary>
		/// errorCode and subCode arrive as Java ints (I) and are forwarded unchanged, and no code
		/// here maps them to the constants below.
		/// </summary>
		static void n_OnFailure_Lalvavel_telrivio_eu_flic2lib_Flic2Button_II (IntPtr jnienv, IntPtr native__this, IntPtr native_button, int errorCode, int subCode)
		{
			Flic2ButtonListener __this = global::Java.Lang.Object.GetObject<Flic2ButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Flic2Button? button = global::Java.Lang.Object.GetObject<Flic2Button> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnFailure (button, errorCode, subCode);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("onFailure", "(Lalvavel/telrivio/eu/flic2lib/Flic2Button;II)V", "GetOnFailure_Lalvavel_telrivio_eu_flic2lib_Flic2Button_IIHandler")]
		public virtual unsafe void OnFailure (Flic2Button? button, int errorCode, int subCode)
		{
			try {
				// Three slots: the button handle, then errorCode, then subCode.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
				__args [1] = new JniArgumentValue (errorCode);
				__args [2] = new JniArgumentValue (subCode);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onFailure.(Lalvavel/telrivio/eu/flic2lib/Flic2Button;II)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (button);
			}
		}

		/// <summary>
		/// Cached delegate for onFirmwareVersionUpdated, whose single extra parameter is a Java
		/// int.
		/// </summary>
		static Delegate? cb_onFirmwareVersionUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_I;
#pragma warning disable 0169
		static Delegate GetOnFirmwareVersionUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_IHandler ()
		{
			if (cb_onFirmwareVersionUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_I == null)
				cb_onFirmwareVersionUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_OnFirmwareVersionUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_I);
			return cb_onFirmwareVersionUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_I;
		}

		/// <summary>
		/// newVersion is a Java int and reaches the override unchanged.
		/// </summary>
		static void n_OnFirmwareVersionUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_I (IntPtr jnienv, IntPtr native__this, IntPtr native_button, int newVersion)
		{
			Flic2ButtonListener __this = global::Java.Lang.Object.GetObject<Flic2ButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Flic2Button? button = global::Java.Lang.Object.GetObject<Flic2Button> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnFirmwareVersionUpdated (button, newVersion);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("onFirmwareVersionUpdated", "(Lalvavel/telrivio/eu/flic2lib/Flic2Button;I)V", "GetOnFirmwareVersionUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_IHandler")]
		public virtual unsafe void OnFirmwareVersionUpdated (Flic2Button? button, int newVersion)
		{
			try {
				// Two slots: the button handle, then newVersion.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
				__args [1] = new JniArgumentValue (newVersion);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onFirmwareVersionUpdated.(Lalvavel/telrivio/eu/flic2lib/Flic2Button;I)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (button);
			}
		}

		/// <summary>
		/// Cached delegate for onNameUpdated, whose second parameter is a java.lang.String
		/// reference.
		/// </summary>
		static Delegate? cb_onNameUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnNameUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Ljava_lang_String_Handler ()
		{
			if (cb_onNameUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Ljava_lang_String_ == null)
				cb_onNameUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnNameUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Ljava_lang_String_);
			return cb_onNameUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Ljava_lang_String_;
		}

		static void n_OnNameUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_button, IntPtr native_newName)
		{
			Flic2ButtonListener __this = global::Java.Lang.Object.GetObject<Flic2ButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Flic2Button? button = global::Java.Lang.Object.GetObject<Flic2Button> (native_button, JniHandleOwnership.DoNotTransfer);
			// The Java string's contents are copied into a managed string, and the JNI reference
			// itself is not kept.
			string? newName = global::Android.Runtime.JNIEnv.GetString (native_newName, JniHandleOwnership.DoNotTransfer);
			__this.OnNameUpdated (button, newName);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("onNameUpdated", "(Lalvavel/telrivio/eu/flic2lib/Flic2Button;Ljava/lang/String;)V", "GetOnNameUpdated_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Ljava_lang_String_Handler")]
		public virtual unsafe void OnNameUpdated (Flic2Button? button, string? newName)
		{
			// The Java string is created before the try, so the finally can always release it,
			// even when the call throws.
			IntPtr native_newName = global::Android.Runtime.JNIEnv.NewString (newName);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
				__args [1] = new JniArgumentValue (native_newName);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onNameUpdated.(Lalvavel/telrivio/eu/flic2lib/Flic2Button;Ljava/lang/String;)V", this, __args);
			} finally {
				// Releases the string's local reference once the call returns. Local references
				// build up until the native frame ends, so skipping this on a long-lived thread
				// could fill the local reference table.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_newName);
				// Only the button needs KeepAlive; the string is handled by the DeleteLocalRef
				// above.
				global::System.GC.KeepAlive (button);
			}
		}

		/// <summary>
		/// The J suffix marks the single Java long that follows the button.
		/// </summary>
		static Delegate? cb_onReady_Lalvavel_telrivio_eu_flic2lib_Flic2Button_J;
#pragma warning disable 0169
		static Delegate GetOnReady_Lalvavel_telrivio_eu_flic2lib_Flic2Button_JHandler ()
		{
			if (cb_onReady_Lalvavel_telrivio_eu_flic2lib_Flic2Button_J == null)
				cb_onReady_Lalvavel_telrivio_eu_flic2lib_Flic2Button_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLJ_V) n_OnReady_Lalvavel_telrivio_eu_flic2lib_Flic2Button_J);
			return cb_onReady_Lalvavel_telrivio_eu_flic2lib_Flic2Button_J;
		}

		/// <summary>
		/// timestamp is a 64-bit Java long and maps directly to C# long.
		/// </summary>
		static void n_OnReady_Lalvavel_telrivio_eu_flic2lib_Flic2Button_J (IntPtr jnienv, IntPtr native__this, IntPtr native_button, long timestamp)
		{
			Flic2ButtonListener __this = global::Java.Lang.Object.GetObject<Flic2ButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Flic2Button? button = global::Java.Lang.Object.GetObject<Flic2Button> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnReady (button, timestamp);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("onReady", "(Lalvavel/telrivio/eu/flic2lib/Flic2Button;J)V", "GetOnReady_Lalvavel_telrivio_eu_flic2lib_Flic2Button_JHandler")]
		public virtual unsafe void OnReady (Flic2Button? button, long timestamp)
		{
			try {
				// Two slots: the button handle, then the timestamp.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
				__args [1] = new JniArgumentValue (timestamp);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onReady.(Lalvavel/telrivio/eu/flic2lib/Flic2Button;J)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (button);
			}
		}

		/// <summary>
		/// Cached delegate for onUnpaired, the last of the single-button callbacks.
		/// </summary>
		static Delegate? cb_onUnpaired_Lalvavel_telrivio_eu_flic2lib_Flic2Button_;
#pragma warning disable 0169
		static Delegate GetOnUnpaired_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Handler ()
		{
			if (cb_onUnpaired_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ == null)
				cb_onUnpaired_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnUnpaired_Lalvavel_telrivio_eu_flic2lib_Flic2Button_);
			return cb_onUnpaired_Lalvavel_telrivio_eu_flic2lib_Flic2Button_;
		}

		/// <summary>
		/// Like onConnect and onDisconnect, this only converts the button before calling the
		/// override.
		/// </summary>
		static void n_OnUnpaired_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ (IntPtr jnienv, IntPtr native__this, IntPtr native_button)
		{
			Flic2ButtonListener __this = global::Java.Lang.Object.GetObject<Flic2ButtonListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Flic2Button? button = global::Java.Lang.Object.GetObject<Flic2Button> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnUnpaired (button);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("onUnpaired", "(Lalvavel/telrivio/eu/flic2lib/Flic2Button;)V", "GetOnUnpaired_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Handler")]
		public virtual unsafe void OnUnpaired (Flic2Button? button)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onUnpaired.(Lalvavel/telrivio/eu/flic2lib/Flic2Button;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (button);
			}
		}

		/// <summary>
		/// Every member in this class shares this table. It is built once from the Java class path
		/// and the managed type, then resolves and caches the Java class and method IDs that the
		/// calls above look up by name and signature. Its class path must match the one in the
		/// Register attribute on the class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("alvavel/telrivio/eu/flic2lib/Flic2ButtonListener", typeof (Flic2ButtonListener));



		/// <summary>
		/// Each constant is a C# const, so its value is copied into every assembly compiled against
		/// it. Changing a value here does not update callers that were already built.
		/// </summary>
		[Register ("FAILURE_APP_CREDENTIALS_NOT_MATCHING_DENIED_BY_APP")]
		public const int FailureAppCredentialsNotMatchingDeniedByApp = (int) 11;

		[Register ("FAILURE_APP_CREDENTIALS_NOT_MATCHING_DENIED_BY_BUTTON")]
		public const int FailureAppCredentialsNotMatchingDeniedByButton = (int) 10;

		[Register ("FAILURE_BUTTON_NOT_IN_PAIRABLE_MODE")]
		public const int FailureButtonNotInPairableMode = (int) 50;

		[Register ("FAILURE_FULL_VERIFY_FAILED_WITH_UNKNOWN_RESULT_CODE")]
		public const int FailureFullVerifyFailedWithUnknownResultCode = (int) 18;

		[Register ("FAILURE_GATT_CONNECT_ANDROID_ERROR")]
		public const int FailureGattConnectAndroidError = (int) 17;

		[Register ("FAILURE_GENUINE_CHECK_FAILED")]
		public const int FailureGenuineCheckFailed = (int) 12;

		/// <summary>
		/// The four constants with SUBCODE in their names take the values 0 to 3, which overlap
		/// none of the other constants in this class.
		/// </summary>
		[Register ("FAILURE_GENUINE_CHECK_FAILED_SUBCODE_INVALID_CALCULATED_SIGNATURE")]
		public const int FailureGenuineCheckFailedSubcodeInvalidCalculatedSignature = (int) 3;

		[Register ("FAILURE_GENUINE_CHECK_FAILED_SUBCODE_INVALID_CERTIFICATE")]
		public const int FailureGenuineCheckFailedSubcodeInvalidCertificate = (int) 1;

		[Register ("FAILURE_GENUINE_CHECK_FAILED_SUBCODE_INVALID_VERIFIER")]
		public const int FailureGenuineCheckFailedSubcodeInvalidVerifier = (int) 2;

		[Register ("FAILURE_GENUINE_CHECK_FAILED_SUBCODE_UNEXPECTED_BD_ADDR")]
		public const int FailureGenuineCheckFailedSubcodeUnexpectedBdAddr = (int) 0;

		[Register ("FAILURE_PACKET_SIGNATURE_MISMATCH")]
		public const int FailurePacketSignatureMismatch = (int) 14;

		[Register ("FAILURE_QUICK_VERIFY_SIGNATURE_MISMATCH")]
		public const int FailureQuickVerifySignatureMismatch = (int) 13;

		[Register ("FAILURE_SERVICE_DISCOVERY_UNEXPECTED_GATT_DB")]
		public const int FailureServiceDiscoveryUnexpectedGattDb = (int) 16;

		/// <summary>
		/// Register names the Java static field this constant mirrors. The value is fixed here at
		/// build time and is never read from Java at run time.
		/// </summary>
		[Register ("FAILURE_TOO_MANY_APPS_CONNECTED")]
		public const int FailureTooManyAppsConnected = (int) 15;
	}
}
