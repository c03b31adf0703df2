using System;
using Android.Runtime;
using Java.Interop;

namespace Alvavel.Telrivio.EU.Flic2lib {

	// Metadata.xml XPath class reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2Button']"
	[global::Android.Runtime.Register ("alvavel/telrivio/eu/flic2lib/Flic2Button", DoNotGenerateAcw=true)]
	public sealed class Flic2Button : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("alvavel/telrivio/eu/flic2lib/Flic2Button", typeof (Flic2Button));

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

		internal Flic2Button (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public unsafe string? BdAddr {
			// Metadata.xml XPath method reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2Button']/method[@name='getBdAddr' and count(parameter)=0]"
			[Register ("getBdAddr", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getBdAddr.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe global::Alvavel.Telrivio.EU.Flic2lib.BatteryLevel? LastKnownBatteryLevel {
			// Metadata.xml XPath method reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2Button']/method[@name='getLastKnownBatteryLevel' and count(parameter)=0]"
			[Register ("getLastKnownBatteryLevel", "()Lalvavel/telrivio/eu/flic2lib/BatteryLevel;", "")]
			get {
				const string __id = "getLastKnownBatteryLevel.()Lalvavel/telrivio/eu/flic2lib/BatteryLevel;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Alvavel.Telrivio.EU.Flic2lib.BatteryLevel> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe long ReadyTimestamp {
			// Metadata.xml XPath method reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2Button']/method[@name='getReadyTimestamp' and count(parameter)=0]"
			[Register ("getReadyTimestamp", "()J", "")]
			get {
				const string __id = "getReadyTimestamp.()J";
				return _members.InstanceMethods.InvokeNonvirtualInt64Method (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2Button']/method[@name='addListener' and count(parameter)=1 and parameter[1][@type='alvavel.telrivio.eu.flic2lib.Flic2ButtonListener']]"
		[Register ("addListener", "(Lalvavel/telrivio/eu/flic2lib/Flic2ButtonListener;)V", "")]
		public unsafe void AddListener (global::Alvavel.Telrivio.EU.Flic2lib.Flic2ButtonListener? listener)
		{
			const string __id = "addListener.(Lalvavel/telrivio/eu/flic2lib/Flic2ButtonListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (listener);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/class[@name='Flic2Button']/method[@name='connect' and count(parameter)=0]"
		[Register ("connect", "()V", "")]
		public unsafe void Connect ()
		{
			const string __id = "connect.()V";
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, null);
		}
	}
}
