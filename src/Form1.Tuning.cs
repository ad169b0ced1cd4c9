/*
 * Carries out requests that the tuning window leaves in shared fields and saves or restores
 * output-port bytes around that window. Timer1_Tick calls TuningRequest only while a board is
 * connected and no control run is active. Each request is sent with SendUsb and then set back to
 * its idle value, so it is served once. UndoPort writes back what CopyPort stored for the same
 * rows; a row that CopyPort never saved gets 0 from PortBackup.
 */
using System;
using System.Windows.Forms;

namespace Detail_Motion
{
    public partial class Form1
    {
        // 即時停止コマンド
        public const byte StopComm = 0x49;

        // 調整画面を開いた時のポート状態
        private byte[] PortBackup = new byte[MaxAxis];

        /// <summary>
        /// 調整画面からの要求を実行する (接続中かつ実行中でない時)
        /// </summary>
        private void TuningRequest()
        {
            for (int ax = 0; ax < MaxAxis; ax++)
            {
                // 励磁 0:OFF 1:弱(CD) 2:強(EX) → ChangeEx 1:OFF 2:CD 0:EX
                if (SetPort[ax] >= 0)
                {
                    // Example: SetPort 2 (strong) maps to (2 + 1) % 3 = 0, which selects EX; 0
                    // (off) maps to 1, and 1 (weak) maps to 2 (CD).
                    hPCL.ChangeEx(ax, (SetPort[ax] + 1) % 3, false);
                    hPCL.SendUsb();
                    SetPort[ax] = -1;
                }
                // インチング (負はCCW)
                if (SetInch[ax] != 0)
                {
                    index = 0;
                    hPCL.Inching(ax, SetInch[ax]);
                    hPCL.SendUsb();
                    SetInch[ax] = 0;
                }
            }
            // 出力ポートの反転 (row<<16)|port
            if (TogglePort >= 0)
            {
                int row = TogglePort >> 16;
                // Example: TogglePort = (5 << 16) | 3 flips bit 3 of PORT[5]. It is written to
                // unit (5 >> 2) & 3 = 1 with axis mask 1 << (5 & 3) = 2.
                byte[] b = { (byte)(PORT[row] ^ (1 << (TogglePort & 0xffff))) };
                hPCL.Write_PORT_PileUp((row >> 2) & 3, 1 << (row & 3), b);
                hPCL.SendUsb();
                TogglePort = -1;
            }
            // 停止
            if (SetComm == 1)
            {
                for (int ds = 0; ds < 4; ds++)
                {
                    if (ConnectedDS[ds])
                    {
                        // The mask covers every axis of a unit: MaxDsAxis 4 gives (1 << 4) - 1 =
                        // 0x0F. Units not flagged in ConnectedDS are skipped.
                        hPCL.Write_COMr_PileUp(ds, (1 << MaxDsAxis) - 1, StopComm);
                    }
                }
                hPCL.SendUsb();
                SetComm = 0;
            }
        }

        /// <summary>
        /// 表示している軸のポート状態を保存する
        /// </summary>
        public void CopyPort(bool[] rows)
        {
            for (int i = 0; i < MaxAxis; i++)
            {
                if (rows[i])
                {
                    PortBackup[i] = PORT[i];
                }
            }
        }

        /// <summary>
        /// 保存したポート状態に戻し、残っている要求を取り消す
        /// </summary>
        public void UndoPort(bool[] rows)
        {
            for (int i = 0; i < MaxAxis; i++)
            {
                // Pending excitation and inching requests are cleared on every axis, not just the
                // listed rows.
                SetPort[i] = -1;
                SetInch[i] = 0;
                if (rows[i] && Connect == 1 && !ControlRunning)
                {
                    hPCL.Write_PORT_PileUp((i >> 2) & 3, 1 << (i & 3), new byte[] { PortBackup[i] });
                }
            }
            TogglePort = -1;
            SetComm = 0;
            if (Connect == 1 && !ControlRunning)
            {
                // All restored port bytes go out in one SendUsb, and only when the board is
                // connected and idle.
                hPCL.SendUsb();
            }
        }
    }
}
