// Stand-in of Android.Speech.Tts.TextToSpeech: the type the app keeps a reference to.
namespace Android.Speech.Tts
{
    public class TextToSpeech
    {
    }
}
