using System;
using Android.Runtime;
using Java.Interop;

namespace Alvavel.Telrivio.EU.Flic2lib {

	// Metadata.xml XPath interface reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/interface[@name='Flic2ScanCallback']"
	[global::Android.Runtime.Register ("alvavel/telrivio/eu/flic2lib/Flic2ScanCallback", "", "Alvavel.Telrivio.EU.Flic2lib.IFlic2ScanCallbackInvoker")]
	public interface IFlic2ScanCallback : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/interface[@name='Flic2ScanCallback']/method[@name='onComplete' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='alvavel.telrivio.eu.flic2lib.Flic2Button']]"
		[Register ("onComplete", "(IILalvavel/telrivio/eu/flic2lib/Flic2Button;)V", "GetOnComplete_IILalvavel_telrivio_eu_flic2lib_Flic2Button_Handler:Alvavel.Telrivio.EU.Flic2lib.IFlic2ScanCallbackInvoker, Alvavel.Telrivio.EU.Flic2lib")]
		void OnComplete (int result, int subCode, global::Alvavel.Telrivio.EU.Flic2lib.Flic2Button? button);

		// Metadata.xml XPath method reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/interface[@name='Flic2ScanCallback']/method[@name='onConnected' and count(parameter)=0]"
		[Register ("onConnected", "()V", "GetOnConnectedHandler:Alvavel.Telrivio.EU.Flic2lib.IFlic2ScanCallbackInvoker, Alvavel.Telrivio.EU.Flic2lib")]
		void OnConnected ();

		// Metadata.xml XPath method reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/interface[@name='Flic2ScanCallback']/method[@name='onDiscovered' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onDiscovered", "(Ljava/lang/String;)V", "GetOnDiscovered_Ljava_lang_String_Handler:Alvavel.Telrivio.EU.Flic2lib.IFlic2ScanCallbackInvoker, Alvavel.Telrivio.EU.Flic2lib")]
		void OnDiscovered (string? bdAddr);

		// Metadata.xml XPath method reference: path="/api/package[@name='alvavel.telrivio.eu.flic2lib']/interface[@name='Flic2ScanCallback']/method[@name='onDiscoveredAlreadyPairedButton' and count(parameter)=1 and parameter[1][@type='alvavel.telrivio.eu.flic2lib.Flic2Button']]"
		[Register ("onDiscoveredAlreadyPairedButton", "(Lalvavel/telrivio/eu/flic2lib/Flic2Button;)V", "GetOnDiscoveredAlreadyPairedButton_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Handler:Alvavel.Telrivio.EU.Flic2lib.IFlic2ScanCallbackInvoker, Alvavel.Telrivio.EU.Flic2lib")]
		void OnDiscoveredAlreadyPairedButton (global::Alvavel.Telrivio.EU.Flic2lib.Flic2Button? button);
	}

	[global::Android.Runtime.Register ("alvavel/telrivio/eu/flic2lib/Flic2ScanCallback", DoNotGenerateAcw=true)]
	internal class IFlic2ScanCallbackInvoker : global::Java.Lang.Object, IFlic2ScanCallback {
		static readonly JniPeerMembers _members = new XAPeerMembers ("alvavel/telrivio/eu/flic2lib/Flic2ScanCallback", typeof (IFlic2ScanCallbackInvoker));

		static IntPtr java_class_ref {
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
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static IFlic2ScanCallback? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IFlic2ScanCallback> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException ($"Unable to convert instance of type '{JNIEnv.GetClassNameFromInstance (handle)}' to type 'alvavel.telrivio.eu.flic2lib.Flic2ScanCallback'.");
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IFlic2ScanCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_onComplete_IILalvavel_telrivio_eu_flic2lib_Flic2Button_;
#pragma warning disable 0169
		static Delegate GetOnComplete_IILalvavel_telrivio_eu_flic2lib_Flic2Button_Handler ()
		{
			if (cb_onComplete_IILalvavel_telrivio_eu_flic2lib_Flic2Button_ == null)
				cb_onComplete_IILalvavel_telrivio_eu_flic2lib_Flic2Button_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIIL_V) n_OnComplete_IILalvavel_telrivio_eu_flic2lib_Flic2Button_);
			return cb_onComplete_IILalvavel_telrivio_eu_flic2lib_Flic2Button_;
		}

		static void n_OnComplete_IILalvavel_telrivio_eu_flic2lib_Flic2Button_ (IntPtr jnienv, IntPtr native__this, int result, int subCode, IntPtr native_button)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Alvavel.Telrivio.EU.Flic2lib.IFlic2ScanCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var button = global::Java.Lang.Object.GetObject<global::Alvavel.Telrivio.EU.Flic2lib.Flic2Button> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnComplete (result, subCode, button);
		}
