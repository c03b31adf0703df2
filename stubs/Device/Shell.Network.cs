// The start's commands for the network and a finger's swipe. The app reads connectivity from the
// network access, its profiles and the mobile signal: off is no Wi-Fi, no data and no signal.
namespace StandIn.Device
{
    public partial class Shell
    {
        [Command("network on|off")]
        void Network(string[] args)
        {
            Need(args, 1);
            bool on = OnOff(args[0]);
            Phone.OnMainThread(() =>
            {
                Phone.Signal(on ? 4 : 0);
                Phone.Network(on);
            });
            Phone.Settle();
        }

        [Command("swipe ID up|down|left|right")]
        void Swipe(string[] args)
        {
            Need(args, 2);
            Phone.Swipe(args[0], args[1]);
        }
    }
}
