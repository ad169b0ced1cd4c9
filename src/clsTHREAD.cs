/*
 * Runs an edited motion pattern on a background thread that polls the board. InitVariable resets
 * the per-axis state and starts the thread on first use. ThreadLoop idles until fm1.ControlRunning
 * is set, then hands over to RunPattern. Each pass of RunPattern reads status and ports once,
 * steps every executing axis through loading, start-condition checks and completion, then starts
 * all ready axes and sends the piled-up writes in one USB transfer. Axes wait on each other
 * through notification counts and interpolation groups, and a stop request or a failed read ends
 * the run through Abort.
 */
using System;
using System.Threading;
using FTD2XX_NET;

namespace Detail_Motion
{
    // パターン実行スレッド
    // 波形編集画面の Start で fm1.ControlRunning が立つと、CollectData で作られた
    // COMMr / REG_D / JUMP_T を軸ごとに順に LSI へ送り、終わったら ControlRunning を下ろす。
    // 画面には触らず、DispP / StWait / ExeNow / sw_time / OrgAna_* だけで状態を知らせる。
    public class clsTHREAD
    {
        /// <summary>
        /// Supplies the run flags, the pattern (hEP), the board driver (hPCL) and the port and
        /// parameter tables this thread reads.
        /// </summary>
        private Form1 fm1;
        public bool[] StWait = new bool[4];     // 開始条件待ち
        public int[] sw_time = new int[4];      // 命令を開始した時刻 (hEP.sw の ms)
        public bool[] ExeNow = new bool[4];     // 命令実行中

        // 実行軸ごとの状態
        private const int LOAD = 0;     // 次の命令を読み込む
        /// <summary>
        /// An axis cycles LOAD, WAIT, RUN, then back to LOAD. EndCommand sets DONE once Pc passes
        /// the axis's last COMMr entry, and an axis with no entries starts in DONE.
        /// </summary>
        private const int WAIT = 1;     // 開始条件待ち
        private const int RUN = 2;      // 動作中
        private const int DONE = 3;     // 終了

        /// <summary>
        /// Created once and kept across runs; it is a background thread, so it does not keep the
        /// process alive.
        /// </summary>
        private Thread HighResoThr = null;
        private int[] Phase = new int[4];
        /// <summary>
        /// Indexes the COMMr table shared by all axes, not a per-axis offset; each axis owns
        /// ExeAxisPoint[n] up to ExeAxisPoint[n] + COMMrCnts[n] - 1.
        /// </summary>
        private int[] Pc = new int[4];          // 実行中の COMMr 番号
        private uint[] Com = new uint[4];       // 開始コマンド (上位バイトは2つ目のコマンド)
        private uint[] JumpW = new uint[4];     // ジャンプ情報 (下位:ラベル位置 上位:回数)
        private uint[] StimW = new uint[4];     // 開始条件の情報
        private bool[] Ok = new bool[4];        // 開始条件が成立した
        private int[] LabelBase = new int[4];   // ラベル位置から COMMr 番号への補正
        /// <summary>
        /// Indexed by selected (physical) axis, not by execution slot, so the axis mask bits in a
        /// start condition match it directly.
        /// </summary>
        private int[,] NtCnt = new int[Form1.MaxAxis, Form1.MaxNotify];    // 軸・通知番号ごとの未消費の通知数
        private byte[] RdBuf = new byte[4096];

        /// <summary>
        /// The thread is not started here; InitVariable starts it.
        /// </summary>
        public clsTHREAD(Form1 f)
        {
            fm1 = f;
        }

