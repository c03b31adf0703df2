/*
 * Connects two Java listener interfaces to .NET on Android. Event-argument classes carry each
 * callback's parameters. Implementor classes are Java objects whose interface methods forward
 * every call to a C# delegate field, raised with a saved sender. The manager-listener Invoker
 * wraps an existing Java object: its static n_ methods take incoming Java calls, look up the
 * managed object and dispatch through the interface, while its instance methods call out to Java.
 * Each call out finds and caches a JNI method ID, packs the arguments into a JValue array and
 * invokes the method.
 */
using System;
using Android.Runtime;

namespace IO.Telrivo.Poiclib
{
	/// <summary>
	///   <para>Passed in the arguments of the <c>IO.Flic.Poiclib.IFlicButtonListener.OnConnectionFailed(FlicButton,int)</c> event.</para>
	/// </summary>
	public class ConnectionFailedEventArgs : EventArgs
	{
		/// <summary>
		/// Holds the button object and integer from the connection-failed callback; both are set
		/// once in the constructor and exposed read-only, so an instance never changes after it is
		/// raised.
		/// </summary>
		FlicButton p0;
		int p1;
		
		public ConnectionFailedEventArgs (FlicButton p0, int p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}
		
		public FlicButton P0 { 
			get { return this.p0; }
		}

		public int P1 { 
			get { return this.p1; }
		}
	}

	/// <summary>
	///   <para>Passed in the arguments of the <c>IO.Flic.Poiclib.IFlicButtonListener.OnDisconnect(FlicButton,int,bool)</c> event.</para>
	/// </summary>
	public class DisconnectEventArgs : EventArgs
	{
		/// <summary>
		/// Same read-only pattern for the disconnect callback: the button object, an int and a
		/// bool, kept in the order the Java method delivers them.
		/// </summary>
		FlicButton p0;
		int p1;
		bool p2;
		
		public DisconnectEventArgs (FlicButton p0, int p1, bool p2)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
		}
		
		public FlicButton P0 { 
			get { return this.p0; }
		}

		public int P1 { 
			get { return this.p1; }
		}

