// Stand-in of IO.Telrivo.Lib.FlicBroadcastReceiver (Flic v1 library): turns the Flic app's
// io.flic.FLICLIB_EVENT broadcasts into the button callbacks; without app credentials it asks
// for them first.
using Android.Content;

namespace IO.Telrivo.Lib
{
    public abstract class FlicBroadcastReceiver : BroadcastReceiver
    {
        public const string Action = "io.flic.FLICLIB_EVENT";

        public override void OnReceive(Context context, Intent intent)
        {
            if (FlicManager.AppId == null)
            {
                OnRequestAppCredentials(context);
                if (FlicManager.AppId == null)
                    return;
            }
            var button = new FlicButton(intent.GetStringExtra(StandIn.FlicApp.ButtonExtra));
            bool queued = intent.GetBooleanExtra("wasQueued", false);
            int timeDiff = intent.GetIntExtra("timeDiff", 0);
            switch (intent.GetIntExtra("event", 0))
            {
                case FlicBroadcastFlags.UpOrDown:
                    bool up = intent.GetBooleanExtra("isUp", false);
                    OnButtonUpOrDown(context, button, queued, timeDiff, up, !up);
                    break;
                case FlicBroadcastFlags.SingleOrDoubleClick:
                    bool single = intent.GetBooleanExtra("isSingleClick", false);
                    OnButtonSingleOrDoubleClick(context, button, queued, timeDiff, single, !single);
                    break;
                case FlicBroadcastFlags.Removed:
                    OnButtonRemoved(context, button);
                    break;
            }
        }

        protected abstract void OnRequestAppCredentials(Context context);

        public virtual void OnButtonUpOrDown(Context context, FlicButton button, bool wasQueued, int timeDiff, bool isUp, bool isDown) { }

        public virtual void OnButtonSingleOrDoubleClick(Context context, FlicButton button, bool wasQueued, int timeDiff, bool isSingleClick, bool isDoubleClick) { }

        public virtual void OnButtonRemoved(Context context, FlicButton button) { }
    }
}