        /// <summary>
        /// 実行開始前の初期化 (CollectData の後、ControlRunning を立てる前に呼ばれる)
        /// </summary>
        public void InitVariable()
        {
            EditPattern ep = fm1.hEP;
            int cnt = 0;
            for (int n = 0; n < 4; n++)
            {
                StWait[n] = false;
                ExeNow[n] = false;
                sw_time[n] = 0;
                ep.DispP[n] = -1;
                ep.DispP_back[n] = -1;
                Ok[n] = false;
                // Slots at or beyond ExeAxisCnt stay DONE, and RunPattern never visits them.
                Phase[n] = DONE;
                if (n < ep.ExeAxisCnt)
                {
                    Pc[n] = ep.ExeAxisPoint[n];
                    if (ep.COMMrCnts[n] > 0)
                    {
                        Phase[n] = LOAD;
                    }
                    // ジャンプ先は前の軸の除外命令も数えた位置なので、この軸の先頭に合わせる
                    LabelBase[n] = ep.ExeAxisPoint[n] - cnt;
                    // Example: if this axis's commands start at COMMr 3 and the axes before it
                    // have 5 parameters in all, LabelBase is -2, so label position 7 maps to COMMr
                    // 5.
                    cnt += fm1.Par_Count[ep.ExeSelAxis[n]];
                }
            }
            // Notifications left over from a previous run must not satisfy conditions in this one.
            Array.Clear(NtCnt, 0, NtCnt.Length);

            // Later calls only reset state; the running thread picks up the new pattern when
            // ControlRunning is set.
            if (HighResoThr == null)
            {
                HighResoThr = new Thread(ThreadLoop);
                HighResoThr.IsBackground = true;
                HighResoThr.Priority = ThreadPriority.AboveNormal;
                HighResoThr.Start();
            }
        }

        private void ThreadLoop()
        {
            while (!fm1.IsDisposed)
            {
                if (fm1.ControlRunning)
                {
                    // Returns only when the run finishes or stops, so the thread checks IsDisposed
                    // again only between runs.
                    RunPattern(fm1.hEP);
                }
                else
                {
                    // 実行が終わった後に届いた中断要求は受け流す
                    if (fm1.ControlStop != 0)
                    {
                        // Without this, a stop request arriving after the end would abort the next
                        // run on its first pass.
                        fm1.ControlStop = 0;
                    }
                    Thread.Sleep(1);
                }
            }
        }

        /// <summary>
        /// パターンを最後まで(または中断まで)実行する
        /// </summary>
        private void RunPattern(EditPattern ep)
        {
            bool error = false;
            bool end = false;
            // Starts the pile-up buffer position for this run at zero.
            fm1.index = 0;

            // The loop ends on a stop request, a failed status read, or when every executing axis
            // is DONE.
            while (fm1.ControlStop == 0)
            {
                // 実行軸のステータスとポートを読む
                if (fm1.hPCL.Read_STATUS_PORT_ControllAll(ref RdBuf, ref error) != FTDI.FT_STATUS.FT_OK)
                {
                    // Leaves end false, so the run is aborted.
                    break;
                }
                end = true;
                for (int n = 0; n < ep.ExeAxisCnt; n++)
                {
                    // The checks run in this order so that an axis that stops can load its next
                    // command and test its condition in the same pass, and start in this pass's
                    // StartCommands.
                    if (Phase[n] == RUN && fm1.hPCL.StopCheck(ep.ExeSelAxis[n]))
                    {
                        EndCommand(ep, n);
                    }
                    if (Phase[n] == LOAD)
                    {
                        LoadCommand(ep, n);
                    }
                    if (Phase[n] == WAIT && !Ok[n])
                    {
                        Ok[n] = CheckStart(ep, n);
                    }
                    if (Phase[n] != DONE)
                    {
                        end = false;
                    }
                }
                // Set only when every executing axis is DONE.
                if (end)
                {
                    break;
                }
                StartCommands(ep);
                // Sends, in one transfer, everything this pass piled up: registers from
                // LoadCommand, then ports, counter clears, RFL and start commands.
                fm1.hPCL.SendUsb();
            }
            if (!end)
            {
                Abort(ep);
            }
            for (int n = 0; n < 4; n++)
            {
                StWait[n] = false;
                ExeNow[n] = false;
                ep.DispP[n] = -1;
            }
            // Cleared last, so ThreadLoop does not return to idle until the display fields are
            // reset. Clearing ControlStop drops any stop request made during the run.
            fm1.ControlRunning = false;
            fm1.ControlStop = 0;
        }

