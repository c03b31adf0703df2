/*
 * Binds a Java interface with four methods to .NET. Each member's Register attribute gives its
 * Java name and JNI signature, and the named invoker class carries .NET calls into a Java object
 * that implements the interface.
 */
using Android.Runtime;

namespace Alvavel.Telrivio.EU.Flic2lib;

/// <summary>
/// The empty second argument leaves the signature blank for a type. The third argument names the
/// invoker class that wraps Java instances.
/// </summary>
[global::Android.Runtime.Register ("alvavel/telrivio/eu/flic2lib/HandlerInterface", "", "Alvavel.Telrivio.EU.Flic2lib.IHandlerInterfaceInvoker")]
public interface IHandlerInterface : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable
{
	/// <summary>
	/// The JNI signature ()Z means no arguments and a Java boolean result.
	/// </summary>
	[global::Android.Runtime.Register ("currentThreadIsHandlerThread", "()Z", "GetCurrentThreadIsHandlerThreadHandler:Alvavel.Telrivio.EU.Flic2lib.IHandlerInterfaceInvoker, Flic2lib")]
	bool CurrentThreadIsHandlerThread ();

	[global::Android.Runtime.Register ("post", "(Ljava/lang/Runnable;)V", "GetPost_Ljava_lang_Runnable_Handler:Alvavel.Telrivio.EU.Flic2lib.IHandlerInterfaceInvoker, Flic2lib")]
	void Post (global::Java.Lang.IRunnable? p0);

	/// <summary>
	/// In the JNI signature, J is a Java long, so p1 is a 64-bit C# long, and V marks a void
	/// return.
	/// </summary>
	[global::Android.Runtime.Register ("postDelayed", "(Ljava/lang/Runnable;J)V", "GetPostDelayed_Ljava_lang_Runnable_JHandler:Alvavel.Telrivio.EU.Flic2lib.IHandlerInterfaceInvoker, Flic2lib")]
	void PostDelayed (global::Java.Lang.IRunnable? p0, long p1);

	[global::Android.Runtime.Register ("removeCallbacks", "(Ljava/lang/Runnable;)V", "GetRemoveCallbacks_Ljava_lang_Runnable_Handler:Alvavel.Telrivio.EU.Flic2lib.IHandlerInterfaceInvoker, Flic2lib")]
	void RemoveCallbacks (global::Java.Lang.IRunnable? p0);
}
