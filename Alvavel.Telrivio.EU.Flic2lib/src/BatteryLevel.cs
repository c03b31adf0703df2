using System;
using Android.Runtime;
using Java.Interop;

namespace Alvavel.Telrivio.EU.Flic2lib {

	// Metadata.xml XPath class reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='BatteryLevel']"
	[global::Android.Runtime.Register ("alvavel/telrivio/eu/flic2lib/BatteryLevel", DoNotGenerateAcw=true)]
	public sealed class BatteryLevel : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("alvavel/telrivio/eu/flic2lib/BatteryLevel", typeof (BatteryLevel));

		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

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

		internal BatteryLevel (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public unsafe float Voltage {
			// Metadata.xml XPath method reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='BatteryLevel']/method[@name='getVoltage' and count(parameter)=0]"
			[Register ("getVoltage", "()F", "")]
			get {
				const string __id = "getVoltage.()F";
				return _members.InstanceMethods.InvokeNonvirtualSingleMethod (__id, this, null);
			}
		}
	}
}
