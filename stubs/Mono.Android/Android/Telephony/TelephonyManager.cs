// Stand-in of Android.Telephony.TelephonyManager, PhoneStateListener and SignalStrength: the SIM
// slots and the signal level the phone has (StandIn.Phone.SimState, StandIn.Phone.Signal); a
// listener for signal strengths hears each change.
using System.Collections.Generic;
using System.Linq;

namespace Android.Telephony
{
    public enum SimState
    {
        Unknown = 0,
        Absent = 1,
        PinRequired = 2,
        PukRequired = 3,
        NetworkLocked = 4,
        Ready = 5,
        NotReady = 6,
        PermDisabled = 7,
        CardIoError = 8,
        CardRestricted = 9,
    }

    [System.Flags]
    public enum PhoneStateListenerFlags
    {
        None = 0,
        SignalStrength = 2,
        SignalStrengths = 256,
    }

    public class SignalStrength : Java.Lang.Object
    {
        internal SignalStrength(int level)
        {
            Level = level;
        }

        /// <summary>0 (none) to 4 (great).</summary>
        public int Level { get; }

        /// <summary>The GSM signal in ASU (0..31), from the level.</summary>
        public int GsmSignalStrength => Level == 0 ? 0 : System.Math.Min(31, Level * 8);
    }

    public class PhoneStateListener : Java.Lang.Object
    {
        public virtual void OnSignalStrengthsChanged(SignalStrength signalStrength) { }
    }

    public class TelephonyManager : Java.Lang.Object
    {
        internal static readonly List<PhoneStateListener> SignalListeners = new List<PhoneStateListener>();
        internal static readonly Dictionary<int, SimState> Sims = new Dictionary<int, SimState> { { 0, SimState.Ready } };
        internal static int Level = 4;
        internal static string Number;

        public SimState GetSimState(int slotIndex)
        {
            lock (Sims)
                return Sims.TryGetValue(slotIndex, out var state) ? state : SimState.Absent;
        }

        public string Line1Number => Number;

        public SignalStrength SignalStrength => new SignalStrength(Level);

        public void Listen(PhoneStateListener listener, PhoneStateListenerFlags events)
        {
            lock (SignalListeners)
            {
                SignalListeners.Remove(listener);
                if ((events & (PhoneStateListenerFlags.SignalStrength | PhoneStateListenerFlags.SignalStrengths)) != 0)
                    SignalListeners.Add(listener);
            }
            if ((events & (PhoneStateListenerFlags.SignalStrength | PhoneStateListenerFlags.SignalStrengths)) != 0)
                StandIn.Phone.Post(() => listener.OnSignalStrengthsChanged(new SignalStrength(Level)));
        }

        internal static void SetSignal(int level)
        {
            Level = level;
            List<PhoneStateListener> listeners;
            lock (SignalListeners)
                listeners = SignalListeners.ToList();
            foreach (var listener in listeners)
                listener.OnSignalStrengthsChanged(new SignalStrength(level));
        }
    }
}
