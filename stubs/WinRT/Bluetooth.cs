// Stand-in for the parts of the WinRT Bluetooth LE API (Windows.Devices.Bluetooth, .Advertisement,
// .GenericAttributeProfile) that clsBLE.cs uses; the real API exists only on Windows 10+. Written from
// clsBLE's calls. The only device in range is the stand-in peripheral in FreqDisplay.cs.
using System;
using System.Collections.Generic;
using System.Threading;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Foundation;

namespace Windows.Devices.Bluetooth
{
    public enum BluetoothConnectionStatus
    {
        Disconnected = 0,
        Connected = 1,
    }

    public sealed class BluetoothLEDevice
    {
        private readonly FreqDisplay peripheral;

        internal BluetoothLEDevice(FreqDisplay peripheral)
        {
            this.peripheral = peripheral;
        }

        /// <summary>アドレスの機器 (圏内に無ければ null)</summary>
        public static IAsyncOperation<BluetoothLEDevice> FromBluetoothAddressAsync(ulong bluetoothAddress)
        {
            return new DoneOperation<BluetoothLEDevice>(bluetoothAddress == FreqDisplay.Address ? FreqDisplay.One.Device : null);
        }

        public string Name
        {
            get { return FreqDisplay.Name; }
        }

        public BluetoothConnectionStatus ConnectionStatus
        {
            get { return peripheral.Connected ? BluetoothConnectionStatus.Connected : BluetoothConnectionStatus.Disconnected; }
        }

        // スタンドインのリンクは自分からは切れないので、この通知は起きない
        public event TypedEventHandler<BluetoothLEDevice, object> ConnectionStatusChanged
        {
            // Handlers are dropped and the event is never raised in this stub, unlike WinRT, which
            // raises ConnectionStatusChanged when the link to the device comes up or goes down.
            add { }
            remove { }
        }

        /// <summary>GATT のサービスを探す (ここで接続される)</summary>
        public IAsyncOperation<GattDeviceServicesResult> GetGattServicesForUuidAsync(Guid serviceUuid)
        {
            var list = new List<GattDeviceService>();
            if (serviceUuid == FreqDisplay.ServiceUuid)
            {
                list.Add(peripheral.OpenService());
            }
            return new DoneOperation<GattDeviceServicesResult>(new GattDeviceServicesResult(list));
        }
    }
}

namespace Windows.Devices.Bluetooth.Advertisement
{
    public enum BluetoothLEScanningMode
    {
        Passive = 0,
        Active = 1,
    }

    public sealed class BluetoothLEAdvertisement
    {
        internal BluetoothLEAdvertisement(IList<Guid> serviceUuids)
        {
            ServiceUuids = serviceUuids;
        }

        public IList<Guid> ServiceUuids { get; }
    }

    public sealed class BluetoothLEAdvertisementReceivedEventArgs
    {
        internal BluetoothLEAdvertisementReceivedEventArgs(ulong address, BluetoothLEAdvertisement advertisement)
        {
            BluetoothAddress = address;
            Advertisement = advertisement;
        }

        public ulong BluetoothAddress { get; }
        public BluetoothLEAdvertisement Advertisement { get; }
    }

    /// <summary>
    /// 走査中は 100 ms ごとに (スレッドプールから) 周辺機器のアドバタイズを Received で知らせる。
    /// 通知は一つずつ順に届き、Stop() の後には届かない (Received の中から Stop() してよい)。
    /// </summary>
    public sealed class BluetoothLEAdvertisementWatcher
    {
        private const int Period = 100;
        private readonly object gate = new object();
        private Timer timer;
        private bool started;

        /// <summary>
        /// The mode is stored but ignored in this stub, so both modes deliver the same
        /// advertisement; in WinRT, Active mode also sends scan requests and reports scan
        /// responses.
        /// </summary>
        public BluetoothLEScanningMode ScanningMode { get; set; }

        public event TypedEventHandler<BluetoothLEAdvertisementWatcher, BluetoothLEAdvertisementReceivedEventArgs> Received;

        public void Start()
        {
            lock (gate)
            {
                started = true;
                if (timer == null)
                {
                    timer = new Timer(Tick, null, 0, Period);
                }
                else
                {
                    timer.Change(0, Period);
                }
            }
        }

        public void Stop()
        {
            lock (gate)
            {
                started = false;
                if (timer != null)
                {
                    timer.Change(Timeout.Infinite, Timeout.Infinite);
                }
            }
        }

        private void Tick(object state)
        {
            lock (gate)
            {
                if (started)
                {
                    Received?.Invoke(this, FreqDisplay.One.Advertise());
                }
            }
        }
    }
}

namespace Windows.Devices.Bluetooth.GenericAttributeProfile
{
    [Flags]
    public enum GattCharacteristicProperties : uint
    {
        None = 0,
        WriteWithoutResponse = 4,
        Write = 8,
        Notify = 16,
    }

    public enum GattClientCharacteristicConfigurationDescriptorValue
    {
        None = 0,
        Notify = 1,
    }