        /// <summary>
        /// 命令のレジスタを積み、開始コマンド・ジャンプ・開始条件を取り出す
        /// </summary>
        private void LoadCommand(EditPattern ep, int n)
        {
            int ax = ep.ExeSelAxis[n];
            int k = Pc[n];
            // The flag bits used here are: 0-3 start condition, 4-7 mode (see IsOrigin), 0x1000
            // port write, 0x2000 notify, 0x4000 jump.
            uint f = ep.COMMr[k, 0];
            int dp = (int)ep.COMMr[k, 2];

            ep.DispP[n] = k;
            // dp is passed by ref, and the words read next assume it comes back pointing past the
            // registers. After the registers come the start command, then a jump word if 0x4000 is
            // set, then a condition word if bits 0-3 are set. Example: ax 6 gives unit 1 and axis
            // mask 0x4.
            fm1.hPCL.OneSet_REG_PileUp(ref dp, (ax >> 2) & 3, 1 << (ax & 3), ax);
            Com[n] = ep.REG_D[dp++];
            JumpW[n] = 0;
            StimW[n] = 0;
            if ((f & 0x4000) != 0)
            {
                JumpW[n] = ep.REG_D[dp++];
            }
            if ((f & 0x0f) != 0)
            {
                StimW[n] = ep.REG_D[dp++];
            }
            Ok[n] = false;
            // Ok starts false even for condition 0, and CheckStart passes it in the same pass.
            StWait[n] = (f & 0x0f) != 0;
            ExeNow[n] = false;
            Phase[n] = WAIT;
        }

        /// <summary>
        /// 開始条件 (0:即時 1:入力ポート 2:指定軸の通知 3:全軸の通知)
        /// </summary>
        private bool CheckStart(EditPattern ep, int n)
        {
            uint s = StimW[n];
            uint st = ep.COMMr[Pc[n], 0] & 0x0f;
            if (st == 1)
            {
                int sa = (int)(((s >> 8) & 0x3) << 2 | ((s >> 4) & 0x3));
                // Example: s = 0x1213 gives PORT index (2 << 2) | 1 = 9, bit 3, and it must read
                // 1.
                return (uint)((fm1.PORT[sa] >> (int)(s & 0x0f)) & 1) == ((s >> 12) & 1);
            }
            if (st == 2 || st == 3)
            {
                // Bits 16-23 give the notification number, and the low bits give the axes that
                // must have posted it.
                int num = (int)((s >> 16) & 0xff);
                for (int a = 0; a < Form1.MaxAxis; a++)
                {
                    if ((s & (1 << a)) != 0 && NtCnt[a, num] == 0)
                    {
                        // No count is taken until every required axis has one, so a partial match
                        // consumes nothing.
                        return false;
                    }
                }
                // 受け取った通知を消費する
                for (int a = 0; a < Form1.MaxAxis; a++)
                {
                    if ((s & (1 << a)) != 0)
                    {
                        NtCnt[a, num]--;
                    }
                }
            }
            // Condition 0 and any value not handled above start at once.
            return true;
        }

