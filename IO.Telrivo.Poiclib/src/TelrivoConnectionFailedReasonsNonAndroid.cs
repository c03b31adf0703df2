/*
 * Exposes a Java class of connection-failure reasons to C# as a managed wrapper whose public
 * values are integer constants, each one negative. Every JNI lookup goes through the single static
 * _members table. The class_ref, JniPeerMembers and threshold properties all read from it, and the
 * parameterless constructor uses it to create a matching Java object. Because the values are C#
 * const fields, callers compile the numbers into their own code, so a changed value only reaches
 * them after they are rebuilt.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace IO.Telrivo.Poiclib
{
	// Metadata.xml XPath class reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoConnectionFailedReasonsNonAndroid']"
	[global::Android.Runtime.Register ("io/telrivo/poiclib/TelrivoConnectionFailedReasonsNonAndroid", DoNotGenerateAcw=true)]
	public class TelrivoConnectionFailedReasonsNonAndroid : global::Java.Lang.Object
	{
				/// <summary>
				/// Hides the base class_ref with this class's own JNI class handle, read from
				/// _members so it always matches the Java class name registered there.
				/// </summary>
				internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the shared member table, so field and method lookups made through the base class
		/// resolve against this Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType give the base class the JNI class and the managed type
		/// this wrapper is bound to; both come from _members, so the two always describe the same
		/// pair.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// This is the type passed as typeof when _members is built, which is this class itself.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference, where transfer tells the runtime whether this wrapper
		/// takes ownership of the reference or leaves it with the caller; being protected, it is
		/// reachable from subclasses and by the runtime when it wraps an object coming from Java.
		/// </summary>
		protected TelrivoConnectionFailedReasonsNonAndroid (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoConnectionFailedReasonsNonAndroid']/constructor[@name='TelrivoConnectionFailedReasonsNonAndroid' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe TelrivoConnectionFailedReasonsNonAndroid () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call leaves Handle at zero, so a non-zero value here means a Java object is
			// already bound to this instance, and the method returns instead of creating a second
			// one.
			if (Handle != IntPtr.Zero)
				return;

			// JNI signature of a constructor that takes no arguments and returns void.
			const string __id = "()V";
			// Starts creation for GetType() rather than this class, so a subclass instance is
			// created as its own type, and yields a local reference to the new object.
			var __jobj = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			// TransferLocalRef makes this wrapper take over the local reference. Binding the
			// handle before the next call means the Java constructor runs with this managed object
			// already attached.
			SetHandle (__jobj.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java no-argument constructor on the object allocated above.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		

		/// <summary>
		/// Built once when the class is first used, this maps the JNI class name to this managed
		/// type, and every property and the constructor above depend on it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("io/telrivo/poiclib/TelrivoConnectionFailedReasonsNonAndroid", typeof (TelrivoConnectionFailedReasonsNonAndroid));



		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoConnectionFailedReasonsNonAndroid']/field[@name='BUTTON_CHARACTERISTIC_DESCRIPTOR_NOT_FOUND']"
		[Register ("BUTTON_CHARACTERISTIC_DESCRIPTOR_NOT_FOUND")]
		public const int ButtonCharacteristicDescriptorNotFound = (int) -18;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoConnectionFailedReasonsNonAndroid']/field[@name='BUTTON_CHARACTERISTIC_NOT_FOUND']"
		[Register ("BUTTON_CHARACTERISTIC_NOT_FOUND")]
		public const int ButtonCharacteristicNotFound = (int) -15;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoConnectionFailedReasonsNonAndroid']/field[@name='BUTTON_SERVICE_NOT_FOUND']"
		[Register ("BUTTON_SERVICE_NOT_FOUND")]
		public const int ButtonServiceNotFound = (int) -14;

		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoConnectionFailedReasonsNonAndroid']/field[@name='CONFIG_CHARACTERISTIC_DESCRIPTOR_NOT_FOUND']"
		[Register ("CONFIG_CHARACTERISTIC_DESCRIPTOR_NOT_FOUND")]
		public const int ConfigCharacteristicDescriptorNotFound = (int) -17;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoConnectionFailedReasonsNonAndroid']/field[@name='CONFIG_CHARACTERISTIC_NOT_FOUND']"
		[Register ("CONFIG_CHARACTERISTIC_NOT_FOUND")]
		public const int ConfigCharacteristicNotFound = (int) -16;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoConnectionFailedReasonsNonAndroid']/field[@name='CONNECT_GATT_RETURNED_FALSE']"
		[Register ("CONNECT_GATT_RETURNED_FALSE")]
		public const int ConnectGattReturnedFalse = (int) -4;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoConnectionFailedReasonsNonAndroid']/field[@name='CONNECT_GATT_RETURNED_NULL']"
		[Register ("CONNECT_GATT_RETURNED_NULL")]
		public const int ConnectGattReturnedNull = (int) -5;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoConnectionFailedReasonsNonAndroid']/field[@name='DEVICE_NAME_CHARACTERISTIC_NOT_FOUND']"
		[Register ("DEVICE_NAME_CHARACTERISTIC_NOT_FOUND")]
		public const int DeviceNameCharacteristicNotFound = (int) -13;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoConnectionFailedReasonsNonAndroid']/field[@name='GAP_AND_BUTTON_SERVICE_NOT_FOUND']"
		[Register ("GAP_AND_BUTTON_SERVICE_NOT_FOUND")]
		public const int GapAndButtonServiceNotFound = (int) -11;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoConnectionFailedReasonsNonAndroid']/field[@name='GAP_SERVICE_NOT_FOUND']"
		[Register ("GAP_SERVICE_NOT_FOUND")]
		public const int GapServiceNotFound = (int) -12;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoConnectionFailedReasonsNonAndroid']/field[@name='GATT_CONNECT_RETURNED_FALSE']"
		[Register ("GATT_CONNECT_RETURNED_FALSE")]
		public const int GattConnectReturnedFalse = (int) -3;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoConnectionFailedReasonsNonAndroid']/field[@name='NO_SERVICES_FOUND']"
		[Register ("NO_SERVICES_FOUND")]
		public const int NoServicesFound = (int) -10;
	}
}
