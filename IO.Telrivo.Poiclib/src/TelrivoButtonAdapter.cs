/*
 * Exposes a Java listener class to C# as a Java.Lang.Object peer that implements
 * IFlicButtonListener, with one overridable method per button event such as connect, ready,
 * disconnect, clicks, holds, up/down, revision, RSSI and boot counter. Calls travel both ways.
 * When Java fires an event on an instance with a managed subclass, the matching n_ entry point
 * resolves the managed peers and invokes the virtual C# method. When that method is not
 * overridden, or an override calls base, it forwards the arguments back to the Java method through
 * _members. Each event's Register attribute ties the Java name and JNI signature to a Get…Handler
 * method that lazily creates and caches the delegate for its n_ entry point.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace IO.Telrivo.Poiclib {

	/// <summary>
	/// DoNotGenerateAcw=true means no Java wrapper class is produced for this type. The Java class
	/// io/telrivo/poiclib/TelrivoButtonAdapter named here must already exist, and the Java classes
	/// of managed subclasses extend it.
	/// </summary>
	[global::Android.Runtime.Register ("io/telrivo/poiclib/TelrivoButtonAdapter", DoNotGenerateAcw=true)]
	public class TelrivoButtonAdapter : global::Java.Lang.Object, global::IO.Telrivo.Poiclib.IFlicButtonListener {

		// Metadata.xml XPath class reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoButtonAdapter']"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe TelrivoButtonAdapter () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor was given IntPtr.Zero. A non-zero Handle here means the runtime
			// already attached this object to an existing Java instance, for example when Java
			// created it and activated the managed peer, so no second Java object is created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;
			// Passing the runtime type rather than typeof(TelrivoButtonAdapter) lets a managed
			// subclass get an instance of its own Java class, whose no-argument "()V" constructor
			// runs afterwards.
			global::Java.Interop.JniObjectReference native__p0 = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			// TransferLocalRef hands the new local JNI reference to this object to own. The handle
			// must be set before FinishCreateInstance so that any callback made during the Java
			// constructor finds this managed peer.
			base.SetHandle (native__p0.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java "()V" constructor on the instance allocated above, completing the
			// pairing of Java object and managed peer.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Holds the delegate for the JNI entry point once it is created. The static field also
		/// keeps the delegate reachable for as long as Java may call it.
		/// </summary>
		static Delegate cb_onBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II;
		/// <summary>
		/// Named by the third argument of the Register attribute on OnBootCounterUpdated. The
		/// runtime calls it when a managed subclass overrides that method, to bind the Java
		/// callback to n_OnBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II.
		/// </summary>
		static Delegate GetOnBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_IIHandler ()
		{
			// The first call builds the delegate and later calls reuse it.
			// JNINativeWrapper.CreateDelegate wraps the static method so it can be called from
			// Java through JNI.
			if (cb_onBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II == null)
				cb_onBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, int>) n_OnBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II);
			return cb_onBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II;
		}

		/// <summary>
		/// Entry point Java calls through JNI. jnienv is the JNI environment, and native__this is
		/// the Java adapter whose managed peer handles the event.
		/// </summary>
		static void n_OnBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II (IntPtr jnienv, IntPtr native__this, IntPtr native_button, int oldValue, int newValue)
		{
			// DoNotTransfer is used because these references belong to the Java caller. GetObject
			// finds the existing managed peer for native__this, or creates one, without releasing
			// the Java reference.
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A zero native_button yields a null FlicButton, which is passed on as is.
			global::IO.Telrivo.Poiclib.FlicButton button = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_button, JniHandleOwnership.DoNotTransfer);
			// Virtual dispatch reaches the managed subclass override. The two ints arrive
			// unchanged, so oldValue 3 and newValue 4 from Java are 3 and 4 here.
			__this.OnBootCounterUpdated (button, oldValue, newValue);
		}

		/// <summary>
		/// The JNI signature (Lio/telrivo/poiclib/TelrivoButton;II)V reads as one TelrivoButton
		/// object and two ints, returning void. It must match the Java method exactly, or the
		/// method lookup fails when the call is made.
		/// </summary>
		[global::Android.Runtime.Register ("onBootCounterUpdated", "(Lio/telrivo/poiclib/TelrivoButton;II)V", "GetOnBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_IIHandler")]
		public virtual unsafe void OnBootCounterUpdated (global::IO.Telrivo.Poiclib.FlicButton button, int oldValue, int newValue)
		{
			// The "name.signature" key that _members uses to find and cache the Java method ID.
			const string __id = "onBootCounterUpdated.(Lio/telrivo/poiclib/TelrivoButton;II)V";
			// Three slots, one per Java parameter in signature order. stackalloc keeps them on the
			// stack for the length of the call.
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			// A null button is sent as IntPtr.Zero, which Java receives as null.
			__args [0] = new JniArgumentValue ((object) button == null ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
			__args [1] = new JniArgumentValue (oldValue);
			__args [2] = new JniArgumentValue (newValue);
			// InvokeVirtualVoidMethod calls the Java method virtually when this object is exactly
			// TelrivoButtonAdapter, and non-virtually on this class's Java method for a subclass.
			// An override that calls base therefore reaches the Java implementation instead of
			// looping back into itself through Java dispatch.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			// Keeps button reachable until the JNI call returns, so its Java reference cannot be
			// released while Java is still using it.
			GC.KeepAlive (button);
		}

		/// <summary>
		/// Cached delegate for the click-or-hold entry point, built once by the handler method
		/// below.
		/// </summary>
		static Delegate cb_onButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
		/// <summary>
		/// Same lazy pattern as the boot-counter handler. This one is bound when a subclass
		/// overrides OnButtonClickOrHold.
		/// </summary>
		static Delegate GetOnButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZHandler ()
		{
			if (cb_onButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ == null)
				cb_onButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool, int, bool, bool>) n_OnButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ);
			return cb_onButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
		}

		/// <summary>
		/// Forwards the Java arguments unchanged. JNI boolean (Z) maps to bool and JNI int (I) maps
		/// to int.
		/// </summary>
		static void n_OnButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_button, bool wasQueued, int timeDiff, bool isClick, bool isHold)
		{
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.FlicButton button = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnButtonClickOrHold (button, wasQueued, timeDiff, isClick, isHold);
		}

		/// <summary>
		/// After the button, ZIZZ means boolean wasQueued, int timeDiff, boolean isClick and
		/// boolean isHold, in that order. The __args slots below follow the same order.
		/// </summary>
		[global::Android.Runtime.Register ("onButtonClickOrHold", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V", "GetOnButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZHandler")]
		public virtual unsafe void OnButtonClickOrHold (global::IO.Telrivo.Poiclib.FlicButton button, bool wasQueued, int timeDiff, bool isClick, bool isHold)
		{
			const string __id = "onButtonClickOrHold.(Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V";
			// Five slots: the button plus the four values of ZIZZ.
			JniArgumentValue* __args = stackalloc JniArgumentValue [5];
			__args [0] = new JniArgumentValue ((object) button == null ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
			__args [1] = new JniArgumentValue (wasQueued);
			__args [2] = new JniArgumentValue (timeDiff);
			__args [3] = new JniArgumentValue (isClick);
			__args [4] = new JniArgumentValue (isHold);
			// Dispatches the same way as OnBootCounterUpdated, so a subclass calling base reaches
			// the Java method.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			GC.KeepAlive (button);
		}

		/// <summary>
		/// Cached delegate for the single-or-double-click entry point.
		/// </summary>
		static Delegate cb_onButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
		static Delegate GetOnButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZHandler ()
		{
			if (cb_onButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ == null)
				cb_onButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool, int, bool, bool>) n_OnButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ);
			return cb_onButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
		}

		/// <summary>
		/// The two trailing flags are passed through as isSingleClick and isDoubleClick. Nothing
		/// here checks how they relate to each other.
		/// </summary>
		static void n_OnButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_button, bool wasQueued, int timeDiff, bool isSingleClick, bool isDoubleClick)
		{
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.FlicButton button = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnButtonSingleOrDoubleClick (button, wasQueued, timeDiff, isSingleClick, isDoubleClick);
		}

		/// <summary>
		/// Same ZIZZ shape as OnButtonClickOrHold, so the two differ only by Java method name.
		/// Swapping their __id strings would route events to the wrong Java method without any type
		/// error.
		/// </summary>
		[global::Android.Runtime.Register ("onButtonSingleOrDoubleClick", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V", "GetOnButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZHandler")]
		public virtual unsafe void OnButtonSingleOrDoubleClick (global::IO.Telrivo.Poiclib.FlicButton button, bool wasQueued, int timeDiff, bool isSingleClick, bool isDoubleClick)
		{
			const string __id = "onButtonSingleOrDoubleClick.(Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V";
			// Five slots: the button, wasQueued, timeDiff and the two click flags.
			JniArgumentValue* __args = stackalloc JniArgumentValue [5];
			__args [0] = new JniArgumentValue ((object) button == null ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
			__args [1] = new JniArgumentValue (wasQueued);
			__args [2] = new JniArgumentValue (timeDiff);
			__args [3] = new JniArgumentValue (isSingleClick);
			__args [4] = new JniArgumentValue (isDoubleClick);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			GC.KeepAlive (button);
		}

		/// <summary>
		/// Cached delegate for the entry point that carries three event flags.
		/// </summary>
		static Delegate cb_onButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ;
		/// <summary>
		/// Lazy handler, bound when a subclass overrides OnButtonSingleOrDoubleClickOrHold.
		/// </summary>
		static Delegate GetOnButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZHandler ()
		{
			if (cb_onButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ == null)
				cb_onButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool, int, bool, bool, bool>) n_OnButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ);
			return cb_onButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ;
		}

		/// <summary>
		/// The delegate has eight parameters: the two JNI pointers, the button, then the five
		/// values of ZIZZZ.
		/// </summary>
		static void n_OnButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_button, bool wasQueued, int timeDiff, bool isSingleClick, bool isDoubleClick, bool isHold)
		{
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.FlicButton button = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnButtonSingleOrDoubleClickOrHold (button, wasQueued, timeDiff, isSingleClick, isDoubleClick, isHold);
		}

		/// <summary>
		/// ZIZZZ adds a third boolean, isHold, after isSingleClick and isDoubleClick.
		/// </summary>
		[global::Android.Runtime.Register ("onButtonSingleOrDoubleClickOrHold", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZZ)V", "GetOnButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZHandler")]
		public virtual unsafe void OnButtonSingleOrDoubleClickOrHold (global::IO.Telrivo.Poiclib.FlicButton button, bool wasQueued, int timeDiff, bool isSingleClick, bool isDoubleClick, bool isHold)
		{
			const string __id = "onButtonSingleOrDoubleClickOrHold.(Lio/telrivo/poiclib/TelrivoButton;ZIZZZ)V";
			// Six slots. Index 5 holds isHold, the last entry of the signature.
			JniArgumentValue* __args = stackalloc JniArgumentValue [6];
			__args [0] = new JniArgumentValue ((object) button == null ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
			__args [1] = new JniArgumentValue (wasQueued);
			__args [2] = new JniArgumentValue (timeDiff);
			__args [3] = new JniArgumentValue (isSingleClick);
			__args [4] = new JniArgumentValue (isDoubleClick);
			__args [5] = new JniArgumentValue (isHold);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			GC.KeepAlive (button);
		}

		/// <summary>
		/// Cached delegate for the button up/down entry point.
		/// </summary>
		static Delegate cb_onButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
		static Delegate GetOnButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZHandler ()
		{
			if (cb_onButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ == null)
				cb_onButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool, int, bool, bool>) n_OnButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ);
			return cb_onButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
		}

		/// <summary>
		/// isUp and isDown arrive as separate flags, in that order.
		/// </summary>
		static void n_OnButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_button, bool wasQueued, int timeDiff, bool isUp, bool isDown)
		{
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.FlicButton button = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnButtonUpOrDown (button, wasQueued, timeDiff, isUp, isDown);
		}

		/// <summary>
		/// Same ZIZZ signature shape as the click methods, with the two flags read as isUp and
		/// isDown.
		/// </summary>
		[global::Android.Runtime.Register ("onButtonUpOrDown", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V", "GetOnButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZHandler")]
		public virtual unsafe void OnButtonUpOrDown (global::IO.Telrivo.Poiclib.FlicButton button, bool wasQueued, int timeDiff, bool isUp, bool isDown)
		{
			const string __id = "onButtonUpOrDown.(Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [5];
			__args [0] = new JniArgumentValue ((object) button == null ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
			__args [1] = new JniArgumentValue (wasQueued);
			__args [2] = new JniArgumentValue (timeDiff);
			__args [3] = new JniArgumentValue (isUp);
			__args [4] = new JniArgumentValue (isDown);
			// Non-virtual for subclasses, as in the other forwarding methods.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			GC.KeepAlive (button);
		}

		/// <summary>
		/// The name ends in an underscore because the signature has no arguments after the button.
		/// </summary>
		static Delegate cb_onConnect_Lio_telrivo_poiclib_TelrivoButton_;
		static Delegate GetOnConnect_Lio_telrivo_poiclib_TelrivoButton_Handler ()
		{
			if (cb_onConnect_Lio_telrivo_poiclib_TelrivoButton_ == null)
				cb_onConnect_Lio_telrivo_poiclib_TelrivoButton_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnConnect_Lio_telrivo_poiclib_TelrivoButton_);
			return cb_onConnect_Lio_telrivo_poiclib_TelrivoButton_;
		}

		/// <summary>
		/// Only the button crosses over, so the delegate type is Action&lt;IntPtr, IntPtr,
		/// IntPtr&gt;.
		/// </summary>
		static void n_OnConnect_Lio_telrivo_poiclib_TelrivoButton_ (IntPtr jnienv, IntPtr native__this, IntPtr native_button)
		{
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.FlicButton button = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnConnect (button);
		}

		/// <summary>
		/// (Lio/telrivo/poiclib/TelrivoButton;)V is a single object argument with no return value.
		/// </summary>
		[global::Android.Runtime.Register ("onConnect", "(Lio/telrivo/poiclib/TelrivoButton;)V", "GetOnConnect_Lio_telrivo_poiclib_TelrivoButton_Handler")]
		public virtual unsafe void OnConnect (global::IO.Telrivo.Poiclib.FlicButton button)
		{
			const string __id = "onConnect.(Lio/telrivo/poiclib/TelrivoButton;)V";
			// One slot, for the button handle.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((object) button == null ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			GC.KeepAlive (button);
		}

		/// <summary>
		/// Cached delegate for the connection-failure entry point.
		/// </summary>
		static Delegate cb_onConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I;
		static Delegate GetOnConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_IHandler ()
		{
			if (cb_onConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I == null)
				cb_onConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_OnConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I);
			return cb_onConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I;
		}

		/// <summary>
		/// status is an int code passed through as received.
		/// </summary>
		static void n_OnConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I (IntPtr jnienv, IntPtr native__this, IntPtr native_button, int status)
		{
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.FlicButton button = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnConnectionFailed (button, status);
		}

		[global::Android.Runtime.Register ("onConnectionFailed", "(Lio/telrivo/poiclib/TelrivoButton;I)V", "GetOnConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_IHandler")]
		public virtual unsafe void OnConnectionFailed (global::IO.Telrivo.Poiclib.FlicButton button, int status)
		{
			const string __id = "onConnectionFailed.(Lio/telrivo/poiclib/TelrivoButton;I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((object) button == null ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
			// status goes in slot 1, right after the button, as the signature orders it.
			__args [1] = new JniArgumentValue (status);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			GC.KeepAlive (button);
		}

		/// <summary>
		/// Cached delegate for the disconnect entry point.
		/// </summary>
		static Delegate cb_onDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ;
		static Delegate GetOnDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZHandler ()
		{
			if (cb_onDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ == null)
				cb_onDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, bool>) n_OnDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ);
			return cb_onDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ;
		}

		/// <summary>
		/// telrivoError and willReconnect come in as a JNI int and a JNI boolean, matching the IZ
		/// suffix.
		/// </summary>
		static void n_OnDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ (IntPtr jnienv, IntPtr native__this, IntPtr native_button, int telrivoError, bool willReconnect)
		{
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.FlicButton button = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnDisconnect (button, telrivoError, willReconnect);
		}

		/// <summary>
		/// IZ means an int followed by a boolean, and the __args entries must keep that order.
		/// </summary>
		[global::Android.Runtime.Register ("onDisconnect", "(Lio/telrivo/poiclib/TelrivoButton;IZ)V", "GetOnDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZHandler")]
		public virtual unsafe void OnDisconnect (global::IO.Telrivo.Poiclib.FlicButton button, int telrivoError, bool willReconnect)
		{
			const string __id = "onDisconnect.(Lio/telrivo/poiclib/TelrivoButton;IZ)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue ((object) button == null ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
			__args [1] = new JniArgumentValue (telrivoError);
			__args [2] = new JniArgumentValue (willReconnect);
			// Same forwarding as the other events, so overriding OnDisconnect without calling base
			// skips the Java implementation.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			GC.KeepAlive (button);
		}

		/// <summary>
		/// Cached delegate for the revision entry point.
		/// </summary>
		static Delegate cb_onGotRevision_Lio_telrivo_poiclib_TelrivoButton_I;
		static Delegate GetOnGotRevision_Lio_telrivo_poiclib_TelrivoButton_IHandler ()
		{
			if (cb_onGotRevision_Lio_telrivo_poiclib_TelrivoButton_I == null)
				cb_onGotRevision_Lio_telrivo_poiclib_TelrivoButton_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_OnGotRevision_Lio_telrivo_poiclib_TelrivoButton_I);
			return cb_onGotRevision_Lio_telrivo_poiclib_TelrivoButton_I;
		}

		/// <summary>
		/// revision is forwarded as the int it arrives as.
		/// </summary>
		static void n_OnGotRevision_Lio_telrivo_poiclib_TelrivoButton_I (IntPtr jnienv, IntPtr native__this, IntPtr native_button, int revision)
		{
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.FlicButton button = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnGotRevision (button, revision);
		}

		[global::Android.Runtime.Register ("onGotRevision", "(Lio/telrivo/poiclib/TelrivoButton;I)V", "GetOnGotRevision_Lio_telrivo_poiclib_TelrivoButton_IHandler")]
		public virtual unsafe void OnGotRevision (global::IO.Telrivo.Poiclib.FlicButton button, int revision)
		{
			const string __id = "onGotRevision.(Lio/telrivo/poiclib/TelrivoButton;I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((object) button == null ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
			__args [1] = new JniArgumentValue (revision);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			GC.KeepAlive (button);
		}

		/// <summary>
		/// Cached delegate for the RSSI read entry point.
		/// </summary>
		static Delegate cb_onReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II;
		static Delegate GetOnReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_IIHandler ()
		{
			if (cb_onReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II == null)
				cb_onReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, int>) n_OnReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II);
			return cb_onReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II;
		}

		/// <summary>
		/// rssi comes before status, as in the II suffix of the signature.
		/// </summary>
		static void n_OnReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II (IntPtr jnienv, IntPtr native__this, IntPtr native_button, int rssi, int status)
		{
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.FlicButton button = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnReadRemoteRssi (button, rssi, status);
		}

		/// <summary>
		/// Both ints keep their Java order: rssi first, then status.
		/// </summary>
		[global::Android.Runtime.Register ("onReadRemoteRssi", "(Lio/telrivo/poiclib/TelrivoButton;II)V", "GetOnReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_IIHandler")]
		public virtual unsafe void OnReadRemoteRssi (global::IO.Telrivo.Poiclib.FlicButton button, int rssi, int status)
		{
			const string __id = "onReadRemoteRssi.(Lio/telrivo/poiclib/TelrivoButton;II)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue ((object) button == null ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
			// Slot 1 is rssi and slot 2 is status. Swapping them would hand Java the values in the
			// wrong order.
			__args [1] = new JniArgumentValue (rssi);
			__args [2] = new JniArgumentValue (status);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			GC.KeepAlive (button);
		}

		/// <summary>
		/// Cached delegate for the ready entry point.
		/// </summary>
		static Delegate cb_onReady_Lio_telrivo_poiclib_TelrivoButton_;
		static Delegate GetOnReady_Lio_telrivo_poiclib_TelrivoButton_Handler ()
		{
			if (cb_onReady_Lio_telrivo_poiclib_TelrivoButton_ == null)
				cb_onReady_Lio_telrivo_poiclib_TelrivoButton_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnReady_Lio_telrivo_poiclib_TelrivoButton_);
			return cb_onReady_Lio_telrivo_poiclib_TelrivoButton_;
		}

		/// <summary>
		/// Like the connect entry point, this carries only the button.
		/// </summary>
		static void n_OnReady_Lio_telrivo_poiclib_TelrivoButton_ (IntPtr jnienv, IntPtr native__this, IntPtr native_button)
		{
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.FlicButton button = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.FlicButton> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnReady (button);
		}

		/// <summary>
		/// Same one-object signature as onConnect, differing only in the method name.
		/// </summary>
		[global::Android.Runtime.Register ("onReady", "(Lio/telrivo/poiclib/TelrivoButton;)V", "GetOnReady_Lio_telrivo_poiclib_TelrivoButton_Handler")]
		public virtual unsafe void OnReady (global::IO.Telrivo.Poiclib.FlicButton button)
		{
			const string __id = "onReady.(Lio/telrivo/poiclib/TelrivoButton;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((object) button == null ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
			// Forwards to the Java onReady, non-virtually when called from a subclass.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			GC.KeepAlive (button);
		}

		/// <summary>
		/// One table per class, keyed by the Java class name. It resolves and caches the Java class
		/// and the method IDs looked up by the __id strings, and every forwarding call in this
		/// class goes through it.
		/// </summary>
		internal static readonly Java.Interop.JniPeerMembers _members = new Android.Runtime.XAPeerMembers ("io/telrivo/poiclib/TelrivoButtonAdapter", typeof (TelrivoButtonAdapter));
		/// <summary>
		/// Hides the base member of the same name and returns this class's JNI class handle from
		/// _members.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this class's table makes the base Java.Lang.Object use
		/// io/telrivo/poiclib/TelrivoButtonAdapter for lookups on this type.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports this class's JNI class to the base Java.Lang.Object.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Reports TelrivoButtonAdapter as the managed type paired with that JNI class.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used to wrap an existing Java instance. transfer says whether this object takes over
		/// javaReference, and no Java constructor runs.
		/// </summary>
		protected TelrivoButtonAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

	}
}
