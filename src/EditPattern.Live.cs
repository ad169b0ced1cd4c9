/*
 * Runs the live side of the pattern editor and the checks behind it. While control runs, each
 * timer tick moves the highlight to the current command of each executing axis. The same tick
 * shows elapsed or remaining time and jump counts in a tooltip, then moves queued origin-analysis
 * results and any abort into the message box and a Shift-JIS text log whose header is written
 * once. The notify checks walk the command order of every assigned axis, set and clear bits in the
 * shared ParaErr flags, and fill in each wait command's expected delay, which Check_Interpolation
 * adds into the start time of each notify number. Menu handlers start a new pattern, export sample
 * C# or C++ sources only when CheckAllError reports no error, and open the Downloads folder.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using static Detail_Motion.COMMON_DEF;
using static Detail_Motion.Form1;
using System.Data.SqlTypes;
using System.Timers;
using System.Text;

namespace Detail_Motion
{
    public partial class EditPattern : Form
    {
        /// <summary>
        /// Does the live display only while fm1.ControlRunning is set, but always empties the
        /// origin-analysis queue and handles the abort flag, so results reach the log even after a
        /// run stops.
        /// </summary>
        private void Timer1_Tick(object sender, EventArgs e)
        {
            if (fm1.ControlRunning)
            {
                // 「現在位置」と「残り時間」　を更新
                for (int n = 0; n < ExeAxisCnt; n++)
                {
                    // n indexes the executing slots and Dp is the axis behind slot n; DispP,
                    // DispP_back, RemainingTime and the P_Pulse row use n, while the fm1 tables
                    // use Dp.
                    int Dp = ExeSelAxis[n];
                    // A negative DispP means the slot runs no command; the highlight image is
                    // cleared once per change, and the slot is skipped so COMM2Order is never
                    // indexed with a negative value.
                    if(DispP[n] < 0)  // 軸が実行されていない
                    {
                        // まくり上げ防止用
                        if (DispP_back[n] != DispP[n])
                        {
                            DispP_back[n] = DispP[n];
                            P_Pulse[n,3].Image = null;
                        }
                        continue;
                    }
                    // COMM2Order maps the running command index to the parameter number used by
                    // PAR, CULCs and Order.
                    int NowCommandNumber = COMM2Order[DispP[n]];

                    // ハイライト表示
                    if (DispP_back[n] != DispP[n])
                    {
                        DispP_back[n] = DispP[n];

                        if(DispP[n] != -1)
                        {
                            // Sums the times of the non-ignored commands before the current one in
                            // this axis's order to give the highlight its start offset; if AddTime
                            // adds 300 and 500 for two earlier commands, the offset is 800.
                            long TimeToValX = 0;

                            for (int k = 0; k < fm1.Par_Count[Dp]; k++)
                            {
                                int pos = fm1.Order[Dp, k];

                                // Stops at the current command, so only commands strictly before
                                // it are counted.
                                if (NowCommandNumber == pos) break;

                                if (fm1.PAR[Dp, pos].ignore) continue;

                                AddTime(Dp, pos, ref TimeToValX);   // クリティカルパスで計算した時間を加算
                            }

                            Highlight_SquareWave(n, Dp, NowCommandNumber, TimeToValX);
                        }
                        else
                        {
                            P_Pulse[n, 3].Image = null;
                        }
                    }

                    // ツールチップ表示制御
                    string ToolTipStr = "";
                    bool ToolTipSelect = false;

                    if (DispP[n] != -1)
                    {
                        // When StWait is set for the slot, only the wait text chosen by stim is
                        // shown, with no time; when neither StWait nor ExeNow is set, no text is
                        // built.
                        if(!fm1.hTHREAD.StWait[n])
                        {
                            // Elapsed time of the current command is the shared stopwatch reading
                            // minus the reading stored in sw_time for this slot, both in
                            // milliseconds.
                            int ft = (int)sw.Elapsed.TotalMilliseconds;
                            int em_time = ft - fm1.hTHREAD.sw_time[n];

                            if (fm1.hTHREAD.ExeNow[n])  // 待機じゃないとき
                            {
                                // For mod 1 and 2 the tooltip counts up and shows elapsed time;
                                // otherwise it counts down from c_TortalT, e.g. 1500 total and 400
                                // elapsed shows 1100ms, going negative if the command runs past
                                // its computed time.
                                if (fm1.PAR[Dp, NowCommandNumber].mod == 1 || fm1.PAR[Dp, NowCommandNumber].mod == 2)
                                {
                                    RemainingTime[n] = em_time;
                                    ToolTipStr = fm1.Mess_str[fm1.Lng, 61];
                                }
                                else
                                {
                                    RemainingTime[n] = (int)(fm1.CULCs[Dp, NowCommandNumber].c_TortalT) - em_time;
                                    ToolTipStr = fm1.Mess_str[fm1.Lng, 62];
                                }
                                ToolTipStr += RemainingTime[n].ToString() + "ms ";
                                // ToolTipSelect records that a time line exists, so the jump text
                                // below goes on a new line instead of replacing it.
                                ToolTipSelect = true;
                            }
                        }
                        else    // 待機時
                        {
                            // stim 1 and 2 each have their own wait message; every other stim
                            // value shares one.
                            if (fm1.PAR[Dp, NowCommandNumber].stim == 1)  ToolTipStr = fm1.Mess_str[fm1.Lng, 63];
                            else if (fm1.PAR[Dp, NowCommandNumber].stim == 2)  ToolTipStr = fm1.Mess_str[fm1.Lng, 64];
                            else ToolTipStr = fm1.Mess_str[fm1.Lng, 65];
                        }
                    }
                    else
                    {
                        RemainingTime[n] = 0;
                    }

                    // 割り込み時のツールチップ制御
                    if (PreOrder >= 0)
                    {
                        int jmp_order = fm1.Order[PreSelAxisNumber, PreOrder];

                        if (fm1.PAR[PreSelAxisNumber, jmp_order].jump)  // ジャンプコマンドのとき
                        {
                            int ExePs = -1;
                            // Turns the per-axis parameter number into a flat index over the four
                            // slots by adding the COMMrCnts of the slots before the one holding
                            // the axis; e.g. 10 commands in slot 0, axis in slot 1 and jmp_order 3
                            // give ExePs 13.
                            for (int k = 0; k < 4; k++)
                            {
                                if (fm1.NowSelAxis[k] == PreSelAxisNumber)
                                {
                                    ExePs = jmp_order;
                                    break;
                                }
                                jmp_order += COMMrCnts[k];
                            }

                            // JUMP_T_order maps the flat index into JUMP_T; a negative entry skips
                            // the jump text.
                            int PstCount = JUMP_T_order[ExePs];

                            if (PstCount >= 0)  // ジャンプコマンド待ちだった
                            {
                                // Only when bit 0x10000000 of the JUMP_T word is set are its low
                                // 16 bits shown, so d ranges from 0 to 65535.
                                if ((JUMP_T[PstCount] & 0x10000000) != 0)
                                {
                                    uint d = JUMP_T[PstCount] & 0x0000ffff;

                                    if (!ToolTipSelect)
                                    {
                                        ToolTipStr = fm1.Mess_str[fm1.Lng, 114] + d.ToString();
                                    }
                                    else
                                    {
                                        ToolTipStr = ToolTipStr + "\n" + fm1.Mess_str[fm1.Lng, 114] + d.ToString();
                                    }
                                }
                            }
                        }
                    }

                    // An empty string leaves the previous tooltip in place instead of clearing it.
                    if (ToolTipStr != "")
                    {
                        toolTip1.SetToolTip(P_Pulse[n, 6], ToolTipStr);
                    }
                }

                // prg1　バックグラウンドで状態を常に監視させる
                if(fm1.hTU != null)
                {
                    // PortSet is called on every running tick, and only while the hTU window
                    // exists and has not been disposed.
                    if(!fm1.hTU.IsDisposed)
                    {
                        fm1.hTU.PortSet();
                    }
                }
            }

            // Org解析     
            while (OrgAnaPt != OrgAnaPt_back)
            {
                OrgAnaOutPut();
            }

            // ORG解析画面への中断反映   
            if (OrgBad != -1)
            {
                OrgAbort();
                OrgBad = -1;
            }
        }

        /// <summary>
        /// Turns the queued origin-analysis result at OrgAnaPt_back into a coloured message and one
        /// log line, then advances the read index.
        /// </summary>
        private void OrgAnaOutPut()
        {
            int Dp = OrgAna_SelAx[OrgAnaPt_back];
            int p = COMM2Order[OrgAna_num[OrgAnaPt_back]];
            int rmv_th = fm1.TimeUp[Dp].tle;
            // tgt is the command's target movement and rmv_th is the axis tolerance from
            // TimeUp.tle.
            int tgt = (int)fm1.PAR[Dp, p].rmv;
            int val = OrgAna_counter[OrgAnaPt_back];
            // The raw counter is negated for commands whose cw is false, then push is subtracted,
            // giving the measured value val2 that is compared with the target.
            if (!fm1.PAR[Dp, p].cw) val = 0 - val;
            int val2 = val - (int)fm1.PAR[Dp, p].push;

            string rtDatSub = "  ";
            string Tittle = fm1.Mess_str[fm1.Lng, 57];
            int err = 0;
            Color Col_ = Color.Blue;

            // There are four outcomes: exact, above by more than the tolerance, below by more than
            // it, or within it. With tgt 1000, tolerance 20, push 0 and counter 1030, val2 exceeds
            // 1020, so the line is red with err 30. A counter of 1010 falls within and is green.
            // err is taken from val, so push is not part of it.
            if (tgt == val2)
            {
                rtDatSub = rtDatSub + fm1.Mess_str[fm1.Lng, 45] + "\n";
            }
            else if (tgt + rmv_th < val2)
            {
                err = val - tgt;
                rtDatSub = rtDatSub + fm1.Mess_str[fm1.Lng, 47]+ err.ToString() + ")\n";
                Tittle =  fm1.Mess_str[fm1.Lng, 59];
                Col_ = Color.Red;
            }
            else if (tgt - rmv_th > val2)
            {
                err = tgt - val;
                rtDatSub = rtDatSub + fm1.Mess_str[fm1.Lng, 48] + err.ToString() + ")\n";
                Tittle = fm1.Mess_str[fm1.Lng, 60];
                Col_ = Color.Red;
            }
            else
            {
                rtDatSub = rtDatSub + fm1.Mess_str[fm1.Lng, 46] + rmv_th.ToString() + ")\n";
                Tittle = fm1.Mess_str[fm1.Lng, 58];
                err = tgt - val;
                if (err <= 0) err = (err == 0) ? 1 : -err;  // 誤差は大きさ、０－０で誤差ランプをつけるため、１にセット
                Col_ = Color.SeaGreen;
            }
            // The heading and axis lines are black; only the outcome line uses the colour chosen
            // above.
            rtx_message.SelectionColor = Color.Black;
            rtx_message.AppendText(fm1.Mess_str[fm1.Lng, 39] + "\n");

            string Comment = "";
            // The comment line is shown only when the command has one; the log always gets a
            // label, falling back to a fixed text plus the 1-based command number.
            if (fm1.PAR[Dp, p].comm != "")
            {
                Comment = fm1.PAR[Dp, p].comm;
                rtx_message.AppendText(" [ " + Comment + " ]\n");
            }
            else
            {
                Comment = fm1.Mess_str[fm1.Lng, 56] + (p + 1).ToString();
            }
            string rt2 = SelAxName(Dp);
            rtx_message.AppendText(rt2 + "\n");
            rtx_message.SelectionColor = Col_;
            rtx_message.AppendText(rtDatSub);

            // The second argument is the append flag. While OrgOut is false, the file is recreated
            // and given a header, and SetHeder sets OrgOut so later results append. The file is
            // opened and closed for each result, so every line is on disk once written.
            StreamWriter writer = new StreamWriter(OrgFileName, OrgOut, Encoding.GetEncoding("shift_jis"));
            if (!OrgOut) SetHeder(writer);

            // The log number puts the wrap count OrgAnaPtSub above the 8-bit read index, e.g. sub
            // 2 and index 5 give 517; SetHeder resets the wrap count first, so a new file numbers
            // from the current index.
            int Pt2 = (OrgAnaPtSub << 8) | OrgAnaPt_back;
            // Fixed-width, comma-separated columns line up under SetHeder's header: number,
            // outcome, axis, target, measured, error, tolerance and comment.
            string Dat = Pt2.ToString("d").PadLeft(6, ' ') + ", " + Tittle + "," + rt2
                         + ", " + tgt.ToString("d").PadLeft(12, ' ') + ", " + val2.ToString("d").PadLeft(12, ' ')
                         + ", " + err.ToString("d").PadLeft(5, ' ') + ", " + rmv_th.ToString("d").PadLeft(9, ' ') + ", " + Comment;
            writer.WriteLine(Dat);
            writer.Close();
            writer.Dispose();

            OrgAnaPt_back++;
            // The read index returns to zero after its top value, and the wrap count is raised at
            // that point so log numbers keep increasing.
            if (OrgAnaPt_back == 0) OrgAnaPtSub++;
        }

        /// <summary>
        /// Starts a new log file and must run before its first data line, because it resets
        /// OrgAnaPtSub and sets OrgOut so that all later writes append.
        /// </summary>
        private void SetHeder(StreamWriter writer)
        {
            OrgAnaPtSub = 0;
            OrgOut = true;

            DateTime dt = DateTime.Now;

            writer.WriteLine("#########################################################");
            writer.WriteLine("#");
            writer.WriteLine("# Pattern Builder GIII");
            writer.WriteLine("# Origin analysis results");
            writer.WriteLine("#  Devise Name = " + fm1.cb_DeviceSelect.Text);
            writer.WriteLine("#  Version = " + fm1.Ver);
            writer.WriteLine("#  " + dt.ToString());
            writer.WriteLine("#");
            writer.WriteLine("#  Target name = 仮");
            writer.WriteLine("#");
            writer.WriteLine("#  Example Devices Co., Ltd.");
            writer.WriteLine("#");
            writer.WriteLine("#########################################################");
            writer.WriteLine("");
            // Header columns follow the order of the data lines, named by the message texts in the
            // current language.
            writer.WriteLine("   No., " 
                + fm1.Mess_str[fm1.Lng, 50] + ", " + fm1.Mess_str[fm1.Lng, 51] + ", " + fm1.Mess_str[fm1.Lng, 52]
                + ", " + fm1.Mess_str[fm1.Lng, 53] + ", " + fm1.Mess_str[fm1.Lng, 54] + ", " +fm1.Mess_str[fm1.Lng, 71]
                + ", " + fm1.Mess_str[fm1.Lng, 55]);
            writer.WriteLine("------------------------------------------------------------------------------------------------------");
        }

        /// <summary>
        /// Logs the aborted analysis at queue index OrgBad in red; unlike OrgAnaOutPut, it does not
        /// advance the read index and fills the measured and error columns with dashes.
        /// </summary>
        private void OrgAbort()
        {
            int p = COMM2Order[OrgAna_num[OrgBad]];
            int Dp = OrgAna_SelAx[OrgBad];
            int tgt = (int)fm1.PAR[Dp, p].rmv;
            rtx_message.SelectionColor = Color.Red;
            rtx_message.AppendText(fm1.Mess_str[fm1.Lng,69] + "\n");

            string Comment = "";
            if (fm1.PAR[Dp, p].comm != "")
            {
                Comment = fm1.PAR[Dp, p].comm;
                rtx_message.AppendText(" [ " + Comment + " ]\n");
            }
            else
            {
                Comment = fm1.Mess_str[fm1.Lng, 56] + (p + 1).ToString();
            }

            string rt2 = SelAxName(Dp);
            rtx_message.AppendText(rt2 + "\n");

            StreamWriter writer = new StreamWriter(OrgFileName, OrgOut, Encoding.GetEncoding("shift_jis"));
            if (!OrgOut) SetHeder(writer);

            // The number uses the current read index and wrap count, not OrgBad.
            int Pt2 = (OrgAnaPtSub << 8) | OrgAnaPt_back;
            string Dat = Pt2.ToString("d").PadLeft(6, ' ') + ", Aborte," + rt2
                         + ", " + tgt.ToString("d").PadLeft(12, ' ') + ",           --,    --, "
                         + fm1.TimeUp[Dp].tle.ToString("d").PadLeft(9, ' ') + ", " + Comment;
            writer.WriteLine(Dat);
            writer.Close();
            writer.Dispose();
        }


        private void CheckNotifyAllData()
        {
            // Runs the per-axis single-shot notify scan on each assigned slot first, then the
            // cross-axis matching in CheckError_Notify_All.
            for (int k = 0; k < 4; k++)
            {
                int Dp = fm1.NowSelAxis[k];
                if (Dp == -1) continue; // 未割当の場所を処理
                DuplicatCheck_Notify_SelAx(Dp);
            }

            // 使用軸すべてで通知番号が会う
            CheckError_Notify_All();
        }

        /// <summary>
        ///  ジャンプ時間のエラー判定
        /// </summary>
        /// <param name="SelAx">軸番号0-3</param>
        private void CheckJumpTimeData_sub(int SelAx,int ParaNum)
        {
            // Bit 0x04000000 in ParaErr is set for a jump command whose jump_tims exceeds 65535
            // and cleared otherwise, including for non-jump commands; other bits are kept.
            const uint mask = 0x04000000;

            // 範囲外
            if ((fm1.PAR[SelAx, ParaNum].jump_tims > 65535) && fm1.PAR[SelAx, ParaNum].jump)
            {
                fm1.ParaErr[SelAx, ParaNum] |= mask;
            }
            else
            {
                fm1.ParaErr[SelAx, ParaNum] &= ~mask;
            }
        }

        // 新しく作成 or 開く でファイルが更新されるとき
        private void Menu_CreateNew_Click(object sender, EventArgs e)
        {
            // The pattern is cleared only when CheckSourceChange returns true; on false nothing
            // changes.
            bool rt = fm1.CheckSourceChange();
            if (rt)
            {
                // Clearing DeepFileName and the filename box, then calling InitialOrder, leaves an
                // unnamed pattern; AllViewDraw must follow so the views show it.
                fm1.DeepFileName = "";
                fm1.tx_filename.Text = "";
                SetFormTitle();

                fm1.InitialOrder();
                AllViewDraw();
            }
        }

        /// <summary> C#ファイルを作る </summary>
        private void Menu_cs_Click(object sender, EventArgs e)
        {
            // Sources are built only when CheckAllError reports no error; generation and copying
            // each return a bool, and each failure has its own message.
            if (!CheckAllError())
            {
                bool rt;

                rt = fm1.hSampleOut.Generate_CS_Source();

                if (rt)
                {
                    string path = "";
                    // CS_CopySource fills path with the copied file, whose folder and name are
                    // shown; answering Yes opens the Downloads folder.
                    rt = fm1.hSampleOut.CS_CopySource(ref path);

                    if (rt)
                    {
                        string str = fm1.Mess_str[fm1.Lng, 84] + "\n" + fm1.Mess_str[fm1.Lng, 96]
                            + "\n\n  foldr = " + Path.GetDirectoryName(path) + "\n  name = " + Path.GetFileName(path)
                            + "\n\n" + fm1.Mess_str[fm1.Lng, 113];
                        DialogResult result = CustomMessageBox.Show(this, str, "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Information);

                        if (result == DialogResult.Yes)
                        {
                            OpenDownloadFolder();
                        }
                    }
                    else
                    {
                        CustomMessageBox.Show(this, fm1.Mess_str[fm1.Lng, 95], "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                }
                else
                {
                    CustomMessageBox.Show(this, fm1.Mess_str[fm1.Lng, 86], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                CustomMessageBox.Show(this, fm1.Mess_str[fm1.Lng, 85], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary> cppファイルを作る </summary>
        private void Menu_cpp_Click(object sender, EventArgs e)
        {
            // Same flow as the C# export, using the C++ generator and copier.
            if (!CheckAllError())
            {
                bool rt;

                rt = fm1.hSampleOut.Generate_Cpp_Source();

                if (rt)
                {
                    string path = "";
                    rt = fm1.hSampleOut.Cpp_CopySource(ref path);

                    if (rt)
                    {
                        string str = fm1.Mess_str[fm1.Lng, 84] + "\n" + fm1.Mess_str[fm1.Lng, 96]
                            + "\n\n  foldr = " + Path.GetDirectoryName(path) + "\n  name = " + Path.GetFileName(path)
                            + "\n\n" + fm1.Mess_str[fm1.Lng, 113];
                        DialogResult result = CustomMessageBox.Show(this,str, "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Information);

                        if(result == DialogResult.Yes)
                        {
                            OpenDownloadFolder();
                        }
                    }
                    else
                    {
                        CustomMessageBox.Show(this, fm1.Mess_str[fm1.Lng, 95], "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                }
                else
                {
                    CustomMessageBox.Show(this, fm1.Mess_str[fm1.Lng, 86], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                CustomMessageBox.Show(this, fm1.Mess_str[fm1.Lng, 85], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Downloadフォルダを開く
        private void OpenDownloadFolder()
        {
            string _downloadsDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal).Replace("Documents", "Downloads");
            Process.Start("EXPLORER.EXE", _downloadsDir);
        }


        // メニュー Download Folder
        private void Menu_ShowSourceFolder_Click(object sender, EventArgs e)
        {
            OpenDownloadFolder();
        }

        // 通信にすぐに入る
        private void Pc_connect_Click(object sender, EventArgs e)
        {
            if (fm1.ConectCheck())
            {
                // 検出した軸で表示し直す (ファイルを落とした時と同じ手順)
                ClearMoveItem();
                SettingFirst_All(true, true);
                AdjustFormSize();
                FocusSelectWaveDelete(true);
            }
        }

        // チューニング　メニューから
        private void Menu_tuning_Click(object sender, EventArgs e)
        {
            fm1.Launch_tuning();
        }

        // プリセット　メニューから
        private void Menu_RenvLoad_Click(object sender, EventArgs e)
        {
            fm1.Launch_Renv_SaveLoad(0, ".rnv");
        }

        /// <summary> 全使用軸のジャンプ時間のエラー判定 </summary>
        private void CheckJumpTimeData_all()
        {
            // Checks jump time on every command of every assigned axis, in execution order; slots
            // holding -1 are skipped.
            for (int S = 0; S < 4; S++)  // 使用軸を順次検索
            {
                int Dp = fm1.NowSelAxis[S];
                if (Dp == -1) continue; // 未割当の場所をパス   
                                               
                //　使用軸が見つかった
                for (int k = 0; k < fm1.Par_Count[Dp]; k++) // その選択軸のCOMMAND数をループ
                {
                    int ParaNum = fm1.Order[Dp, k]; // i番目（順番）
                    CheckJumpTimeData_sub(Dp, ParaNum);
                }
            }
        }

        /// <summary> ジャンプ時間のエラー判定のメイン処理  </summary>
        private void CheckJumpTimeData()
        {
            // Checks only the command that Par_point marks on the selected axis.
            int SelAx = GetSelAx();
            int ParaNum = fm1.Par_point[SelAx];
            CheckJumpTimeData_sub(SelAx, ParaNum);
        }


        // 反応軸と命令順番で番号重複をチェックする
        private void DuplicatCheck_Notify_SelAx(int SelAx)
        {
            // Holds the notify numbers seen so far and the parameter number that first used each;
            // they are searched up to NotifyCnt entries.
            byte[] w_stim = new byte[256];
            int[] w_order = new int[256];
            int NotifyCnt = 0;

            for (int s = 0; s < fm1.Par_Count[SelAx]; s++)
            {
                int p = fm1.Order[SelAx, s];

                const uint nMask = 0x00040000;
                // res is the current flags with bit 0x00040000 cleared and is written back at the
                // end of each pass, so every visited command loses that bit.
                uint res = fm1.ParaErr[SelAx, p] & ~nMask;

                // Only notify commands with no_dat bit 64 clear are checked; notifyNum holds the
                // number.
                if ((fm1.PAR[SelAx, p].notify) && ((fm1.PAR[SelAx, p].no_dat & 64) == 0))  // 反応が有り、かつ、単発
                {
                    // 通知から通知番号を抜く
                    byte Nt_View = fm1.PAR[SelAx, p].notifyNum;

                    // 通知番号が重複していないかのチェック
                    int S_num = -1;
                    for (int i = 0; i < NotifyCnt; i++)
                    {
                        if (w_stim[i] == Nt_View)
                        {
                            S_num = i;
                            break;
                        }
                    }

                    if (S_num == -1) // 重複無し
                    {
                        w_stim[NotifyCnt] = Nt_View;
                        w_order[NotifyCnt++] = p;
                    }
                    else // 番号重複エラーを記録
                    {
                        // On a match, the earlier command gets bit 0x00040000 and the current one
                        // gets bits 0x00003000 through res.
                        fm1.ParaErr[SelAx, w_order[S_num]] |= nMask;
                        // Notifyが２カ所あるのはこっち（Ntで割り込んだ場合のみ）
                        res |= 0x00003000;
                    }
                }
                fm1.ParaErr[SelAx, p] = res;
            }
        }

        /// <summary>　割りこみエラー　 </summary>
        private void CheckInterError(int SelAxis, int ParamNum)
        {
            // Bit 0x00400000 marks a command left with no notify number to react to.
            uint mask = 0x00400000;
            int x = -1;

            // 条件成立時の処理番をセットアップ
            if ((fm1.PAR[SelAxis, ParamNum].mod == 4) && (fm1.PAR[SelAxis, ParamNum].stim != 2) && (fm1.PAR[SelAxis, ParamNum].stim != 3))
            {
                // 割り込みで変わるパターン
                // ここはリスト＋時間待ちにだけ有効
                int Nt_par = -1;
                for(int n=0;n < fm1.Par_Count[SelAxis];n++)
                {
                    int w_p = fm1.Order[SelAxis, n];
                    if (ParamNum == w_p) break;
                    Nt_par = w_p;
                }

                if (Nt_par >= 0)
                {
                    // 通知もちだった。
                    if (fm1.PAR[SelAxis, Nt_par].notify)
                    {
                        x = fm1.PAR[SelAxis, Nt_par].notifyNum;
                    }
                }
            }
            else  // 条件成立時処理の内蔵未定義
            {
                // Otherwise the number is bits 16 to 23 of stim_sub2, always 0 to 255, so this
                // path always clears the flag.
                x = (int)(fm1.PAR[SelAxis, ParamNum].stim_sub2 >> 16) & 0xFF;
            }

            // エラーの判定
            if (x == -1)
            {
                fm1.ParaErr[SelAxis, ParamNum] |= mask;
            }
            else
            {
                fm1.ParaErr[SelAxis, ParamNum] &= ~mask;
            }

            // 重複エラーのデータ更新ここで描画だけ行う
            DrawBackAll();
        }

        /// <summary>
        /// 発生条件固定で番号が重複しているかのチェック
        /// </summary>
        private void Check_NotifyDuplication()
        {
            // Flags waits on one axis that reuse a notify number already used by an earlier wait;
            // the first use stays clear, so with three waits on number 4 the second and third get
            // bit 0x00001000.
            for (int S_num = 0; S_num < 4; S_num++)
            {
                const uint mask = 0x00001000;

                int SelAx = fm1.NowSelAxis[S_num];
                if (SelAx == -1) continue; // 未割当の場所を処理

                // 重複の有無
                int[] Nt_Buf = new int[256];

                for (int k = 0; k < fm1.Par_Count[SelAx]; k++)
                {
                    int OrderNum = fm1.Order[SelAx, k];

                    // The bit is cleared on every command first, so removing a duplicate clears
                    // its flag on the next run.
                    fm1.ParaErr[SelAx, OrderNum] &= ~mask;

                    // 命令を判定
                    if ((fm1.PAR[SelAx, OrderNum].stim == 2) || (fm1.PAR[SelAx, OrderNum].stim == 3))
                    {
                        // NtStop/NtJump指定
                        if (((fm1.PAR[SelAx, OrderNum].no_dat & 128) == 0)     // 継続じゃなくて
                            && (!fm1.PAR[SelAx, OrderNum].ignore))  // 無視指定もない
                        {
                            // Bits 16 to 23 give 0 to 255, which fits the 256-entry buffer; the
                            // buffer is new for each axis, so the same number on two axes is not
                            // flagged here.
                            uint w_Nt = (fm1.PAR[SelAx, OrderNum].stim_sub2 >> 16) & 0xff;

                            if (Nt_Buf[w_Nt] != 0)
                            {
                                // 同じ条件が存在
                                fm1.ParaErr[SelAx, OrderNum] |= mask;
                            }
                            Nt_Buf[w_Nt] = 1;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 数Note発生待ちで番号がなしまたは、使われていないかをチェックチェック。
        /// </summary>
        private void CheckError_Notify_All()
        {            
            // 1.4e 通知データが重複した　単行
            Check_NotifyDuplication();
       
            // ------------------------

            // グループ軸数
            int[] Selcnt = new int[4];
            // Exe_Sn and Np name the wait chosen in a pass (axis and parameter number); Selcnt
            // holds, per slot, the order position where scanning resumes.
            int Exe_Sn = -1;
            int Np = -1;

            // 判定作業用変数
            uint q = 0, d = 0;

            uint err_dat; // カレントバッファ待避のための確保


            // エラービットのマスク作成
            uint mask = 0x00010000;  // Notify数が不足している
            uint mask2 = 0x00020000;  // Notify数が 16を超えた
            uint mask3 = 0x00080000;  // Notifyコードが逆行している
            uint mask4 = 0x00100000;  // Notify 行き止まり
            uint mask5 = 0x00200000;  // Notifyが全軸ナシ
         
            // mask6 gathers the five bits this method owns, so only they are replaced on each
            // result and bits from other checks survive.
            uint mask6 = mask | mask2 | mask3 | mask4 | mask5;

            bool AllChk = false;

            for (int i = 0; i < 4; i++)
            {
                Selcnt[i] = 0;
                int SelAx = fm1.NowSelAxis[i];
                if (SelAx == -1) continue; // 未割当の場所を処理

                // Resets expected delays and sender reservations over the first 2000 order entries
                // of each assigned axis, since the delays computed below feed later start times.
                for (int j = 0; j < 2000; j++)
                {
                    int p_no = fm1.Order[SelAx, j];
                    fm1.CULCs[SelAx, p_no].c_NtExpectTime = 0; // 予定遅延時間を初期化    
                    DB_Notify_order[SelAx, p_no] = false;
                }
            }

            // すべて終了するまでループする
            while (AllChk == false)
            {
                // Each pass picks the wait with the earliest start time across all axes, matches
                // it to its senders and records its delay; passes repeat until no axis has a wait
                // left.
                d = 0;
                Exe_Sn = -1;
                uint wt_ntwn = UInt32.MaxValue;
                int st_count = -1;
                bool NtExe = false;

                for (int q_Ax = 0; q_Ax < 4; q_Ax++)  // 指定が無い軸(そんな軸数なし=-1)はスキップするためにループを回す
                {
                    int Sa = fm1.NowSelAxis[q_Ax];
                    int SaM = 1 << Sa;
                    if (Sa == -1) continue; // 未割当の場所を処理
                                            //--------------------------------------
                    uint wt_time = 0;
                    // wt_time is the start time at the scan position: c_TortalT plus expected
                    // delay, summed over every non-ignored command already passed.
                    for (int w = 0; w < Selcnt[q_Ax]; w++)
                    {
                        uint ww = (uint)fm1.Order[Sa, w];

                        if (!fm1.PAR[Sa, ww].ignore)
                            wt_time += fm1.CULCs[Sa, ww].c_TortalT + (uint)fm1.CULCs[Sa, ww].c_NtExpectTime;
                    }
                    for (int i = Selcnt[q_Ax]; i < fm1.Par_Count[Sa]; i++)
                    {
                        int p_no = fm1.Order[Sa, i];

                        // Stim==2でNtStop/NtJumpしているもの
                        if (fm1.PAR[Sa, p_no].stim == 2 && (fm1.PAR[Sa, p_no].no_dat & 128) == 0 && !fm1.PAR[Sa, p_no].ignore)
                        {
                            // The comparison is strict, so on equal start times the earlier slot
                            // wins; the chosen wait's scan position moves past it, so the next
                            // pass continues from there.
                            if (wt_ntwn > wt_time)
                            {
                                // For a stim 2 wait with no_dat bit 128 clear that is not ignored, the
                                // low 16 bits of stim_sub2 are a mask of the axes expected to notify;
                                // if the mask includes the wait's own axis, the result is 0x00080000.
                                // Only the chosen wait sets them, so a later wait cannot overwrite them.
                                q = fm1.PAR[Sa, p_no].stim_sub2 & 0xffff;

                                // 現在チェック中の軸が含まれるかどうか
                                d = 0;
                                if ((q & SaM) == SaM) // 今その軸が含まれていたら
                                {
                                    d = mask3;// Notifyが逆行しています
                                }
                                wt_ntwn = wt_time;
                                Exe_Sn = Sa;
                                Np = p_no;
                                Selcnt[q_Ax] = i + 1;
                                st_count = i;
                                break;
                            }
                        }
                        // Stim==3でNtStop/NtJumpしているもの
                        else if (fm1.PAR[Sa, p_no].stim == 3 && (fm1.PAR[Sa, p_no].no_dat & 128) == 0 && !fm1.PAR[Sa, p_no].ignore)
                        {
                            // Stim==3を発見
                            NtExe = true;

                            // 全Stimの通知番号軸が対象
                            int nt_Ax = 0;
                            for (int k = 0; k < 4; k++)
                            {
                                int w_Sax = fm1.NowSelAxis[k];
                                if (w_Sax >= 0)
                                {
                                    nt_Ax |= 1 << w_Sax;
                                }
                            }

                            if (wt_ntwn > wt_time)
                            {
                                // A stim 3 wait expects a notify from every assigned axis, its own
                                // included, so q is the mask of all slots' axes.
                                q = (uint)nt_Ax;
                                d = 0;
                                wt_ntwn = wt_time;
                                Exe_Sn = Sa;
                                Np = p_no;
                                Selcnt[q_Ax] = i + 1;
                                st_count = i;
                                break;
                            }
                        }
                        else
                        {
                            // エラーをクリア
                            fm1.ParaErr[Sa, p_no] &= ~mask6;
                        }

                        // Each non-ignored command passed adds its time, so later waits on this
                        // axis get their true start time.
                        if (!fm1.PAR[Sa, p_no].ignore)
                            wt_time += fm1.CULCs[Sa, p_no].c_TortalT + (uint)fm1.CULCs[Sa, p_no].c_NtExpectTime;

                    } // 軸検索の内側
                }// 軸数回る

                // Exe_Sn stays -1 only when no axis has a wait left, which ends the loop.
                if (Exe_Sn >= 0)
                {
                    // 誰から行くかは決まった
                    for (int q_Ax = st_count; q_Ax < fm1.Par_Count[Exe_Sn]; q_Ax++)  // 指定が無い軸(そんな軸数なし=-1)はスキップするためにループを回す
                    {
                        // If any command of the chosen axis from the wait onward is already
                        // reserved as a sender, the result is 0x00100000.
                        int Ax_w = fm1.Order[Exe_Sn, q_Ax];
                        // すでに割り込み指定あったらフラグたてる
                        if (DB_Notify_order[Exe_Sn, Ax_w])
                        {
                            d = mask4; // 行き止まり
                            break;
                        }
                    }

                    // 重複チェック用
                    uint qori = q;
                    // qori keeps the sender mask before matching clears bits from q, so an empty
                    // mask can still be detected afterwards.
                    if (q != 0) // 不具合防止
                    {
                        if (d == 0)  // ここはエラーがなくチェックが続行中
                        {
                            // Notifyで番号がひづくか

                            uint w_time = 0;
                            // Evn is the notify number the wait reacts to, from bits 16 to 23 of
                            // its stim_sub2.
                            byte Evn = (byte)((fm1.PAR[Exe_Sn, Np].stim_sub2 >> 16) & 0xff);

                            // 割り込みフラグ
                            bool intr_f = false;
                            // それを指定してきている大元の軸
                            int mover = -1;
                            // ↑その命令順番
                            int mover_p = -1;

                            // Ntを持っている中でq に含まれている軸を検索
                            // 見つけた軸に対してq　の対象軸からマスクをかけて除去する
                            //     発番号が小さいものは後回しにHITした軸を優先

                            for (int j = 0; j < 4; j++)
                            {
                                int SelAx = fm1.NowSelAxis[j];
                                uint tgt_r = (uint)(1 << SelAx);
                                // The waiting axis itself is searched only for stim 3, and even
                                // then its own wait cannot match itself.
                                if ((Exe_Sn != SelAx) || (NtExe)) // ｓｔｉｍ==3のときは自軸を除く可能性がある
                                {
                                    if (SelAx < 0) continue;  // 未割り当ての軸でn速なし 
                                    // key_time is the end time of each command on that axis,
                                    // counting the command itself; the matching notify that ends
                                    // latest becomes the mover.
                                    uint key_time = 0;
                                    for (int Nt_c = 0; Nt_c < fm1.Par_Count[SelAx]; Nt_c++)
                                    {
                                        int Nt_n = fm1.Order[SelAx, Nt_c];
                                        key_time += fm1.CULCs[SelAx, Nt_n].c_TortalT + (uint)fm1.CULCs[SelAx, Nt_n].c_NtExpectTime;
                                        // A single-shot notify (no_dat bit 64 clear) numbered Evn
                                        // on an axis still in q clears that axis from q; every
                                        // such notify on the axis is examined.
                                        if ((fm1.PAR[SelAx, Nt_n].notify) && ((q & tgt_r) == tgt_r) && (fm1.PAR[SelAx, Nt_n].no_dat & 64) == 0) // 今参照している番号がtgt_rなら
                                        {
                                            byte Nt_num = fm1.PAR[SelAx, Nt_n].notifyNum;
                                            if (Nt_num == Evn)
                                            {
                                                // 当ってきた番号が見つかった
                                                if ((Exe_Sn != SelAx) || (Np != Nt_n))
                                                {
                                                    intr_f = true;
                                                    q = q & (~tgt_r);

                                                    // 一番決定したNOTIFYをはき出した軸
                                                    if (w_time < key_time)
                                                    {
                                                        w_time = key_time;
                                                        mover = SelAx;
                                                        mover_p = Nt_n;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Axes left in q have no matching notify, giving 0x00010000.
                            if (q != 0)  // この命令を割り込みによって実行するはずの軸が残った
                            {
                                d = mask;    // Notifyデータが足りません
                            }

                            // When every expected axis matched, the latest sender's notify is
                            // reserved so no later wait can use it. The wait's delay is how far
                            // that notify ends after the wait starts, floored at zero: a notify
                            // ending at 1200 and a wait starting at 800 give 400. Otherwise the
                            // result becomes 0x00020000, replacing 0x00010000.
                            if ((q == 0) && (intr_f))  // 割り込み予約出来上がり
                            {
                                DB_Notify_order[mover, mover_p] = true;   // これで以前は予約したコマンドに対して二重の割り込みもかけることが出来なくなっている
                                int w_t = (int)(w_time - wt_ntwn);
                                if (w_t < 0) w_t = 0;
                                fm1.CULCs[Exe_Sn, Np].c_NtExpectTime = w_t;   // その遅延時間を加算
                            }
                            else
                            {
                                d = mask2;   //呼んでいるやつがいない（逆行している）
                            }
                        }
                    }

                    // 上の処理でＮＴを出している軸がいない場合
                    if (qori == 0)
                        d = mask5;

                    // An empty sender mask gives 0x00200000 whatever was found above; then this
                    // method's bits on the wait are replaced by the pass result.
                    err_dat = fm1.ParaErr[Exe_Sn, Np] & ~mask6;
                    fm1.ParaErr[Exe_Sn, Np] = err_dat | d;
                }
                else 
                {
                    AllChk = true;
                }
            }
        }

        /// <summary> 割り込みの解除を行ってからチェックする 「parameterの編集でのみ使用する」 </summary>
        private void Interpolation_release(int ignore)
        {
            // Refreshes every notify number whose entry is in use (SelAxis at least 0) except
            // ignore; -1 matches no entry, so then all in-use entries are refreshed.
            for (int n = 0; n < 256; n++)
            {
                if ((fm1.InterP[n].SelAxis >= 0) && (n != ignore))
                    Check_Interpolation(n);
            }
        }


        /// <summary>
        /// 通知の割り込みが書き換えを発生したかの反映
        /// </summary>
        private void Interpolation_survey(int SelAx, int ParaNum)
        {
            int SelNumber = -1;

            // 割り込みにヒットした条件のときは通知番号を調べる
            if (fm1.PAR[SelAx, ParaNum].stim == 2 || fm1.PAR[SelAx, ParaNum].stim == 3)
            {
                // For a stim 2 or 3 wait, the number is bits 16 to 23 of stim_sub2.
                SelNumber = ((int)fm1.PAR[SelAx, ParaNum].stim_sub2 >> 16) & 0xff;
            }
            else
            {
                // その命令順番の１つ前に通知命令があれば、割込みがある
                int Nt_par = -1;
                // Otherwise the loop ends holding the notifyNum of the command just before ParaNum
                // in order, whether or not that command notifies; a command that is first in order
                // keeps -1.
                for (int n = 0; n < fm1.Par_Count[SelAx]; n++)
                {
                    int w_p = fm1.Order[SelAx, n];
                    if (ParaNum == w_p) break;
                    Nt_par = w_p;

                    if (Nt_par >= 0)
                    {
                        SelNumber = fm1.PAR[SelAx, Nt_par].notifyNum;
                    }
                }
            }

            // The number is stored on the command, its entry is rebuilt, and all other in-use
            // entries are refreshed, since an edit can change their lead axis or start time.
            fm1.PAR[SelAx, ParaNum].InterNum = SelNumber;

            // 存在チェックと遅延累積時間のセット
            if (SelNumber >= 0)
                Check_Interpolation(SelNumber);

            Interpolation_release(SelNumber);
        }



        private void Check_Interpolation(int NotifyNum)
        {
            // Clears the entry for one notify number, then finds on each assigned axis the command
            // that this notify leads into, and keeps the mod 4 command with the largest r_rmv as
            // the lead.
            fm1.InterP[NotifyNum].SelAxis = -1;
            fm1.InterP[NotifyNum].r_rip = 0;
            fm1.InterP[NotifyNum].group = 0;

            for (int S_count = 0; S_count < 4; S_count++)
            {
                int wt_Pt = -1;
                int SelAx = fm1.NowSelAxis[S_count];

                if (SelAx < 0) continue;

                // The first match in order wins: a stim 2 or 3 wait on this number is itself the
                // start point, while a notify with this number makes the next command in order the
                // start point.
                for (int k = 0; k < fm1.Par_Count[SelAx]; k++) // その選択軸のCOMMAND数をループ
                {
                    int p = fm1.Order[SelAx, k];  // i番目（順番）

                    uint Nt_View;
                    Nt_View = (fm1.PAR[SelAx, p].stim_sub2 >> 16) & 0xff;
                    if (((fm1.PAR[SelAx, p].stim == 2) || (fm1.PAR[SelAx, p].stim == 3)) && (Nt_View == NotifyNum))
                    {   // stim==2, NtStop/Jump指定幹　stim==3 NotifeStop/Jump continue 指定乗
                        wt_Pt = p;
                        break;
                    }

                    if ((fm1.PAR[SelAx, p].notify) && (fm1.PAR[SelAx, p].notifyNum == NotifyNum))
                    {
                        wt_Pt = fm1.Order[SelAx, k + 1];  // 割り込み開始ポジションを保存
                        break;
                    }

                }

                if (wt_Pt >= 0)
                {
                    // Only mod 4 commands count. The comparison is strict, so a tie keeps the
                    // earlier slot, and r_rmv must be above zero for SelAxis to be set at all.
                    if (fm1.PAR[SelAx, wt_Pt].mod == 4)   // onedot 展開か？
                    {
                        if (fm1.REGs[SelAx, wt_Pt].r_rmv > fm1.InterP[NotifyNum].r_rip)
                        {
                            fm1.InterP[NotifyNum].SelAxis = SelAx;
                            fm1.InterP[NotifyNum].ParaNum = wt_Pt;
                            // The start time adds the expected notify delay that
                            // CheckError_Notify_All set, so those delays must be current when this
                            // runs.
                            fm1.InterP[NotifyNum].start_time = fm1.CULCs[SelAx, wt_Pt].c_stratT + (uint)fm1.CULCs[SelAx, wt_Pt].c_NtExpectTime;
                            fm1.InterP[NotifyNum].r_rip = fm1.REGs[SelAx, wt_Pt].r_rmv;
                        }

                        // Every mod 4 axis sets a bit in group, lead or not: gs picks the group of
                        // four from bits 2 and 3 of the axis number and w_S the place within it,
                        // e.g. axis 5 gives gs 4, w_S 1 and bit 5.
                        int gs = (SelAx >> 2 & 0x3) * 4;  // 指定軸群
                        int w_S = SelAx & 0x3;        // 何軸目か
                        uint fg = (uint)(1 << w_S);
                        fg = fg << gs;
                        fm1.InterP[NotifyNum].group |= fg;  //    それが8bitに何ビット目か
                    }
                }
            }
        }
    }
}
