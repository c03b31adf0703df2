// Stand-in of InTheHand.Forms (not served for net10): the media element the app keeps a reference to.
namespace InTheHand.Forms
{
    public class MediaElement
    {
    }
}
