// Stand-in of Android.Media.AudioManager: the audio mode, speaker and microphone state the app
// sets; the phone keeps one state for all managers.
namespace Android.Media
{
    public enum Mode
    {
        Normal = 0,
        InCall = 2,
    }

    public class AudioManager : Java.Lang.Object
    {
        static Mode mode = Mode.Normal;
        static bool speakerphoneOn;
        static bool microphoneMute;

        public Mode Mode
        {
            get => mode;
            set => mode = value;
        }

        public bool SpeakerphoneOn
        {
            get => speakerphoneOn;
            set => speakerphoneOn = value;
        }

        public bool MicrophoneMute
        {
            get => microphoneMute;
            set => microphoneMute = value;
        }

        internal static void Reset()
        {
            mode = Mode.Normal;
            speakerphoneOn = false;
            microphoneMute = false;
        }
    }
}
