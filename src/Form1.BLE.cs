/*
 * Adds connect and disconnect buttons for a BLE link beside the tuning button, creates a clsBLE
 * and passes it this form. The connect click finds "Freq_Display" among the scanned names, stores
 * its index in AddBleNumber and calls BLE_set. If GetTextLog does not read "Conect" yet, the click
 * waits up to about 3 seconds and calls BLE_set again. SetCheckSum frames PileUpBuffer in place
 * for sending.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Detail_Motion
{
    public partial class Form1
    {
        public clsBLE hBLE;
        public Button bt_ble;    // BLE接続 ("Freq_Display")
        public Button bt_bleOff; // BLE切断 (リンクが応答すると clsBLE.BLE_set が表示する)

        /// <summary>
        /// 起動時: BLEのボタンを置き、"Freq_Display" の走査を始める
        /// </summary>
        private void InitBle()
        {
            // 調整ボタンの右、軸表示の右端まで (デザイナの配置はスケール済みなので既存のボタンから測る)
            int gap = tx_SelAxis.Left - bt_SelectTarget.Right;
            // With the unscaled designer values, gap = 180 - 172 = 8 and w = (480 - 320 - 16) / 2
            // = 72, so the two buttons start at x 328 and 408 with 8 between them.
            int w = (tx_SelAxis.Right - bt_tuning.Right - gap * 2) / 2;
            bt_ble = new Button { Name = "bt_ble", Text = "BLE", Bounds = new Rectangle(bt_tuning.Right + gap, bt_tuning.Top, w, bt_tuning.Height) };
            bt_bleOff = new Button { Name = "bt_bleOff", Text = "BLE off", Bounds = new Rectangle(tx_SelAxis.Right - w, bt_tuning.Top, w, bt_tuning.Height), Visible = false };
            bt_ble.Click += Bt_ble_Click;
            bt_bleOff.Click += Bt_bleOff_Click;
            Controls.Add(bt_ble);
            Controls.Add(bt_bleOff);

            hBLE = new clsBLE();
            hBLE.StartBle(this);
        }

        /// <summary>
        /// 見つかった "Freq_Display" へ接続し、0xF1 で通信を確認する
        /// </summary>
        private void Bt_ble_Click(object sender, EventArgs e)
        {
            // Only the first BleNumberCnt names are searched. A negative count becomes zero, so
            // nothing matches and the click returns.
            int n = Array.IndexOf(clsBLE.BleName, "Freq_Display", 0, Math.Max(clsBLE.BleNumberCnt, 0));
            if (n < 0)
            {
                return; // まだ見つかっていない
            }
            hBLE.AddBleNumber = n;
            hBLE.BLE_set(bt_bleOff); // 接続済みならここで通信確認
            if (hBLE.GetTextLog() != "Conect")
            {
                // 次のアドバタイズで接続されるのを待ってから通信確認 (最大3秒)
                for (int t = 0; t < 300 && hBLE.GetTextLog() != "Conect"; t++)
                {
                    // Each pass sleeps 10 ms, so 300 passes give about 3 seconds. DoEvents lets
                    // queued UI events run meanwhile, and the BLE_set below runs even when the
                    // wait times out.
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                hBLE.BLE_set(bt_bleOff);
            }
        }

        /// <summary>
        /// BLEのリンクを切る
        /// </summary>
        private void Bt_bleOff_Click(object sender, EventArgs e)
        {
            hBLE.BLE_res();
            bt_bleOff.Visible = false;
        }

        /// <summary>
        /// 送信フレームを作る: PileUpBuffer[0..len) を [L][データ…][c1][c2] にして len を返す (L = フレーム長-1)。
        /// チェックサムは簡単さを選び、L とデータのバイト和 (16ビット) の下位(c1)・上位(c2)。
        /// 応答も同じ形 ([L][コード][データ…][c1][c2]) で返る。
        /// 戻り値: ブロック(チェックサム)形式か (常にブロック)
        /// </summary>
        public bool SetCheckSum(ref int len)
        {
            // The data moves up one byte, so PileUpBuffer needs room for len + 3 bytes; Array.Copy
            // handles the overlapping ranges correctly.
            Array.Copy(PileUpBuffer, 0, PileUpBuffer, 1, len);
            PileUpBuffer[0] = (byte)(len + 2);
            int sum = 0;
            for (int i = 0; i <= len; i++)
            {
                sum += PileUpBuffer[i];
            }
            // Example: len 2 with data F1 05 gives L = 4 and sum = 4 + 0xF1 + 5 = 0xFA, so c1 =
            // 0xFA, c2 = 0, and len becomes 5.
            PileUpBuffer[len + 1] = (byte)sum;
            PileUpBuffer[len + 2] = (byte)(sum >> 8);
            len += 3;
            return true;
        }
    }
}
