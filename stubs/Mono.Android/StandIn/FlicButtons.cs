// Stand-in phone: the Flic buttons near it, which the stand-in Java sides of flic2lib (Flic 2
// buttons, Phone.Flic2) and poiclib (Flic v1 buttons, Phone.FlicV1) find and talk to. The tests
// and the shell (flic2 find|connect|press MS|battery VOLTS|disconnect) add a button, bring it in or
// out of range, press it for some milliseconds, and set its battery voltage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandIn
{
    public static partial class Phone
    {
        public static readonly FlicButtons Flic2 = new FlicButtons("02:00:00:00:F2:", address => new JavaLibs.alvavel.telrivio.eu.flic2lib.Flic2Button(address));
        public static readonly FlicButtons FlicV1 = new FlicButtons("02:00:00:00:F1:", address => new JavaLibs.io.flic.poiclib.FlicButton(address));
    }

    public sealed class FlicButtons
    {
        readonly List<NearbyFlicButton> buttons = new List<NearbyFlicButton>();
        readonly string prefix;
        readonly Func<string, NearbyFlicButton> make;

        internal FlicButtons(string prefix, Func<string, NearbyFlicButton> make)
        {
            this.prefix = prefix;
            this.make = make;
            Phone.ShuttingDown += buttons.Clear;
        }

        internal IEnumerable<NearbyFlicButton> All => buttons;

        internal IEnumerable<NearbyFlicButton> InRange => buttons.Where(b => b.InRange);

        /// <summary>A new button near the phone, ready to be paired (or paired with the app before); returns its Bluetooth address.</summary>
        public string Find(bool paired = false)
        {
            var button = make(prefix + (buttons.Count + 1).ToString("X2"));
            button.Paired = paired;
            buttons.Add(button);
            return button.Address;
        }

        /// <summary>The button (by default the last found) comes in range: it connects if the app asked for it.</summary>
        public void Connect(string address = null) => Get(address).SetInRange(true);

        public void Disconnect(string address = null) => Get(address).SetInRange(false);

        /// <summary>Presses the button (by default the last found) for ms milliseconds.</summary>
        public void Press(int ms, string address = null) => Get(address).Press(ms);

        /// <summary>The button's (by default the last found) battery voltage, as the library reports it next.</summary>
        public void Battery(float volts, string address = null) => Get(address).Voltage = volts;

        NearbyFlicButton Get(string address) => address == null ? buttons.Last() : buttons.Single(b => b.Address == address);
    }

    /// <summary>A Flic button near the phone; its library's Java side (a subclass) tells the app's listeners.</summary>
    public abstract class NearbyFlicButton
    {
        protected readonly List<object> Listeners = new List<object>();
        bool wanted;

        protected NearbyFlicButton(string address)
        {
            Address = address;
        }

        internal string Address { get; }
        internal bool InRange { get; private set; } = true;
        internal bool Paired { get; set; }
        /// <summary>The battery's voltage: a full coin cell by default.</summary>
        internal float Voltage { get; set; } = 3.0f;
        protected bool Connected { get; private set; }

        protected abstract void OnConnected();
        protected abstract void OnDisconnected();
        protected abstract void OnPressed(int ms);

        /// <summary>The app asks for the connection; it is up while the button is in range.</summary>
        protected void Connect()
        {
            wanted = true;
            Link();
        }

        internal void SetInRange(bool value)
        {
            InRange = value;
            if (value)
                Link();
            else if (Connected)
            {
                Connected = false;
                OnDisconnected();
            }
        }

        internal void Press(int ms)
        {
            if (Connected)
                OnPressed(ms);
        }

        void Link()
        {
            if (wanted && InRange && !Connected)
            {
                Connected = true;
                Phone.Post(OnConnected); // the library tells it after the call, from its thread
            }
        }

        /// <summary>Calls each listener's method through JNI (a managed listener's own method).</summary>
        protected void Tell(string name, string signature, params object[] args)
        {
            foreach (var listener in Listeners.ToArray())
                Jvm.Call(listener, name, signature, args);
        }
    }
}
