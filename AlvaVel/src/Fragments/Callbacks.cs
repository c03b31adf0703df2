/*
 * Callbacks for the Flic button library. One starts the button-grab flow on the current
 * BluetoothActivity when the manager initializes. A second finishes that grab from the activity's
 * stored request code, result code and data, then reports the outcome in a toast. The other two
 * classes implement the scan and button listener interfaces with empty bodies. Shared state is
 * read from static members of BluetoothActivity, which must be set before these callbacks run.
 */
using System;
using IO.Telrivo.Lib;
using Android.App;
using Android.Widget;
using Android.Content.Res;
using Android;
using IO.Telrivo.Poiclib;
using FlicManager = IO.Telrivo.Lib.FlicManager;
using FlicButton = IO.Telrivo.Poiclib.FlicButton;

namespace AlvaVel.Fragments
{
    class FlicManagerInitializedCallback : Java.Lang.Object, IFlicManagerInitializedCallback
    {
        public void OnInitialized(FlicManager manager)
        {
            manager.CreateIntentForInitiateGrabButton();
        }

        void IDisposable.Dispose()
        {
        }

        void IFlicManagerInitializedCallback.OnInitialized(FlicManager p0)
        {
            // Starts the grab on the activity held in BluetoothActivity.CurrActivity, so that
            // field must be set before the manager initializes.
            p0.InitiateGrabButton(BluetoothActivity.CurrActivity);
        }
        private void NotImplement()
        {
        }
    }

    class FlicManagerCallback : Java.Lang.Object, IFlicManagerInitializedCallback
    {
        EnvironmentVariableTarget t;

        void IFlicManagerInitializedCallback.OnInitialized(FlicManager manager)
        {
            // Converts the result's text to Android's numeric codes: "Ok" gives -1, "Canceled"
            // gives 0 and "FirstUser" gives 1. Any other text leaves -1. The checks run in
            // sequence, so a later match overrides an earlier one.
            int resultCode = -1;
            if (BluetoothActivity.resultCode.ToString().Contains("Ok")) { resultCode = -1; }
            if (BluetoothActivity.resultCode.ToString().Contains("Canceled")) { resultCode = 0; }
            if (BluetoothActivity.resultCode.ToString().Contains("FirstUser")) { resultCode = 1; }
            // Completes the grab with the request code and data saved on BluetoothActivity; a null
            // return takes the branch that shows the not-paired message.
            IO.Telrivo.Lib.FlicButton fb = manager.CompleteGrabButton(BluetoothActivity.requestCode, resultCode, BluetoothActivity.data);
            Resources r = BluetoothActivity.CurrActivity.Resources;
            if (fb != null)
            {
                // Registers the paired button for broadcast events before the success toast is
                // shown.
                fb.RegisterListenForBroadcast(17);
                Toast.MakeText(BluetoothActivity.CurrActivity, r.GetString(Resource.String.button_paired), ToastLength.Long).Show();
            }
            else
            {
                Toast.MakeText(BluetoothActivity.CurrActivity, r.GetString(Resource.String.button_no_paired), ToastLength.Long).Show();
            }

        }

        private void NotImplement()
        {
        }
    }

    class BTFlicScanWizardCallback : FlicScanWizard.Callback, IFlicManagerListener
    {
        public void OnBdAddrRangeSyncFailed()
        {
        }

        public void OnBluetoothStateChange(int i)
        {
        }

        public void OnDiscover(string str, int i1, bool b, int i2)
        {
        }

        public void OnFoundUnknownButton(string str, bool b)
        {
        }

        /// <summary>
        /// Reports false for a failed scan start; the other handlers in this class ignore their
        /// events.
        /// </summary>
        public bool OnStartScanFailed()
        {
            return false;
        }
    }

    /// <summary>
    /// Every button listener event has an empty body here, so instances react to nothing.
    /// </summary>
    class BTFlicButtonCallback : FlicScanWizard.Callback, IFlicButtonListener
    {
        public void OnBootCounterUpdated(FlicButton p0, int p1, int p2)
        {
        }

        public void OnButtonClickOrHold(FlicButton p0, bool p1, int p2, bool p3, bool p4)
        {
        }

        public void OnButtonSingleOrDoubleClick(FlicButton p0, bool p1, int p2, bool p3, bool p4)
        {
        }

        public void OnButtonSingleOrDoubleClickOrHold(FlicButton p0, bool p1, int p2, bool p3, bool p4, bool p5)
        {
        }

        public void OnButtonUpOrDown(FlicButton p0, bool p1, int p2, bool p3, bool p4)
        {
        }

        public void OnConnect(FlicButton p0)
        {
        }

        public void OnConnectionFailed(FlicButton p0, int p1)
        {
        }

        public void OnDisconnect(FlicButton p0, int p1, bool p2)
        {
        }

        public void OnGotRevision(FlicButton p0, int p1)
        {
        }

        public void OnReadRemoteRssi(FlicButton p0, int p1, int p2)
        {
        }

        public void OnReady(FlicButton p0)
        {
        }
    }
}