		public bool P2 { 
			get { return this.p2; }
		}
	}

	/// <summary>
	///   <para>Passed in the arguments of the <c>IO.Flic.Poiclib.IFlicButtonListener.OnGotRevision(FlicButton,int)</c> event.</para>
	/// </summary>
	public class GotRevisionEventArgs : EventArgs
	{
		/// <summary>
		/// Read-only copy of the button object and int delivered with the revision callback.
		/// </summary>
		FlicButton p0;
		int p1;
		
		public GotRevisionEventArgs (FlicButton p0, int p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}
		
		public FlicButton P0 { 
			get { return this.p0; }
		}

		public int P1 { 
			get { return this.p1; }
		}
	}

	/// <summary>
	///   <para>Passed in the arguments of the <c>IO.Flic.Poiclib.IFlicButtonListener.OnReadRemoteRssi(FlicButton,int,int)</c> event.</para>
	/// </summary>
	public class ReadRemoteRssiEventArgs : EventArgs
	{
		/// <summary>
		/// Read-only copy of the button object and two ints from the remote RSSI callback, stored
		/// in call order as P1 then P2.
		/// </summary>
		FlicButton p0;
		int p1;
		int p2;
		
		public ReadRemoteRssiEventArgs (FlicButton p0, int p1, int p2)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
		}
		
		public FlicButton P0 { 
			get { return this.p0; }
		}

		public int P1 { 
			get { return this.p1; }
		}

		public int P2 { 
			get { return this.p2; }
		}
	}

	/// <summary>
	///   <para>Passed in the arguments of the <c>IO.Flic.Poiclib.IFlicButtonListener.OnReady(FlicButton)</c> event.</para>
	/// </summary>
	public class ReadyEventArgs : EventArgs
	{
		/// <summary>
		/// Only the button object, because the ready callback passes nothing else.
		/// </summary>
		FlicButton p0;
		
		public ReadyEventArgs (FlicButton p0)
		{
			this.p0 = p0;
		}
		
		public FlicButton P0 { 
			get { return this.p0; }
		}
	}

	/// <summary>
	///   <para>Implements the Java interface <c>io.flic.poiclib.FlicButtonListener</c>, passing all events as C# delegate fields.</para>
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("mono/io/flic/poiclib/FlicButtonListenerImplementor")]
	sealed class IFlicButtonListenerImplementor : global::Java.Lang.Object, global::IO.Telrivo.Poiclib.IFlicButtonListener {
		/// <summary>
		/// Passed as the sender to every handler this instance raises. It is fixed at construction,
		/// so all events from one Implementor report the same sender whichever button object
		/// arrives in P0.
		/// </summary>
		object sender;

		/// <summary>
		///   <para>Creates a new instance of <c>IO.Flic.Poiclib.IFlicButtonListenerImplementor</c>, saving the <paramref name="sender" /> argument for the delegates.</para>
		/// </summary>
		/// <param name="sender">the object to be passed as the <c>this</c> argument when executing the Java interface delegate fields.</param>
		public IFlicButtonListenerImplementor (object sender) : base (
			global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/io/flic/poiclib/FlicButtonListenerImplementor", "()V"),
			JniHandleOwnership.TransferLocalRef)
		{
			// The base constructor only begins creating the Java peer with the no-argument
			// signature. FinishCreateInstance completes it using the now valid Handle, and the
			// peer must exist before it can be handed to Java as a listener.
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		/// <summary>
		/// Public delegate fields rather than events, so callers combine or replace them directly.
		/// Each On method copies its field to a local before the null test, so a handler cleared on
		/// another thread between the test and the call cannot cause a NullReferenceException.
		/// </summary>
		public EventHandler<BootCounterUpdatedEventArgs> OnBootCounterUpdatedHandler;
		public void OnBootCounterUpdated (global::IO.Telrivo.Poiclib.FlicButton p0, int p1, int p2)
		{
			var __h = OnBootCounterUpdatedHandler;
			if (__h != null)
				__h (sender, new BootCounterUpdatedEventArgs (p0, p1, p2));
		}

		public EventHandler<ButtonClickOrHoldEventArgs> OnButtonClickOrHoldHandler;
		/// <summary>
		/// The four values after the button are passed to the argument object unchanged and in the
		/// same order as the Java call, bool, int, bool, bool.
		/// </summary>
		public void OnButtonClickOrHold (global::IO.Telrivo.Poiclib.FlicButton p0, bool p1, int p2, bool p3, bool p4)
		{
			var __h = OnButtonClickOrHoldHandler;
			if (__h != null)
				__h (sender, new ButtonClickOrHoldEventArgs (p0, p1, p2, p3, p4));
		}

		public EventHandler<ButtonSingleOrDoubleClickEventArgs> OnButtonSingleOrDoubleClickHandler;
		public void OnButtonSingleOrDoubleClick (global::IO.Telrivo.Poiclib.FlicButton p0, bool p1, int p2, bool p3, bool p4)
		{
			var __h = OnButtonSingleOrDoubleClickHandler;
			if (__h != null)
				__h (sender, new ButtonSingleOrDoubleClickEventArgs (p0, p1, p2, p3, p4));
		}

		public EventHandler<ButtonSingleOrDoubleClickOrHoldEventArgs> OnButtonSingleOrDoubleClickOrHoldHandler;
		/// <summary>
		/// The only button callback with six parameters: five values follow the button, bool, int,
		/// bool, bool, bool, matching ZIZZZ in the Java signature.
		/// </summary>
		public void OnButtonSingleOrDoubleClickOrHold (global::IO.Telrivo.Poiclib.FlicButton p0, bool p1, int p2, bool p3, bool p4, bool p5)
		{
			var __h = OnButtonSingleOrDoubleClickOrHoldHandler;
			if (__h != null)
				__h (sender, new ButtonSingleOrDoubleClickOrHoldEventArgs (p0, p1, p2, p3, p4, p5));
		}

		public EventHandler<ButtonUpOrDownEventArgs> OnButtonUpOrDownHandler;
		public void OnButtonUpOrDown (global::IO.Telrivo.Poiclib.FlicButton p0, bool p1, int p2, bool p3, bool p4)
		{
			var __h = OnButtonUpOrDownHandler;
			if (__h != null)
				__h (sender, new ButtonUpOrDownEventArgs (p0, p1, p2, p3, p4));
		}

		public EventHandler<ConnectEventArgs> OnConnectHandler;
		/// <summary>
		/// The argument object is built only when a handler is attached, so a callback nobody
		/// listens to allocates nothing.
		/// </summary>
		public void OnConnect (global::IO.Telrivo.Poiclib.FlicButton p0)
		{
			var __h = OnConnectHandler;
			if (__h != null)
				__h (sender, new ConnectEventArgs (p0));
		}

		public EventHandler<ConnectionFailedEventArgs> OnConnectionFailedHandler;
		public void OnConnectionFailed (global::IO.Telrivo.Poiclib.FlicButton p0, int p1)
		{
			var __h = OnConnectionFailedHandler;
			if (__h != null)
				__h (sender, new ConnectionFailedEventArgs (p0, p1));
		}

		public EventHandler<DisconnectEventArgs> OnDisconnectHandler;
		/// <summary>
		/// The disconnect event carries the int and bool beside the button, unlike connect, which
		/// passes only the button.
		/// </summary>
		public void OnDisconnect (global::IO.Telrivo.Poiclib.FlicButton p0, int p1, bool p2)
		{
			var __h = OnDisconnectHandler;
			if (__h != null)
				__h (sender, new DisconnectEventArgs (p0, p1, p2));
		}

		public EventHandler<GotRevisionEventArgs> OnGotRevisionHandler;
		public void OnGotRevision (global::IO.Telrivo.Poiclib.FlicButton p0, int p1)
		{
			var __h = OnGotRevisionHandler;
			if (__h != null)
				__h (sender, new GotRevisionEventArgs (p0, p1));
		}

		public EventHandler<ReadRemoteRssiEventArgs> OnReadRemoteRssiHandler;
		public void OnReadRemoteRssi (global::IO.Telrivo.Poiclib.FlicButton p0, int p1, int p2)
		{
			var __h = OnReadRemoteRssiHandler;
			if (__h != null)
				__h (sender, new ReadRemoteRssiEventArgs (p0, p1, p2));
		}

		public EventHandler<ReadyEventArgs> OnReadyHandler;
		public void OnReady (global::IO.Telrivo.Poiclib.FlicButton p0)
		{
			var __h = OnReadyHandler;
			if (__h != null)
				__h (sender, new ReadyEventArgs (p0));
		}

		/// <summary>
		/// True only when all eleven handler fields are null, meaning every callback on this
		/// listener would do nothing. The value is dereferenced directly, so passing null throws
		/// NullReferenceException.
		/// </summary>
		internal static bool __IsEmpty (IFlicButtonListenerImplementor value)
		{
			return value.OnBootCounterUpdatedHandler == null && value.OnButtonClickOrHoldHandler == null && value.OnButtonSingleOrDoubleClickHandler == null && value.OnButtonSingleOrDoubleClickOrHoldHandler == null && value.OnButtonUpOrDownHandler == null && value.OnConnectHandler == null && value.OnConnectionFailedHandler == null && value.OnDisconnectHandler == null && value.OnGotRevisionHandler == null && value.OnReadRemoteRssiHandler == null && value.OnReadyHandler == null;
		}
	}

	/// <java-name>io/flic/poiclib/FlicButtonListener</java-name>
	[global::Android.Runtime.Register ("io/flic/poiclib/FlicButtonListener", "", "IO.Flic.Poiclib.IFlicButtonListenerInvoker")]
	public interface IFlicButtonListener : global::Android.Runtime.IJavaObject, global::System.IDisposable
	{
		/// <summary>
		/// Each Register attribute links the C# method to a Java method name and JNI signature;
		/// here the II before )V means two int parameters after the button object, and V means a
		/// void return. The third string names the static method that supplies the native callback
		/// delegate.
		/// </summary>
		[global::Android.Runtime.Register ("onBootCounterUpdated", "(Lio/flic/poiclib/FlicButton;II)V", "GetOnBootCounterUpdated_Lio_flic_poiclib_FlicButton_IIHandler:IO.Flic.Poiclib.IFlicButtonListenerInvoker, ClassLibrary3")]
		void OnBootCounterUpdated (global::IO.Telrivo.Poiclib.FlicButton p0, int p1, int p2);

		[global::Android.Runtime.Register ("onButtonClickOrHold", "(Lio/flic/poiclib/FlicButton;ZIZZ)V", "GetOnButtonClickOrHold_Lio_flic_poiclib_FlicButton_ZIZZHandler:IO.Flic.Poiclib.IFlicButtonListenerInvoker, ClassLibrary3")]
		void OnButtonClickOrHold (global::IO.Telrivo.Poiclib.FlicButton p0, bool p1, int p2, bool p3, bool p4);

		[global::Android.Runtime.Register ("onButtonSingleOrDoubleClick", "(Lio/flic/poiclib/FlicButton;ZIZZ)V", "GetOnButtonSingleOrDoubleClick_Lio_flic_poiclib_FlicButton_ZIZZHandler:IO.Flic.Poiclib.IFlicButtonListenerInvoker, ClassLibrary3")]
		void OnButtonSingleOrDoubleClick (global::IO.Telrivo.Poiclib.FlicButton p0, bool p1, int p2, bool p3, bool p4);

		[global::Android.Runtime.Register ("onButtonSingleOrDoubleClickOrHold", "(Lio/flic/poiclib/FlicButton;ZIZZZ)V", "GetOnButtonSingleOrDoubleClickOrHold_Lio_flic_poiclib_FlicButton_ZIZZZHandler:IO.Flic.Poiclib.IFlicButtonListenerInvoker, ClassLibrary3")]
		void OnButtonSingleOrDoubleClickOrHold (global::IO.Telrivo.Poiclib.FlicButton p0, bool p1, int p2, bool p3, bool p4, bool p5);

		[global::Android.Runtime.Register ("onButtonUpOrDown", "(Lio/flic/poiclib/FlicButton;ZIZZ)V", "GetOnButtonUpOrDown_Lio_flic_poiclib_FlicButton_ZIZZHandler:IO.Flic.Poiclib.IFlicButtonListenerInvoker, ClassLibrary3")]
		void OnButtonUpOrDown (global::IO.Telrivo.Poiclib.FlicButton p0, bool p1, int p2, bool p3, bool p4);

		[global::Android.Runtime.Register ("onConnect", "(Lio/flic/poiclib/FlicButton;)V", "GetOnConnect_Lio_flic_poiclib_FlicButton_Handler:IO.Flic.Poiclib.IFlicButtonListenerInvoker, ClassLibrary3")]
		void OnConnect (global::IO.Telrivo.Poiclib.FlicButton p0);

		[global::Android.Runtime.Register ("onConnectionFailed", "(Lio/flic/poiclib/FlicButton;I)V", "GetOnConnectionFailed_Lio_flic_poiclib_FlicButton_IHandler:IO.Flic.Poiclib.IFlicButtonListenerInvoker, ClassLibrary3")]
		void OnConnectionFailed (global::IO.Telrivo.Poiclib.FlicButton p0, int p1);

		/// <summary>
		/// IZ after the button object maps to int then bool, the order DisconnectEventArgs stores
		/// them.
		/// </summary>
		[global::Android.Runtime.Register ("onDisconnect", "(Lio/flic/poiclib/FlicButton;IZ)V", "GetOnDisconnect_Lio_flic_poiclib_FlicButton_IZHandler:IO.Flic.Poiclib.IFlicButtonListenerInvoker, ClassLibrary3")]
		void OnDisconnect (global::IO.Telrivo.Poiclib.FlicButton p0, int p1, bool p2);

		[global::Android.Runtime.Register ("onGotRevision", "(Lio/flic/poiclib/FlicButton;I)V", "GetOnGotRevision_Lio_flic_poiclib_FlicButton_IHandler:IO.Flic.Poiclib.IFlicButtonListenerInvoker, ClassLibrary3")]
		void OnGotRevision (global::IO.Telrivo.Poiclib.FlicButton p0, int p1);

		[global::Android.Runtime.Register ("onReadRemoteRssi", "(Lio/flic/poiclib/FlicButton;II)V", "GetOnReadRemoteRssi_Lio_flic_poiclib_FlicButton_IIHandler:IO.Flic.Poiclib.IFlicButtonListenerInvoker, ClassLibrary3")]
		void OnReadRemoteRssi (global::IO.Telrivo.Poiclib.FlicButton p0, int p1, int p2);

		[global::Android.Runtime.Register ("onReady", "(Lio/flic/poiclib/FlicButton;)V", "GetOnReady_Lio_flic_poiclib_FlicButton_Handler:IO.Flic.Poiclib.IFlicButtonListenerInvoker, ClassLibrary3")]
		void OnReady (global::IO.Telrivo.Poiclib.FlicButton p0);
	}

	/// <java-name>io/flic/poiclib/FlicManagerListener</java-name>
	[global::Android.Runtime.Register ("io/flic/poiclib/FlicManagerListener", "", "IO.Flic.Poiclib.IFlicManagerListenerInvoker")]
	public interface IFlicManagerListener : global::Android.Runtime.IJavaObject, global::System.IDisposable
	{
		/// <summary>
		/// ()V means no parameters and no return value, which is why the Implementor raises this
		/// with a plain EventHandler.
		/// </summary>
		[global::Android.Runtime.Register ("onBdAddrRangeSyncFailed", "()V", "GetOnBdAddrRangeSyncFailedHandler:IO.Flic.Poiclib.IFlicManagerListenerInvoker, ClassLibrary3")]
		void OnBdAddrRangeSyncFailed ();

		[global::Android.Runtime.Register ("onBluetoothStateChange", "(I)V", "GetOnBluetoothStateChange_IHandler:IO.Flic.Poiclib.IFlicManagerListenerInvoker, ClassLibrary3")]
		void OnBluetoothStateChange (int p0);

		/// <summary>
		/// The leading object type maps the Java String to a C# string; the following IZI are int,
		/// bool, int.
		/// </summary>
		[global::Android.Runtime.Register ("onDiscover", "(Ljava/lang/String;IZI)V", "GetOnDiscover_Ljava_lang_String_IZIHandler:IO.Flic.Poiclib.IFlicManagerListenerInvoker, ClassLibrary3")]
		void OnDiscover (string p0, int p1, bool p2, int p3);

		[global::Android.Runtime.Register ("onFoundUnknownButton", "(Ljava/lang/String;Z)V", "GetOnFoundUnknownButton_Ljava_lang_String_ZHandler:IO.Flic.Poiclib.IFlicManagerListenerInvoker, ClassLibrary3")]
		void OnFoundUnknownButton (string p0, bool p1);

		/// <summary>
		/// The only member of either interface that returns a value: ()Z means no parameters and a
		/// boolean result that goes back to the Java caller.
		/// </summary>
		[global::Android.Runtime.Register ("onStartScanFailed", "()Z", "GetOnStartScanFailedHandler:IO.Flic.Poiclib.IFlicManagerListenerInvoker, ClassLibrary3")]
		bool OnStartScanFailed ();
	}

	/// <summary>
	///   <para>Passed in the arguments of the <c>IO.Flic.Poiclib.IFlicManagerListener.OnBluetoothStateChange(int)</c> event.</para>
	/// </summary>
	public class BluetoothStateChangeEventArgs : EventArgs
	{
		/// <summary>
		/// Read-only copy of the single int passed with a Bluetooth state change.
		/// </summary>
		int p0;
		
		public BluetoothStateChangeEventArgs (int p0)
		{
			this.p0 = p0;
		}
		
		public int P0 { 
			get { return this.p0; }
		}
	}

	/// <summary>
	///   <para>Passed in the arguments of the <c>IO.Flic.Poiclib.IFlicManagerListener.OnDiscover(string,int,bool,int)</c> event.</para>
	/// </summary>
	public class DiscoverEventArgs : EventArgs
	{
		/// <summary>
		/// Read-only copy of the string, int, bool and int from the discover callback, in signature
		/// order.
		/// </summary>
		string p0;
		int p1;
		bool p2;
		int p3;
		
		public DiscoverEventArgs (string p0, int p1, bool p2, int p3)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
			this.p3 = p3;
		}
		
		public string P0 { 
			get { return this.p0; }
		}

		public int P1 { 
			get { return this.p1; }
		}

		public bool P2 { 
			get { return this.p2; }
		}

		public int P3 { 
			get { return this.p3; }
		}
	}

	/// <summary>
	///   <para>Passed in the arguments of the <c>IO.Flic.Poiclib.IFlicManagerListener.OnFoundUnknownButton(string,bool)</c> event.</para>
	/// </summary>
	public class FoundUnknownButtonEventArgs : EventArgs
	{
		/// <summary>
		/// Read-only copy of the string and bool passed when an unknown button is found.
		/// </summary>
		string p0;
		bool p1;
		
		public FoundUnknownButtonEventArgs (string p0, bool p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}
		
		public string P0 { 
			get { return this.p0; }
		}

		public bool P1 { 
			get { return this.p1; }
		}
	}

	/// <summary>
	///   <para>Passed in the arguments of the <c>IO.Flic.Poiclib.IFlicManagerListener.OnStartScanFailed()</c> event.</para>
	/// </summary>
	public class StartScanFailedEventArgs : EventArgs
	{
		/// <summary>
		/// Unlike the other argument classes, this one is writable. Handlers may set Handled, and
		/// OnStartScanFailed returns the final value to Java. The Implementor starts it at true, so
		/// a handler that leaves it alone still yields true.
		/// </summary>
		bool handled;
		
		public StartScanFailedEventArgs (bool handled)
		{
			this.handled = handled;
		}
		
		public bool Handled { 
			get { return this.handled; }
			set { this.handled = value; }
		}
	}

	/// <summary>
	///   <para>Implements the Java interface <c>io.flic.poiclib.FlicManagerListener</c>, passing all events as C# delegate fields.</para>
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("mono/io/flic/poiclib/FlicManagerListenerImplementor")]
	sealed class IFlicManagerListenerImplementor : global::Java.Lang.Object, global::IO.Telrivo.Poiclib.IFlicManagerListener {
		/// <summary>
		/// Sender given to every manager-listener handler, fixed at construction like the button
		/// Implementor's.
		/// </summary>
		object sender;

		/// <summary>
		///   <para>Creates a new instance of <c>IO.Flic.Poiclib.IFlicManagerListenerImplementor</c>, saving the <paramref name="sender" /> argument for the delegates.</para>
		/// </summary>
		/// <param name="sender">the object to be passed as the <c>this</c> argument when executing the Java interface delegate fields.</param>
		public IFlicManagerListenerImplementor (object sender) : base (
			global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/io/flic/poiclib/FlicManagerListenerImplementor", "()V"),
			JniHandleOwnership.TransferLocalRef)
		{
			// Completes the Java peer begun in the base constructor before any field is set.
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		/// <summary>
		/// Plain EventHandler because the Java callback has no parameters; each call passes a new
		/// empty EventArgs.
		/// </summary>
		public EventHandler OnBdAddrRangeSyncFailedHandler;
		public void OnBdAddrRangeSyncFailed ()
		{
			var __h = OnBdAddrRangeSyncFailedHandler;
			if (__h != null)
				__h (sender, new EventArgs ());
		}

		public EventHandler<BluetoothStateChangeEventArgs> OnBluetoothStateChangeHandler;
		public void OnBluetoothStateChange (int p0)
		{
			var __h = OnBluetoothStateChangeHandler;
			if (__h != null)
				__h (sender, new BluetoothStateChangeEventArgs (p0));
		}

		public EventHandler<DiscoverEventArgs> OnDiscoverHandler;
		public void OnDiscover (string p0, int p1, bool p2, int p3)
		{
			var __h = OnDiscoverHandler;
			if (__h != null)
				__h (sender, new DiscoverEventArgs (p0, p1, p2, p3));
		}

		public EventHandler<FoundUnknownButtonEventArgs> OnFoundUnknownButtonHandler;
		public void OnFoundUnknownButton (string p0, bool p1)
		{
			var __h = OnFoundUnknownButtonHandler;
			if (__h != null)
				__h (sender, new FoundUnknownButtonEventArgs (p0, p1));
		}

		public EventHandler<StartScanFailedEventArgs> OnStartScanFailedHandler;
		/// <summary>
		/// With no handler the result is false. With handlers, one argument object starting at true
		/// is shared by every delegate in the multicast list, so the last writer wins. For example,
		/// if handler A sets Handled to false and handler B leaves it alone, Java receives false.
		/// </summary>
		public bool OnStartScanFailed ()
		{
			var __h = OnStartScanFailedHandler;
			if (__h == null)
				return false;
			var __e = new StartScanFailedEventArgs (true);
			__h (sender, __e);
			return __e.Handled;
		}

		/// <summary>
		/// True only when all five handler fields are null; like the button version, it does not
		/// accept a null value.
		/// </summary>
		internal static bool __IsEmpty (IFlicManagerListenerImplementor value)
		{
			return value.OnBdAddrRangeSyncFailedHandler == null && value.OnBluetoothStateChangeHandler == null && value.OnDiscoverHandler == null && value.OnFoundUnknownButtonHandler == null && value.OnStartScanFailedHandler == null;
		}
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='io.flic.poiclib']/interface[@name='FlicManagerListener']"
	[global::Android.Runtime.Register ("io/flic/poiclib/FlicManagerListener", DoNotGenerateAcw=true)]
	internal class IFlicManagerListenerInvoker : global::Java.Lang.Object, global::IO.Telrivo.Poiclib.IFlicManagerListener {
		/// <summary>
		/// Global reference to the wrapped object's runtime class. It is created in the
		/// constructor, used to look up method IDs, and released in Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Shared per-type cache tied to the Java interface name. java_class_ref reads the
		/// interface class handle from it so Validate can check instances.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("io/flic/poiclib/FlicManagerListener", typeof (IFlicManagerListenerInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Returns the object's runtime class rather than the interface class, so lookups resolve
		/// against the concrete Java type.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Returns the managed wrapper for handle, finding an existing one or creating one, and
		/// treats the reference as transfer directs.
		/// </summary>
		public static global::IO.Telrivo.Poiclib.IFlicManagerListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.IFlicManagerListener> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor stores the handle. A Java object that does not
		/// implement the interface fails here with InvalidCastException naming its real class,
		/// rather than producing a wrapper whose calls fail later.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "io.flic.poiclib.FlicManagerListener"));
			return handle;
		}

		/// <summary>
		/// Deletes the class global reference and zeroes it, so a second Dispose skips the delete.
		/// base.Dispose then handles the instance reference.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IFlicManagerListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only in the current JNI
			// frame. It is promoted to a global reference for later calls, and the local one is
			// deleted so it does not occupy the local reference table.
			var c = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (c);
			JNIEnv.DeleteLocalRef (c);
		}

		#pragma warning disable 0169
		/// <summary>
		/// The native callback delegate is created on first request and kept in a static field. The
		/// same delegate is returned every time and stays reachable while Java may call it.
		/// </summary>
		static Delegate cb_onBdAddrRangeSyncFailed;
		static Delegate GetOnBdAddrRangeSyncFailedHandler ()
		{
			if (cb_onBdAddrRangeSyncFailed == null)
				cb_onBdAddrRangeSyncFailed = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnBdAddrRangeSyncFailed);
			return cb_onBdAddrRangeSyncFailed;
		}

		/// <summary>
		/// Entry point for calls from Java. GetObject with DoNotTransfer finds the managed object
		/// without taking ownership of the incoming reference, then the call goes through the
		/// interface to whatever implementation that object has.
		/// </summary>
		static void n_OnBdAddrRangeSyncFailed (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Telrivo.Poiclib.IFlicManagerListener __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.IFlicManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnBdAddrRangeSyncFailed ();
		}
		#pragma warning restore 0169

		IntPtr id_onBdAddrRangeSyncFailed;
		public unsafe void OnBdAddrRangeSyncFailed ()
		{
			// The method ID is looked up on class_ref the first time and cached on this instance,
			// so later calls skip the lookup.
			if (id_onBdAddrRangeSyncFailed == IntPtr.Zero)
				id_onBdAddrRangeSyncFailed = JNIEnv.GetMethodID (class_ref, "onBdAddrRangeSyncFailed", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_onBdAddrRangeSyncFailed);
		}

		#pragma warning disable 0169
		static Delegate cb_onBluetoothStateChange_I;
		static Delegate GetOnBluetoothStateChange_IHandler ()
		{
			if (cb_onBluetoothStateChange_I == null)
				cb_onBluetoothStateChange_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_OnBluetoothStateChange_I);
			return cb_onBluetoothStateChange_I;
		}

		/// <summary>
		/// Receives the int unchanged from Java; only the object reference needs resolving before
		/// the interface call.
		/// </summary>
		static void n_OnBluetoothStateChange_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::IO.Telrivo.Poiclib.IFlicManagerListener __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.IFlicManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnBluetoothStateChange (p0);
		}
		#pragma warning restore 0169

		IntPtr id_onBluetoothStateChange_I;
		public unsafe void OnBluetoothStateChange (int p0)
		{
			if (id_onBluetoothStateChange_I == IntPtr.Zero)
				id_onBluetoothStateChange_I = JNIEnv.GetMethodID (class_ref, "onBluetoothStateChange", "(I)V");
			// stackalloc places the one-element argument array on the stack. It only has to live
			// until CallVoidMethod returns, because the JNI call completes before control comes
			// back.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_onBluetoothStateChange_I, __args);
		}

		#pragma warning disable 0169
		static Delegate cb_onDiscover_Ljava_lang_String_IZI;
		static Delegate GetOnDiscover_Ljava_lang_String_IZIHandler ()
		{
			if (cb_onDiscover_Ljava_lang_String_IZI == null)
				cb_onDiscover_Ljava_lang_String_IZI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, bool, int>) n_OnDiscover_Ljava_lang_String_IZI);
			return cb_onDiscover_Ljava_lang_String_IZI;
		}

		static void n_OnDiscover_Ljava_lang_String_IZI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, bool p2, int p3)
		{
			global::IO.Telrivo.Poiclib.IFlicManagerListener __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.IFlicManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming Java string reference is borrowed, so DoNotTransfer copies its text
			// into a C# string without deleting the reference.
			string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnDiscover (p0, p1, p2, p3);
		}
		#pragma warning restore 0169

		IntPtr id_onDiscover_Ljava_lang_String_IZI;
		public unsafe void OnDiscover (string p0, int p1, bool p2, int p3)
		{
			if (id_onDiscover_Ljava_lang_String_IZI == IntPtr.Zero)
				id_onDiscover_Ljava_lang_String_IZI = JNIEnv.GetMethodID (class_ref, "onDiscover", "(Ljava/lang/String;IZI)V");
			// NewString makes a local Java string reference that must stay valid during the call.
			// It is deleted only after CallVoidMethod returns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [4];
			// JValue slots 0 to 3 follow the signature order of String, int, boolean, int;
			// swapping two slots would hand Java mismatched values.
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			JNIEnv.CallVoidMethod (Handle, id_onDiscover_Ljava_lang_String_IZI, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		#pragma warning disable 0169
		static Delegate cb_onFoundUnknownButton_Ljava_lang_String_Z;
		static Delegate GetOnFoundUnknownButton_Ljava_lang_String_ZHandler ()
		{
			if (cb_onFoundUnknownButton_Ljava_lang_String_Z == null)
				cb_onFoundUnknownButton_Ljava_lang_String_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool>) n_OnFoundUnknownButton_Ljava_lang_String_Z);
			return cb_onFoundUnknownButton_Ljava_lang_String_Z;
		}

		static void n_OnFoundUnknownButton_Ljava_lang_String_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1)
		{
			global::IO.Telrivo.Poiclib.IFlicManagerListener __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.IFlicManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Same borrowed-string conversion as OnDiscover, followed by the bool passed straight
			// through.
			string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnFoundUnknownButton (p0, p1);
		}
		#pragma warning restore 0169

		IntPtr id_onFoundUnknownButton_Ljava_lang_String_Z;
		public unsafe void OnFoundUnknownButton (string p0, bool p1)
		{
			if (id_onFoundUnknownButton_Ljava_lang_String_Z == IntPtr.Zero)
				id_onFoundUnknownButton_Ljava_lang_String_Z = JNIEnv.GetMethodID (class_ref, "onFoundUnknownButton", "(Ljava/lang/String;Z)V");
			// The local string reference is created before the argument array and deleted after
			// the call, as in OnDiscover.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_onFoundUnknownButton_Ljava_lang_String_Z, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		#pragma warning disable 0169
		static Delegate cb_onStartScanFailed;
		static Delegate GetOnStartScanFailedHandler ()
		{
			if (cb_onStartScanFailed == null)
				cb_onStartScanFailed = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_OnStartScanFailed);
			return cb_onStartScanFailed;
		}

		/// <summary>
		/// Returns the bool from the managed implementation to Java as the callback's result. For
		/// an Implementor, that is false with no handler and otherwise the final Handled value.
		/// </summary>
		static bool n_OnStartScanFailed (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Telrivo.Poiclib.IFlicManagerListener __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.IFlicManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.OnStartScanFailed ();
		}
		#pragma warning restore 0169

		IntPtr id_onStartScanFailed;
		public unsafe bool OnStartScanFailed ()
		{
			if (id_onStartScanFailed == IntPtr.Zero)
				id_onStartScanFailed = JNIEnv.GetMethodID (class_ref, "onStartScanFailed", "()Z");
			// No arguments are packed because the signature is ()Z. CallBooleanMethod returns the
			// Java method's boolean directly to the caller.
			return JNIEnv.CallBooleanMethod  (Handle, id_onStartScanFailed);
		}

	}
}
