/*
 * Binds a Java interface whose one method takes three Java strings. The Register attributes map
 * the interface and its method to Java names and a JNI signature.
 */
using Android.Runtime;

namespace Alvavel.Telrivio.EU.Flic2lib;

[global::Android.Runtime.Register ("alvavel/telrivio/eu/flic2lib/LoggerInterface", "", "Alvavel.Telrivio.EU.Flic2lib.ILoggerInterfaceInvoker")]
public interface ILoggerInterface : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable
{
	/// <summary>
	/// The three Ljava/lang/String; entries match p0, p1 and p2 in order, and V marks a void
	/// return.
	/// </summary>
	[global::Android.Runtime.Register ("log", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetLog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:Alvavel.Telrivio.EU.Flic2lib.ILoggerInterfaceInvoker, Flic2lib")]
	void Log (string p0, string p1, string p2);
}