#pragma warning restore 0169

		IntPtr id_onComplete_IILalvavel_telrivio_eu_flic2lib_Flic2Button_;
		public unsafe void OnComplete (int result, int subCode, global::Alvavel.Telrivio.EU.Flic2lib.Flic2Button? button)
		{
			if (id_onComplete_IILalvavel_telrivio_eu_flic2lib_Flic2Button_ == IntPtr.Zero)
				id_onComplete_IILalvavel_telrivio_eu_flic2lib_Flic2Button_ = JNIEnv.GetMethodID (class_ref, "onComplete", "(IILalvavel/telrivio/eu/flic2lib/Flic2Button;)V");
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (result);
			__args [1] = new JValue (subCode);
			__args [2] = new JValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onComplete_IILalvavel_telrivio_eu_flic2lib_Flic2Button_, __args);
		}

		static Delegate? cb_onConnected;
#pragma warning disable 0169
		static Delegate GetOnConnectedHandler ()
		{
			if (cb_onConnected == null)
				cb_onConnected = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnConnected);
			return cb_onConnected;
		}

		static void n_OnConnected (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Alvavel.Telrivio.EU.Flic2lib.IFlic2ScanCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnConnected ();
		}
#pragma warning restore 0169

		IntPtr id_onConnected;
		public unsafe void OnConnected ()
		{
			if (id_onConnected == IntPtr.Zero)
				id_onConnected = JNIEnv.GetMethodID (class_ref, "onConnected", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onConnected);
		}

		static Delegate? cb_onDiscovered_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnDiscovered_Ljava_lang_String_Handler ()
		{
			if (cb_onDiscovered_Ljava_lang_String_ == null)
				cb_onDiscovered_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnDiscovered_Ljava_lang_String_);
			return cb_onDiscovered_Ljava_lang_String_;
		}

		static void n_OnDiscovered_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_bdAddr)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Alvavel.Telrivio.EU.Flic2lib.IFlic2ScanCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var bdAddr = JNIEnv.GetString (native_bdAddr, JniHandleOwnership.DoNotTransfer);
			__this.OnDiscovered (bdAddr);
		}
#pragma warning restore 0169

		IntPtr id_onDiscovered_Ljava_lang_String_;
		public unsafe void OnDiscovered (string? bdAddr)
		{
			if (id_onDiscovered_Ljava_lang_String_ == IntPtr.Zero)
				id_onDiscovered_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onDiscovered", "(Ljava/lang/String;)V");
			IntPtr native_bdAddr = JNIEnv.NewString (bdAddr);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_bdAddr);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onDiscovered_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_bdAddr);
		}

		static Delegate? cb_onDiscoveredAlreadyPairedButton_Lalvavel_telrivio_eu_flic2lib_Flic2Button_;
#pragma warning disable 0169
		static Delegate GetOnDiscoveredAlreadyPairedButton_Lalvavel_telrivio_eu_flic2lib_Flic2Button_Handler ()
		{
			if (cb_onDiscoveredAlreadyPairedButton_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ == null)
				cb_onDiscoveredAlreadyPairedButton_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnDiscoveredAlreadyPairedButton_Lalvavel_telrivio_eu_flic2lib_Flic2Button_);
			return cb_onDiscoveredAlreadyPairedButton_Lalvavel_telrivio_eu_flic2lib_Flic2Button_;
		}

		static void n_OnDiscoveredAlreadyPairedButton_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ (IntPtr jnienv, IntPtr native__this, IntPtr native_button)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Alvavel.Telrivio.EU.Flic2lib.IFlic2ScanCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var button = global::Java.Lang.Object.GetObject<global::Alvavel.Telrivio.EU.Flic2lib.Flic2Button> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.OnDiscoveredAlreadyPairedButton (button);
		}
#pragma warning restore 0169

		IntPtr id_onDiscoveredAlreadyPairedButton_Lalvavel_telrivio_eu_flic2lib_Flic2Button_;
		public unsafe void OnDiscoveredAlreadyPairedButton (global::Alvavel.Telrivio.EU.Flic2lib.Flic2Button? button)
		{
			if (id_onDiscoveredAlreadyPairedButton_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ == IntPtr.Zero)
				id_onDiscoveredAlreadyPairedButton_Lalvavel_telrivio_eu_flic2lib_Flic2Button_ = JNIEnv.GetMethodID (class_ref, "onDiscoveredAlreadyPairedButton", "(Lalvavel/telrivio/eu/flic2lib/Flic2Button;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onDiscoveredAlreadyPairedButton_Lalvavel_telrivio_eu_flic2lib_Flic2Button_, __args);
		}
	}
}
