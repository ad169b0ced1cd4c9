using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading;
using System.Windows.Forms;
using Windows.Devices.Bluetooth.Advertisement;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Storage.Streams;
using Xunit;

namespace Detail_Motion.Tests
{
    public class BleTests
    {
        // clsBLE keeps its link state in statics: start as a freshly started program, then wait for the scan
        static Form1 NewForm1FindingFreqDisplay()
        {
            clsBLE.textLog = null;
            clsBLE.isBleFind = false;
            var f = Ui.NewForm1();
            for (int t = 0; t < 300 && clsBLE.BleNumberCnt < 1; t++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.Equal("Freq_Display", clsBLE.BleName[0]);
            return f;
        }

        // the stand-in's event arguments, like the real API's, have no public constructor
        static T New<T>(params object[] args)
        {
            return (T)Activator.CreateInstance(typeof(T), BindingFlags.NonPublic | BindingFlags.Instance, null, args, null);
        }

        // takes what an async void handler throws (posted to the context) instead of ending the process
        sealed class Catch : SynchronizationContext
        {
            public Exception Error;
            public override void Post(SendOrPostCallback d, object state)
            {
                try { d(state); } catch (Exception e) { Error = e; }
            }
        }

        [Fact]
        public void BleButtonConnectsToFreqDisplayAndTheF1HandshakeAnswers()
        {
            Ui.Run(() =>
            {
                var f = NewForm1FindingFreqDisplay();
                f.bt_ble.PerformClick();
                Assert.Equal("Conect", f.hBLE.GetTextLog());
                Assert.True(f.hBLE.BleConect);          // SendBLE_sub(true) returned 0
                Assert.True(f.bt_bleOff.Visible);
                Assert.Equal(new byte[] { 3, 0xF1 }, new[] { f.hPCL.ReadBuffer[0], f.hPCL.ReadBuffer[1] });
                f.Close();
            });
        }

        [Fact]
        public void BleLinkCanBeDroppedAndMadeAgain()
        {
            Ui.Run(() =>
            {
                var f = NewForm1FindingFreqDisplay();
                f.bt_ble.PerformClick();
                f.bt_bleOff.PerformClick();
                Assert.False(f.bt_bleOff.Visible);
                Assert.False(clsBLE.isBleFind || f.hBLE.BleConect);

                Array.Clear(f.hPCL.ReadBuffer, 0, 2);
                f.bt_ble.PerformClick();                // already linked: BLE_set handshakes at once
                Assert.True(f.bt_bleOff.Visible && f.hBLE.BleConect);
                Assert.Equal(0xF1, f.hPCL.ReadBuffer[1]);
                f.Close();
            });
        }

        [Fact]
        public void AnAnswerSplitOverTwoNotificationsIsReadWhole()
        {
            Ui.Run(() =>
            {
                var f = NewForm1FindingFreqDisplay();
                f.bt_ble.PerformClick();
                // from here the link hands each answer over in two notifications, [L][code][c1] and [c2]
                var rx = clsBLE.CHARACTERISTIC_UUID_RX;
                rx.ValueChanged -= clsBLE.characteristicBleDevice;
                rx.ValueChanged += (s, e) =>
                {
                    var b = new byte[e.CharacteristicValue.Length];
                    DataReader.FromBuffer(e.CharacteristicValue).ReadBytes(b);
                    clsBLE.characteristicBleDevice(s, New<GattValueChangedEventArgs>(b.Take(3).ToArray().AsBuffer()));
                    clsBLE.characteristicBleDevice(s, New<GattValueChangedEventArgs>(b.Skip(3).ToArray().AsBuffer()));
                };
                Array.Clear(f.hPCL.ReadBuffer, 0, 4);
                f.bt_ble.PerformClick();                // already linked: the F1 handshake again
                Assert.Equal(new byte[] { 3, 0xF1, 0xF4, 0 }, f.hPCL.ReadBuffer.Take(4).ToArray());
                f.Close();
            });
        }

        [Fact]
        public void ACallWithoutReturnGoesOnWhileItsOwnAnswerIsFC()
        {
            Ui.Run(() =>
            {
                var f = NewForm1FindingFreqDisplay();
                f.bt_ble.PerformClick();                // the handshake leaves 0xF1 in ReadBuffer[1]
                int answers = 0;
                clsBLE.CHARACTERISTIC_UUID_RX.ValueChanged += (s, e) => answers++;
                f.index = 0;
                f.PileUpBuffer[f.index++] = 0xFC;       // the stand-in answers FC: more follows, asked for with 0x06
                Assert.Equal(0, f.hBLE.SendBLE_sub(false));
                Assert.Equal(2, answers);
                f.Close();
            });
        }

        [Fact]
        public void ADeviceGoneBeforeItsLookupIsNotListedAndCrashesNothing()
        {
            Ui.Run(() =>
            {
                var f = NewForm1FindingFreqDisplay();
                Ui.StopBleScan();
                clsBLE.textLog = null;
                clsBLE.BleNumberCnt = 0;
                // an advertisement with the service UUID from a device that is out of range at its lookup
                var gone = New<BluetoothLEAdvertisementReceivedEventArgs>(0x0000C0FFEE000002UL,
                    New<BluetoothLEAdvertisement>(new[] { new Guid(clsBLE.UuidIrtService) }.ToList()));
                var old = SynchronizationContext.Current;
                var c = new Catch();
                SynchronizationContext.SetSynchronizationContext(c);
                try
                {
                    clsBLE.Watcher_Received(null, gone);
                    Assert.Null(c.Error);
                    Assert.Equal(0, clsBLE.BleNumberCnt);

                    // chosen, then out of range when the link is made
                    clsBLE.BleArgs[0] = gone;
                    clsBLE.SelBleNumber = 0;
                    clsBLE.isBleFind = true;
                    clsBLE.textLog = null;
                    clsBLE.Watcher_Received(null, gone);
                    Assert.Null(c.Error);
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(old);
                    clsBLE.isBleFind = false;
                }
                f.Close();
            });
        }
    }
}
