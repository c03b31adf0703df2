/*
 * Receives Bluetooth LE GATT callbacks for a connected alert button and passes each one to the
 * matching public event. It then turns button notifications into actions: spoken battery reports,
 * status notifications, broadcasts and, on an alarm gesture, the SendAlert sequence. One shared
 * object comes from Instance, and the connection itself is held in the static gatt property.
 * GattPop is not involved; instead GattOp pairs with the read and write callbacks through the
 * single _gattOpDone field, so OnCharacteristicChanged can await GATT operations one after
 * another. SendAlert runs a cancellable countdown, polled through stored settings, then may place
 * a call, sends SMS messages and posts position messages with retries, using SendRegisteredSMS and
 * SendSMS for the per-recipient sending.
 */
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Locations;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Telephony;
using Android.Widget;
using AndroidX.Core.Content;
using AlvaVel.BackHelpers;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Application = Android.App.Application;



namespace AlvaVel.Common
{
    /// <summary>
    /// Android calls these overrides on its Bluetooth callback thread, not the UI thread. Press
    /// counts, battery sums and the pending operation live in instance fields, so the counting only
    /// holds while callbacks keep arriving on the same object, such as the one from Instance.
    /// </summary>
    public class GattClientObserver : BluetoothGattCallback
    {
        /// <summary>
        /// Backing field for Instance; it stays null until the first access creates it.
        /// </summary>
        static GattClientObserver _instance;
        /// <summary>
        /// Counts taps from the first device family in OnCharacteristicChanged. A value of 1 after
        /// a quick tap announces the battery, and 2 starts the alarm. It returns to 0 after an
        /// alarm or after a gap of more than 0.08 minutes.
        /// </summary>
        int BTPressed = 0;

        #region external events to subscribe to
        /// <summary>
        /// Each event is raised by its override before any of this class's own handling.
        /// Subscribers run synchronously on the callback thread, so a slow subscriber delays the
        /// rest of that callback.
        /// </summary>
        public event ServicesDiscoveredEventHandler ServicesDiscovered;
        public event ConnectionStateChangedEventHandler ConnectionStateChanged;
        public event CharacteristicValueChangedEventHandler CharacteristicValueChanged;
        public event CharacteristicWrittenEventHandler CharacteristicWritten;
        public event DescriptorWrittenEventHandler DescriptorWritten;
        public event CharacteristicReadEventHandler CharacteristicRead;
        /// <summary>
        /// Static storage behind the gatt property, shared by every instance; the callbacks below
        /// use the BluetoothGatt argument the platform passes in, not this field.
        /// </summary>
        static BluetoothGatt v_gatt;
        /// <summary>
        /// Both are replaced on every SendNotification call with a fresh intent for the AlertButton
        /// activity and its one-shot pending intent.
        /// </summary>
        Intent intenttoast;
        private PendingIntent pendingIntenttoast;
        /// <summary>
        /// Obtained inside SendAlert only when fine location is allowed, then used for the
        /// last-known-location lookup.
        /// </summary>
        private Android.Gms.Location.FusedLocationProviderClient fusedLocationProviderClient;


        /// <summary>
        /// Created on the first access and returned unchanged on every later access.
        /// </summary>
        public static GattClientObserver Instance => _instance ?? (_instance = new GattClientObserver());
        #endregion

        /// <summary>
        /// Static, so other components can reach the current connection without holding a reference
        /// to this callback object.
        /// </summary>
        public static BluetoothGatt gatt
        {
            get { return v_gatt; }
            set { v_gatt = value; }
        }

        #region overridden BluetoothGattCallback methods
        /// <summary>
        /// Raises ServicesDiscovered first, so subscribers see the discovered services before the
        /// priority request goes out. The request is sent whatever status reports.
        /// </summary>
        public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
            // Copying the event to a local before invoking means a subscriber removed on another
            // thread between the check and the call cannot cause a null call; every override here
            // uses the same pattern.
            var handler = ServicesDiscovered;
            handler?.Invoke(gatt, status);
            // Balanced lies between the low-power and high-priority connection intervals that
            // Android offers.
            gatt.RequestConnectionPriority(GattConnectionPriority.Balanced);  // set communication speed


        }

