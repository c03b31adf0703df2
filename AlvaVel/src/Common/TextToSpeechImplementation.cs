/*
 * Speaks German text through Android's text-to-speech engine. The first Speak call only creates
 * the engine, storing it in the shared VariablenPublic.TextToSpeak and in the speaker field. That
 * text is spoken later, in OnInit, once the engine reports success. Later calls speak at once, and
 * any exception shows a toast instead.
 */
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Speech.Tts;
using Android.Widget;
using System;

namespace AlvaVel.Common
{
    public class TextToSpeechImplementation : Java.Lang.Object, Android.Speech.Tts.TextToSpeech.IOnInitListener
    {
        Android.Speech.Tts.TextToSpeech speaker;
        string toSpeak;
        Java.Util.Locale language;

        public void Speak(Context c, string text)
        {
            try
            {
                // Kept in a field because on the first call the text is spoken from OnInit after
                // asynchronous setup, not here.
                toSpeak = text;
                if (speaker == null)
                {
                    language = new Java.Util.Locale("de", "DE");
                    VariablenPublic.TextToSpeak = new Android.Speech.Tts.TextToSpeech(c, this, "com.google.android.tts");
                    speaker = VariablenPublic.TextToSpeak;
                }
                else
                {
                    // Flush drops whatever is still being spoken or queued, so only the newest
                    // text is heard.
                    VariablenPublic.TextToSpeak.Speak(toSpeak, QueueMode.Flush, null, null);
                }
            }
            catch
            {
                try
                {
                    // Posted to the main looper so the toast is shown on the UI thread whatever
                    // thread Speak ran on.
                    new Handler(Looper.MainLooper).Post(() =>
                    {
                        Resources resourcen = c.Resources;
                        try
                        {
                            Toast.MakeText(c, resourcen.GetString(Resource.String.TTSnichtmehrverfügbar), ToastLength.Long).Show();
                        }
                        catch { }
                    });
                }
                catch { }
            }
        }

        public void OnInit(OperationResult status)
        {
            // On any other status nothing is spoken, but speaker is already set, so later Speak
            // calls still take the else branch.
            if (status.Equals(OperationResult.Success))
            {
                VariablenPublic.TextToSpeak.SetLanguage(language);
                VariablenPublic.TextToSpeak.Speak(toSpeak,QueueMode.Flush,null,null);
            }
        }

        public void SpeakStop()
        {
            // Acts on the shared engine, so it needs VariablenPublic.TextToSpeak to have been set.
            VariablenPublic.TextToSpeak.Stop();
        }
    }
}
