/*
 * Defines immutable event-argument carriers, each holding a button and the primitive values of one
 * listener callback. Each constructor stores its arguments once, and the read-only properties P0
 * to Pn return them in the same positional order. The layout of each class therefore follows the
 * parameter list of the listener method with the matching name in the invoker.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Android.Bluetooth;
using TelrivoButton = IO.Telrivo.Poiclib.FlicButton;
namespace IO.Telrivo.Poiclib {
	/// <summary>
	/// Holds a button and two ints, in the order of OnBootCounterUpdated's parameters. There are no
	/// setters, so nothing can change after construction.
	/// </summary>
	public class BootCounterUpdatedEventArgs : EventArgs
	{
		private TelrivoButton p0;
		private Int32 p1;
		private Int32 p2;
		
		/// <summary>
		/// Values are stored exactly as given. A null button is accepted and comes back from P0.
		/// </summary>
		public BootCounterUpdatedEventArgs (TelrivoButton p0, Int32 p1, Int32 p2)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
		}
	
		public  TelrivoButton P0 {
			get { return p0; }
		}
	
		public  Int32 P1 {
			get { return p1; }
		}
		public  Int32 P2 {
			get { return p2; }
		}
	}
	
	/// <summary>
	/// Holds a button, then bool, int, bool, bool. ButtonSingleOrDoubleClickEventArgs and
	/// ButtonUpOrDownEventArgs have the same shape but are distinct types, so a handler expecting
	/// one cannot be handed another.
	/// </summary>
	public class ButtonClickOrHoldEventArgs : EventArgs
	{
		private TelrivoButton p0;
		private Boolean p1;
		private Int32 p2;
		private Boolean p3;
		private Boolean p4;
		
		public ButtonClickOrHoldEventArgs (TelrivoButton p0, Boolean p1, Int32 p2, Boolean p3, Boolean p4)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
			this.p3 = p3;
			this.p4 = p4;
		}
	
		public  TelrivoButton P0 {
			get { return p0; }
		}
	
		public  Boolean P1 {
			get { return p1; }
		}
		public  Int32 P2 {
			get { return p2; }
		}
		public  Boolean P3 {
			get { return p3; }
		}
		public  Boolean P4 {
			get { return p4; }
		}
	}
	
	public class ButtonSingleOrDoubleClickEventArgs : EventArgs
	{
		private TelrivoButton p0;
		private Boolean p1;
		private Int32 p2;
		private Boolean p3;
		private Boolean p4;
		
		public ButtonSingleOrDoubleClickEventArgs (TelrivoButton p0, Boolean p1, Int32 p2, Boolean p3, Boolean p4)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
			this.p3 = p3;
			this.p4 = p4;
		}
	
		public  TelrivoButton P0 {
			get { return p0; }
		}
	
		public  Boolean P1 {
			get { return p1; }
		}
		public  Int32 P2 {
			get { return p2; }
		}
		public  Boolean P3 {
			get { return p3; }
		}
		public  Boolean P4 {
			get { return p4; }
		}
	}
	
	/// <summary>
	/// The only carrier with a sixth value, a third trailing bool, matching the ZIZZZ callback
	/// shape.
	/// </summary>
	public class ButtonSingleOrDoubleClickOrHoldEventArgs : EventArgs
	{
		private TelrivoButton p0;
		private Boolean p1;
		private Int32 p2;
		private Boolean p3;
		private Boolean p4;
		private Boolean p5;
		
		public ButtonSingleOrDoubleClickOrHoldEventArgs (TelrivoButton p0, Boolean p1, Int32 p2, Boolean p3, Boolean p4, Boolean p5)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
			this.p3 = p3;
			this.p4 = p4;
			this.p5 = p5;
		}
	
		public  TelrivoButton P0 {
			get { return p0; }
		}
	
		public  Boolean P1 {
			get { return p1; }
		}
		public  Int32 P2 {
			get { return p2; }
		}
		public  Boolean P3 {
			get { return p3; }
		}
		public  Boolean P4 {
			get { return p4; }
		}
		public  Boolean P5 {
			get { return p5; }
		}
	}
	
	public class ButtonUpOrDownEventArgs : EventArgs
	{
		private TelrivoButton p0;
		private Boolean p1;
		private Int32 p2;
		private Boolean p3;
		private Boolean p4;
		
		public ButtonUpOrDownEventArgs (TelrivoButton p0, Boolean p1, Int32 p2, Boolean p3, Boolean p4)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
			this.p3 = p3;
			this.p4 = p4;
		}
	
		public  TelrivoButton P0 {
			get { return p0; }
		}
	
		public  Boolean P1 {
			get { return p1; }
		}
		public  Int32 P2 {
			get { return p2; }
		}
		public  Boolean P3 {
			get { return p3; }
		}
		public  Boolean P4 {
			get { return p4; }
		}
	}
	
	/// <summary>
	/// Carries only the button, mirroring OnConnect, whose single parameter is the button.
	/// </summary>
	public class ConnectEventArgs : EventArgs
	{
		private TelrivoButton p0;
		
		public ConnectEventArgs (TelrivoButton p0)
		{
			this.p0 = p0;
		}
	
		public  TelrivoButton P0 {
			get { return p0; }
		}
	}
}
