/*
 * Takes an environment that a file load or the RenvSet dialog left in the *_ext staging arrays and
 * applies it to the running program. SetRenvInfo_ copies the staging values into the live arrays.
 * RenvInitial then derives the port-use tables from ExPort and CdPort and recalculates the
 * registers of every command slot in use. When a board is connected and idle, it also
 * reinitialises the LSI. LaunchRenvSet runs the dialog and, on OK, calls the two methods in that
 * order.
 */
using System;
using System.Windows.Forms;

namespace Detail_Motion
{
    public partial class Form1
    {
        /// <summary>
        /// 環境ファイル選択の後処理: 読み込んだ一時領域(*_ext)を現在の環境へ取り込み、環境名を表示する
        /// </summary>
        public void SetRenvInfo_()
        {
            // 読み込みが成功した時だけ LPsel_ext に値が入る (取り込み後は 0 に戻す)
            // 「現在の設定のまま」やエラーの時は 0 のままなので取り込まない
            bool loaded = false;
            // A single nonzero axis is enough to import the whole set: the copy below then takes
            // every axis, including those whose LPsel_ext is 0.
            for (int ax = 0; ax < MaxAxis; ax++)
            {
                if (LPsel_ext[ax] != 0)
                {
                    loaded = true;
                }
            }

            if (loaded)
            {
                // renvset is forced true for the copy and afterwards restored, so a caller that
                // already set it, such as LaunchRenvSet, keeps its value.
                bool rs = renvset;
                renvset = true;
                for (int ax = 0; ax < MaxAxis; ax++)
                {
                    LPsel[ax] = LPsel_ext[ax];
                    RENV[ax] = RENV_ext[ax];
                    TimeUp[ax] = TimeUp_ext[ax];
                    for (int j = 0; j < 3; j++)
                    {
                        ExPort[ax, j] = ExPort_ext[ax, j];
                        CdPort[ax, j] = CdPort_ext[ax, j];
                    }
                    // Clearing LPsel_ext makes a second call without a new load copy nothing.
                    LPsel_ext[ax] = 0;
                }
                renvset = rs;
            }

            // The name is refreshed even when nothing was imported.
            tx_renvName.Text = DeepRenvName;
        }

        /// <summary>
        /// 現在の環境を反映する: ポート属性、全命令のレジスタ再計算、接続中ならLSIの初期化
        /// </summary>
        public void RenvInitial()
        {
            for (int ax = 0; ax < MaxAxis; ax++)
            {
                // ポート属性 → UsePort (bit0:出力 bit1:EX bit2:CD)
                // OutPortCnt: 下部テキストの行数 (汎用出力 + EX/CD行)、0x80 = 先頭行をEX/CDに使う (SettingSize)
                hPCL.PortAttribute_check(this, ax);
                // cnt counts only pins that are plain outputs (u == 1); a pin that also carries
                // the EX or CD function is left out.
                int cnt = 0;
                for (int p = 0; p < 8; p++)
                {
                    int u = OutPort[ax, p] ? 1 : 0;
                    if (ExPort[ax, 2] == 1 && ExPort[ax, 0] == p)
                    {
                        u |= 2;
                    }
                    if (CdPort[ax, 2] == 1 && CdPort[ax, 0] == p)
                    {
                        u |= 4;
                    }
                    UsePort[ax, p] = u;
                    if (u == 1)
                    {
                        cnt++;
                    }
                }
                if (ExPort[ax, 2] == 1 || CdPort[ax, 2] == 1)
                {
                    // Example: three plain outputs with EX enabled gives cnt = (3 + 1) | 0x80 =
                    // 0x84, one extra row for the EX/CD line plus the flag.
                    cnt = (cnt + 1) | 0x80;
                }
                OutPortCnt[ax] = cnt;

                // 使用中の全命令のレジスタを再計算
                for (int p = 0; p < MaxParam; p++)
                {
                    if (FreeOrder[ax, p])
                    {
                        hPCL.CulcRegs(this, ax, p);
                    }
                }
            }

            if (Connect == 1 && !ControlRunning)
            {
                index = 0;
                hPCL.PCL_initial();
            }
        }

        /// <summary>
        /// 環境設定画面 (SetRenvAxis の軸、SetRenvByAll なら全軸)
        /// </summary>
        public void LaunchRenvSet()
        {
            using (RenvSet rs = new RenvSet(this))
            {
                if (rs.ShowDialog() == DialogResult.OK)
                {
                    // 画面が一時領域へ書いた値をファイル読み込みと同じ経路で反映する
                    renvset = true;
                    // SetRenvInfo_ must run first: RenvInitial reads ExPort, CdPort and the other
                    // live arrays that the copy fills.
                    SetRenvInfo_();
                    RenvInitial();
                    renvset = false;
                    SetRenvs_save = false;
                }
            }
        }
    }
}
