/*
 * Handles edits to the current step's parameters. Each control handler writes its value into
 * fm1.PAR for the step that fm1.Par_point selects, updates error bits in fm1.ParaErr and the
 * no_dat missing-value word, then recalculates and redraws the timing waves. Most handlers return
 * at once while fm1.InterruptCansel is set, so values loaded by code are not written back.
 * SetIntegerData is the common path for numeric boxes, with the field chosen by the box's Tag
 * string, and DrawComponent rescales the view from the old and new cycle time when the whole time
 * range is shown. The file also builds the step summary and register dump texts and holds the
 * default error colours.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Detail_Motion
{
    public partial class EditPattern
        : System.Windows.Forms.Form
    {
        /// <summary>
        /// Stores a numeric box's text in the field named by tags and keeps no_dat in step: a
        /// filled box clears that field's missing bit and an empty one sets it. Returns true only
        /// when BadSetZeroCheck refused a pulses, top speed or low speed value; that value is then
        /// not stored and a refused bit is raised instead.
        /// </summary>
        private bool SetIntegerData(System.Windows.Forms.TextBox tb, string tags)
        {
            bool sts = false;
            //入力オーダNo
            int SelAx = GetSelAx();
            int OrderNo = fm1.Par_point[SelAx];
            UInt32 rej = 0;
            // Works on a copy of the missing-value word and writes it back once at the end.
            UInt32 NW = fm1.PAR[SelAx, OrderNo].no_dat;

            // On the filled-box path AND_data clears the field's bits and OR_data sets the refused
            // bit; the empty-box path below uses the two names the other way round.
            UInt32 AND_data = 0;
            UInt32 OR_data = 0;

            if (tb.Text != "")
            {
                UInt32 Notify_Err = 0x00000200;
                // UInt32.Parse throws for text that is not a whole number within the UInt32 range,
                // and nothing in this method catches it.
                UInt32 NW_Err = UInt32.Parse(tb.Text);
                if (tags == "rmv")  //累計値（RMVコマンド）パルス数
                {
                    sts = BadSetZeroCheck(SelAx, OrderNo, NW_Err, ref rej);
                    if (sts)
                    {
                        OR_data = 0x00010000; //累計値エラー
                    }
                    else
                    {
                        fm1.PAR[SelAx, OrderNo].rmv = NW_Err;
                    }
                    // Clears both the missing bit 0x1 and the refused bit 0x10000, so a new valid
                    // entry removes an earlier refusal; top speed and low speed below do the same
                    // with their own bits.
                    AND_data = 0xFFFE_FFFE;  //マスクビット
                }
                else if (tags == "fh")  //高速速度（FH1コマンド）PPS
                {
                    sts = BadSetZeroCheck(SelAx, OrderNo, NW_Err, ref rej);
                    if (sts)
                    {
                        OR_data = 0x00020000; //最高速度エラー
                    }
                    else
                    {
                        fm1.PAR[SelAx, OrderNo].fh = NW_Err;
                    }
                    AND_data = 0xFFFD_FFFD;  //クリア 
                }
                else if (tags == "fl")  //低速速度（FLコマンド）PPS
                {
                    sts = BadSetZeroCheck(SelAx, OrderNo, NW_Err, ref rej);
                    if (sts)
                    {
                        OR_data = 0x00040000; //初速エラー
                    }
                    else
                    {
                        fm1.PAR[SelAx, OrderNo].fl = NW_Err;
                    }
                    AND_data = 0xFFFB_FFFB;  //クリア 
                }
                else if (tags == "acct")  //加速時間（UR）ｍｓ
                {
                    // Acceleration, deceleration, loop count, notify number and push have no
                    // refusal check; only their missing bit is cleared.
                    fm1.PAR[SelAx, OrderNo].AccT = NW_Err;
                    AND_data = 0xFFFF_FFF7;  //クリア 
                }
                else if (tags == "dect")  //減速時間（DR）ｍｓ
                {
                    fm1.PAR[SelAx, OrderNo].DecT = NW_Err;
                    AND_data = 0xFFFF_FFEF;  //クリア 
                }
                else if (tags == "jump_tims")  //繰り返し回数（LOOP）
                {
                    fm1.PAR[SelAx, OrderNo].jump_tims = (int)NW_Err;
                    AND_data = 0xFFFF_FFDF;  //クリア 
                }
                else if (tags == "notifyNum")  //通知指令（NET）
                {
                    // The byte cast keeps only the low 8 bits, so an entry of 300 is stored as 44.
                    fm1.PAR[SelAx, OrderNo].notifyNum = (byte)NW_Err;
                    AND_data = 0xFFFF_FFBF;  //クリア 
                    Notify_Err = 0x00000400;
                }
                else if (tags == "stim_sub_notify")  //通知指令（NET）スタート信号２
                {
                    UInt32 ss = fm1.PAR[SelAx, OrderNo].stim_sub2;
                    // Keeps the low 16 flag bits and puts the number above them; bits shifted past
                    // bit 31 are lost. Example: stim_sub2 0x21 and entry 3 give 0x00030021, which
                    // SetParaDatas reads back as 3.
                    ss = (ss & 0xFFFF) | (NW_Err << 0x10);
                    fm1.PAR[SelAx, OrderNo].stim_sub2 = ss;
                    AND_data = 0xFFFF_FF7F;  //クリア 
                }
                else if (tags == "push")  //押し当て開始（P）
                {
                    fm1.PAR[SelAx, OrderNo].push = NW_Err;
                    AND_data = 0xFFFF_FEFF;  //クリア 
                }
                // Bits are cleared first and then set, so a refused bit replaces the old state.
                // Example: no_dat 0x1 with a refused pulses value becomes 0x10000.
                NW &= AND_data;
                NW |= OR_data;

                if (OR_data == 0)
                {
                    //エラー無し
                    tb.BackColor = System.Drawing.Color.White;
                }
                else
                {
                    //エラーあり
                    tb.BackColor = System.Drawing.Color.LightPink;
                }
                // Filling any box clears the empty-field ParaErr bit, 0x200, or 0x400 for
                // notifyNum.
                fm1.ParaErr[SelAx, OrderNo] &= ~Notify_Err;
            }
            else
            {
                UInt32 Notify_Err = 0x00000200;
                // Here OR_data is the mask that keeps bits and AND_data the bit to set. 0xFFFFFFFF
                // keeps everything, so most fields only gain their missing bit; rmv also clears
                // its refused bit 0x10000, while for fh and fl the refused bit stays set next to
                // the missing bit.
                OR_data = 0xFFFF_FFFF;
                if (tags == "rmv")  //累計値（RM
                {
                    //穴が空いていてエラー
                    AND_data = 0x00000001;
                    OR_data = 0xFFFEFFFE;
                }
                else if (tags == "fh")  //高速速度（FH）
                {
                    //穴が空いていてエラー
                    AND_data = 0x00000002;
                }
                else if (tags == "fl")  //低速速度（F
                {
                    //穴が空いていてエラー
                    AND_data = 0x00000004;
                }
                else if (tags == "acct")  //加速時間（U
                {
                    //穴が空いていてエラー
                    AND_data = 0x00000008;
                }
                else if (tags == "dect")  //減速時間（D
                {
                    //穴が空いていてエラー
                    AND_data = 0x00000010;
                }
                else if (tags == "jump_tims")  //繰り返し回
                {
                    //穴が空いていてエラー
                    AND_data = 0x00000020;
                }
                else if (tags == "notifyNum")  //通知指令（
                {
                    //穴が空いていてエラー
                    AND_data = 0x0000_0040;
                    Notify_Err = 0x0000_0400;
                }
                else if (tags == "stim_sub_notify")  //通知
                {
                    //穴が空いていてエラー
                    AND_data = 0x0000_0080;
                }
                else if (tags == "push")  //押し当て開始（
                {
                    //穴が空いていてエラー
                    AND_data = 0x0000_0100;
                }
                // Example: no_dat 0x10000 with the pulses box emptied becomes 0x1.
                NW &= OR_data;
                NW |= AND_data;
                tb.BackColor = System.Drawing.Color.LightPink;
                // An empty box always marks the step in ParaErr; because GetRegInformation checks
                // bits 0 to 11, the register values are then replaced by the error text.
                fm1.ParaErr[SelAx, OrderNo] |= Notify_Err;
            }
            fm1.PAR[SelAx, OrderNo].no_dat = NW;
            return sts;
        }
        /// <summary>
        /// Shared TextChanged handler for the numeric boxes; each box's Tag string chooses the
        /// field SetIntegerData writes.
        /// </summary>
        private void T_pulses_TextChanged(object sender, EventArgs e)
        {
            if (fm1.InterruptCansel) { return; }

            TextBox ctl = (TextBox)sender;
            string tags = ctl.Tag.ToString();

            // True means the value was refused and not stored.
            bool SetCancel = SetIntegerData(ctl, tags);

            //入力オーダNo
            int SelAx = GetSelAx();


            //通知関係あるなら全部チェック
            if (tags == "notifyNum")
            {
                // Notification number edits from either box re-run the whole notification check,
                // and loop-count edits re-run the jump check.
                CheckNotifyAllData();
            }
            if (tags == "stim_sub_notify")
            {
                CheckNotifyAllData();
            }
            if (tags == "jump_tims")
            {
                CheckJumpTimeData();
            }

            // A stored value needs the full recalculation and redraw; a refused one left PAR
            // unchanged, so only the register text is refreshed.
            if (SetCancel == false)
            {
                DrawComponent_with_Interpolation(SelAx);
            }
            else
            {
                tx_reg.Text = DispCulcregRegData();
            }

            // Colours are recomputed for the step at the PreOrder2 display position.
            SetErrorColor(SelAx, fm1.Order[SelAx, PreOrder2], Highlight_Error);
        }
        /// <summary>
        /// Recalculates the current step and redraws the waves. The old total time is read before
        /// Culc_and_Text replaces it, so when the view spans the whole range (start 0, end
        /// CrntMaxTime) the drawing scale is adjusted from the old to the new cycle time; a zoomed
        /// view keeps its scale.
        /// </summary>
        private void DrawComponent(int SelAx)
        {
            int iPo = fm1.Par_point[SelAx];
            UInt32 OldCycleTime = fm1.CULCs[SelAx, iPo].c_TortalT;

            Culc_and_Text();
            CheckError_Notify_All();
            if ((VC_Time_start == 0) && (VC_Time_end == CrntMaxTime))
            {
                //補間を作らないから、描画パラメータを初期にしてあげる。
                InitialDrawParametor();
                UInt32 NewCycleTime = fm1.CULCs[SelAx, iPo].c_TortalT;
                AdjustDrawTime(OldCycleTime, NewCycleTime);
                AdjustDot();
            }

            ReDrawWave(true);
            ReFocusSelectWave(fm1.NowSelAxis_num, PreOrder2, SelAx, PreStTime);
        }
        /// <summary>
        /// Same sequence as DrawComponent, but it also frees all interpolation data and sets the
        /// field states again.
        /// </summary>
        private void DrawComponent_with_Interpolation(int SelAx)
        {
            int iPo = fm1.Par_point[SelAx];
            UInt32 OldCycleTime = fm1.CULCs[SelAx, iPo].c_TortalT;

            Culc_and_Text();
            //補間データは解放する
            Interpolation_release(-1);
            // Passing 4 with OpeMake false picks the default branch, so only the CheckInter result
            // can lock the speed and time boxes; the stored mode is not consulted.
            SetString_RMV(4, false);

            CheckError_Notify_All();
            if ((VC_Time_start == 0) && (VC_Time_end == CrntMaxTime))
            {
                //補間を作らないから、描画パラメータを初期にしてあげる。
                InitialDrawParametor();
                UInt32 NewCycleTime = fm1.CULCs[SelAx, iPo].c_TortalT;
                AdjustDrawTime(OldCycleTime, NewCycleTime);
                AdjustDot();
            }

            ReDrawWave(true);
            ReFocusSelectWave(fm1.NowSelAxis_num, PreOrder2, SelAx, PreStTime);
        }
        /// <summary>
        /// A label edit rebuilds the label data and the jump-target list, runs CheckLabelExist_all,
        /// then redraws only this axis's wave and error layer.
        /// </summary>
        private void t_Label_TextChanged(object sender, EventArgs e)
        {
            //イニシャルロード中なら何もしない。
            if (fm1.InterruptCansel) { return; }

            //入力オーダNo
            int SelAx = GetSelAx();
            int OrderNo = fm1.Par_point[SelAx];
            fm1.PAR[SelAx, OrderNo].label = t_Label.Text;

            CreatDatabase_Label_sub(SelAx, SelPicture);
            SetLabelComboBox();
            CheckLabelExist_all();

            DrawWave(P_Pulse[SelPicture, 1], SelAx);
            Highlight_ErrorWave(P_Pulse[fm1.NowSelAxis_num, 3], SelAx);

        }
        /// <summary>
        /// Shows or hides the origin-return panels. When shown, the sensor-start panel appears only
        /// if hPCL.ChangeSensor is true for the current DeviceType; otherwise the push panel moves
        /// left to x=248 into the space the sensor panel would take.
        /// </summary>
        private void OrgMenuSet(bool en)
        {
            if (en)
            {
                if (fm1.hPCL.ChangeSensor[fm1.DeviceType])
                {
                    pa_Ope_Port.Visible = en;
                    p_st_push.Visible = en;
                    p_st_push.Left = 393;
                }
                else
                {
                    pa_Ope_Port.Visible = false;    //センサー入力（開始）
                    p_st_push.Visible = en;    //押し当て開始
 
                    p_st_push.Left = 248;
                }
            }
            else
            {
                pa_Ope_Port.Visible = en;  //センサー入力（開始）
                p_st_push.Visible = en;  //押し当て開始
            }

        }
        /// <summary>
        /// True for every DeviceType except 0 and 4.
        /// </summary>
        private bool MakeLineEn()
        {
            bool line_en = false;
            if ((fm1.DeviceType != 0) && (fm1.DeviceType != 4))
            {
                line_en = true;
            }
            return line_en;
        }
        /// <summary>
        /// Items 0 and 4 show direction and line and hide the origin panels; 1 and 2 show all
        /// three; 3 hides direction and line. Other values leave the controls as they are.
        /// </summary>
        private void Change_CmOpe_action(int Item)
        {
            if ((Item == 0) || (Item == 4))
            {
                cm_cw.Visible = true;
                cm_line.Visible = MakeLineEn();
                OrgMenuSet(false);
            }
            else if (Item == 1)
            {
                cm_cw.Visible = true;
                cm_line.Visible = MakeLineEn();
                OrgMenuSet(true);
            }
            else if (Item == 2)
            {
                cm_cw.Visible = true;
                cm_line.Visible = MakeLineEn();
                OrgMenuSet(true);
            }
            else if (Item == 3)
            {
                cm_cw.Visible = false;
                cm_line.Visible = false;
                OrgMenuSet(false);
            }
        }
        /// <summary>
        /// SelectionChangeCommitted is raised only when the user commits a new selection, so this
        /// handler needs no InterruptCansel check for values set by code.
        /// </summary>
        private void Cm_ope_SelectionChangeCommitted(object sender, EventArgs e)
        {
            int Item = fm1.GetSelectedItem(cm_ope);
            //入力オーダNo
            int SelAx = GetSelAx();
            int OrderNo = fm1.Par_point[SelAx];
            Change_CmOpe_action(Item);

            // The previous mode is kept so that a change into or out of mode 3 can be detected
            // below.
            int old_mode = fm1.PAR[SelAx, OrderNo].mod;

            fm1.PAR[SelAx, OrderNo].mod = (byte)Item;

            SetString_RMV(Item, false);
            fm1.PAR[SelAx, OrderNo].mod = (byte)Item;
            CheckPositioningSignalAttribute_sub(SelAx, PreOrder2);

            DrawComponent(SelAx);

            // Interpolation_survey runs after DrawComponent has recalculated the step.
            Interpolation_survey(SelAx, OrderNo);
            //リミット現象
            if ((Item == 3) || (old_mode == 3))
            {
                // Entering or leaving mode 3 gets an extra redraw and a refocus at the stored
                // OrderPoint.
                ReDrawWave(false);
                ReFocusSelectWave(fm1.NowSelAxis_num, fm1.OrderPoint[SelAx], SelAx, PreStTime);
            }
            CheckInterError(SelAx, OrderNo);
        }

        /// <summary>
        /// Refocuses the selected step after a redraw; a negative order does nothing. CulcMaxTime
        /// first learns whether the full time range is on view, and afterwards the P_Pulse[k, 6]
        /// image of each of the four slots is cleared.
        /// </summary>
        private void ReFocusSelectWave( int SelPicture, int order, int SelAx, long st_time)
        {

            if (order >= 0)
            {
                bool OrgMode = ((VC_Time_start == 0) && (VC_Time_end == CrntMaxTime));
                CulcMaxTime(OrgMode);

                FocusSelectWave(SelPicture, order, SelAx, st_time, 1);

                //再描画したから、補間側のデータは消してあげる。
                for (int k = 0; k < 4; k++)
                {
                    P_Pulse[k, 6].Image = null;
                }
            }

        }
        /// <summary>
        /// Index 1 stores false; any other index, including -1 when nothing is selected, stores
        /// true.
        /// </summary>
        private void cm_cw_SelectedIndexChanged(object sender, EventArgs e)
        {
            //イニシャルロード中なら何もしない。
            if (fm1.InterruptCansel) { return; }

            bool cw = true;
            if (cm_cw.SelectedIndex == 1)
            {
                cw = false;
            }
            //入力オーダNo
            int SelAx = GetSelAx();
            fm1.PAR[SelAx, fm1.Par_point[SelAx]].cw = cw;

            Culc_and_Text();

            ReDrawWave(false);
        }

        private void CheckInputPort_all()
        {
            //コンボボックスにアイテムを追加しているときの
            bool InitialLoad = fm1.InterruptCansel;
            fm1.InterruptCansel = true;

            for (int i = 0; i < 4; i++)
            {
                //入力軸番号
                int SelAx = fm1.NowSelAxis[i];
                if (SelAx != -1)
                {
                    for (int k = 0; k < fm1.Par_Count[SelAx]; k++)
                    {
                        int Order = fm1.Order[SelAx, k];
                    }
                }
            }
            //イニシャルロードにセットしたパラメタを戻してあげる。
            fm1.InterruptCansel = InitialLoad;
        }
        private void Cm_ope_port_TextChanged(object sender, EventArgs e)
        {
            int SelAx = GetSelAx();//入力オーダＮｏ

            int orderLevel = fm1.Order[SelAx, PreOrder2];
        }

        /// <summary>
        /// Writes the level combo's index into bit 4 of mod_sub and keeps bits 0 to 3; bits above 4
        /// are cleared. Example: mod_sub 0x03 and index 1 give 0x13.
        /// </summary>
        private void cm_ope_port_lebel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (fm1.InterruptCansel) { return; }

            //入力オーダNo
            int SelAx = GetSelAx();
            UInt32 mod_sub = fm1.PAR[SelAx, fm1.Par_point[SelAx]].mod_sub;
            int Bit = cm_ope_port_lebel.SelectedIndex;
            Bit = (Bit & 1) << 4;
            mod_sub = (mod_sub & 0xF) | (uint)Bit;
            fm1.PAR[SelAx, fm1.Par_point[SelAx]].mod_sub = mod_sub;

            Culc_and_Text();
        }
        /// <summary>
        /// Item 0 hides both panels, 1 shows the sensor port panel, and 2 and 3 move the message
        /// panel into the sensor panel's place, 3 at panel7's width plus 2. Other values leave the
        /// panels unchanged.
        /// </summary>
        private void Change_CmSt_action(int Item)
        {
            if (Item == 0)
            {
                p_st_port.Visible = false;//センサー
                p_Ope_message.Visible = false;//メッセージ  
            }
            else if (Item == 1)
            {
                p_st_port.Visible = true;//センサー
                p_Ope_message.Visible = false;//メッセージ  
            }
            else if (Item == 2)
            {
                p_st_port.Visible = false;//センサー
                p_Ope_message.Visible = true;//メッセージ 
                p_Ope_message.Top = p_st_port.Top;
                p_Ope_message.Left = p_st_port.Left;
                p_Ope_message.Width = 307;

            }
            else if (Item == 3)
            {
                p_st_port.Visible = false;//センサー
                p_Ope_message.Visible = true;//メッセージ 
                p_Ope_message.Top = p_st_port.Top;
                p_Ope_message.Left = p_st_port.Left;
                p_Ope_message.Width = panel7.Width + 2;

            }

        }
        /// <summary>
        /// User-only event like the mode combo; stores the start mode, re-runs the notification and
        /// start-signal checks, then recalculates and redraws.
        /// </summary>
        private void Cm_st_SelectionChangeCommitted(object sender, EventArgs e)
        {
            int Item = fm1.GetSelectedItem(cm_st);

            Change_CmSt_action(Item);

            //入力オーダNo
            int SelAx = GetSelAx();
            int OrderNo = fm1.Par_point[SelAx];
            fm1.PAR[SelAx, OrderNo].stim = (byte)Item;

            CheckNotifyAllData();
            CheckStartSignalAttribute_sub(SelAx, PreOrder2);

            DrawComponent(SelAx);

            CheckInterError(SelAx, OrderNo);
        }

        /// <summary>
        /// Validates the typed or selected start port and packs the choice into stim_sub. Both
        /// start-port flags are cleared first, then 0x20000000 is raised when the text is not in
        /// the list or no item is selected.
        /// </summary>
        private void Cm_st_port_TextChanged(object sender, EventArgs e)
        {
            if (fm1.InterruptCansel) { return; }
            int Item = fm1.GetSelectedItem(cm_st_port);
            int Bit = FindPoditionSignal(cm_st_port, cm_st_port.Text);
            //入力オーダNo
            int SelAx = GetSelAx();

            UInt32 mask1 = 0x2000_0000;//ビット位置
            UInt32 mask2 = 0x4000_0000;//無し
            UInt32 mask3 = mask1 | mask2;
            int Order = fm1.Order[SelAx, PreOrder2];
            UInt32 Prm = fm1.ParaErr[SelAx, Order] & ~mask3;

            if ((Bit == -1) || (Item == -1))
            {
                Prm |= mask1;
            }

            fm1.ParaErr[SelAx, Order] = Prm;
            // Always true at this point, because the method returned earlier when the flag was
            // set.
            if (fm1.InterruptCansel == false)
            {
                UInt32 mask_ss_pos = 0x1000;
                UInt32 old_ss_pos = (fm1.PAR[SelAx, Order].stim_sub) & mask_ss_pos;
                // Packs the list index into the layout CheckStartSignalAttribute_sub reads: index
                // bits 0-2 go to bits 0-2, bits 3-4 to bits 4-5, and bits 5-6 to bits 8-9.
                // Example: index 45 (0x2D) gives 0x115, read back as bus 1, axis/direction 1, bit
                // 5.
                UInt32 NO_COL = (UInt32)(Item << 3) & 0x300 | (UInt32)(Item << 1) & 0x30 | (UInt32)(Item & 0x7);
                // With nothing selected every bit except bit 12 is set; bit 12, the start level,
                // is taken from the old value in both cases.
                if (Item == -1)
                {
                    //無しを選んだら、全部ビット無効
                    NO_COL = (UInt32)Item & ~mask_ss_pos;
                }
                fm1.PAR[SelAx, Order].stim_sub = NO_COL | (old_ss_pos);
                DrawComponent(SelAx);

            }
        }

        /// <summary>
        /// True when ChkAx is one of the four axes listed in fm1.NowSelAxis.
        /// </summary>
        private bool CheckStartSignalAttribute_sub_sub(int ChkAx)
        {
            bool Setsts = false;
            for (int k = 0; k < 4; k++)
            {
                if (fm1.NowSelAxis[k] == ChkAx)
                {
                    Setsts = true;
                    break;
                }
            }
            return Setsts;
        }
        /// <summary>
        /// For a step with start mode 1, checks the stored start port. If the axis it refers to is
        /// not shown, 0x40000000 is raised; if it is shown but the signal text is not in the port
        /// list, 0x20000000 is raised. Both flags are cleared first, so every other start mode ends
        /// with neither set.
        /// </summary>
        private void CheckStartSignalAttribute_sub(int SelAx, int Order)
        {
            //基本コードでスタートにセンサー開始を選んで
            //ポートのコンボに何も無かったらエラー
            UInt32 mask1 = 0x2000_0000;//ビット位置
            UInt32 mask2 = 0x4000_0000;//無し
            UInt32 mask3 = mask1 | mask2;
            UInt32 Prm = fm1.ParaErr[SelAx, Order] & ~mask3;

            if (fm1.PAR[SelAx, Order].stim == 1)
            {
                UInt32 ss = fm1.PAR[SelAx, Order].stim_sub & 0xFFF;
                int BusNo = (int)(ss >> 8) & 0xF;
                int AxisDirNo = (int)(ss >> 4) & 0xF;
                // The device axis combines bus and axis/direction, four per bus: bus 1 with
                // axis/direction 1 gives 5.
                int DevAx = (BusNo << 2) | AxisDirNo;
                bool Setsts = CheckStartSignalAttribute_sub_sub(DevAx);
                if (Setsts)
                {
                    int Bit = (int)(ss & 0xF);
                    string StartSignal = MakeStartSignal(BusNo, AxisDirNo, Bit);

                    int Item = FindPoditionSignal(cm_st_port, StartSignal);
                    if (Item == -1)
                    {
                        Prm |= mask1;
                    }
                }
                else
                {
                    Prm |= mask2;
                }

            }
            fm1.ParaErr[SelAx, Order] = Prm;
        }
        /// <summary>
        /// Runs the start-signal check for every step of every shown axis, mapping each position
        /// through fm1.Order.
        /// </summary>
        private void CheckStartSignalAttribute_all()
        {
            for (int i = 0; i < 4; i++)
            {
                //入力軸番号
                int SelAx = fm1.NowSelAxis[i];
                if (SelAx != -1)
                {
                    for (int k = 0; k < fm1.Par_Count[SelAx]; k++)
                    {
                        int Order = fm1.Order[SelAx, k];
                        CheckStartSignalAttribute_sub(SelAx, Order);
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme as the operation level combo, but at bit 12 of stim_sub; bits 0 to 11 are
        /// kept and the bits above 12 are cleared.
        /// </summary>
        private void cm_st_port_lebel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (fm1.InterruptCansel) { return; }

            //入力オーダNo
            int SelAx = GetSelAx();
            UInt32 stsub = fm1.PAR[SelAx, fm1.Par_point[SelAx]].stim_sub;
            int Bit = cm_st_port_lebel.SelectedIndex;
            Bit = (Bit & 1) << 12;
            stsub = (stsub & 0xFFF) | (uint)Bit;
            fm1.PAR[SelAx, fm1.Par_point[SelAx]].stim_sub = stsub;
        }

        /// <summary>
        /// A negative item means nothing is selected and is ignored. This change redraws and
        /// refocuses without recalculating the step.
        /// </summary>
        private void cm_exc_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (fm1.InterruptCansel) { return; }
            int Item = fm1.GetSelectedItem(cm_exc);
            if (Item >= 0)
            {
                //入力オーダNo
                int SelAx = GetSelAx();
                fm1.PAR[SelAx, fm1.Par_point[SelAx]].exc = (byte)Item;

                ReDrawWave(false);
                ReFocusSelectWave(fm1.NowSelAxis_num, fm1.OrderPoint[SelAx], SelAx, PreStTime);
            }

        }

        /// <summary>
        /// Unlike the exc change, a line change recalculates the step through DrawComponent.
        /// </summary>
        private void cm_line_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (fm1.InterruptCansel) { return; }

            int Item = fm1.GetSelectedItem(cm_line);
            if (Item >= 0)
            {
                //入力オーダNo
                int SelAx = GetSelAx();
                fm1.PAR[SelAx, fm1.Par_point[SelAx]].line = (byte)Item;

                DrawComponent(SelAx);
            }

        }
        /// <summary>
        /// Stores the comment only; it appears in the motion information the next time that text is
        /// built.
        /// </summary>
        private void tx_comment_TextChanged(object sender, EventArgs e)
        {
            if (fm1.InterruptCansel) { return; }
            //入力オーダNo
            int SelAx = GetSelAx();
            fm1.PAR[SelAx, fm1.Par_point[SelAx]].comm = tx_comment.Text;

        }

        /// <summary>
        /// Shows the jump panel, stores the flag, then re-runs the loop-count check and the label
        /// check for the PreOrder2 step before redrawing.
        /// </summary>
        private void Ck_jmp_CheckedChanged(object sender, EventArgs e)
        {
            if (fm1.InterruptCansel) { return; }

            p_jp2.Visible = ck_jmp.Checked;

            //入力オーダNo
            int SelAx = GetSelAx();
            int OrderNo = fm1.Par_point[SelAx];
            fm1.PAR[SelAx, OrderNo].jump = ck_jmp.Checked;

            CheckJumpTimeData();
            CheckLabelExist_sub(SelAx, PreOrder2);

            DrawComponent(SelAx);
        }

        private void Cb_Notify_CheckedChanged(object sender, EventArgs e)
        {
            if (fm1.InterruptCansel) { return; }
            p_nt2.Visible = cb_Notify.Checked;

            //入力オーダNo
            int SelAx = GetSelAx();
            int OrderNo = fm1.Par_point[SelAx];
            fm1.PAR[SelAx, OrderNo].notify = cb_Notify.Checked;

            // ParaErr bit 0x400 marks notify turned on while the number is empty. Checking the box
            // with a number present leaves the bit as it is; unchecking always clears it.
            uint ErrWrd = fm1.ParaErr[SelAx, OrderNo];
            uint OR_data = 0x0000_0400;
            if (fm1.PAR[SelAx, OrderNo].notify)
            {
                //通知チェックが入っていて、穴が空いているならエラー
                if ((fm1.PAR[SelAx, OrderNo].no_dat & 0x0000_0040) != 0)
                {
                    ErrWrd |= OR_data;  //エラー有り
                }
            }
            else
            {
                //チェックが入ってないならエラー無しに
                ErrWrd &= ~OR_data;
            }
            fm1.ParaErr[SelAx, OrderNo] = ErrWrd;

            CheckNotifyAllData();
            ReDrawWave(true);
        }
        /// <summary>
        /// Redraws, drops the focus marker when the step is set to ignore, runs the label check on
        /// all steps, and redraws again.
        /// </summary>
        private void ck_ignore_CheckedChanged(object sender, EventArgs e)
        {
            if (fm1.InterruptCansel) { return; }
            //入力オーダNo
            int SelAx = GetSelAx();
            int OrderNo = fm1.Par_point[SelAx];
            fm1.PAR[SelAx, OrderNo].ignore = ck_ignore.Checked;

            DrawComponent(SelAx);

            if (ck_ignore.Checked)
            {
                FocusSelectWaveDelete(false);
            }

            CheckLabelExist_all();
            DrawComponent(SelAx);

        }
        /// <summary>
        /// Double-click switches between decimal and hexadecimal register display.
        /// </summary>
        private void tx_reg_DoubleClick(object sender, EventArgs e)
        {
            fm1.base_dec = !fm1.base_dec;
            tx_reg.Text = DispCulcregRegData();
        }

        /// <summary>
        /// The menu items carry Tag 0 for decimal and 1 for hexadecimal.
        /// </summary>
        private void Menu_dec_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem ctl = (ToolStripMenuItem)sender;
            int n = Convert.ToInt32(ctl.Tag);

            menu_dec.Checked = (n == 0);
            menu_hex.Checked = (n == 1);

            fm1.base_dec = (n == 0);
            tx_reg.Text = DispCulcregRegData();
        }

        private void Menu_copy_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(tx_reg.Text);

        }
        /// <summary>
        /// i walks the four display slots for the background and vertical scale, while k counts
        /// only shown axes, so waves are packed into the first layers. Example: NowSelAxis {2, -1,
        /// 5, -1} draws backgrounds in slots 0 and 2 but waves in layers 0 and 1.
        /// </summary>
        private void DrawBackAll()
        {
            //今描画されている全て軸のパターンを初期化。
            for (int i = 0, k = 0; i < 4; i++)
            {
                //入力軸番号
                int SelAx = fm1.NowSelAxis[i];
                if (SelAx >= 0)
                {
                    Drawback(P_Pulse[i, 0], SelAx);
                    DrawTate(P_Tate[i], SelAx);
                    DrawWave(P_Pulse[k, 1], SelAx);
                    Highlight_ErrorWave(P_Pulse[k, 3], SelAx);
                    k++;
                }
            }
        }
        /// <summary>
        /// Builds the hover text for the step at one display position. Mode 3 and 5 steps get a
        /// heading and the total time only; other modes get a heading, phase times and pulse
        /// counts. A comment, trimmed by CheckCommentLength, is put on top.
        /// </summary>
        private string GetMotionInformation(int SelAxisNumber, int order)
        {//タイミングパターン部に表示するメッセージ
            string sRet = "---------------------\n";
            string tx_notify = "";

            int mp = fm1.Order[SelAxisNumber, order];
            // The total includes the asynchronous notification wait: c_TortalT 200 with a wait of
            // 50 shows 250 ms.
            int sum = (int)fm1.CULCs[SelAxisNumber, mp].c_TortalT;
            int Wait = fm1.CULCs[SelAxisNumber, mp].c_NtExpectTime;
            if (Wait > 0)
            {
                tx_notify = fm1.Mess_str[fm1.Lng, 98] + "\n";//"非同期通知待ち時間 :\n";
                sum += Wait;

            }

            if ((fm1.PAR[SelAxisNumber, mp].mod == 3) || (fm1.PAR[SelAxisNumber, mp].mod == 5))
            {
                int messNum = 99;
                // Mode 5 uses message 112 instead of 99 for the heading.
                if (fm1.PAR[SelAxisNumber, mp].mod == 5)
                {
                    messNum = 112;
                }                
                sRet += fm1.Mess_str[fm1.Lng, messNum] + "\n";//■■■■ ■■■■ LIMIT ■■■■
                sRet += "---------------------\n";
                sRet += fm1.Mess_str[fm1.Lng, 100] + sum.ToString() + "ms";//合計時間減速    
            }
            else
            {
                if (fm1.PAR[SelAxisNumber, mp].mod == 0)
                {
                    sRet += fm1.Mess_str[fm1.Lng, 101] + "\n";//"S-DEC Mode :\n";
                    sRet += tx_notify;
                    sRet += "---------------------\n";
                }
                else if (fm1.PAR[SelAxisNumber, mp].mod == 4)
                {
                    sRet += fm1.Mess_str[fm1.Lng, 101] + "\n";//"S-DEC Mode :\n";
                    sRet += fm1.Mess_str[fm1.Lng, 102] + "\n";//"同一点指定(原点復帰):\n";
                    sRet += tx_notify;
                    sRet += "---------------------\n";
                }
                else
                {
                    sRet += fm1.Mess_str[fm1.Lng, 103] + "\n";//"SSTD Mode :\n";
                    sRet += tx_notify;
                    sRet += "---------------------\n";
                }

                if (Wait > 0)
                {
                    sRet += fm1.Mess_str[fm1.Lng, 104] + Wait.ToString() + "ms\n";//"非同期通知待ち時間 :"
                }

                sRet += fm1.Mess_str[fm1.Lng, 105] + fm1.CULCs[SelAxisNumber, mp].c_AccT.ToString() + "ms\n";//"時間加速　　　　　　　    :\n";
                sRet += fm1.Mess_str[fm1.Lng, 106] + fm1.CULCs[SelAxisNumber, mp].c_DecT.ToString() + "ms\n";//"時間減速　　　　　　　    :\n";
                sRet += fm1.Mess_str[fm1.Lng, 107] + fm1.CULCs[SelAxisNumber, mp].c_ConstT.ToString() + "ms\n";//"時間定速　　　　　　　    :\n";
                sRet += fm1.Mess_str[fm1.Lng, 100] + sum.ToString() + "ms\n";//合計時間　　　　　　　    :"
                sRet += "--\n";
                sRet += fm1.Mess_str[fm1.Lng, 108] + fm1.CULCs[SelAxisNumber, mp].c_AccP.ToString() + "pulse\n";//"パルス数 加速部　　　　　:\n";
                sRet += fm1.Mess_str[fm1.Lng, 109] + fm1.CULCs[SelAxisNumber, mp].c_DecP.ToString() + "pulse\n";//"パルス数 減速部　　　　　:\n";
                sRet += fm1.Mess_str[fm1.Lng, 110] + fm1.CULCs[SelAxisNumber, mp].c_ConstP.ToString() + "pulse\n";//"パルス数 定速部　　　　　:\n";
                // Accumulated pulses go through Rmv2String, so some device types show them signed.
                sRet += fm1.Mess_str[fm1.Lng, 111] + Rmv2String(fm1.REGs[SelAxisNumber, mp].r_rmv) + "pulse";//"累計パルス　　　　　　　:":
            }
            if (fm1.PAR[SelAxisNumber, mp].comm != "")
            {
                string comm = fm1.PAR[SelAxisNumber, mp].comm;
                comm = CheckCommentLength(comm) + "\n";

                sRet = comm + sRet;
            }
            return (sRet);

        } //GetMotionInformation function

        /// <summary>
        /// Trims a comment to about 300 pixels by adding characters one at a time to l_CulcSize and
        /// checking its Width after each one; when it stops early, " ....." is appended. The label
        /// keeps the result as its text.
        /// </summary>
        private string CheckCommentLength(string comm)
        {
            l_CulcSize.Text = "";
            for (int i = 0; i < comm.Length; i++)
            {
                string Sub = comm.Substring(i, 1);
                l_CulcSize.Text += Sub;
                if (l_CulcSize.Width > 300)
                {
                    if (l_CulcSize.Text != comm)
                    {
                        l_CulcSize.Text = l_CulcSize.Text + " .....";
                    }
                    break;
                }
            }

            return l_CulcSize.Text;
        }

        /// <summary>
        /// DeviceType 1, 10, 11 and 12 read the value as signed, so 0xFFFFFFFF shows as -1; other
        /// types show 4294967295.
        /// </summary>
        private string Rmv2String(UInt32 val)
        {
            string ret = val.ToString();
            if ((fm1.DeviceType == 1) || (fm1.DeviceType == 10) || (fm1.DeviceType == 11) || (fm1.DeviceType==12))
            {
                ret = ((int)val).ToString();
            }

            return ret;
        }

        /// <summary>
        /// Replaces the register name prefixes for known device types; any other type keeps the
        /// names the caller passed in. Only type 1 fills index 8, and type 3 sets index 4 to a
        /// dash; GetRegInformation skips that line for type 3.
        /// </summary>
        public void SetRegComName(ref string[] com)
        {
            if (fm1.DeviceType == 1)
            {
                com[0] = "PRMV  = ";
                com[1] = "PRFL  = ";
                com[2] = "PRFH  = ";
                com[3] = "PRUR  = ";
                com[4] = "PRDR  = ";
                com[5] = "PRMG  = ";
                com[6] = "PRDP  = ";
                com[7] = "PRMD  = ";
                com[8] = "PRIP  = ";
            }
            else if (fm1.DeviceType == 2)
            {
                com[0] = "RMV   = ";
                com[1] = "RFL   = ";
                com[2] = "RFH1  = ";
                com[3] = "RUR   = ";
                com[4] = "RDR   = ";
                com[5] = "RMG   = ";
                com[6] = "RDP   = ";
                com[7] = "RMD   = ";

            }
            else if (fm1.DeviceType == 3)
            {
                com[0] = "RMV   = ";
                com[1] = "RFL   = ";
                com[2] = "RFH   = ";
                com[3] = "RUR   = ";
                com[4] = "-";
                com[5] = "RMG   = ";
                com[6] = "RDP   = ";
                com[7] = "RMD   = ";

            }
            else if (fm1.DeviceType == 4)
            {
                com[0] = "PRMV  = ";
                com[1] = "PRFL  = ";
                com[2] = "PRFH  = ";
                com[3] = "PRUR  = ";
                com[4] = "PRDR  = ";
                com[5] = "PRMG  = ";
                com[6] = "PRDP  = ";
                com[7] = "PRMD  = ";
            }
            else if ((fm1.DeviceType == 10) || (fm1.DeviceType == 11) || (fm1.DeviceType == 12))
            {
                com[0] = "PRMV  = ";
                com[1] = "PRFL  = ";
                com[2] = "PRFH  = ";
                com[3] = "PRUR  = ";
                com[4] = "PRDR  = ";
                com[5] = "PRMG  = ";
                com[6] = "PRDP  = ";
                com[7] = "PRMD  = ";

            }
        }
        /// <summary>
        /// Decimal mode goes through Rmv2String so signed devices keep their sign; hex mode applies
        /// format. The value is read from fm1.REGs.
        /// </summary>
        private string GetRmvVal(int SelAx, int order, UInt32 rmv, string format)
        {
            string RmvVal = "";
            if (fm1.base_dec)
            {//小数
                RmvVal = Rmv2String(fm1.REGs[SelAx, order].r_rmv);
            }
            else
            {
                RmvVal = fm1.REGs[SelAx, order].r_rmv.ToString(format);
            }
            return RmvVal;
        }
        /// <summary>
        /// Builds the register dump for a step. The hex width depends on DeviceType: 8 digits for
        /// 1, 2, 10, 11 and 12, 6 for 3, otherwise 4. In decimal mode the h suffix and the format
        /// are dropped, but RMD (through format2) and Comm stay hexadecimal. Example: type 3, hex
        /// mode and r_rfl 1000 print RFL   = 0003E8h.
        /// </summary>
        public string GetRegInformation(int SelAxisNumber, int order)
        {//レジスター部に表示するメッセージ
            string regout = "";
            string comma = "h";
            string format = "X4";
            string format2;
            string[] cmNm = new string[] {  "PRMV  = ",
                                            "RFL   = ",
                                            "PRFH  = ",
                                            "PRUD  = ",
                                            "PRDR  = ",
                                            "RMG   = ",
                                            "PRDP  = ",
                                            "PRMD  = ",
                                            ""};

            if ((fm1.DeviceType == 1) || (fm1.DeviceType == 2) ||
                (fm1.DeviceType == 10) || (fm1.DeviceType == 11) || (fm1.DeviceType == 12))
            {
                format = "X8";
            }
            else if (fm1.DeviceType == 3)
            {
                format = "X6";
            }
            format2 = format;

            if (fm1.base_dec)
            {//小数
                comma = "";
                format = "";
            }

            SetRegComName(ref cmNm);

            // Register values are shown only when ParaErr bits 0 to 11 are clear and no value is
            // missing or refused; otherwise only the error text is shown.
            if (((fm1.ParaErr[SelAxisNumber, order] & 0x00000FFF) == 0) &&
                (fm1.PAR[SelAxisNumber, order].no_dat == 0x00000000))
            {//PAR値の表示

                regout = cmNm[0] + GetRmvVal(SelAxisNumber, order, fm1.REGs[SelAxisNumber, order].r_rmv, format) + comma + "\r\n" +
                         cmNm[1] + fm1.REGs[SelAxisNumber, order].r_rfl.ToString(format) + comma + "\r\n" +
                         cmNm[2] + fm1.REGs[SelAxisNumber, order].r_rfh.ToString(format) + comma + "\r\n" +
                         cmNm[3] + fm1.REGs[SelAxisNumber, order].r_rur.ToString(format) + comma + "\r\n";
                if (fm1.DeviceType != 3)
                {
                    regout += cmNm[4] + fm1.REGs[SelAxisNumber, order].r_rdr.ToString(format) + comma + "\r\n";
                }
                regout += cmNm[5] + fm1.REGs[SelAxisNumber, order].r_rmg.ToString(format) + comma + "\r\n" +
                          cmNm[6] + fm1.REGs[SelAxisNumber, order].r_rdp.ToString(format) + comma + "\r\n" +
                          cmNm[7] + fm1.REGs[SelAxisNumber, order].r_rmd.ToString(format2) + "h\r\n" +
                         "Comm  = " + fm1.REGs[SelAxisNumber, order].r_com.ToString("X2") + "h";


            }
            else
            {
                regout = "\r\n\r\n     error.";
            }
            return regout;
        }

        /// <summary>
        /// Register text for the step that Par_point selects on the current axis.
        /// </summary>
        private string DispCulcregRegData()
        {
            int SelAx = GetSelAx();
            int iPo = fm1.Par_point[SelAx];
            return GetRegInformation(SelAx, iPo);
        }
        /// <summary>
        /// Defaults restored before each error evaluation; entries that SetErrorColor and
        /// CheckErrorNoValue do not set keep these colours.
        /// </summary>
        private void ErrColor_SetDef()
        {
            ErrCol.t_Label = System.Drawing.Color.White;
            ErrCol.p_Ope_message = System.Drawing.Color.Black;  //通知パネル
            ErrCol.tx_receiv_notifi = System.Drawing.Color.White;  //待つ通知名
            ErrCol.labelXX = System.Drawing.SystemColors.GradientInactiveCaption;
            ErrCol.t_pulses = System.Drawing.Color.White;
            ErrCol.t_TopSpeed = System.Drawing.Color.White;
            ErrCol.t_LowSpeed = System.Drawing.Color.White;
            ErrCol.t_AccTime = System.Drawing.Color.White;
            ErrCol.t_DecTime = System.Drawing.Color.White;
            ErrCol.tx_st_push = System.Drawing.Color.White;   //押し当て開始
            ErrCol.tx_jmp_times = System.Drawing.Color.White;   //繰り返し回数
            ErrCol.tx_notify = System.Drawing.Color.White;      //通知指令（tx_notify）
            ErrCol.cm_jmp_to = System.Drawing.Color.White;      //ジャンプ指令番号（LOOP TO）
            ErrCol.cm_ope_port = System.Drawing.Color.White;      //センサー入力
            ErrCol.cm_st_port = System.Drawing.Color.White;        //センサー入力（開始）
        }
        /// <summary>
        /// Copies ErrCol onto the controls; the four labels share the single labelXX colour.
        /// </summary>
        private void Set_Compornent_BackColor()
        {
            t_Label.BackColor = ErrCol.t_Label;   //Label
            p_Ope_message.BackColor = ErrCol.t_Label;   //動作メッセージ
            tx_receiv_notifi.BackColor = ErrCol.tx_receiv_notifi;   //待つ通知名
            label24.BackColor = ErrCol.labelXX;//"センサー入力:"
            label25.BackColor = ErrCol.labelXX;//入力：ＬＥＶ
            label35.BackColor = ErrCol.labelXX;//"指定コード:";
            label30.BackColor = ErrCol.labelXX;//"指定コード:";
            t_pulses.BackColor = ErrCol.t_pulses;
            t_TopSpeed.BackColor = ErrCol.t_TopSpeed;
            t_LowSpeed.BackColor = ErrCol.t_LowSpeed;
            t_AccTime.BackColor = ErrCol.t_AccTime;
            t_DecTime.BackColor = ErrCol.t_DecTime;
            tx_st_push.BackColor = ErrCol.tx_st_push;   //押し当て開始
            tx_jmp_times.BackColor = ErrCol.tx_jmp_times;   //繰り返し回数
            tx_notify.BackColor = ErrCol.tx_notify;      //通知指令（tx_notify）
            cm_jmp_to.BackColor = ErrCol.cm_jmp_to;      //ジャンプ指令番号（LOOP TO）
            cm_ope_port.BackColor = ErrCol.cm_ope_port;      //センサー入力
            cm_st_port.BackColor = ErrCol.cm_st_port;        //センサー入力（開始）
        }

    }
}
