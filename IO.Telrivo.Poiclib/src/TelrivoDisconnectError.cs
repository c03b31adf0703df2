/*
 * Maps a Java class of disconnect error codes into C# as a sealed wrapper whose public surface is
 * integer constants, ranging from NoError at 0 up to 14. The shared static _members supplies the
 * JNI class handle and managed type to class_ref, JniPeerMembers and both threshold properties.
 * There is no public constructor, so code outside this assembly only gets an instance when the
 * runtime wraps an existing Java reference. The codes are const, so their numbers are copied into
 * each caller's compiled code.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace IO.Telrivo.Poiclib
{
	// Metadata.xml XPath class reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']"
	[global::Android.Runtime.Register ("io/telrivo/poiclib/TelrivoDisconnectError", DoNotGenerateAcw=true)]
	public sealed class TelrivoDisconnectError : global::Java.Lang.Object
	{
				/// <summary>
				/// JNI handle of the Java class, hiding the base class_ref; it is taken from
				/// _members, so it follows the class name registered there.
				/// </summary>
				internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the base class this type's member table so its lookups target this Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Threshold class and type are both read from _members, so they always describe the same
		/// Java class and managed type pair.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference, with transfer saying whether the wrapper owns it;
		/// internal visibility together with sealed means no other assembly can construct or derive
		/// from this type.
		/// </summary>
		internal TelrivoDisconnectError (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		
		/// <summary>
		/// Created once on first use of the class. The Java class name here is the same one given
		/// in the class's Register attribute, and every property above resolves against it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("io/telrivo/poiclib/TelrivoDisconnectError", typeof (TelrivoDisconnectError));



		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='BACKEND_UNREACHABLE']"
		[Register ("BACKEND_UNREACHABLE")]
		public const int BackendUnreachable = (int) 4;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='BUTTON_IS_PRIVATE']"
		[Register ("BUTTON_IS_PRIVATE")]
		public const int ButtonIsPrivate = (int) 7;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='CONNECTION_FAILED']"
		[Register ("CONNECTION_FAILED")]
		public const int ConnectionFailed = (int) 1;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='CRYPTOGRAPHIC_FAILURE']"
		[Register ("CRYPTOGRAPHIC_FAILURE")]
		public const int CryptographicFailure = (int) 8;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='INTERNET_NO_RESPONSE']"
		[Register ("INTERNET_NO_RESPONSE")]
		public const int InternetNoResponse = (int) 13;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='INVALID_BUTTON']"
		[Register ("INVALID_BUTTON")]
		public const int InvalidButton = (int) 11;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='INVALID_CREDENTIALS']"
		[Register ("INVALID_CREDENTIALS")]
		public const int InvalidCredentials = (int) 6;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='NO_ERROR']"
		[Register ("NO_ERROR")]
		public const int NoError = (int) 0;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='QUICK_VERIFY_TIMEOUT']"
		[Register ("QUICK_VERIFY_TIMEOUT")]
		public const int QuickVerifyTimeout = (int) 14;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='REBONDING']"
		[Register ("REBONDING")]
		public const int Rebonding = (int) 10;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='UNKNOWN']"
		[Register ("UNKNOWN")]
		public const int Unknown = (int) 12;
		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoDisconnectError']/field[@name='UNKNOWN_DATA_RECEIVED']"
		[Register ("UNKNOWN_DATA_RECEIVED")]
		public const int UnknownDataReceived = (int) 2;
	}
}