    public enum GattWriteOption
    {
        WriteWithResponse = 0,
        WriteWithoutResponse = 1,
    }

    public enum GattCommunicationStatus
    {
        Success = 0,
        Unreachable = 1,
        ProtocolError = 2,
    }

    public sealed class GattDeviceServicesResult
    {
        internal GattDeviceServicesResult(IReadOnlyList<GattDeviceService> services)
        {
            Services = services;
        }

        public IReadOnlyList<GattDeviceService> Services { get; }
    }

    public sealed class GattCharacteristicsResult
    {
        internal GattCharacteristicsResult(IReadOnlyList<GattCharacteristic> characteristics)
        {
            Characteristics = characteristics;
        }

        public IReadOnlyList<GattCharacteristic> Characteristics { get; }
    }

    /// <summary>周辺機器のサービスとの一回のセッション。Dispose() で閉じ、以後の書き込みは届かない。</summary>
    public sealed class GattDeviceService : IDisposable
    {
        internal readonly Guid Uuid;
        internal GattCharacteristic[] All = new GattCharacteristic[0];
        internal volatile bool Closed;

        internal GattDeviceService(Guid uuid)
        {
            Uuid = uuid;
        }

        public IAsyncOperation<GattCharacteristicsResult> GetCharacteristicsForUuidAsync(Guid characteristicUuid)
        {
            var list = new List<GattCharacteristic>();
            foreach (GattCharacteristic c in All)
            {
                if (c.Uuid == characteristicUuid)
                {
                    list.Add(c);
                }
            }
            return new DoneOperation<GattCharacteristicsResult>(new GattCharacteristicsResult(list));
        }

        public void Dispose()
        {
            Closed = true;
        }
    }

    public sealed class GattValueChangedEventArgs
    {
        internal GattValueChangedEventArgs(Windows.Storage.Streams.IBuffer value)
        {
            CharacteristicValue = value;
        }

        public Windows.Storage.Streams.IBuffer CharacteristicValue { get; }
    }

    public sealed class GattCharacteristic
    {
        internal readonly Guid Uuid;
        private readonly Action<byte[]> written; // 周辺機器側で書き込みを受けるところ
        private volatile bool notifying;

        internal GattCharacteristic(GattDeviceService service, Guid uuid, GattCharacteristicProperties properties, Action<byte[]> written)
        {
            Service = service;
            Uuid = uuid;
            CharacteristicProperties = properties;
            this.written = written;
        }

        public GattCharacteristicProperties CharacteristicProperties { get; }
        public GattDeviceService Service { get; }

        public event TypedEventHandler<GattCharacteristic, GattValueChangedEventArgs> ValueChanged;

        /// <summary>CCCD: Notify で通知を受け始め、None でやめる</summary>
        public IAsyncOperation<GattCommunicationStatus> WriteClientCharacteristicConfigurationDescriptorAsync(GattClientCharacteristicConfigurationDescriptorValue clientCharacteristicConfigurationDescriptorValue)
        {
            GattCommunicationStatus st = Check(GattCharacteristicProperties.Notify);
            if (st == GattCommunicationStatus.Success)
            {
                notifying = clientCharacteristicConfigurationDescriptorValue == GattClientCharacteristicConfigurationDescriptorValue.Notify;
            }
            return new DoneOperation<GattCommunicationStatus>(st);
        }

        /// <summary>値を書き込む。周辺機器はその場で受け取る (応答は通知で返る)。</summary>
        public IAsyncOperation<GattCommunicationStatus> WriteValueAsync(Windows.Storage.Streams.IBuffer value, GattWriteOption writeOption)
        {
            GattCommunicationStatus st = Check(writeOption == GattWriteOption.WriteWithoutResponse
                ? GattCharacteristicProperties.WriteWithoutResponse : GattCharacteristicProperties.Write);
            if (st == GattCommunicationStatus.Success)
            {
                // Only a buffer made by this stub's AsBuffer is accepted here, and any other
                // IBuffer throws InvalidCastException, unlike WinRT, which takes any IBuffer.
                written((byte[])((Windows.Storage.Streams.ByteBuffer)value).Data.Clone());
            }
            return new DoneOperation<GattCommunicationStatus>(st);
        }

        /// <summary>周辺機器からの通知 (購読されていれば ValueChanged)</summary>
        internal void Notify(byte[] value)
        {
            if (notifying && !Service.Closed)
            {
                // In this stub the event is raised on the writing thread before WriteValueAsync
                // returns, whereas WinRT raises it later, when the peripheral's notification
                // arrives.
                ValueChanged?.Invoke(this, new GattValueChangedEventArgs(new Windows.Storage.Streams.ByteBuffer(value)));
            }
        }

        private GattCommunicationStatus Check(GattCharacteristicProperties need)
        {
            if (Service.Closed)
            {
                return GattCommunicationStatus.Unreachable;
            }
            return CharacteristicProperties.HasFlag(need) ? GattCommunicationStatus.Success : GattCommunicationStatus.ProtocolError;
        }
    }
}
