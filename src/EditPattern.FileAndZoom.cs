/*
 * Shows and toggles the output-port levels of the selected step, runs the save and load menu
 * commands, zooms the time axis in and out, and copies steps to the clipboard as text. Several
 * fields are shared between these methods and the layout code: the visible window
 * VC_Time_start..VC_Time_end, the total time CrntMaxTime and hScrollBar1, whose Value is the
 * window start and whose LargeChange is the window span plus one. CulcMaxTime_sub adds up the time
 * of each displayed axis through AddTime. After any change to the window, AdjustDot rescales the
 * view, DrawBackAll redraws it and SetScrollTime updates the time labels.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Detail_Motion
{
    //　Method
    public partial class EditPattern : Form
    {
        //  ポートの設定
        private void SetPortString(int SelAxisNumber, int Number)
        {
            // d is a one-bit mask that moves from bit 0 to bit 7, shifted at the end of each pass,
            // so pass j tests bit j of the step's port byte.
            byte d = 1;
            byte ports = fm1.PAR[SelAxisNumber, Number].port;
            for (int j = 0; j < 8; j++)
            {
                // A port cannot be toggled when it is at or beyond fm1.MaxPort, or when it is the
                // port recorded in ExPort or CdPort for this axis and that entry's third element
                // is 1. Ports past MaxPort are hidden; reserved ports stay visible but disabled,
                // and their text is left unchanged.
                if (fm1.MaxPort <= j || (fm1.ExPort[SelAxisNumber, 0] == j && fm1.ExPort[SelAxisNumber, 2] == 1)
                    || (fm1.CdPort[SelAxisNumber, 0] == j && fm1.CdPort[SelAxisNumber, 2] == 1))
                {
                    if (fm1.MaxPort <= j) { this.ports[j].Visible = false; }
                    else
                    {
                        this.ports[j].Visible = true;
                        this.ports[j].Enabled = false;
                    }
                }
                else
                {
                    this.ports[j].Visible = true;
                    // Only ports whose attribute reads "OUT" get a hand cursor and are enabled;
                    // the others are disabled. The level colour set further down replaces the
                    // LightGray assigned here.
                    string portName = fm1.hPCL.GetPortAttribute(SelAxisNumber, j);
                    //  色と変更可否
                    if (portName == "OUT")
                    {
                        this.ports[j].Enabled = true;
                        this.ports[j].Cursor = Cursors.Hand;
                    }
                    else
                    {
                        this.ports[j].Enabled = false;
                        this.ports[j].ForeColor = Color.LightGray;
                        this.ports[j].Cursor = Cursors.Default;
                    }
                    string str2 = "P" + j.ToString() + "=";
                    // A clear bit shows as "L" in blue and a set bit as "H" in red; for example,
                    // port byte 0x05 gives P0=H, P1=L, P2=H.
                    if ((ports & d) == 0)
                    {
                        str2 += "L";
                        this.ports[j].ForeColor = Color.Blue;
                    }
                    else
                    {
                        str2 += "H";
                        this.ports[j].ForeColor = Color.Red;
                    }
                    this.ports[j].Text = str2;
                }
                d <<= 1;
            }
        }

//  　　以下ユーザーイベントハンドラ

        // 各編集動作
        // 保存
        private void Menu_save_Click(object sender, EventArgs e)
        {
            // The title is refreshed after saving because fm1 may now hold a new file name.
            fm1.Select_SaveFileName();
            SetFormTitle();
        }

        private void saveOverOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Overwrites only when fm1 already has a file name; an empty name falls back to the
            // Save As dialog.
            if (fm1.DeepFileName != "") { fm1.Menu_Overwrite_sub(); }
            else { fm1.Select_SaveFileName(); }
            SetFormTitle();
        }

        /// <summary>
        /// Puts every drag, range-selection and add/delete tracking field back to its idle value:
        /// -1 means "none" for the order, axis and x fields, and counters, times and the cached
        /// exc/port values go back to 0 or false.
        /// </summary>
        private void ClearMoveItem()
        {
            PreOrder = -1;
            PreOrder2 = 0;
            SelAx_move = -1;
            PictureNum = 0;
            VerticalCursorAxis = -1;
            ST_Order = -1;
            ED_Order = -1;
            ST_StTime = 0;
            ED_StTime = 0;
            ST_x = -1;
            ED_x = 0;
            AddPoint = -1;
            DelPoint = -1;
            AddDelPoint = -1;
            AddDellCnt = 0;
            AddDelTime = 0;
            MultSel = false;
            PreExc = 0; PrePort = 0;
        }

        // ファイル読み込み後の動作
        private void After_FileLoad(int result, string fn)
        {
            // A result of 0 means the load succeeded: the modified flag is cleared, the path is
            // stored and the first display slot is selected before fm1 rebuilds its data and this
            // form resets its view. Any other code is shown appended to a localized error message.
            if (result == 0)
            {
                fm1.Modfy = 0;
                fm1.DeepDir = fn;
                fm1.NowSelAxis_num = 0;
                // 各ファイルデータの設定
                fm1.After_FileLoad(result);
                //  その他設定
                ClearMoveItem();
                SettingFirst_All(true, true);
                SetFormTitle();
            }
            else
            {
                DialogResult r1 = Form1.CustomMessageBox.Show(this, fm1.Mess_str[fm1.Lng, 2] + " " + result.ToString() + "）。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void Menu_load_Click(object sender, EventArgs e)
        {
            string fn="";
            // A result of 999 skips all follow-up work. Any other value, including an error code,
            // still resizes the layout, passes through After_FileLoad and resets the view below.
            int result = fm1.Menu_Load_sub(ref fn);
            if (result != 999)
            {
                ReSizeForm();
                After_FileLoad(result, fn);
                //  波形編集へのフォーカスを外す
                InitialDrawParametor();
                DrawBackAll();
                CursolDelete();
                FocusSelectWaveDelete(true);
                SetMenuString();
            }
        }

        // 各軸のレジスター値を再計算
        private void AllCulcregs()
        {
            // Four display slots are scanned; a negative slot is empty. The registers of every
            // step on each displayed axis are recalculated.
            for (int i = 0; i < 4; i++)
            {
                int SelAxis = fm1.NowSelAxis[i];
                if (SelAxis >= 0)
                {
                    for (int j = 0; j < fm1.Par_Count[SelAxis]; j++) { fm1.hPCL.CulcRegs(fm1, SelAxis, j); }
                }
            }
        }
        // 終了
        private void Menu_close_Click(object sender, EventArgs e)
        {
            // Closing is ignored while fm1.ControlRunning is true. The exit handler below closes
            // fm1 itself, which ends the whole application.
            if (!fm1.ControlRunning) { this.Close(); }
        }

        private void Menu_exit_Click(object sender, EventArgs e)
        {
            if (!fm1.ControlRunning) { fm1.Close(); } // 全終了
        }

        //  クリック操作で判定状態を変更
        private void l_set_p0_Click(object sender, EventArgs e)
        {
            // The label's Tag holds the port index 0–7, and a click flips that bit in the selected
            // step's port byte. For example, Tag 3 with port 0x01 gives 0x09 and the red text
            // "P3=H".
            Label ctrl = (Label)sender;
            int num = Convert.ToInt32(ctrl.Tag);
            int SelAxis = GetSelAx();
            int Par_Num = GetSelParanum(SelAxis);
            byte port = fm1.PAR[SelAxis, Par_Num].port;
            byte pno = (byte)(0x01 << num);
            string msg = "P" + num.ToString() + "=";
            Color setc = Color.Red;
            if ((port & pno) == 0) { port |= pno; msg += "H"; }
            else { port &= (byte)(~(pno)); msg += "L"; setc = Color.Blue; }
            fm1.PAR[SelAxis, Par_Num].port = port;
            ports[num].Text = msg;
            ports[num].ForeColor = setc;

            // ReDrawWave(false) recomputes the total time before redrawing, and then the focus is
            // put back on the same step and start time.
            ReDrawWave(false);
            ReFocusSelectWave(fm1.NowSelAxis_num, fm1.OrderPoint[SelAxis], SelAxis, PreStTime);
        }

        //  ラベルコンボボックスの処理
        private void SetLabelComboBox()
        {
            // Fills the jump-target combo with one entry per label of the selected axis, each
            // keyed by its label index i.
            cm_jmp_to.Items.Clear();
            int SelAxis = GetSelAx();
            for (int i = 0; i < DB_LabelCnt[SelAxis]; i++)
            {
                int num = fm1.Order[SelAxis, i];
                Form1.CmbObject p = new Form1.CmbObject(i, DB_Label[SelAxis, i]);
                cm_jmp_to.Items.Add(p);
            }
        }


        // 時間軸のクリア
        private void InitialDrawParametor()
        {
            // Recomputes the totals with a full zoom reset, then shows the whole range
            // 0..CrntMaxTime.
            CulcMaxTime(true);
            VC_Time_start = 0;
            VC_Time_end = CrntMaxTime;
            CrntWidthTime = CrntMaxTime;
            AdjustDot();
        }

        // マウス動作のクリア
        private void AllViewDraw()
        {
            InitialDrawParametor();
            DrawBackAll();
            FocusSelectWaveDelete(true);
            CursolDelete();
            PreOrder = -1;
            SetScrollTime();
        }

        // IGNOREの表示状態の変更
        private void Ck_ShowIgnore_Click(object sender, EventArgs e)
        {
            // When fully zoomed out, the whole view is reset, because showing or hiding ignored
            // steps changes CrntMaxTime. Otherwise only the background is redrawn at the current
            // zoom.
            if (VC_Time_start == 0 && VC_Time_end == CrntMaxTime) { AllViewDraw(); }
            else { DrawBackAll(); }
        }

        private void Bt_all_Click(object sender, EventArgs e)
        {
            // Does nothing while a range selection is in progress, that is, while ST_x is not -1.
            if (ST_x == -1) { AllViewDraw(); }
        }

        // 拡大
        private void Bt_zoomIn_Click(object sender, EventArgs e)
        {
            // Zooming in trims a tenth of the span (LargeChange) from each side. For example, view
            // 0..1000 with LargeChange 1001 trims 100 ms per side, giving 100..900 and LargeChange
            // 801. Nothing happens when the trim rounds to 0 or the window would become empty.
            long t = hScrollBar1.LargeChange;
            long port = t / 10;
            long tstart = VC_Time_start + port;
            long tend = VC_Time_end - port;
            long tsub = tend - tstart;
            if (tsub > 0 && port > 0)
            {
                VC_Time_start = tstart;
                VC_Time_end = tend;
                t = tsub;
                hScrollBar1.Value =(int)VC_Time_start;
                // LargeChange is the span plus one, which matches HScrollBar1_Scroll, where
                // VC_Time_end = Value + LargeChange - 1.
                hScrollBar1.LargeChange = (int)t + 1;
                CrntWidthTime = t;
                AdjustDot();
                DrawBackAll();
                CursolDelete();
                if (Parameter_panel[0].Enabled) { FocusSelectWaveDelete(true); }
                SetScrollTime();
            }
        }

        // 縮小
        private void Bt_zoomOut_Click(object sender, EventArgs e)
        {
            // Zooming out runs only when part of the range is hidden. Each side widens by an
            // eighth of the span, at least 1 ms, clamped to 0 and CrntMaxTime. For example,
            // 100..900 with LargeChange 801 widens by 100 to 0..1000.
            if (VC_Time_start > 0 || VC_Time_end < CrntMaxTime)
            {
                long t = hScrollBar1.LargeChange;
                long port = t / 8;
                if (port == 0) { port = 1; }
                long tstart = VC_Time_start - port;
                long tend = VC_Time_end + port;
                if (tstart < 0) { tstart = 0; }
                if (tend > CrntMaxTime) { tend = CrntMaxTime; }
                VC_Time_start = tstart;
                VC_Time_end = tend;
                t = tend - tstart;
                hScrollBar1.Value = (int)VC_Time_start;
                hScrollBar1.LargeChange = (int)t + 1;
                CrntWidthTime = t;
                AdjustDot();
                DrawBackAll();
                CursolDelete();
                if (Parameter_panel[0].Enabled) { FocusSelectWaveDelete(true); }
                SetScrollTime();
            }
        }

        private void EditPattern_KeyDown(object sender, KeyEventArgs e)
        {
            if (ST_x != -1)
            {
                // Escape abandons an active range selection: its start and end are cleared, the
                // cursor is removed and CursolCancel is set.
                if (e.KeyCode.ToString() == "Escape")
                {
                    ST_Order = -1; ED_Order = -1; ST_x = -1;
                    CursolDelete();
                    CursolCancel = true;
                }
            }
        }
        // 表示時間の再検査

        private void ClearZoomVariable(long EndTimeValue)
        {
            // VC_Time_pre is reset together with the window, so the next scroll event to a
            // non-zero start counts as a change and redraws.
            VC_Time_start =VC_Time_pre= 0;
            VC_Time_end = EndTimeValue;
            VC_Order_end = 0;
        }

        // 稼働時間の再検査
        private void CulcMaxTime_sub()
        {
            // For each displayed axis, step times are added in play order (the Order table),
            // skipping ignored steps unless they are shown. Each slot's total goes to
            // CrntAxisTime, and the longest becomes CrntMaxTime and CrntWidthTime. CrntMaxPps
            // keeps the highest top speed among counted steps whose mod is not 3.
            CrntWidthTime = CrntMaxTime = 0;
            CrntMaxPps = 0;
            for (int p = 0; p < 4; p++)
            {
                if (fm1.NowSelAxis[p] >= 0)
                {
                    long tt = 0;
                    int SelAxis = fm1.NowSelAxis[p];
                    if (SelAxis >= 0)
                    {
                        for (int j = 0; j < fm1.Par_Count[SelAxis]; j++)
                        {
                            int num = fm1.Order[SelAxis, j];
                            if (!fm1.PAR[SelAxis, num].ignore || ck_ShowIgnore.Checked)
                            {
                                AddTime(SelAxis, num, ref tt);
                                if (CrntMaxPps < fm1.CULCs[SelAxis, num].c_TopSpeed && fm1.PAR[SelAxis, num].mod != 3) { CrntMaxPps = fm1.CULCs[SelAxis, num].c_TopSpeed; }
                            }
                        }
                        CrntAxisTime[p] = tt;
                        if (CrntMaxTime < tt) { CrntWidthTime = CrntMaxTime = tt; }
                    }
                }
            }
        }
        private void CulcMaxTime(bool AllSize)
        {
            CulcMaxTime_sub();
            if (AllSize)
            {
                ClearZoomVariable(CrntMaxTime);
                l_last.Text = CrntMaxTime.ToString() + "ms";
                // The scroll range is 0 to CrntMaxTime-1.
                hScrollBar1.Minimum = 0; hScrollBar1.Maximum = (int)(CrntMaxTime-1);
            }
        }
        private void Serch_CrntMaxTime()
        {
            // Rebuilds CrntMaxTime from the per-slot totals that CulcMaxTime_sub left in
            // CrntAxisTime, without adding up the steps again.
            CrntMaxTime = 0;
            for (int i = 0; i < 4; i++)
            {
                int SelAxis = fm1.NowSelAxis[i];
                if (SelAxis != -1)
                {
                    if (CrntMaxTime < CrntAxisTime[i]) { CrntMaxTime = (int)CrntAxisTime[i]; }
                }
            }
        }
        // 波形を書き換える
        private void ReDrawWave(bool skip)
        {
            // Does nothing while ReDrawFlag is false, and skip=true keeps the existing totals.
            // Displayed axes fill consecutive rows p; layer 1 gets the wave and layer 3 the error
            // highlight.
            if (!ReDrawFlag) return;
            if (!skip) { CulcMaxTime(true); }
            for (int i = 0, p = 0; i < 4; i++)
            {
                if (fm1.NowSelAxis[i] >= 0)
                {
                    int SelAxis = fm1.NowSelAxis[i];
                    DrawWave(P_Pulse[p, 1], SelAxis);
                    Highlight_ErrorWave(P_Pulse[p, 3], SelAxis);
                    p++;
                }
            }
        }


        // よくつかう方法
        // 空きを検索し返す
        private int SearchFreeParametorNumber(int SelAxisNumber)
        {
            // Returns the first of the 2000 parameter slots whose FreeOrder flag is false, or -1
            // when none is. DellEditSpace sets the flag to false when it releases a slot.
            int i = -1;
            for (int j = 0; j < 2000; j++)
            {
                if (!fm1.FreeOrder[SelAxisNumber, j])
                {
                    i = j;
                    break;
                }
            }
            return i;
        }
        // クリップボードへのデータ設定
        private void Clipboard_BuffAppend(StringBuilder buffer, string str)
        {
            // Each value takes its own line, ended by "\n".
            buffer.Append(str);
            buffer.Append("\n");
        }
        private void ToClipboard(int TopOrder, int CopyNum)
        {
            // SelAx_move is a display slot and is mapped here to the real axis. CopyNum
            // consecutive steps in play order starting at TopOrder are written as: three fixed
            // header lines, the count, the summed total time, then for each step a separator line
            // followed by 25 field lines in fixed order.
            int SelAx = fm1.NowSelAxis[SelAx_move];
            StringBuilder buffer = new StringBuilder();
            UInt32 tortaltime = 0;
            for (int i = 0; i < CopyNum; i++)
            {
                int num = fm1.Order[SelAx, (i + TopOrder)];
                tortaltime += fm1.CULCs[SelAx, num].c_TortalT;
            }
            Clipboard_BuffAppend(buffer, "Pattern Builder GIII");
            Clipboard_BuffAppend(buffer, "SAMPLE DEVICE WORKS");
            Clipboard_BuffAppend(buffer, "deadly machine proccess");
            Clipboard_BuffAppend(buffer, CopyNum.ToString());
            Clipboard_BuffAppend(buffer, tortaltime.ToString());
            for (int i=0;i<CopyNum;i++)
            {
                Clipboard_BuffAppend(buffer, "-- " + i.ToString() + " ---------------------");
                int num = fm1.Order[SelAx, (i + TopOrder)];
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].mod.ToString());
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].mod_sub.ToString());
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].InterNum.ToString());
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].stim.ToString());
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].stim_sub.ToString());
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].stim_sub2.ToString());
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].exc.ToString());
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].label);
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].comm);
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].cw.ToString());
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].line.ToString());
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].rmv.ToString());
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].fl.ToString());
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].fh.ToString());
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].AccT.ToString());
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].DecT.ToString());
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].push.ToString());
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].jump.ToString());
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].jump_tims.ToString());
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].jumpTo);
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].notify.ToString());
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].notifyNum.ToString());
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].port.ToString());
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].ignore.ToString());
                Clipboard_BuffAppend(buffer, fm1.PAR[SelAx, num].no_dat.ToString());
            }
            Clipboard.SetText(buffer.ToString());
        }
    }
}