        /// <summary>
        /// Last state reported by OnConnectionStateChange; it is overwritten on each change after
        /// the subscribers have run.
        /// </summary>
        private ProfileState _newState;
        public override void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
            var handler = ConnectionStateChanged;
            handler?.Invoke(gatt, status, newState);
            _newState = newState;
        }
        /// <summary>
        /// Running tallies. SPCount numbers the battery announcements in their notification text,
        /// and ALCount counts releases with code 3.
        /// </summary>
        double ALCount = 0;
        double SPCount = 0;
        /// <summary>
        /// battLevel sums three consecutive battery reads, and battReadCount counts the follow-up
        /// reads requested so far; both return to 0 once the average is stored.
        /// </summary>
        int battLevel = 0;
        int battReadCount = 0;
        /// <summary>
        /// batteryValue holds the latest three-read average as text and is announced for the second
        /// device family. ITAGBattery holds the last single reading and is announced for the first
        /// family. Both stay null until the first averaged read completes, so the announcements say
        /// unbekannt until then.
        /// </summary>
        string batteryValue = null;
        string ITAGBattery = null;
        /// <summary>
        /// Completion source for the single GATT operation in flight. GattOp replaces it, and the
        /// read, characteristic-write and descriptor-write callbacks complete it.
        /// </summary>
        TaskCompletionSource<bool> _gattOpDone;

        /// <summary>
        /// Starts one GATT operation and returns a task that finishes when its callback reports
        /// back. The new completion source exists before start runs, so even an immediate callback
        /// completes this operation's task. When start returns false the platform has refused the
        /// request and no callback will come, so an already-false task is returned.
        /// RunContinuationsAsynchronously stops awaiting code from running inline inside the
        /// Bluetooth callback that sets the result. With one field, only one operation may be
        /// pending at a time, which matches Android allowing one outstanding GATT request.
        /// </summary>
        private Task<bool> GattOp(Func<bool> start)
        {
            _gattOpDone = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            return start() ? _gattOpDone.Task : Task.FromResult(false);
        }

        public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic,
                                              [GeneratedEnum] GattStatus status)
        {
            // Raised for every read, successful or not, before the battery handling.
            var handler = CharacteristicRead;
            handler?.Invoke(gatt, characteristic, status);

            // A failed read of any characteristic completes the pending GattOp with false, so a
            // caller awaiting it does not wait forever.
            if (status != GattStatus.Success)
            {
                _gattOpDone?.TrySetResult(false);
            }
            if (status == GattStatus.Success)
            {
                // Only battery-level reads are handled further. On success, a GattOp wrapping a
                // read of any other characteristic stays pending until another callback completes
                // it.
                if (VALRTConstants.CHAR_BATTERY_LEVEL.Equals(characteristic.Uuid))
                {
                    // The level is the first byte, read as an unsigned 8-bit value.
                    var batteryLevel = characteristic.GetIntValue(GattFormat.Uint8, 0);

                    int BLevel = System.Convert.ToInt32(batteryLevel);
                    battLevel = battLevel + BLevel;
                    // Three reads are averaged: the first two callbacks each request one more
                    // read, and the third computes the result. Example: readings of 80, 81 and 81
                    // give battLevel 242 and a stored value of 242 / 3 = 80.666….
                    if (battReadCount < 2)
                    {
                        battReadCount++;
                        // The next read is issued from inside this callback, so the whole
                        // three-read sequence runs as a chain of callbacks without any caller in
                        // between.
                        BluetoothGattCharacteristic batteryLevelCharacteristic = gatt.GetService(VALRTConstants.SERVICE_BATTERY_LEVEL).GetCharacteristic(VALRTConstants.CHAR_BATTERY_LEVEL);
                        // If the platform refuses the follow-up read, the pending GattOp completes
                        // with false.
                        if (!gatt.ReadCharacteristic(batteryLevelCharacteristic))
                        {
                            _gattOpDone?.TrySetResult(false);
                        }
                    }
                    else
                    {
                        // Dividing by 3d keeps the fraction, so the text can run long, for example
                        // "80.66666666666667"; the announcements later cut it to five characters.
                        batteryValue = Convert.ToString(battLevel / 3d);
                        battLevel = 0;
                        battReadCount = 0;
                        // For the first device family, the last single reading, not the average,
                        // is kept for its announcement.
                        if (gatt.Device.Name.Contains("iTAG") || gatt.Device.Name.Contains("ITAG"))
                        {
                            ITAGBattery = batteryLevel.ToString();
                        }
                        // The pending GattOp only finishes here, after the third read, so awaiting
                        // a batteryRead task waits for the whole average.
                        _gattOpDone?.TrySetResult(true);
                    }
                }
            }
        }      

        public void OnDescriptorRead(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, int status)
        {
        }

        public override void OnDescriptorRead([GeneratedEnumAttribute] BluetoothGatt gatt, BluetoothGattDescriptor descriptor, [GeneratedEnumAttribute] GattStatus status)
        {
            base.OnDescriptorRead(gatt, descriptor, status);
        }

        /// <summary>
        /// async void lets the handler await stored settings and GATT operations, but the platform
        /// does not wait for it: everything after the first await runs after this callback has
        /// returned. Subscribers of CharacteristicValueChanged see the value before any of the
        /// handling below.
        /// </summary>
        public override async void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
            var handler = CharacteristicValueChanged;
            handler?.Invoke(gatt, characteristic);
            var res = Application.Context.Resources;

            string BTDeviceName = "";

            // BTutilitys wraps the stored settings. Every caller in this class treats a null
            // result from Vretrieveset as "not set".
            BTutilitys _utils = new BTutilitys();
            // BTDeviceName narrows which second-family devices are handled. When the setting is
            // missing it stays "", and Contains("") is true, so every device that carries the
            // family marker passes the second name test.
            string _BTDeviceName = await _utils.Vretrieveset("BTDeviceName");
            if (_BTDeviceName != null)
            {
                BTDeviceName = _BTDeviceName;
            }

            // First device family, recognised by either spelling in the device name. A
            // notification with value 1 counts as a tap, and any other value is ignored here.
            if (gatt.Device.Name.Contains("iTAG") || gatt.Device.Name.Contains("ITAG"))
            {
                // The first byte is read as an unsigned value and then compared as text.
                string BTPress = ((int)characteristic.GetIntValue(GattFormat.Uint8, 0)).ToString();
                if (BTPress == "1")
                {
                    BTutilitys PBTUtil = new BTutilitys();
                    TextToSpeechImplementation Speach = new TextToSpeechImplementation();

                    string BTPressCheck = "";
                    bool BTpresslast = false;
                    // BTPressed is incremented before the timing check, so its value is the number
                    // of taps since the last reset, including this one.
                    BTPressed++;
                    // BTPress holds the UTC tick count of the previous tap. If nothing is stored
                    // yet, no decision is made and this tap only records its time.
                    string BTPressC = await PBTUtil.Vretrieveset("BTPress");
                    if (BTPressC != null)
                    {
                        BTPressCheck = BTPressC;
                        BTpresslast = true;
                    }

                    if (BTpresslast == true)
                    {
                        // Minutes since the previous tap; 0.08 minutes is 4.8 seconds. Example:
                        // after a reset, a tap 2 s later makes BTPressed 1 with tickM 0.033 and
                        // announces the battery. Another tap 1 s after that makes it 2 and starts
                        // the alarm. A tap after more than 4.8 s resets the count to 0.
                        double tickM = await TickToMinutes(System.Convert.ToInt64(BTPressCheck));
                        if (BTPressed == 1 && tickM < 0.08)
                        {
                            //kurz: Batterieprüfung mit Sprachausgabe
                            BluetoothGattCharacteristic batteryLevelCharacteristic = gatt.GetService(VALRTConstants.SERVICE_BATTERY_LEVEL).GetCharacteristic(VALRTConstants.CHAR_BATTERY_LEVEL);
                            // The reply arrives later in OnCharacteristicRead, so the figure
                            // spoken below comes from an earlier read, or is unbekannt if none has
                            // finished yet.
                            gatt.ReadCharacteristic(batteryLevelCharacteristic);

                            string batteryZahl = "unbekannt";
                            // Long values are cut to five characters before the percent sign; for
                            // example, "80.666…" becomes "80.66 %".
                            if (ITAGBattery != null)
                            {
                                if (ITAGBattery.Length > 5)
                                {
                                    batteryZahl = ITAGBattery.Substring(0, 5) + " %";
                                }
                                else
                                {
                                    batteryZahl = ITAGBattery + " %";
                                }                               
                            }
                            
                           // SPCount is incremented first, so the green notification shows the
                           // number of this announcement.
                           SPCount++;
                           SendNotification( res.GetString(Resource.String.LastBatOne) + " " + SPCount + " " + res.GetString(Resource.String.LastBatTwo) + " " + batteryZahl, "G");
                           Speach.Speak(Application.Context, res.GetString(Resource.String.Batterielevel) + batteryZahl );
                        }
                        // A second tap within 4.8 seconds is the alarm gesture; the counter is
                        // cleared before the awaits so that taps arriving meanwhile start from
                        // zero.
                        if (BTPressed == 2 && tickM < 0.08)
                        {
                            BTPressed = 0;
                            bool SaveGuard = false;
                            // A stored SaveGuard containing "1" silences the spoken position
                            // warning; the red notification and the alert still go out.
                            string SafeguardC = await _utils.Vretrieveset("SaveGuard");
                            if (SafeguardC != null)
                            {
                                if (SafeguardC.Contains("1"))
                                {
                                    SaveGuard = true;
                                }
                            }                            
                            SendNotification(res.GetString(Resource.String.NotifyAlert), "R");
                            if (SaveGuard == false)
                            {
                                Speach.Speak(Application.Context, res.GetString(Resource.String.Positionbefore));
                            }
                            // SendAlert starts 5 s after the warning. SendAlert is async void and
                            // is not awaited, so this handler finishes right after starting it.
                            await Task.Delay(5000);
                            SendAlert();
                            BTPressed = 0;
                        }
                        // A gap longer than 4.8 seconds starts counting again. Because this check
                        // runs after the two above, a slow tap never triggers either action.
                        if (tickM > 0.08)
                        {
                            BTPressed = 0;
                        }
                    }
                    // The time is saved after the decisions, so the next tap is measured against
                    // this one. The second device family uses the same BTPress key.
                    await PBTUtil.Vsaveset("BTPress", System.DateTime.UtcNow.Ticks.ToString());
                }
            }

            // Second device family: the name must contain the family marker and the stored
            // BTDeviceName. Only CHAR_DETECTION_NOTIFY values are decoded as button codes; values
            // from other characteristics are only broadcast.
            if (gatt.Device.Name.Contains("V.ALRT") && gatt.Device.Name.Contains(BTDeviceName))
            {
                // Codes decoded below, following the labels they get: 1 is a press, 0 a release, 3
                // a release after a 2–10 second press, 4 a fall event and 5 a high-g event.
                string BTPress = ((int)characteristic.GetIntValue(GattFormat.Uint8, 0)).ToString();
                if (VALRTConstants.CHAR_DETECTION_NOTIFY.Equals(characteristic.Uuid))
                {
                    BTutilitys cc = new BTutilitys();
                    TextToSpeechImplementation Speach = new TextToSpeechImplementation();
                    string pressValue;

                    if (BTPress == "1")
                    {
                        pressValue = "single press";
                        // The press time is stored so the release can measure how long the button
                        // was held.
                        string cT = System.DateTime.UtcNow.Ticks.ToString();
                        await cc.Vsaveset("BTPress", cT);
                    }
                    else if (BTPress == "0")
                    {
                        pressValue = "single release";
                        bool BTPressLast = false;
                        // Stays completed with true unless a battery read is started, so the await
                        // before the acknowledgement writes only waits when a read is actually
                        // running.
                        Task<bool> batteryRead = Task.FromResult(true);
                        string BTPressC = await cc.Vretrieveset("BTPress");
                        if (BTPressC != null)
                        {
                            // A missing or empty press time skips both the long-hold alarm and the
                            // battery report; only the acknowledgement writes run.
                            if (BTPressC.Length > 0)
                            {
                                long BTPresslast = System.Convert.ToInt64(BTPressC);
                                // 0.0666666 minutes is about 4 seconds. A longer hold is an alarm
                                // request, and a shorter one is a battery query. Example: a press
                                // at 0 s and a release at 6 s give 0.1, which sets BTPressLast.
                                if (await TickToMinutes(BTPresslast) > 0.0666666)
                                {
                                    BTPressLast = true;
                                }
                                else
                                {
                                    //kurz: Batterieprüfung mit Sprachausgabe
                                    BluetoothGattCharacteristic batteryLevelCharacteristic = gatt.GetService(VALRTConstants.SERVICE_BATTERY_LEVEL).GetCharacteristic(VALRTConstants.CHAR_BATTERY_LEVEL);
                                    // Wrapped in GattOp so the acknowledgement writes below wait
                                    // until all three battery reads have finished.
                                    batteryRead = GattOp(() => gatt.ReadCharacteristic(batteryLevelCharacteristic));

                                    // The spoken figure is batteryValue from the previous averaged
                                    // read, because the read just started has not completed yet.
                                    string batteryZahl = "unbekannt";
                                    if (batteryValue != null)
                                    {
                                        if (batteryValue.Length > 5)
                                        {
                                            batteryZahl = batteryValue.Substring(0, 5) + " %";
                                        }
                                        else
                                        {
                                            batteryZahl = batteryValue + " %";
                                        }                                        
                                    }
                                    
                                    
                                    SPCount++;
                                    // Unlike the first family's text, no space is placed between
                                    // the count and LastBatTwo.
                                    SendNotification(res.GetString(Resource.String.LastBatOne) + " " + SPCount + res.GetString(Resource.String.LastBatTwo) + " " + batteryZahl, "G");
                                    Speach.Speak(Application.Context, res.GetString(Resource.String.Batterielevel) + batteryZahl);

                                    BTutilitys PBTUtil = new BTutilitys();
                                    BlueToothDeviceManager progBT = new BlueToothDeviceManager();
                                    BluetoothConnectionHandler progBTH = new BluetoothConnectionHandler();

                                    bool SaveGuard = false;
                                    // A stored BTReset containing "1" means a previous alarm is
                                    // still waiting to be cancelled. After 5 s the user is told
                                    // the panic is cancelled, the flag is set back to "0", and
                                    // RESET_TURN_OFF_VALUE is passed to AppVerification with the
                                    // verification characteristic.
                                    string SafeguardC = await PBTUtil.Vretrieveset("BTReset");
                                    if (SafeguardC != null)
                                    {
                                        if (SafeguardC.Contains("1"))
                                        {
                                            SaveGuard = true;
                                        }
                                    }

                                    if (SaveGuard == true)
                                    {
                                        await Task.Delay(5000);
                                        SendNotification(res.GetString(Resource.String.NotificationPanicCancel), "R");
                                        Speach.Speak(Application.Context, res.GetString(Resource.String.PanicDone));
                                        // Not awaited, so clearing the flag is only started here.
                                        PBTUtil.Vsaveset("BTReset", "0");
                                        if (gatt != null)
                                        {
                                            progBTH.AppVerification(gatt, progBT.GetGattChar(gatt, VALRTConstants.SERVICE_CYNOTOR_SIMPLE_SERVICE, VALRTConstants.CHAR_APP_VERIFICATION), VALRTConstants.RESET_TURN_OFF_VALUE);
                                        }
                                    }

                                }
                            }
                        }

                        // Long hold: a red notification, an optional spoken warning, then after 5
                        // s SendAlert is started without being awaited.
                        if (BTPressLast == true)
                        {
                            SendNotification(res.GetString(Resource.String.PanicStoppedText) + res.GetString(Resource.String.PanicStoppedText2), "R");

                            bool SaveGuard = false;
                            // The same SaveGuard setting as for the first family; containing "1"
                            // skips the spoken warning.
                            string SafeguardC = await _utils.Vretrieveset("SaveGuard");
                            if (SafeguardC != null)
                            {
                                if (SafeguardC.Contains("1"))
                                {
                                    SaveGuard = true;
                                }
                            }

                            if (SaveGuard == false)
                            {
                                Speach.Speak(Application.Context, res.GetString(Resource.String.Positionbefore));
                            }
                            await Task.Delay(5000);
                            SendAlert();
                        }

                        // Acknowledges the event with four GATT writes in order, each awaited so
                        // only one request is outstanding: CHAR_DETECTION_CONFIG with its current
                        // value, the notification descriptor of CHAR_DETECTION_NOTIFY, then
                        // ACK_DETECT set to RECEIVED_ACK and after that to CANCEL_ACK. The write
                        // results are not checked. Any exception, such as from a missing service,
                        // ends the sequence silently.
                        try
                        {
                            BluetoothGattService BTConfigService = gatt.GetService(VALRTConstants.CYNOTOR_GATT_SERVICE);

                            BluetoothGattCharacteristic BTConfigChar = BTConfigService.GetCharacteristic(VALRTConstants.CHAR_DETECTION_CONFIG);
                            // Android refuses a new GATT request while another is still running,
                            // so the battery reads must finish before the first write.
                            await batteryRead;
                            await GattOp(() => gatt.WriteCharacteristic(BTConfigChar));
                            BluetoothGattDescriptor ABTConfigChardesc = BTConfigService.GetCharacteristic(VALRTConstants.CHAR_DETECTION_NOTIFY)
                               .GetDescriptor(VALRTConstants.CLIENT_CHARACTERISTIC_CONFIG);
                            await GattOp(() => gatt.WriteDescriptor(ABTConfigChardesc));

                            BluetoothGattCharacteristic BTConfigCharAcc = BTConfigService.GetCharacteristic(VALRTConstants.ACK_DETECT);
                            // SetValue changes only the local copy; the device gets it with the
                            // write that follows. Each SetValue therefore has to come right before
                            // its own awaited write.
                            BTConfigCharAcc.SetValue(VALRTConstants.RECEIVED_ACK);
                            await GattOp(() => gatt.WriteCharacteristic(BTConfigCharAcc));
                            BTConfigCharAcc.SetValue(VALRTConstants.CANCEL_ACK);
                            await GattOp(() => gatt.WriteCharacteristic(BTConfigCharAcc));
                        }
                        catch
                        {
                        }
                    }
                    else if (BTPress == "3")
                    {
                        pressValue = "2-10 second press release";
                        // ALCount rises by 1 for each such release, or by 2 when BTRStatus
                        // contains "1".
                        ALCount++;
                        //Guarded AL
                        BTutilitys BTUtil = new BTutilitys();
                        bool BTPressLast = false;
                        string BTR = await BTUtil.Vretrieveset("BTRStatus");
                        if (BTR != null)
                        {
                            if (BTR.Contains("1"))
                            {
                                BTPressLast = true;
                            }
                        }

                        if (BTPressLast == true)
                        {
                            ALCount++;
                        }
                    }
                    else if (BTPress == "4")
                    {
                        pressValue = "fallevent";
                        // The fall event only shows a red notification.
                        SendNotification(res.GetString(Resource.String.FallReset), "R");
                    }
                    else if (BTPress == "5")
                    {
                        pressValue = "high g event";
                        //nothing implemented here
                    }
                    else
                    {
                        // Unknown codes are broadcast with the raw number as text.
                        pressValue = BTPress;
                    }

                    // Receivers of ACTION_DATA_RESPONSE get the decoded label in EXTRA_DATA, after
                    // the fixed key and "=", and an empty address.
                    broadcastUpdate(ACTION_DATA_RESPONSE, "fffffff4=" + pressValue, "");
                }
                else
                {
                    // Other characteristics are reported as uuid=value; for example, a value of 7
                    // makes the extra end in "=7".
                    broadcastUpdate(ACTION_DATA_RESPONSE, characteristic.Uuid.ToString() + "=" + BTPress, "");
                }
                // Every value of 1 from this family, on any characteristic, also sends the media
                // toggle-pause broadcast.
                if (BTPress.Equals("1", StringComparison.OrdinalIgnoreCase))
                {
                    var i = new Intent("com.android.music.musicservicecommand.togglepause");
                    i.PutExtra("command", "togglepause");
                    Application.Context.SendBroadcast(i);
                }
            }
        }

        /// <summary>
        /// Turns a stored UTC tick count into the minutes elapsed until now. Example: a value saved
        /// 3 s ago differs by 30,000,000 ticks, which gives 0.05 minutes. The subtraction happens
        /// synchronously, and Task.Run only wraps the computed number so callers can await it. A
        /// tick count in the future gives a negative result.
        /// </summary>
        public Task<double> TickToMinutes(long Ticks)
        {
            long lastDate = System.DateTime.UtcNow.Ticks - Ticks;
            TimeSpan duration = new TimeSpan(lastDate);
            return Task.Run(() => duration.TotalMinutes);
        }

        /// <summary>
        /// Posts the status notification under the fixed id 3, so each call replaces the previous
        /// message instead of adding one. BadageControl selects the icon by letter. The checks run
        /// G, Y, R in order, so when several letters are present the later one wins. "RG", for
        /// example, ends with the red icon.
        /// </summary>
        public void SendNotification(string notificationDetails, string BadageControl)
        {
            //build notification
            PowerManager manager = (PowerManager)Application.Context.GetSystemService(Context.PowerService);
            // A full wake lock keeps the device awake while the notification is built and posted;
            // it is released right after Notify.
            PowerManager.WakeLock runner = manager.NewWakeLock(WakeLockFlags.Full, "NotificationTask");
            runner.Acquire();
            var res = Application.Context.Resources;
            int notifyID = 3;
            string name = "BT-Alert";
            string CHANNEL_ID = "Alert_channel_01";// The id of the channel. 
            Java.Lang.ICharSequence appName = new Java.Lang.String(name);
            System.Drawing.Color BadgeColor = System.Drawing.Color.Green;
            int Icon = Resource.Drawable.squademl;
            System.Drawing.Color notificationColor = System.Drawing.Color.FromArgb(0, 255, 0);

            if (BadageControl.Contains("G"))
            {
                BadgeColor = System.Drawing.Color.Green;
                Icon = Resource.Drawable.EUTrinaryIcon;
                notificationColor = System.Drawing.Color.FromArgb(0, 255, 0);
            }

            if (BadageControl.Contains("Y"))
            {
                BadgeColor = System.Drawing.Color.Yellow;
                Icon = Resource.Drawable.EUBinaryIcon;
                notificationColor = System.Drawing.Color.FromArgb(255, 255, 0);
            }
            if (BadageControl.Contains("R"))
            {
                BadgeColor = System.Drawing.Color.Red;
                Icon = Resource.Drawable.EUUnaryIcon;
                notificationColor = System.Drawing.Color.FromArgb(255, 0, 0);
            }
            // Tapping the notification opens AlertButton once. UpdateCurrent replaces the extras
            // of an existing matching pending intent with this one's.
            intenttoast = new Intent(Application.Context, typeof(AlertButton));
            intenttoast.AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
            pendingIntenttoast = PendingIntent.GetActivity(Application.Context, 0, intenttoast, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent);
            // Notification channels arrived with API level 26, so newer systems need the channel
            // registered before the notification is posted.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                // Create a notification channel
                NotificationChannel channel = new NotificationChannel(CHANNEL_ID, appName, Android.App.NotificationImportance.High);
                channel.EnableVibration(false);
                channel.EnableLights(true);
                channel.SetVibrationPattern(new long[] { 100, 200, 300, 400, 500, 400, 300, 200, 400 });
                Notification notification = new Notification.Builder(Application.Context, CHANNEL_ID)
                .SetContentTitle(res.GetString(Resource.String.PanicNotificationTitle))
                .SetContentText(notificationDetails)
                .SetContentIntent(pendingIntenttoast)
                .SetSmallIcon(Icon)
                .SetChannelId(CHANNEL_ID).SetCategory(Notification.CategoryStatus)
                .SetAutoCancel(true)
                .Build();

                // Register the channel in the system.
                // You can't change the importance or other notification behaviors after this:
                NotificationManager notificationManager = NotificationManager.FromContext(Android.App.Application.Context);
                notificationManager.CreateNotificationChannel(channel);
                notificationManager.Notify(notifyID, notification);
            }

            else
            {
                // Before API 26 the builder takes no channel, and the notification is posted
                // directly.
                Notification notification = new Notification.Builder(Application.Context)
                .SetContentTitle(res.GetString(Resource.String.PanicNotificationTitle))
                .SetContentText(notificationDetails)
                .SetContentIntent(pendingIntenttoast)
                .SetSmallIcon(Icon)
                .SetCategory(Notification.CategoryStatus)
                .SetAutoCancel(true)
                .Build();
                NotificationManager notificationManager = NotificationManager.FromContext(Application.Context);
                notificationManager.Notify(notifyID, notification);
            }
            runner.Release();
            runner.Dispose();
        }

        //We break from the GATT Waypoints and broadcast it to our local UI. 
        public string EXTRA_DATA = "com.solmevo.vsnconnect.EXTRA_DATA";
        public string EXTRA_STATUS = "com.solmevo.vsnconnect.EXTRA_STATUS";
        public string EXTRA_ADDRESS = "com.solmevo.vsnconnect.EXTRA_ADDRESS";

        /// <summary>
        /// Action of the broadcasts sent from the callbacks; receivers listen for this string and
        /// read EXTRA_DATA, EXTRA_ADDRESS or EXTRA_STATUS.
        /// </summary>
        string ACTION_DATA_RESPONSE = "com.solmevo.vsnconnect.ACTION_DATA_RESPONSE";

        public override void OnMtuChanged([GeneratedEnum] BluetoothGatt gatt, int mtu, [GeneratedEnum] GattStatus status)
        {
            base.OnMtuChanged(gatt, mtu, status);
        }

        public override void OnPhyRead([GeneratedEnum] BluetoothGatt gatt, [GeneratedEnum] Android.Bluetooth.LE.ScanSettingsPhy txPhy, [GeneratedEnum] Android.Bluetooth.LE.ScanSettingsPhy rxPhy, [GeneratedEnum] GattStatus status)
        {
            base.OnPhyRead(gatt, txPhy, rxPhy, status);
        }

        public override void OnPhyUpdate([GeneratedEnum] BluetoothGatt gatt, [GeneratedEnum] Android.Bluetooth.LE.ScanSettingsPhy txPhy, [GeneratedEnum] Android.Bluetooth.LE.ScanSettingsPhy rxPhy, [GeneratedEnum] GattStatus status)
        {
            base.OnPhyUpdate(gatt, txPhy, rxPhy, status);
        }

        public override void OnReadRemoteRssi(BluetoothGatt gatt, int rssi, [GeneratedEnum] GattStatus status)
        {
            base.OnReadRemoteRssi(gatt, rssi, status);
        }

        public override void OnReliableWriteCompleted([GeneratedEnum] BluetoothGatt gatt, [GeneratedEnum] GattStatus status)
        {
            base.OnReliableWriteCompleted(gatt, status);
        }

        /// <summary>
        /// Sends a broadcast through the application context. The callbacks pass a decoded button
        /// label or a status text as value and put the address in EXTRA_ADDRESS.
        /// </summary>
        void broadcastUpdate(string action, string value, string address)
        {
            var intent = new Intent(action);
            intent.PutExtra(EXTRA_DATA, value);
            intent.PutExtra(EXTRA_ADDRESS, address);
            Application.Context.SendBroadcast(intent);
        }
        /// <summary>
        /// Overload that carries an integer status in EXTRA_STATUS; its address parameter goes into
        /// EXTRA_DATA.
        /// </summary>
        public void broadcastUpdate(string action, string address, int status)
        {
            Intent intent = new Intent(action);
            intent.PutExtra(EXTRA_DATA, address);
            intent.PutExtra(EXTRA_STATUS, status);
            Application.Context.SendBroadcast(intent);
        }
        /// <summary>
        /// Completes the pending GattOp with the write's success, which lets the awaited writes in
        /// OnCharacteristicChanged go on in order. A failed write yields false, and the sequence
        /// still continues.
        /// </summary>
        public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            var handler = CharacteristicWritten;
            handler?.Invoke(gatt, characteristic, status);
            _gattOpDone?.TrySetResult(status == GattStatus.Success);

        }

        #endregion

        /// <summary>
        /// Completes the pending GattOp the same way as a characteristic write. Only on success
        /// does it broadcast that key-press events are enabled, with the status name in the address
        /// extra.
        /// </summary>
        public override void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
        {
            var handler = DescriptorWritten;
            handler?.Invoke(gatt, descriptor, status);
            _gattOpDone?.TrySetResult(status == GattStatus.Success);

            if (status == GattStatus.Success)
            {
                broadcastUpdate(ACTION_DATA_RESPONSE, "enabled key press event", status.ToString());

            }
        }

        readonly BluetoothGatt _gatt;
        private Action<bool> _onSubscribed;
        GattClientObserver _gattObserver;

        /// <summary>
        /// Runs the alarm: a cancellable countdown, then an optional phone call, SMS to the
        /// services and contacts, and position messages. It is async void, so callers cannot await
        /// it or see its exceptions. Alarms started close together run at the same time and share
        /// the stored StoppResult flag.
        /// </summary>
        public async void SendAlert()
        {
            var res = Application.Context.Resources;
            bool PermNotSet1 = false;

            string PWCHANNEL_ID;
            BTutilitys _utilitys = new BTutilitys();
            int rNtimer = 0;
            // notificationIntent opens AlertWaiter; the countdown loop keeps rewriting its Timer
            // extra.
            Intent notificationIntent = new Intent(Application.Context, typeof(AlertWaiter));
            // BlueSec is the countdown length in seconds. It is also copied to AccuraryWWaiter,
            // which the loop below keeps updating.
            string rTimer = await _utilitys.Vretrieveset("BlueSec");
            await _utilitys.Vsaveset("AccuraryWWaiter", rTimer);


            // From API level 29, AlertWaiter is reached through a notification's pending intent
            // rather than a direct StartActivity.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 29)
            {
                string CName = "Alarmtaster";
                // Create the NotificationChannel
                PWCHANNEL_ID = "BT_Channel_02";
                Java.Lang.ICharSequence name = new Java.Lang.String(CName);

                // Sets an ID for the notification
                int notifyID = 7;
                int requestCode = 2;
                string EXTRA_ACTION_REPLY = "extra_action_reply";
                string REQUEST_CODE = "request_code";
                // StoppResult is set to "0" before the countdown; once anything sets it to "1",
                // the alarm stops.
                await _utilitys.Vsaveset("StoppResult", "0");
                notificationIntent.PutExtra("Timer", rTimer);
                // The loop below ticks every 100 ms, so seconds are multiplied by 10, and 40 ticks
                // (about 4 s) are added. Example: BlueSec "30" gives 340. A null BlueSec converts
                // to 0 and gives 40; a non-numeric value throws here.
                rNtimer = (System.Convert.ToInt32(rTimer) * 10) + 40;
                notificationIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);
                PendingIntent contentPendingIntent = PendingIntent.GetActivity(Application.Context, 0, notificationIntent, PendingIntentFlags.UpdateCurrent);
                Color acolor = Color.Yellow;
                Color acolorL = Color.Rgb(0, 255, 0);
                string replyLabel = res.GetString(Resource.String.NotificationReply);
                // Wearable action: a reply goes to the WearAlertBroker service through a pending
                // intent with request code 2.
                Intent resultIntent = new Intent(Application.Context, typeof(WearAlertBroker))
                 .AddFlags(ActivityFlags.IncludeStoppedPackages)
                 .PutExtra(REQUEST_CODE, requestCode);
                PendingIntent resultPendingIntent = PendingIntent.GetService(Application.Context, requestCode, resultIntent, PendingIntentFlags.UpdateCurrent);
                RemoteInput remoteInput = new RemoteInput.Builder(EXTRA_ACTION_REPLY).SetLabel(replyLabel).Build();
                var replyAction = new Notification.Action.Builder(Resource.Drawable.SquadEml, res.GetString(Resource.String.NotificationReply), resultPendingIntent).Build();
                var extender = new Notification.WearableExtender().AddAction(replyAction);
                extender.SetHintContentIntentLaunchesActivity(true);

                NotificationManager notificationManager = Android.App.NotificationManager.FromContext(Application.Context);

                Notification notification = new Notification.Builder(Android.App.Application.Context, PWCHANNEL_ID)
                .SetSmallIcon(Resource.Drawable.EUBinaryIcon)
                .SetContentTitle(res.GetString(Resource.String.NotificationContent))
                .SetContentText(res.GetString(Resource.String.PanicNotification))
                .SetChannelId(PWCHANNEL_ID).SetContentIntent(contentPendingIntent)
                .SetCategory(Notification.CategoryStatus).SetColor((int)acolor)
                .Extend(extender)
                .SetAutoCancel(true)
                 .SetOngoing(true)
                .Build();

                // The channel has to exist before Notify runs, so it is registered between
                // building and posting.
                NotificationChannel channel = new NotificationChannel(PWCHANNEL_ID, name, Android.App.NotificationImportance.High);
                // Configure the notification channel.
                channel.EnableLights(true);
                channel.EnableVibration(true);
                channel.LightColor = (int)acolorL;
                channel.SetVibrationPattern(new long[] { 100, 200, 300, 400, 500, 400, 300, 200, 400 });

                notificationManager.CreateNotificationChannel(channel);
                notificationManager.Notify(notifyID, notification);
                // Sending the content intent immediately opens AlertWaiter without waiting for a
                // tap; its Timer extra carries the starting seconds.
                contentPendingIntent.Send(Application.Context, 0, notificationIntent);

            }
            else
            {
                // Below API 29 the activity is started directly. Any failure, including a
                // non-numeric BlueSec, is swallowed and leaves rNtimer at 0, so the countdown ends
                // after a single pass.
                try
                {
                    await _utilitys.Vsaveset("StoppResult", "0");
                    Intent DInt = new Intent(Application.Context, typeof(AlertWaiter));
                    DInt.PutExtra("Timer", rTimer);
                    rNtimer = (System.Convert.ToInt32(rTimer) * 10) + 40;
                    DInt.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                    Application.Context.StartActivity(DInt);
                }
                catch
                {
                }
            }
          
            // Polls StoppResult every 100 ms until it contains "1" (a user cancel, which sets
            // ALWaitCusto) or N passes NTime (a timeout). With NTime 340 the loop ends after 341
            // passes, a little over 34 s, because each pass also reads storage.
            bool ALWaitBreak = false;
            bool ALWaitCusto = false;
            int N = 0;
            int NTime = rNtimer;
            string _paniccountdowntext = "";
            int paniccountdown = 0;
            do
            {
                string stoppresult = await _utilitys.Vretrieveset("StoppResult");
                if (stoppresult != null)
                {
                    if (stoppresult.Contains("1"))
                    {
                        ALWaitCusto = true;
                        ALWaitBreak = true;
                    }
                }
                await Task.Delay(100);
                N = N + 1;
                if (N > NTime)
                {
                    ALWaitBreak = true;
                }

                try
                {
                    // (NTime - N - 40) / 10 is the whole seconds left before the 4-second tail,
                    // with integer division toward zero: with NTime 340, N 40 gives 26, N 300
                    // gives 0 and N 310 gives -1. The value is saved whenever it differs from
                    // paniccountdown and is put into the Timer extra on every pass.
                    if (((NTime - N - 40) / 10) != paniccountdown)
                    {
                        await _utilitys.Vsaveset("AccuraryWWaiter", ((NTime - N - 40) / 10).ToString());
                    }
                    _paniccountdowntext = Convert.ToString(((NTime - N - 40) / 10));
                    notificationIntent.PutExtra("Timer", _paniccountdowntext);
                }
                catch
                {
                    //ingnore!
                }
            } while (ALWaitBreak == false);

            // A user cancel ends the alarm here, before any call or message.
            if (ALWaitCusto == true)
            {
                return;
            }

            bool VoiceEnabled = false;
            string VoiceNumber = "";
            // VoiceButton holds the number to call. toggleVoiceButton containing "1" enables the
            // call, and a number of one character or less is skipped.
            string _VoiceNumber = await _utilitys.Vretrieveset("VoiceButton");
            if (_VoiceNumber != null)
            {
                VoiceNumber = _VoiceNumber;
            }
            string _VoiceButton = await _utilitys.Vretrieveset("toggleVoiceButton");
            if (_VoiceButton != null)
            {
                if (_VoiceButton.Contains("1"))
                {
                    VoiceEnabled = true;
                }
            }

            if (VoiceEnabled == true)
            {
                if (VoiceNumber.Length > 1)
                {
                    string DeviceCallNumer = VoiceNumber;
                    string EXTRA_ACTION_REPLY = "extra_action_reply";
                    string REQUEST_CODE = "request_code";
                    try
                    {
                        // From API 29 an ongoing call notification is posted first, and then the
                        // call starts; older versions only call.
                        if ((int)Android.OS.Build.VERSION.SdkInt >= 29)
                        {
                            int notifyid = 2;
                            // Content intent of the call notification: it starts
                            // CallerServiceIntent as a service with the number and request code 2.
                            Intent intentM = new Intent(Application.Context, typeof(AlvaVel.BackHelpers.CallerServiceIntent));
                            intentM.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                            intentM.AddFlags(ActivityFlags.IncludeStoppedPackages);
                            intentM.PutExtra("CallNumber", DeviceCallNumer);
                            intentM.PutExtra(REQUEST_CODE, notifyid);

                            string replyLabel = res.GetString(Resource.String.NotificationCancel);
                            Intent resultIntent = new Intent(Application.Context, typeof(AlvaVel.BackHelpers.WearAlert))
                             .AddFlags(ActivityFlags.IncludeStoppedPackages)
                             .PutExtra(REQUEST_CODE, notifyid);
                            PendingIntent resultPendingIntent = PendingIntent.GetService(Application.Context, notifyid, resultIntent, PendingIntentFlags.UpdateCurrent);
                            RemoteInput remoteInput = new RemoteInput.Builder(EXTRA_ACTION_REPLY).SetLabel(replyLabel).Build();
                            var replyAction = new Notification.Action.Builder(Resource.Drawable.SquadEml, res.GetString(Resource.String.NotificationCall), resultPendingIntent).Build();
                            var extender = new Notification.WearableExtender().AddAction(replyAction);

                            if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
                                extender.SetHintContentIntentLaunchesActivity(true);

                            NotificationManager notificationManager = Android.App.NotificationManager.FromContext(Application.Context);
                            PendingIntent contentPendingIntent = PendingIntent.GetService(Application.Context, notifyid, intentM, PendingIntentFlags.UpdateCurrent);
                            string CName = "PhoneChannel";
                            var VCCHANNEL_ID = "VC_Channel_01";
                            int notifyID = 0;
                            Java.Lang.ICharSequence name = new Java.Lang.String(CName);

                            NotificationChannel channel = new NotificationChannel(VCCHANNEL_ID, name, Android.App.NotificationImportance.High);
                            // Configure the notification channel.
                            channel.EnableLights(true);
                            channel.EnableVibration(true);
                            notificationManager.CreateNotificationChannel(channel);
                            Notification notification = new Notification.Builder(Application.Context, VCCHANNEL_ID)
                            .SetContentTitle(res.GetString(Resource.String.NotificationContentVoice))
                            .SetContentText(res.GetString(Resource.String.NotificationContentVoice2))
                            .SetChannelId(VCCHANNEL_ID)
                            .SetContentIntent(contentPendingIntent)
                            .SetCategory(Notification.CategoryStatus)
                            .SetColorized(true)
                            .SetColor((int)Color.Yellow)
                            .SetOngoing(true)
                            .SetAutoCancel(true)
                            .SetSmallIcon(Resource.Drawable.EUBinaryIcon)
                            .Extend(extender)
                            .Build();

                            NotificationChannel channel2 = new NotificationChannel(VCCHANNEL_ID, name, Android.App.NotificationImportance.High);
                            // Configure the notification channel.
                            channel2.EnableLights(true);
                            channel2.EnableVibration(true);
                            notificationManager.CreateNotificationChannel(channel2);
                            notificationManager.Notify(notifyID, notification);

                            // ACTION_CALL dials without confirmation and needs the CALL_PHONE
                            // permission. Without it, StartActivity throws and the outer catch
                            // skips the rest of the call block.
                            Intent callintent = new Intent(Intent.ActionCall);
                            callintent.SetData(Android.Net.Uri.Parse("tel:" + DeviceCallNumer));
                            callintent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                            Application.Context.StartActivity(callintent);
                            //To prevent Android's voice wonkiness.
                            try
                            {
                                // Switches to in-call audio with the speaker on and the microphone
                                // unmuted. After 1 s the speaker is turned on again if it reads as
                                // off. Failures are ignored.
                                AudioManager audio = (AudioManager)Application.Context.GetSystemService(Application.AudioService);
                                audio.Mode = Mode.InCall;
                                audio.SpeakerphoneOn = true;
                                audio.MicrophoneMute = false;
                                await Task.Delay(1000);
                                if (audio.SpeakerphoneOn == false)
                                {
                                    audio.SpeakerphoneOn = true;
                                }
                            }
                            catch
                            {
                                //no speaker available
                            }
                        }
                        else
                        {
                            Intent callintent = new Intent(Intent.ActionCall);
                            callintent.SetData(Android.Net.Uri.Parse("tel:" + DeviceCallNumer));
                            callintent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                            Application.Context.StartActivity(callintent);
                            //To prevent Android's voice wonkiness.
                            try
                            {
                                AudioManager audio = (AudioManager)Application.Context.GetSystemService(Application.AudioService);
                                audio.Mode = Mode.InCall;
                                audio.SpeakerphoneOn = true;
                                audio.MicrophoneMute = false;
                                await Task.Delay(1000);
                                if (audio.SpeakerphoneOn == false)
                                {
                                    audio.SpeakerphoneOn = true;
                                }
                            }
                            catch
                            {
                                //no speaker available
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            // StoppResult is reset again, so a later alarm starts uncancelled.
            await _utilitys.Vsaveset("StoppResult", "0");
            //Send SMS immer möglich


            if (ContextCompat.CheckSelfPermission(Application.Context, Android.Manifest.Permission.SendSms) == Android.Content.PM.Permission.Granted)
            {
                PermNotSet1 = true;
            }
            if (PermNotSet1 == false)
            {               
                return;
            }
            double myAltitude = 0;
            double myLalitude = 0; // latitude Wert wird der Variablen zugewiesen
            double myLongitude = 0; // longitude Wert wird der Variablen zugewiesen

            // Saved so AlertActive can be restored at the end when it is forced on for lack of
            // location permission.
            bool ALState = VariablenPublic.AlertActive;

            if (ContextCompat.CheckSelfPermission(Application.Context, Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted)
            {
                VariablenPublic.AllowFineLocation = true;
            }
            // Only the last known fix is used, and no new one is requested. A null fix or any
            // failure leaves all three coordinates at 0.
            if (VariablenPublic.AllowFineLocation == true)
            {
                try
                {
                    fusedLocationProviderClient = Android.Gms.Location.LocationServices.GetFusedLocationProviderClient(Application.Context);
                    Android.Locations.Location location = await fusedLocationProviderClient.GetLastLocationAsync();
                    if (location == null)
                    {
                        myAltitude = 0;
                        myLalitude = 0;
                        myLongitude = 0;
                    }
                    else
                    {
                        myAltitude = location.Altitude;
                        myLalitude = location.Latitude;
                        myLongitude = location.Longitude;
                    }
                }
                catch
                {
                    //No GPS/No Network
                }
            }
            else
            {
                // Without fine location the coordinates stay 0 and the service SMS block is
                // skipped. AlertActive is forced to true so the contacts and push messages still
                // go out; the saved value comes back 5 s after the end.
                myAltitude = 0;
                myLalitude = 0; // latitude Wert wird der Variablen zugewiesen
                myLongitude = 0; // longitude Wert wird der Variablen zugewiesen
                VariablenPublic.AlertActive = true;
            }

            // Declared here because both the service SMS block and the push block reuse them, once
            // as permission flags and later as retry counter and results.
            int ENHel;
            bool AllowENPol;
            bool AllowENFeu;
            bool AllowENHel;

            // The service SMS are only sent when fine location is allowed.
            if (VariablenPublic.AllowFineLocation == true)
            {
                // SMS to the relevant services
                string EXTRA_ACTION_REPLY = res.GetString(Resource.String.ENStateInfo);
                string REQUEST_CODE = res.GetString(Resource.String.ENStateInfo);
                string ReceiverID;
                var MSGinfo = res.GetString(Resource.String.SMSDisclaimer);
                ReceiverID = null;
                string ReceiverIDPolice = await _utilitys.Vretrieveset("PolizeiSMS");
                if (ReceiverIDPolice != null)
                {
                    ReceiverID = ReceiverIDPolice;
                }


                ReceiverID = null;
                string ReceiverIDFire = await _utilitys.Vretrieveset("FeuerwehrSMS");
                if (ReceiverIDFire != null)
                {
                    ReceiverID = ReceiverIDFire;
                }

                ReceiverID = null;
                string ReceiverIDHelp = await _utilitys.Vretrieveset("HelpSMS");
                if (ReceiverIDHelp != null)
                {
                    ReceiverID = ReceiverIDHelp;
                }
                // PatStatus fills the health line and PatName the owner line, with REQUEST_CODE
                // and EXTRA_ACTION_REPLY reused as holders. A missing value is saved as "n/a" for
                // next time, while this message keeps the ENStateInfo text.
                string storedPatStatus = await _utilitys.Vretrieveset("PatStatus");

                if (storedPatStatus != null)
                {
                    REQUEST_CODE = storedPatStatus;
                }
                else
                {
                    await _utilitys.Vsaveset("PatStatus", "n/a");
                }

                string DeviceOWNER = await _utilitys.Vretrieveset("PatName");

                if (DeviceOWNER != null)
                {
                    EXTRA_ACTION_REPLY = DeviceOWNER;
                }
                else
                {
                    await _utilitys.Vsaveset("PatName", "n/a");
                }

                PWCHANNEL_ID = "";
                string myAddress = "";


                int ENPolByte = 0;
                int ENFeuByte = 0;
                ENHel = 0;

                AllowENPol = false;
                AllowENFeu = false;
                AllowENHel = false;

                // ENPol, ENFeu and ENHel are small flag numbers. Removing 4, then 2 where
                // possible, and testing for 1 reads the lowest bit for values 0 to 7. Example: 5
                // becomes 1 and allows sending, while 6 becomes 0 and does not. A missing setting
                // stays 0. Values of 8 or more never reach 1, and a non-numeric value throws.
                string ENPol = await _utilitys.Vretrieveset("ENPol");
                if (ENPol != null)
                {
                    ENPolByte = System.Convert.ToInt32(ENPol);
                }
                if ((ENPolByte - 4) >= 0)
                {
                    ENPolByte = ENPolByte - 4;
                }
                if ((ENPolByte - 2) >= 0)
                {
                    ENPolByte = ENPolByte - 2;
                }

                if (ENPolByte - 1 == 0)
                {
                    AllowENPol = true;
                }

                string ENFeu = await _utilitys.Vretrieveset("ENFeu");
                if (ENFeu != null)
                {
                    ENFeuByte = System.Convert.ToInt32(ENFeu);
                }
                if ((ENFeuByte - 4) >= 0)
                {
                    ENFeuByte = ENFeuByte - 4;
                }
                if ((ENFeuByte - 2) >= 0)
                {
                    ENFeuByte = ENFeuByte - 2;
                }

                if (ENFeuByte - 1 == 0)
                {
                    AllowENFeu = true;
                }

                string ENH = await _utilitys.Vretrieveset("ENHel");
                if (ENH != null)
                {
                    ENHel = System.Convert.ToInt32(ENH);
                }
                if ((ENHel - 4) >= 0)
                {
                    ENHel = ENHel - 4;
                }
                if ((ENHel - 2) >= 0)
                {
                    ENHel = ENHel - 2;
                }

                if (ENHel - 1 == 0)
                {
                    AllowENHel = true;
                }

                try

                {
                    // Reverse geocoding of the coordinates. If the lookup throws, or returns no
                    // placemark so that the concatenation below hits null, the catch uses the
                    // NoMyAddress text.
                    var placemarks = await Geocoding.GetPlacemarksAsync(myLalitude, myLongitude);
                    var placemark = placemarks?.FirstOrDefault();

                    // Three lines: street and number; postcode, locality and sub-locality in
                    // brackets; country code in brackets and country name. Missing parts appear as
                    // empty text.
                    myAddress = placemark.Thoroughfare
                    + " "
                    + placemark.SubThoroughfare

                    + "\n"
                    + placemark.PostalCode
                    + " "
                    + placemark.Locality
                    + " "
                    + "("
                    + placemark.SubLocality
                    + ")"

                    + "\n"
                    + "("
                    + placemark.CountryCode
                    + ")"
                    + " "

                    + placemark.CountryName;

                }

                catch
                {

                    myAddress = res.GetString(Resource.String.NoMyAddress) + "\n";



                }

                MSGinfo = res.GetString(Resource.String.SMSDisclaimerISO1);

                // PWCHANNEL_ID is reused to hold the whole SMS body: header texts, the address,
                // the owner and health lines, then altitude, latitude and longitude.
                PWCHANNEL_ID = res.GetString(Resource.String.PanicWatch) + "\n" +
                                 MSGinfo + "\n" +
                                 res.GetString(Resource.String.SMSredalert) + "\n" +
                                 myAddress + "\n" +
                                 res.GetString(Resource.String.SMSallinOne) + "\n" +
                                 res.GetString(Resource.String.SMSscreenlockReset) + "\n" +
                                 res.GetString(Resource.String.SMSbodyscan) + "\n" +
                                 EXTRA_ACTION_REPLY + "\n" + " " + "\n" +
                                res.GetString(Resource.String.SMSHealth) + "\n" +
                                REQUEST_CODE + "\n" + " " + "\n" +
                                res.GetString(Resource.String.SMSInfo1) + "\n" +
                                res.GetString(Resource.String.SMSInfo2) + myAltitude.ToString() + "\n" +
                                res.GetString(Resource.String.SMSInfo3) + myLalitude.ToString() + "\n" +
                                res.GetString(Resource.String.SMSInfo4) + myLongitude.ToString();

                //For Emergency Polizei
                if (AllowENPol == true)
                {
                    // Each service number is read fresh from storage and used only when present.
                    // DivideMessage splits the body into SMS-sized parts sent as one multipart
                    // message; both intent lists are null, so sending is not tracked.
                    ReceiverID = null;
                    string ReceiverIDP = await _utilitys.Vretrieveset("PolizeiSMS");
                    if (ReceiverIDP != null)
                    {
                        ReceiverID = ReceiverIDP;
                    }
                    if (ReceiverID != null)
                    {
                        var smsManagerPolice = SmsManager.Default;
                        var partsP = smsManagerPolice.DivideMessage(PWCHANNEL_ID);
                        smsManagerPolice.SendMultipartTextMessage(ReceiverID, null, partsP, null, null);
                    }
                    ReceiverID = null;
                }

                //For Feuerwehr
                if (AllowENFeu == true)
                {
                    // Same steps for the FeuerwehrSMS number, gated by AllowENFeu.
                    ReceiverID = null;
                    string ReceiverIDF = await _utilitys.Vretrieveset("FeuerwehrSMS");
                    if (ReceiverIDF != null)
                    {
                        ReceiverID = ReceiverIDF;
                    }
                    if (ReceiverID != null)
                    {
                        var smsManagerMobil = SmsManager.Default;
                        var partsM = smsManagerMobil.DivideMessage(PWCHANNEL_ID);
                        smsManagerMobil.SendMultipartTextMessage(ReceiverID, null, partsM, null, null);
                    }
                    ReceiverID = null;
                }

                //For Mobil Notfall
                if (AllowENHel == true)
                {
                    // Same steps for the HelpSMS number, gated by AllowENHel.
                    ReceiverID = null;
                    string ReceiverIDH = await _utilitys.Vretrieveset("HelpSMS");
                    if (ReceiverIDH != null)
                    {
                        ReceiverID = ReceiverIDH;
                    }
                    if (ReceiverID != null)
                    {
                        var smsManagerHelp = SmsManager.Default;
                        var partsH = smsManagerHelp.DivideMessage(PWCHANNEL_ID);
                        smsManagerHelp.SendMultipartTextMessage(ReceiverID, null, partsH, null, null);
                    }
                    ReceiverID = null;
                }


            }

            //for Push Message to Other V.ALRT devices
            BW0AzureServices _Azure = new BW0AzureServices();

            // ReadAlertParameters fills VariablenPublic with the alert settings used below. The
            // device ID and GeoSearchMe taken from it are then overridden by the stored values, or
            // by "0" when those are missing.
            await _utilitys.ReadAlertParameters();
            string DeviceID = VariablenPublic.DeviceHardwareID;
            string GeoSearchMe = VariablenPublic.GeoSearchMe;
            string GeoMSGID = "";
            string Entfernung = "0";

            // GeoMSGID and Entfernung default to "" and "0" and only feed the NOTIFY message.
            string _GeoMSGID = await _utilitys.Vretrieveset("GeoMSGID");
            if (_GeoMSGID != null)
            {
                GeoMSGID = _GeoMSGID;
            }

            string _Entfernung = await _utilitys.Vretrieveset("Entfernung");
            if (_Entfernung != null)
            {
                Entfernung = _Entfernung;
            }

            string _DeviceID = await _utilitys.Vretrieveset("DeviceID");
            if (_DeviceID != null)
            {
                DeviceID = _DeviceID;
            }
            else
            {
                DeviceID = "0";
            }

            string _GeoSearchMe = await _utilitys.Vretrieveset("GeoSearchMe");
            if (_GeoSearchMe != null)
            {
                GeoSearchMe = _GeoSearchMe;
            }
            else
            {
                GeoSearchMe = "0";
            }

            if (VariablenPublic.AlertActive == true)
            {
                // Registered contacts get AlertSMSText, optionally followed by the position twice
                // (first labelled, then as latitude:longitude) and the device hardware ID.
                string AlertText = VariablenPublic.AlertSMSText;

                AlertText = AlertText + "\r\n";
                if (VariablenPublic.AlertSendPos == true)
                {
                    AlertText = AlertText + "Lalitude : " + myLalitude.ToString() + "\r\n" +
                                    "Longitude : " + myLongitude.ToString() + "\r\n" +
                                    "Altitude : " + myAltitude.ToString() + "\r\n";
                    // ToString uses the current culture, so with latitude 48.1 and longitude 11.5
                    // a German locale writes "48,1:11,5" between blank lines.
                    AlertText = AlertText + "\r\n\r\n" +  myLalitude.ToString() + ":" + myLongitude.ToString() + "\r\n\r\n";
                }

                if (VariablenPublic.AlertSendID == true)
                {
                    AlertText = AlertText + "Geräte-ID : " + VariablenPublic.DeviceHardwareID + "\r\n\r\n";
                }

                // The result is not checked. If the first contact is missing, it speaks a warning
                // and returns false, and the push messages below still go out.
                await SendRegisteredSMS(AlertText);
            }


            if (VariablenPublic.AlertActive == true)
            {
                // From here ENHel is the retry counter, and the three Allow flags hold the results
                // of the three sends.
                ENHel = 0;
                AllowENHel = false;

                AllowENFeu = false;
                AllowENPol = false;


                //send Message to Azure
                do
                {
                    // Each send is tried up to 10 times with 10 s between failures; success sets
                    // the counter to 10 to leave the loop. In the worst case that is 10 failed
                    // calls and 100 s of waiting per message. This message goes out under
                    // "emergency" with the APOSITION prefix, and the next under "geo1" with
                    // POSITION.
                    AllowENFeu = await _Azure.CreateServiceBusMSG("APOSITION:" + Convert.ToString(DeviceID) + ":" + myLalitude + ":" + myLongitude + ":" + Convert.ToString(GeoSearchMe), "emergency");

                    if (AllowENFeu == false)
                    {
                        if (ENHel < 10)
                        {
                            await Task.Delay(10000);
                            ENHel++;
                        }
                    }
                    else
                    {
                        ENHel = 10;
                    }

                } while (ENHel < 10);

                ENHel = 0;
                // A one-second pause separates the two position messages.
                await Task.Delay(1000);

                do
                {
                    AllowENPol = await _Azure.CreateServiceBusMSG("POSITION:" + Convert.ToString(DeviceID) + ":" + myLalitude + ":" + myLongitude + ":" + Convert.ToString(GeoSearchMe), "geo1");

                    if (AllowENPol == false)
                    {
                        if (ENHel < 10)
                        {
                            await Task.Delay(10000);
                            ENHel++;
                        }
                    }
                    else
                    {
                        ENHel = 10;
                    }

                } while (ENHel < 10);

                ENHel = 0;


                //send Message to Azure
                do
                {
                    // Notification text: NOTIFY and GeoMSGID, a fixed resource text, the alert
                    // text, then Entfernung and the hardware ID separated by colons.
                    AllowENHel = await _Azure.SendRawNotificationAsync("NOTIFY:" + GeoMSGID + res.GetString(Resource.String.DefaultSMSTextAzure2) + VariablenPublic.AlertSMSText + ":" + Entfernung + ":" + VariablenPublic.DeviceHardwareID);
                    if (AllowENHel == false)
                    {
                        if (ENHel < 10)
                        {
                            await Task.Delay(10000);
                            ENHel++;
                        }
                    }
                    else
                    {
                        ENHel = 10;
                    }
                } while (ENHel < 10);



                try
                {
                    try
                    {
                        // Toasts need a thread with a looper. After the awaits this code may run
                        // on another thread, and the catches drop that failure.
                        Toast.MakeText(Application.Context, @res.GetString(Resource.String.PanicDoneToast), ToastLength.Long).Show();
                    }
                    catch { }
                }
                catch
                {
                }



                // If any of the three sends still failed after its retries, a failure toast
                // follows 3.5 s later, and the success toast is shown once more after it.
                if ((AllowENHel == false) || (AllowENFeu == false) || (AllowENPol == false))
                {
                    await Task.Delay(3500);
                    try
                    {
                        Toast.MakeText(Application.Context, res.GetString(Resource.String.NotPANICDoneToast), ToastLength.Long).Show();
                    }
                    catch
                    {
                    }
                }
                
                try
                {
                    try
                    {
                        Toast.MakeText(Application.Context, @res.GetString(Resource.String.PanicDoneToast), ToastLength.Long).Show();
                    }
                    catch { }
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    try
                    {
                        Toast.MakeText(Application.Context, @res.GetString(Resource.String.PanicDoneToast), ToastLength.Long).Show();
                    }
                    catch { }
                }
                catch
                {
                }
            }

            await Task.Delay(5000);

            // Undoes the forced true set when fine location was missing, 5 s after the messages.
            if (VariablenPublic.AllowFineLocation == false)
            {
                VariablenPublic.AlertActive = ALState;
            }

        }

        /// <summary>
        /// Sends Message to up to five configured contacts in order. AlertSMS1 is required: when it
        /// is empty, a spoken warning replaces all sending and the result is false. Contacts 2 to 5
        /// are optional and skipped when empty. Returns true once every send has been tried, since
        /// SendSMS always reports true.
        /// </summary>
        public async Task<Boolean> SendRegisteredSMS(string Message)
        {
            //SIM1
            BTutilitys _utilitys = new BTutilitys();


            int TheSIM;
            var res = Application.Context.Resources;
            string SMSMessageA1 = "12345";
            string TempReceiverA = "";
            if ((VariablenPublic.AlertSMS1 == "") || (VariablenPublic.AlertSMS1 == null))
            {
                TextToSpeechImplementation Speach = new TextToSpeechImplementation();

                SMSMessageA1 = res.GetString(Resource.String.Missingpanicsettings);

                string SMSMessageA2 = res.GetString(Resource.String.programmnotstatedtext);

                TempReceiverA = res.GetString(Resource.String.programmnotstatedtext);
                Speach.Speak(Application.Context, TempReceiverA);
                return false;
            }

            // For each contact, an SMSnSIM setting containing "1" selects the second SIM, and
            // anything else selects the default one. For example, SMS1SIM "1" sends the first
            // contact's message through the second SIM.
            string SIM1_1 = await _utilitys.Vretrieveset("SMS1SIM");
            if (SIM1_1 != null && SIM1_1.Contains("1"))
            {
                TheSIM = 1;
            }
            else
            {
                TheSIM = 0;
            }
            await this.SendSMS(VariablenPublic.AlertSMS1, Message, TheSIM);




            //SIM2
            if ((VariablenPublic.AlertSMS2 != "") && (VariablenPublic.AlertSMS2 != null))
            {
                string SIM1_2 = await _utilitys.Vretrieveset("SMS2SIM");
                if (SIM1_2 != null && SIM1_2.Contains("1"))
                {
                    TheSIM = 1;
                }
                else
                {
                    TheSIM = 0;
                }
                await this.SendSMS(VariablenPublic.AlertSMS2, Message, TheSIM);
            }

            //SIM3
            if ((VariablenPublic.AlertSMS3 != "") && (VariablenPublic.AlertSMS3 != null))
            {
                string SIM1_3 = await _utilitys.Vretrieveset("SMS3SIM");
                if (SIM1_3 != null && SIM1_3.Contains("1"))
                {
                    TheSIM = 1;
                }
                else
                {
                    TheSIM = 0;
                }
                await this.SendSMS(VariablenPublic.AlertSMS3, Message, TheSIM);
            }
            //SIM4
            if ((VariablenPublic.AlertSMS4 != "") && (VariablenPublic.AlertSMS4 != null))
            {
                string SIM1_4 = await _utilitys.Vretrieveset("SMS4SIM");
                if (SIM1_4 != null && SIM1_4.Contains("1"))
                {
                    TheSIM = 1;
                }
                else
                {
                    TheSIM = 0;
                }
                await this.SendSMS(VariablenPublic.AlertSMS4, Message, TheSIM);
            }

            //SIM5
            if ((VariablenPublic.AlertSMS5 != "") && (VariablenPublic.AlertSMS5 != null))
            {
                string SIM1_5 = await _utilitys.Vretrieveset("SMS5SIM");
                if (SIM1_5 != null && SIM1_5.Contains("1"))
                {
                    TheSIM = 1;
                }
                else
                {
                    TheSIM = 0;
                }
                await this.SendSMS(VariablenPublic.AlertSMS5, Message, TheSIM);
            }


            return true;
        }

        /// <summary>
        /// SIM 0 uses the default SmsManager and SIM 1 the manager for the subscription in slot
        /// index 1 (the default one while that slot has none); any other value sends nothing.
        /// Errors only show a toast, and the result is always true.
        /// </summary>
        public async Task<bool> SendSMS(string ReceiverID, string SMSMessage, int SIM)
        {

            BW0AzureServices _Azure = new BW0AzureServices();
            var res = Application.Context.Resources;

            try
            {
                // The debug messages before and after sending are started but not awaited, so they
                // neither delay nor change the SMS send.
                _Azure.CreateServiceBusMSG("SMS Aalrm über intern ausgelöst über Startpage. Empfänger: " + ReceiverID, "debug");
                if (SIM == 0)
                {
                    var SMSManager = SmsManager.Default;
                    var parts = SMSManager.DivideMessage(SMSMessage);
                    SMSManager.SendMultipartTextMessage(ReceiverID, null, parts, null, null);
                }

                if (SIM == 1)
                {
                    SmsManager smsManager = Helpers.utilitys.SmsManagerForSecondSim();

                    var parts = smsManager.DivideMessage(SMSMessage);
                    smsManager.SendMultipartTextMessage(ReceiverID, null, parts, null, null);
                }

                _Azure.CreateServiceBusMSG("SMS Aalrm über intern gesendet", "debug");
            }
            catch (Exception)
            {

                // Any exception while sending shows appnotreceipttext; a failure of the toast
                // itself is ignored.
                try
                {
                    Toast.MakeText(Application.Context, @res.GetString(Resource.String.appnotreceipttext), ToastLength.Long).Show();
                }
                catch
                {

                }
            }

            // This gives the method an await, so its task completes asynchronously after the
            // sends.
            await Task.Delay(10);

            return true;
        }
    }
}
