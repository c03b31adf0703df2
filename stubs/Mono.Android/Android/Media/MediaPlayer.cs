// Stand-in of Android.Media.MediaPlayer: plays nothing audible; each Start of a prepared source is
// recorded as a sound played (StandIn.Phone.SoundsPlayed), with its source and volume.
using System;

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        string source;
        bool prepared;

        public bool IsPlaying { get; private set; }

        public bool Looping { get; set; }

        internal float Volume { get; private set; } = 1.0f;

        public void SetDataSource(string path)
        {
            source = path;
            prepared = false;
        }

        /// <summary>For an asset file descriptor: the asset's name is the source.</summary>
        public void SetDataSource(Android.Content.Res.AssetFileDescriptor afd) => SetDataSource("asset:" + afd.AssetName);

        public void Prepare()
        {
            if (source == null)
                throw new InvalidOperationException("MediaPlayer: no data source");
            prepared = true;
        }

        public void SetVolume(float leftVolume, float rightVolume)
        {
            Volume = Math.Max(leftVolume, rightVolume);
        }

        public void Start()
        {
            if (!prepared)
                return;
            IsPlaying = true;
            StandIn.Phone.RecordSound(source, Volume);
            if (!Looping)
                IsPlaying = false;
        }

        public void Stop()
        {
            IsPlaying = false;
            prepared = false;
        }

        public void Reset()
        {
            IsPlaying = false;
            prepared = false;
            source = null;
        }
    }
}
