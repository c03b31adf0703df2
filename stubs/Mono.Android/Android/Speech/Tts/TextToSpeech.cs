// Stand-in of Android.Speech.Tts.TextToSpeech: the engine is ready right after construction
// (OnInit(Success) is posted to the listener); each Speak is recorded as spoken text
// (StandIn.Phone.Spoken), with the language set at that time.
using Android.Content;
using Android.OS;

namespace Android.Speech.Tts
{
    public enum OperationResult
    {
        Success = 0,
    }

    public enum QueueMode
    {
        Flush = 0,
    }

    public enum LanguageAvailableResult
    {
        Available = 0,
    }

    public class TextToSpeech : Java.Lang.Object
    {
        public interface IOnInitListener
        {
            void OnInit(OperationResult status);
        }

        public TextToSpeech(Context context, IOnInitListener listener, string engine)
        {
            Engine = engine;
            if (listener != null)
                StandIn.Phone.Post(() => listener.OnInit(OperationResult.Success));
        }

        internal string Engine { get; }

        public Java.Util.Locale Language { get; private set; }

        public LanguageAvailableResult SetLanguage(Java.Util.Locale loc)
        {
            Language = loc;
            return LanguageAvailableResult.Available;
        }

        public OperationResult Speak(string text, QueueMode queueMode, Bundle @params, string utteranceId)
        {
            StandIn.Phone.RecordSpeech(text, Language?.ToString());
            return OperationResult.Success;
        }

        public OperationResult Stop() => OperationResult.Success;
    }
}
