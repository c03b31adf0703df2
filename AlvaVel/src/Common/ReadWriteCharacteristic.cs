/*
 * Holds one queued GATT request: a type code, the target BluetoothGatt, and the characteristic or
 * descriptor to act on. ProcessQueueExecutor reads these through getRequestType, getBluetoothGatt
 * and getObject.
 */
using Android.Bluetooth;
using Java.Lang;
using System;

namespace AlvaVel.Common
{
    public class ReadWriteCharacteristic
    {
        private int requestType;
        private BluetoothGatt bluetoothGatt;
        private Java.Lang.Object _object;

        private int rEQUEST_TYPE_WRITE_CHAR;
        private BluetoothGatt mGatt;
        private BluetoothGattCharacteristic characteristic;

        /// <summary>
        /// Leaves requestType at 0, which matches no known code, so the queue drops the entry
        /// unless setters fill it first.
        /// </summary>
        public ReadWriteCharacteristic()
        {
        }

        /// <summary>
        /// Here _object can be a characteristic or a descriptor, matching the request type.
        /// </summary>
        public ReadWriteCharacteristic(int requestType, BluetoothGatt bluetoothGatt, Java.Lang.Object _object)
        {
            this.requestType = requestType;
            this.bluetoothGatt = bluetoothGatt;
            this._object = _object;
        }

        /// <summary>
        /// C# picks this overload when the third argument is typed as a characteristic. For
        /// example, passing REQUEST_TYPE_WRITE_CHAR (2) makes getRequestType return 2, because the
        /// values are also copied into the fields the getters read.
        /// </summary>
        public ReadWriteCharacteristic(int rEQUEST_TYPE_WRITE_CHAR, BluetoothGatt mGatt, BluetoothGattCharacteristic characteristic)
        {
            this.rEQUEST_TYPE_WRITE_CHAR = rEQUEST_TYPE_WRITE_CHAR;
            this.mGatt = mGatt;
            this.characteristic = characteristic;
            this.requestType = rEQUEST_TYPE_WRITE_CHAR;
            this.bluetoothGatt = mGatt;
            this._object = characteristic;
        }

        public int getRequestType()
        {
            return requestType;
        }

        /// <summary>
        /// Entries can be changed after queueing; the queue reads the values when it executes the
        /// entry.
        /// </summary>
        public void setRequestType(int requestType)
        {
            this.requestType = requestType;
        }

        public BluetoothGatt getBluetoothGatt()
        {
            return bluetoothGatt;
        }

        public void setBluetoothGatt(BluetoothGatt bluetoothGatt)
        {
            this.bluetoothGatt = bluetoothGatt;
        }

        public Java.Lang.Object getObject()
        {
            return _object;
        }

        public void setObject(Java.Lang.Object _object)
        {
            this._object = _object;
        }
    }
}
