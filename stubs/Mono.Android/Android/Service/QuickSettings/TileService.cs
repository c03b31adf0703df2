// Stand-in of Android.Service.QuickSettings: the quick-settings tile the app shows;
// IsLocked is the lock screen's state.
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Service.QuickSettings
{
    public enum TileState
    {
        Unavailable = 0,
        Inactive = 1,
        Active = 2,
    }

    public class Tile : Java.Lang.Object
    {
        public Android.Graphics.Drawables.Icon Icon { get; set; }
        public string Label { get; set; }
        public TileState State { get; set; }

        /// <summary>The tile as the person sees it: what the app last pushed with UpdateTile.</summary>
        public string Shown { get; private set; }

        public void UpdateTile() => Shown = Label + " (" + State + ")";
    }

    public abstract class TileService : Android.App.Service
    {
        public Tile QsTile { get; } = new Tile();

        public bool IsLocked => StandIn.Phone.Locked;

        public virtual void OnTileAdded() { }
        public virtual void OnTileRemoved() { }
        public virtual void OnStartListening() { }
        public virtual void OnStopListening() { }
        public virtual void OnClick() { }

        public override IBinder OnBind(Intent intent) => null;
    }
}
