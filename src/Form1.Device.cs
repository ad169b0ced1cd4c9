/*
 * Opens the board link and reads its hardware code with ConectCheck, or polls its status with
 * MonitorStatus. Neither one does anything while ControlRunning is set. A non-negative code is
 * split into a device type (low nibble) and an axis count per board (high nibble). The environment
 * is then rebuilt, and the selected axes the board lacks are dropped. A negative code sets Connect
 * to 0, closes the link and shows a warning. In both cases the connection icon on this form, and
 * on hEP if it is open, is set from Connect.
 */
using System;
using System.Windows.Forms;
using FTD2XX_NET;

namespace Detail_Motion
{
    public partial class Form1
    {
        /// <summary>
        /// ボードへ接続し LSI を検出する (検出できたら true)
        /// </summary>
        public bool ConectCheck()
        {
            if (ControlRunning)
            {
                return false;
            }
            // Stays -1 (no board) when the open fails, so the failure branch and its warning are
            // taken.
            int Hard = -1;
            hFTDI.LSI_Close();
            if (hFTDI.LSI_Open() == FTDI.FT_STATUS.FT_OK)
            {
                Hard = hPCL.CheckHardWare();
            }
            if (Hard >= 0)
            {
                // Example: Hard = 0x42 gives DeviceType 2 and MaxDsAxis 4.
                DeviceType = Hard & 0x0F;
                MaxDsAxis = Hard >> 4;
                DeviceFine = DeviceType;
                cb_DeviceSelect.SelectedIndex = DeviceType;     // Connect==1 なので機種変更の処理はしない
                RenvInitial();                                  // 検出した機種でポート属性・レジスタを作り直し LSI を初期化
                // ボードにない軸を選択から外し、残りを順に前へ詰める (空きは -1)
                int n = 0;
                for (int i = 0; i < 4; i++)
                {
                    int ax = NowSelAxis[i];
                    // ax >> 2 picks the board and ax & 3 the axis on it. For example, ax = 6 is
                    // kept only if ConnectedDS[1] is true and MaxDsAxis is above 2. Survivors keep
                    // their order, so {5, -1, 6, 1} with axis 6 rejected becomes {5, 1, -1, -1}.
                    if (ax >= 0 && ConnectedDS[ax >> 2] && (ax & 3) < MaxDsAxis)
                    {
                        NowSelAxis[n++] = ax;
                    }
                }
                while (n < 4)
                {
                    NowSelAxis[n++] = -1;
                }
                SetSelectedDevices();
            }
            else
            {
                // 種類の混在(-2)でも CheckHardWare は Connect=1 にしている
                Connect = 0;
                hFTDI.LSI_Close();
            }
            // Connect is used as the image index, and imageList1 holds two images, so it must be 0
            // or 1 here.
            pc_connect.Image = imageList1.Images[Connect];
            if (hEP != null && !hEP.IsDisposed)
            {
                hEP.pc_connect.Image = imageList1.Images[Connect];
                hEP.bt_start.Enabled = Connect == 1;
            }
            if (Hard < 0)
            {
                // -1: ボードなし、-2: 種類の混在
                CustomMessageBox.Show(this, Mess_str[Lng, Hard == -2 ? 117 : 116], "Connect", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return Hard >= 0;
        }

        /// <summary>
        /// 接続中の状態とポートの読み出し
        /// </summary>
        private void MonitorStatus()
        {
            if (Connect != 1 || ControlRunning)
            {
                return;
            }
            // On a failed read, AllReadUsb runs so the next poll starts from an empty receive
            // queue.
            if (hPCL.Read_STATUS_PORT_TimerAll(ref hPCL.ReadBuffer) != FTDI.FT_STATUS.FT_OK)
            {
                // 読み残しを捨てて次の読み出しをそろえる
                hPCL.AllReadUsb();
            }
            if (hTU != null && !hTU.IsDisposed)
            {
                hTU.PortSet();
            }
        }
    }
}
