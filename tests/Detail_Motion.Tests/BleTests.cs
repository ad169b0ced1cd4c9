using System;
using System.Threading;
using System.Windows.Forms;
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
    }
}
