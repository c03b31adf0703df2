// Stand-in of flic2lib's Java side, alvavel/telrivio/eu/flic2lib/Flic2ButtonListener: the base
// class of the app's listeners, doing nothing (a managed subclass's base.OnX() lands here).
namespace JavaLibs.alvavel.telrivio.eu.flic2lib
{
    public class Flic2ButtonListener
    {
        public void onAllQueuedButtonEventsProcessed(object button) { }
        public void onBatteryLevelUpdated(object button, object level) { }
        public void onButtonClickOrHold(object button, bool wasQueued, bool lastQueued, long timestamp, bool isClick, bool isHold) { }
        public void onButtonSingleOrDoubleClick(object button, bool wasQueued, bool lastQueued, long timestamp, bool isSingleClick, bool isDoubleClick) { }
        public void onButtonSingleOrDoubleClickOrHold(object button, bool wasQueued, bool lastQueued, long timestamp, bool isSingleClick, bool isDoubleClick, bool isHold) { }
        public void onButtonUpOrDown(object button, bool wasQueued, bool lastQueued, long timestamp, bool isUp, bool isDown) { }
        public void onConnect(object button) { }
        public void onDisconnect(object button) { }
        public void onFailure(object button, int errorCode, int subCode) { }
        public void onFirmwareVersionUpdated(object button, int newVersion) { }
        public void onNameUpdated(object button, string newName) { }
        public void onReady(object button, long timestamp) { }
        public void onUnpaired(object button) { }
    }
}
