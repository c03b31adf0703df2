// Stand-in of InTheHand.Forms.MediaElement (not served for net10): a media element that records
// each Play of its source as a sound played (StandIn.Phone.SoundsPlayed).
using System;

namespace InTheHand.Forms
{
    public enum MediaElementState
    {
        Closed,
        Opening,
        Buffering,
        Playing,
        Paused,
        Stopped,
    }

    public class MediaElement
    {
        public Uri Source { get; set; }

        public bool IsLooping { get; set; }

        public double Volume { get; set; } = 1.0;

        public MediaElementState CurrentState { get; private set; } = MediaElementState.Closed;

        public void Play()
        {
            if (Source == null)
                return;
            CurrentState = MediaElementState.Playing;
            StandIn.Phone.RecordSound(Source.ToString(), (float)Volume);
        }

        public void Pause()
        {
            CurrentState = MediaElementState.Paused;
        }

        public void Stop()
        {
            CurrentState = MediaElementState.Stopped;
        }
    }
}