        /// <summary>
        /// 連動 (mod 4) は InterP[].group の実行軸がそろってから開始する
        /// </summary>
        private bool GroupReady(EditPattern ep, int n)
        {
            Form1.PARAMs p = fm1.PAR[ep.ExeSelAxis[n], ep.COMM2Order[Pc[n]]];
            // Commands that are not interpolated (mod 4), or that have no interpolation entry,
            // need no partner.
            if (p.mod != 4 || p.InterNum < 0)
            {
                return true;
            }
            uint g = fm1.InterP[p.InterNum].group;
            // Group axes that are not executing are skipped, so they are not waited for.
            for (int i = 0; i < ep.ExeAxisCnt; i++)
            {
                if (i == n || (g & (1u << ep.ExeSelAxis[i])) == 0)
                {
                    continue;
                }
                // Each executing partner must be waiting with its own condition met and be on the
                // same interpolation entry.
                if (Phase[i] != WAIT || !Ok[i])
                {
                    return false;
                }
                Form1.PARAMs q = fm1.PAR[ep.ExeSelAxis[i], ep.COMM2Order[Pc[i]]];
                if (q.mod != 4 || q.InterNum != p.InterNum)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 条件のそろった軸を開始する (ポート、原点復帰前のカウンタクリア、開始コマンド)
        /// </summary>
        private void StartCommands(EditPattern ep)
        {
            // go is decided for every axis before any is started, because GroupReady needs its
            // partners still in WAIT. Starting inside this loop would move the first axis to RUN
            // and block the rest of its group.
            bool[] go = new bool[4];
            for (int n = 0; n < ep.ExeAxisCnt; n++)
            {
                go[n] = Phase[n] == WAIT && Ok[n] && GroupReady(ep, n);
            }
            for (int n = 0; n < ep.ExeAxisCnt; n++)
            {
                if (go[n])
                {
                    int ax = ep.ExeSelAxis[n];
                    uint f = ep.COMMr[Pc[n], 0];
                    if ((f & 0x1000) != 0)
                    {
                        // The port byte is the low byte of COMMr[k, 1].
                        fm1.hPCL.Write_PORT_PileUp((ax >> 2) & 3, 1 << (ax & 3), new byte[] { (byte)ep.COMMr[Pc[n], 1] });
                    }
                    if (IsOrigin(f))
                    {
                        // The counter is cleared before an origin return so the count read at its
                        // end (EndCommand) starts from zero.
                        fm1.hPCL.Write_CounterClear_PileUp((ax >> 2) & 3, 1 << (ax & 3));
                    }
                }
            }
            // PSPC4 は開始する軸の RFL をここで書く (渡した配列は消される)
            fm1.hPCL.Rfl_REG_PileUp((bool[])go.Clone());
            for (int n = 0; n < ep.ExeAxisCnt; n++)
            {
                if (go[n])
                {
                    int ax = ep.ExeSelAxis[n];
                    fm1.hPCL.Write_COMr_PileUp((ax >> 2) & 3, 1 << (ax & 3), (byte)Com[n]);
                    if ((Com[n] >> 8) != 0)
                    {
                        // The second command byte is written only when it is nonzero.
                        fm1.hPCL.Write_COMr_PileUp((ax >> 2) & 3, 1 << (ax & 3), (byte)(Com[n] >> 8));
                    }
                    // Records when the command was piled up; the board receives it at the SendUsb
                    // that follows.
                    sw_time[n] = (int)ep.sw.Elapsed.TotalMilliseconds;
                    StWait[n] = false;
                    ExeNow[n] = true;
                    Phase[n] = RUN;
                }
            }
        }

        /// <summary>
        /// 命令の終了: 原点解析用のカウンタ、通知、ジャンプ、次の命令
        /// </summary>
        private void EndCommand(EditPattern ep, int n)
        {
            int ax = ep.ExeSelAxis[n];
            int k = Pc[n];
            uint f = ep.COMMr[k, 0];

            ExeNow[n] = false;
            if (IsOrigin(f))
            {
                ep.OrgAna_num[ep.OrgAnaPt] = k;
                ep.OrgAna_SelAx[ep.OrgAnaPt] = ax;
                // ReadCounter does its own USB exchange in the middle of the pass.
                ep.OrgAna_counter[ep.OrgAnaPt] = ReadCounter(ax);
                ep.OrgAnaPt++;
            }
            if ((f & 0x2000) != 0)
            {
                // Bits 8-15 of COMMr[k, 1] give the notification number. It is credited to the
                // physical axis, which CheckStart reads by axis mask.
                NtCnt[ax, (ep.COMMr[k, 1] >> 8) & 0xff]++;
            }

            Pc[n] = k + 1;
            if ((f & 0x4000) != 0)
            {
                // 残り回数があればラベルへ、なければ回数を戻して次へ
                uint c = ep.JUMP_T[k] & 0xffff;
                // The low 16 bits of JUMP_T[k] hold the remaining count. The label is turned into
                // a COMMr index with LabelBase, and a target outside this axis's range is treated
                // as an exhausted count.
                int to = (int)(JumpW[n] & 0xffff) + LabelBase[n];
                if (c > 0 && to >= ep.ExeAxisPoint[n] && to < ep.ExeAxisPoint[n] + ep.COMMrCnts[n])
                {
                    // The upper half of JUMP_T[k] is kept. Example: a count of 3 jumps back three
                    // times (3 to 2, 2 to 1, 1 to 0), and the fourth end falls through.
                    ep.JUMP_T[k] = (ep.JUMP_T[k] & 0xffff0000) | (c - 1);
                    Pc[n] = to;
                }
                else
                {
                    // Reloads the count from the upper half of JumpW, so the loop runs again if an
                    // outer jump reaches it.
                    ep.JUMP_T[k] = 0x10000000 | (JumpW[n] >> 16);
                }
            }
            Phase[n] = LOAD;
            if (Pc[n] >= ep.ExeAxisPoint[n] + ep.COMMrCnts[n])
            {
                Phase[n] = DONE;
                ep.DispP[n] = -1;
            }
        }

        // 原点復帰 (mod 1, 2) の命令か
        private static bool IsOrigin(uint f)
        {
            uint m = (f >> 4) & 0x0f;
            // Example: flags 0x0025 give mode 2, an origin return.
            return m == 1 || m == 2;
        }

        /// <summary>
        /// カウンタを1軸読む
        /// </summary>
        private int ReadCounter(int ax)
        {
            uint sz = fm1.hPCL.CounterReadPileUp(0, new int[] { (ax >> 2) & 3 }, new int[] { 1 << (ax & 3) });
            // 0x87 is the MPSSE send-immediate command, so the bridge returns the read bytes at
            // once.
            fm1.PileUpBuffer[fm1.index++] = 0x87;
            fm1.hPCL.SendUsb();
            fm1.hPCL.ReadUsb(ref fm1.hPCL.ReadBuffer, ref sz);
            int ofs = 2;
            fm1.hPCL.PickUpCounter(ax, ref ofs);
            return fm1.hPCL.GetCounter(ax);
        }

        /// <summary>
        /// 中断: 実行軸を止め、原点復帰中ならその中断を原点解析に知らせる
        /// </summary>
        private void Abort(EditPattern ep)
        {
            bool error = false;
            fm1.index = 0;
            for (int i = 0; i < fm1.ControlCnt; i++)
            {
                // Stops every controlled axis, not only the executing ones.
                fm1.hPCL.Write_COMr_PileUp(fm1.ControlDs[i], fm1.ControlAx[i], Form1.StopComm);
            }
            fm1.hPCL.SendUsb();

            // 停止を確認する
            for (int t = 0; t < 100; t++)
            {
                if (fm1.hPCL.Read_STATUS_PORT_ControllAll(ref RdBuf, ref error) != FTDI.FT_STATUS.FT_OK)
                {
                    break;
                }
                bool stp = true;
                for (int n = 0; n < ep.ExeAxisCnt; n++)
                {
                    stp &= fm1.hPCL.StopCheck(ep.ExeSelAxis[n]);
                }
                if (stp)
                {
                    break;
                }
            }
            for (int n = 0; n < ep.ExeAxisCnt; n++)
            {
                // An origin return that was cut off is recorded without a counter value: OrgAnaPt
                // is not advanced, and OrgBad marks the slot.
                if (Phase[n] == RUN && IsOrigin(ep.COMMr[Pc[n], 0]))
                {
                    ep.OrgAna_num[ep.OrgAnaPt] = Pc[n];
                    ep.OrgAna_SelAx[ep.OrgAnaPt] = ep.ExeSelAxis[n];
                    ep.OrgBad = ep.OrgAnaPt;
                }
            }
        }
    }
}
