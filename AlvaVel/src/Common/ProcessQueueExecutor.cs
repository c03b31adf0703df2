/*
 * Runs Bluetooth GATT reads and writes one at a time from a static queue. Callers add
 * ReadWriteCharacteristic entries with addProcess. RunTimer starts a thread-pool timer that fires
 * at once and then every 1100 ms; each tick issues the first entry's request and removes it, so
 * queued operations start about 1.1 s apart in insertion order. All state is static and guarded by
 * locking processList. executeProecess runs the same step on demand, Interrupt disposes the timer,
 * and BTHardbeat sends a fixed set of writes and a battery read straight to
 * GattClientObserver.gatt, outside the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Bluetooth;
using Android.OS;
using AlvaVel.Common;

namespace AlvaVel.Common
{
    public class ProcessQueueExecutor
    {
        /// <summary>
        /// These codes must match ReadWriteCharacteristic.getRequestType; an entry with any other
        /// code is removed without any GATT call.
        /// </summary>
        public static int REQUEST_TYPE_READ_CHAR = 1;
        public static int REQUEST_TYPE_WRITE_CHAR = 2;
        public static int REQUEST_TYPE_WRITE_DESCRIPTOR = 3;
        /// <summary>
        /// Same value as the period written as a literal in RunTimer.
        /// </summary>
        public static long EXECUTE_DELAY = 1100;

        /// <summary>
        /// Both the FIFO queue and the lock object; index 0 is always the next entry to run.
        /// </summary>
        private static List<ReadWriteCharacteristic> processList = new System.Collections.Generic.List<ReadWriteCharacteristic>();
        private static System.Threading.Timer v_processQueueTimer;
        /// <summary>
        /// Calling RunTimer again replaces this reference, so Interrupt only disposes the latest
        /// timer.
        /// </summary>
        public static System.Threading.Timer processQueueTimer
        {
            get { return v_processQueueTimer; }
            set { v_processQueueTimer = value; }
        }

        /// <summary>
        /// Appends to the end; the same object can be queued more than once and then runs once per
        /// entry.
        /// </summary>
        public static void addProcess(ReadWriteCharacteristic readWriteCharacteristic)
        {
            lock (processList) processList.Add(readWriteCharacteristic);
        }

        /// <summary>
        /// Due time 0 gives the first tick at once, then one tick every 1100 ms. Callbacks run on
        /// pool threads and can overlap, and the lock in Timerexecute keeps them in sequence.
        /// </summary>
        public static void RunTimer()
        {
            processQueueTimer = new System.Threading.Timer(Timerexecute,
                Application.Context, 0, 1100);
        }

        /// <summary>
        /// Issues its writes back to back on GattClientObserver.gatt instead of spacing them
        /// through the queue. A missing service or characteristic throws, which ends the rest of
        /// the sequence.
        /// </summary>
        static void BTHardbeat(Object state)
        {
            BluetoothGatt gatt = GattClientObserver.gatt;

            if (gatt != null)
            {
                try
                {
                    // Senden eines neuen Cancel-ACK
                    BluetoothGattService _service = gatt.GetService(VALRTConstants.VSN_GATT_SERVICE);
                    BluetoothConnectionHandler connectionHandle = new BluetoothConnectionHandler();

                    // Sends RECEIVED_ACK and then CANCEL_ACK to ACK_DETECT through
                    // BluetoothConnectionHandler.
                    connectionHandle.writeCharacteristic(gatt, _service.GetCharacteristic(VALRTConstants.ACK_DETECT),
                                VALRTConstants.RECEIVED_ACK);
                    connectionHandle.writeCharacteristic(gatt, _service.GetCharacteristic(VALRTConstants.ACK_DETECT),
                            VALRTConstants.CANCEL_ACK);

                    // Notifications erneut senden
                    BluetoothGattCharacteristic _characteristic = _service.GetCharacteristic(VALRTConstants.CHAR_DETECTION_CONFIG);

                    // Writes whatever value CHAR_DETECTION_CONFIG currently holds; no value is set
                    // here.
                    gatt.WriteCharacteristic(_characteristic);

                    BluetoothGattDescriptor descriptor = _service.GetCharacteristic(VALRTConstants.CHAR_DETECTION_NOTIFY).GetDescriptor(VALRTConstants.CLIENT_CHARACTERISTIC_CONFIG);

                    gatt.WriteDescriptor(descriptor);


                    BluetoothGattCharacteristic bgCharacteristic = _service.GetCharacteristic(VALRTConstants.ACK_DETECT);

                    // Each SetValue replaces the previous value on the same object before the
                    // write is issued.
                    bgCharacteristic.SetValue(VALRTConstants.RECEIVED_ACK);
                    gatt.WriteCharacteristic(bgCharacteristic);

                    bgCharacteristic.SetValue(VALRTConstants.CANCEL_ACK);
                    gatt.WriteCharacteristic(bgCharacteristic);

                    // Batteriestatus anforden

                    BluetoothGattCharacteristic batteryLevel = gatt.GetService(VALRTConstants.SERVICE_BATTERY_LEVEL)
                            .GetCharacteristic(VALRTConstants.CHAR_BATTERY_LEVEL);
                    // The battery level arrives later through the GATT callback, not as a return
                    // value.
                    gatt.ReadCharacteristic(batteryLevel);
                }
                catch (Exception ex)
                {

                }

            }
        }
        /// <summary>
        /// Example: for a queue of [A read, B write], the first tick reads A and removes it, and
        /// the tick 1100 ms later writes B. If getRequestType throws, the method returns and leaves
        /// the entry at the head, so it is tried again on the next tick.
        /// </summary>
        static void Timerexecute(Object state)
        {
            lock (processList)
            if (processList != null && processList.Count > 0)
            {
                var process = processList[0];

                int requestType = 0;

                try
                {
                    requestType = process.getRequestType();
                }
                catch (Exception ex)
                {
                    return;
                }

                // The casts below assume obj matches its code: a characteristic for codes 1 and 2,
                // a descriptor for code 3.
                BluetoothGatt bluetoothGatt = process.getBluetoothGatt();
                Java.Lang.Object obj = process.getObject();

                if (requestType == REQUEST_TYPE_READ_CHAR)
                {
                    BluetoothGattCharacteristic gattCharacteristic = (BluetoothGattCharacteristic)obj;
                    try
                    {
                        bluetoothGatt.ReadCharacteristic(gattCharacteristic);
                    }
                    catch (Java.Lang.Exception e)
                    {
                    }
                }
                else if (requestType == REQUEST_TYPE_WRITE_CHAR)
                {
                    BluetoothGattCharacteristic bluetoothGattCharacteristic = (BluetoothGattCharacteristic)obj;

                    try
                    {
                        bluetoothGatt.WriteCharacteristic(bluetoothGattCharacteristic);
                    }
                    catch (Java.Lang.Exception e)
                    {
                    }
                }
                else if (requestType == REQUEST_TYPE_WRITE_DESCRIPTOR)
                {
                    BluetoothGattDescriptor bluetoothGattDescriptor = (BluetoothGattDescriptor)obj;

                    try
                    {
                        bluetoothGatt.WriteDescriptor(bluetoothGattDescriptor);
                    }
                    catch (Java.Lang.Exception e)
                    {
                    }
                }
                // The entry is removed whether or not the GATT call started the operation, so each
                // entry is tried only once.
                removeProcess(process);
            }   
        }

        /// <summary>
        /// The lock is re-entrant, so this works when called while Timerexecute or executeProecess
        /// already holds it.
        /// </summary>
        public static void removeProcess(ReadWriteCharacteristic readWriteCharacteristic)
        {
            try
            {
                lock (processList) processList.Remove(readWriteCharacteristic);
            }
            catch
            {

            }
        }

        /// <summary>
        /// An instance property over static data; it reads Count without the lock, so the value can
        /// change right after it is read.
        /// </summary>
        public virtual int Size
        {
            get
            {
                if (processList != null)
                {
                    return processList.Count();
                    
                }
                return 0;
            }
        }

        /// <summary>
        /// Leaves the queue as it is; a new RunTimer call is needed to resume processing.
        /// </summary>
        public void Interrupt()
        {
            if (processQueueTimer != null)
            {
                processQueueTimer.Dispose();
            }
        }

        public void Run()
        {
            
        }

        /// <summary>
        /// Same step as Timerexecute, but an exception from getRequestType goes to the caller.
        /// Running it next to the timer can issue two requests close together.
        /// </summary>
        public void executeProecess()
        {
            lock (processList)
            if (processList != null && processList.Count > 0)
            {
                // Process of the first element
                var process = processList[0];

                int requestType = process.getRequestType();

                BluetoothGatt bluetoothGatt = process.getBluetoothGatt();
                Java.Lang.Object obj = process.getObject();

                if (requestType == REQUEST_TYPE_READ_CHAR)
                {
                    BluetoothGattCharacteristic gattCharacteristic = (BluetoothGattCharacteristic)obj;
                    try
                    {
                        bluetoothGatt.ReadCharacteristic(gattCharacteristic);
                    }
                    catch (Java.Lang.Exception e)
                    {
                    }
                }
                else if (requestType == REQUEST_TYPE_WRITE_CHAR)
                {
                    BluetoothGattCharacteristic bluetoothGattCharacteristic = (BluetoothGattCharacteristic)obj;

                    try
                    {
                        bluetoothGatt.WriteCharacteristic(bluetoothGattCharacteristic);
                    }
                    catch (Java.Lang.Exception e)
                    {
                    }
                }
                else if (requestType == REQUEST_TYPE_WRITE_DESCRIPTOR)
                {
                    BluetoothGattDescriptor bluetoothGattDescriptor = (BluetoothGattDescriptor)obj;

                    try
                    {
                        bluetoothGatt.WriteDescriptor(bluetoothGattDescriptor);
                    }
                    catch (Java.Lang.Exception e)
                    {
                    }
                }
                removeProcess(process);
            }
        }
    }
}
