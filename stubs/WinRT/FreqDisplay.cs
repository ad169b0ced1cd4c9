// Stand-in for the "Freq_Display" Bluetooth LE peripheral that clsBLE.cs talks to (no real device here).
// It advertises clsBLE's service UUID; its GATT service has a Notify characteristic (857A7158-…, clsBLE's RX)
// and a Write/WriteWithoutResponse characteristic (857A704A-…, clsBLE's TX). Every well-framed write is
// answered at once with one notification [3][command byte][c1][c2]. Frames are those of Form1.SetCheckSum:
// [L][data…][c1][c2] with L = frame length - 1 and c1/c2 = low/high byte of the 16-bit sum of L and the data.
using System;
using System.Collections.Generic;
using Windows.Devices.Bluetooth.Advertisement;
using Windows.Devices.Bluetooth.GenericAttributeProfile;

namespace Windows.Devices.Bluetooth
{
    internal sealed class FreqDisplay
    {
        internal const ulong Address = 0x0000C0FFEE000001;
        internal const string Name = "Freq_Display";
        internal static readonly Guid ServiceUuid = new Guid("857A6E7E-2D7E-11ED-A261-0242AC120002");
        internal static readonly Guid NotifyUuid = new Guid("857A7158-2D7E-11ED-A261-0242AC120002");
        internal static readonly Guid WriteUuid = new Guid("857A704A-2D7E-11ED-A261-0242AC120002");

        internal static readonly FreqDisplay One = new FreqDisplay();

        internal readonly BluetoothLEDevice Device;
        internal volatile bool Connected;

        private FreqDisplay()
        {
            Device = new BluetoothLEDevice(this);
        }

        internal BluetoothLEAdvertisementReceivedEventArgs Advertise()
        {
            return new BluetoothLEAdvertisementReceivedEventArgs(Address, new BluetoothLEAdvertisement(new List<Guid> { ServiceUuid }));
        }

        /// <summary>GATT セッションを開く (接続する)。応答は同じセッションの通知キャラクタリスティックに返す。</summary>
        internal GattDeviceService OpenService()
        {
            Connected = true;
            var service = new GattDeviceService(ServiceUuid);
            var rx = new GattCharacteristic(service, NotifyUuid, GattCharacteristicProperties.Notify, null);
            var tx = new GattCharacteristic(service, WriteUuid,
                GattCharacteristicProperties.Write | GattCharacteristicProperties.WriteWithoutResponse, frame => Answer(frame, rx));
            service.All = new[] { rx, tx };
            return service;
        }

        // 壊れたフレームには答えない (ホストは待ちきれずに再送する)
        private static void Answer(byte[] frame, GattCharacteristic rx)
        {
            int n = frame.Length;
            if (n < 4 || frame[0] != n - 1 || Sum(frame, n - 2) != (frame[n - 2] | frame[n - 1] << 8))
            {
                return;
            }
            var reply = new byte[] { 3, frame[1], 0, 0 };
            int s = Sum(reply, 2);
            reply[2] = (byte)s;
            reply[3] = (byte)(s >> 8);
            rx.Notify(reply);
        }

        private static int Sum(byte[] b, int count)
        {
            int s = 0;
            for (int i = 0; i < count; i++)
            {
                s += b[i];
            }
            return s & 0xFFFF;
        }
    }
}
