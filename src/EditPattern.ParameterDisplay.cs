/*
 * Turns a step's error word and missing-value flags into control colours and tooltip text, and
 * loads one step's stored parameters into the edit controls. SetErrorColor resets the colour set
 * in ErrCol and decodes fm1.ParaErr bit by bit. It then adds the list built by CheckErrorNoValue
 * from the step's no_dat word, and copies ErrCol onto the controls only when asked to highlight.
 * The ToolTipType field is shared: SetErrorColor sets it, SetErrorMessage reads it to decide on
 * the ERROR heading, and ToolTip1_Draw reads it to pick the tooltip colours. SetParaDatas fills
 * the controls with fm1.InterruptCansel raised, then clears it and finishes with a recalculation
 * through Culc_and_Text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace Detail_Motion
{
    //　Method
    public partial class EditPattern : Form
    {
        // エラーのメッセージとエレメント変更
        private string SetErrorColor(int SelAx, int ParaNum, bool Highlight)
        {
            // Collects the tooltip text and returns it; it stays empty when no error bit is set
            // and no value is missing.
            string mess1 = "";
            // Starts in normal tooltip style; each error branch below sets 1 before appending,
            // which also makes SetErrorMessage add the ERROR heading.
            ToolTipType = 0;
            // Puts every ErrCol entry back to its default so colours from a previously evaluated
            // step do not carry over.
            ErrColor_SetDef();

            // エラー番号により背景色を変える
            uint err = fm1.ParaErr[SelAx, ParaNum];
            // The low byte is a single error code, not a set of flags; code n selects message
            // Culc_str[Lng, n - 1] and the boxes to colour. Example: err 0x00020105 gives code 5,
            // message index 4 and a coloured acceleration time box.
            uint err1 = err & 0xff;
            if (err1  != 0)
            {
                ToolTipType = 1;
                SetErrorMessage(ref mess1, fm1.Culc_str[fm1.Lng, (int)err1 - 1]);
                
                // Codes 8 and 11, and any code without a branch here, add their message but colour
                // no box.
                if (err1 == 1) { ErrCol.t_TopSpeed = errcol; ErrCol.t_LowSpeed = errcol;    }
                else if (err1 == 2) { ErrCol.t_TopSpeed = errcol;　                 }
                else if (err1 == 3) { ErrCol.t_LowSpeed = errcol;                   }
                else if (err1 == 4) { ErrCol.t_LowSpeed = errcol;  ErrCol.t_TopSpeed = errcol;  }
                else if (err1 == 5) { ErrCol.t_AccTime = errcol;                    }
                else if (err1 == 6) { ErrCol.t_DecTime = errcol;                    }
                else if (err1 == 7) { ErrCol.t_pulses = errcol;                     }
                else if (err1 == 8) {                                               }
                else if (err1 == 9) { ErrCol.t_TopSpeed = errcol;                   }
                else if (err1 == 10) { ErrCol.t_LowSpeed = errcol;                  }
                else if (err1 == 11) {                                              }
                else if (err1 == 12) { ErrCol.t_pulses = errcol; }
            }
            // Bits 8 to 11: only the exact value 0x100 colours the pulses box. Other values in
            // this nibble, such as the 0x200 and 0x400 set by SetIntegerData and
            // Cb_Notify_CheckedChanged, colour nothing and add no message here.
            uint err2 = err & 0x00000f00;
            if (err2 != 0)
            {
                if (err2 == 0x00000100) { ErrCol.t_pulses = errcol; }
            }
            // Bits 12 and up are independent flags, so several can apply at once; each colours its
            // control and appends its own line. Continuing the example, 0x00020000 colours the
            // operation message panel and the notification-name box and adds Mess_str[Lng, 7].
            err1 = err & 0xfffff000;
            if (err1 != 0)
            {
                ToolTipType = 1;
                // This message is fixed text, not a Mess_str entry, so it does not follow fm1.Lng.
                if ((err & 0x00001000) == 0x00001000) { ErrCol.labelXX= errcol; SetErrorMessage(ref mess1, "終了待ち番号が重複しています。"); }
                if ((err & 0x00010000) == 0x00010000) { ErrCol.labelXX = errcol; SetErrorMessage(ref mess1, fm1.Mess_str[fm1.Lng, 6]); }
                if ((err & 0x00020000) == 0x00020000) { ErrCol.p_Ope_message = errcol; ErrCol.tx_receiv_notifi = errcol; SetErrorMessage(ref mess1, fm1.Mess_str[fm1.Lng, 7]); }
                if ((err & 0x00040000) == 0x00040000) { ErrCol.p_Ope_message = errcol; ErrCol.tx_receiv_notifi = errcol; SetErrorMessage(ref mess1, fm1.Mess_str[fm1.Lng, 8]); }
                if ((err & 0x00080000) == 0x00080000) { ErrCol.tx_notify = errcol; SetErrorMessage(ref mess1, fm1.Mess_str[fm1.Lng, 9]); }
                if ((err & 0x00100000) == 0x00100000) { ErrCol.p_Ope_message = errcol; ErrCol.tx_receiv_notifi = errcol; SetErrorMessage(ref mess1, fm1.Mess_str[fm1.Lng, 10]); }
                if ((err & 0x00200000) == 0x00200000) { ErrCol.labelXX = errcol; SetErrorMessage(ref mess1, fm1.Mess_str[fm1.Lng, 11]); }
                if ((err & 0x00400000) == 0x00400000) { ErrCol.labelXX = errcol; SetErrorMessage(ref mess1, fm1.Mess_str[fm1.Lng, 97]); }

                if ((err & 0x01000000) == 0x01000000) { ErrCol.cm_jmp_to = errcol; SetErrorMessage(ref mess1, fm1.Mess_str[fm1.Lng, 12]); }
                if ((err & 0x02000000) == 0x02000000) { ErrCol.t_Label = errcol; SetErrorMessage(ref mess1, fm1.Mess_str[fm1.Lng, 13]); }
                if ((err & 0x04000000) == 0x04000000) { ErrCol.tx_jmp_times = errcol; SetErrorMessage(ref mess1, fm1.Mess_str[fm1.Lng, 14]); }
                if ((err & 0x10000000) == 0x10000000) { ErrCol.cm_ope_port = errcol; SetErrorMessage(ref mess1, fm1.Mess_str[fm1.Lng, 15]); }
                // 0x20000000 and 0x40000000 are raised by CheckStartSignalAttribute_sub and
                // Cm_st_port_TextChanged; both colour the start port box but give different
                // messages.
                if ((err & 0x20000000) == 0x20000000) { ErrCol.cm_st_port = errcol; SetErrorMessage(ref mess1, fm1.Mess_str[fm1.Lng, 16]); }
                if ((err & 0x40000000) == 0x40000000) { ErrCol.cm_st_port = errcol; SetErrorMessage(ref mess1, fm1.Mess_str[fm1.Lng, 17]); }
            }
            // エラー表示
            string noset_str = CheckErrorNoValue(SelAx, ParaNum);
            // Runs even when no ParaErr bit is set, because missing values are tracked only in the
            // step's no_dat word; its colours go into the same ErrCol set.
            if (noset_str != "")
            {
                ToolTipType = 1;
                SetErrorMessage(ref mess1, noset_str);
            }

            // エラー表示部
            if (Highlight) { Set_Compornent_BackColor(); }
            // ErrCol is updated even when Highlight is false; only the copy onto the controls is
            // skipped.
            return mess1;
        }

        /// <summary>
        /// Lists the blank or refused fields of a step from fm1.PAR[...].no_dat. Bits 0 to 8 mark
        /// an empty box, and bits 16 to 18 mark a pulses, top speed or low speed value that
        /// SetIntegerData refused after BadSetZeroCheck.
        /// </summary>
        private string CheckErrorNoValue(int SelAx, int ParaNum)
        {
            string str1 = "";
            uint no_dat = fm1.PAR[SelAx, ParaNum].no_dat;
            // Any nonzero no_dat adds the heading line; if only bits not tested below are set, the
            // heading stands alone.
            if (no_dat!=0)  { str1 = fm1.Mess_str[fm1.Lng, 18] + "\r\n"; }

            // The first item is indented by four spaces and later ones follow a comma. Example:
            // no_dat 0x3 gives the heading, then four spaces, message 21, a comma and message 22.
            string delim = "    ";
            // The push (0x100) and notification-name (0x80) bits are tested first, so their names
            // come before the motion fields in the list.
            if ((no_dat & 0x00000100) != 0)
            {
                ErrCol.tx_st_push = errcol;
                str1 = str1 + delim + fm1.Mess_str[fm1.Lng, 19];
                delim = ", ";
            }
            if ((no_dat & 0x00000080) != 0)
            {
                ErrCol.tx_receiv_notifi = errcol;
                str1 = str1 + delim + fm1.Mess_str[fm1.Lng, 20];
                delim = ", ";
            }
            if ((no_dat & 0x00000001) != 0)
            {
                ErrCol.t_pulses = errcol;
                str1 = str1 + delim + fm1.Mess_str[fm1.Lng, 21];
                delim = ", ";
            }
            if ((no_dat & 0x00000002) != 0)
            {
                ErrCol.t_TopSpeed = errcol;
                str1 = str1 + delim + fm1.Mess_str[fm1.Lng, 22];
                delim = ", ";
            }
            if ((no_dat & 0x00000004) != 0)
            {
                ErrCol.t_LowSpeed = errcol;
                str1 = str1 + delim + fm1.Mess_str[fm1.Lng, 23];
                delim = ", ";
            }
            if ((no_dat & 0x00000008) != 0)
            {
                ErrCol.t_AccTime = errcol;
                str1 = str1 + delim + fm1.Mess_str[fm1.Lng, 24];
                delim = ", ";
            }
            if ((no_dat & 0x00000010) != 0)
            {
                ErrCol.t_DecTime = errcol;
                str1 = str1 + delim + fm1.Mess_str[fm1.Lng, 25];
                delim = ", ";
            }
            if ((no_dat & 0x00000020) != 0)
            {
                ErrCol.tx_jmp_times = errcol;
                str1 = str1 + delim + fm1.Mess_str[fm1.Lng, 26];
                delim = ", ";
            }
            if ((no_dat & 0x00000040) != 0)
            {
                ErrCol.tx_notify = errcol;
                str1 = str1 + delim + fm1.Mess_str[fm1.Lng, 27];
                delim = ", ";
            }
            // Bits 16 to 18 colour the same boxes as bits 0 to 2 but add a separate message.
            if ((no_dat & 0x00010000) != 0)
            {
                ErrCol.t_pulses = errcol;
                str1 = str1 + delim + fm1.Mess_str[fm1.Lng, 28];
                delim = ", ";
            }
            if ((no_dat & 0x00020000) != 0)
            {
                ErrCol.t_TopSpeed = errcol;
                str1 = str1 + delim + fm1.Mess_str[fm1.Lng, 72];
                delim = ", ";
            }
            if ((no_dat & 0x00040000) != 0)
            {
                ErrCol.t_LowSpeed = errcol;
                str1 = str1 + delim + fm1.Mess_str[fm1.Lng, 73];
                delim = ", ";
            }
            return str1;
        }

        /// <summary>
        /// Appends mess on a new line. In error style the first message gets an ERROR heading line
        /// and every message is indented by two spaces; the heading is found by searching str for
        /// ERROR. Example: two calls in error style give ERROR followed by two indented lines.
        /// </summary>
        private void SetErrorMessage(ref string str, string mess)
        {
            string delim = "";
            if (ToolTipType == 1 && !str.Contains("ERROR")) { delim = "ERROR\n  "; }
            else if (ToolTipType == 1) { delim = "  "; }
            if (str == "") { str = delim + mess; }
            else { str += "\n" + delim + mess; }
        }

        /// <summary>
        /// Owner-draw handler for the tooltip; the colours come from ToolTipType, so SetErrorColor
        /// has to run before the tooltip is shown.
        /// </summary>
        private void ToolTip1_Draw(object sender, DrawToolTipEventArgs e)
        {
            Color col_back = Color.OldLace;
            Color col_border = Color.Black;
            Color col_text = Color.Black;
            if (ToolTipType == 1)
            {
                col_back = Color.MistyRose;
                col_border = Color.Magenta;
                col_text = Color.Red;
            }
            using (var b = new SolidBrush(col_back))
            {
                e.Graphics.FillRectangle(b, e.Bounds);
            }
            using (var p = new Pen(col_border))
            {
                // Width and height are reduced by one because DrawRectangle covers one pixel more
                // than the size given, which would put the right and bottom edges outside the
                // bounds.
                e.Graphics.DrawRectangle(p, new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1));
            }
            using (var f = new Font("MS UI Gothic", 9f))
            {
                TextRenderer.DrawText(e.Graphics, e.ToolTipText, f, e.Bounds, col_text, TextFormatFlags.VerticalCenter);
            }
        }


        /// <summary>
        /// Recomputes the registers and phase timing of the current step and refreshes the register
        /// text, error colours and time labels. CulcRegs runs first because the register text and
        /// the CULCs values read below come from its results.
        /// </summary>
        private void Culc_and_Text()
        {
            int SelAx = GetSelAx();
            int num = fm1.Par_point[SelAx];
            fm1.hPCL.CulcRegs(fm1, SelAx, num);
            tx_reg.Text = DispCulcregRegData();
            // The returned tooltip text is dropped; this call is made for its colours.
            SetErrorColor(SelAx, num, Highlight_Error);
            // Times are in ms and pulses in pls; each phase label shows time and pulse count, for
            // example (120ms/3000pls).
            l_AllTime_culc.Text = "(tortal = " + fm1.CULCs[SelAx, num].c_TortalT.ToString() + "ms)";
            l_OpeTime_culc.Text = "(" + fm1.CULCs[SelAx, num].c_ConstT.ToString() + "ms/" + fm1.CULCs[SelAx, num].c_ConstP.ToString() + "pls)";
            l_AccTime_culc.Text= "(" + fm1.CULCs[SelAx, num].c_AccT.ToString() + "ms/" + fm1.CULCs[SelAx, num].c_AccP.ToString() + "pls)";
            l_DecTime_culc.Text = "(" + fm1.CULCs[SelAx, num].c_DecT.ToString() + "ms/" + fm1.CULCs[SelAx, num].c_DecP.ToString() + "pls)";
        }

        // 割り込みモードチェック
        private bool CheckInter(int SelAxis, int Order)
        {
            // Returns true only when the step at display position Order is in mode 4, has an
            // interpolation group (InterNum not negative, with a partner axis other than -1), and
            // its accumulated pulses r_rmv differ from the group's r_rip. A negative Order returns
            // false.
            bool cans = false;
            if (Order>=0)
            {
                // Order is a display position, so it is first mapped to the parameter index
                // through fm1.Order.
                int num = fm1.Order[SelAxis, Order];
                int inter_num = fm1.PAR[SelAxis, num].InterNum;
                int InterAx = -1;
                if (inter_num >= 0)  InterAx = fm1.InterP[inter_num].SelAxis;
                if (fm1.PAR[SelAxis, num].mod == 4 && InterAx != -1)    // 割り込みモード
                {
                    if (fm1.REGs[SelAxis, num].r_rmv != fm1.InterP[inter_num].r_rip)  cans = true;
                }
            }
            return cans;
        }

        /// <summary>
        /// Sets the pulses caption, its unit and which speed and time boxes are enabled for an
        /// operation mode. With OpeMake true the OpeMode argument is ignored and the stored mode of
        /// the current step is used.
        /// </summary>
        private void SetString_RMV(int OpeMode, bool OpeMake)
        {
            string str1 = fm1.Para_str[fm1.Lng, 0];
            string str2 = "pulse";
            bool FormCtrl1 = true;
            bool FormCtrl2 = true;
            bool FormCtrl3 = true;
            Color col_back1 = Color.White;
            Color col_fore1 = Color.Black;
            Color col_back2 = Color.White;
            Color col_fore2 = Color.Black;
            int SelAxis = GetSelAx();
            bool cans = CheckInter(SelAxis, order_move);
            if (OpeMake) { OpeMode = fm1.PAR[SelAxis, fm1.Par_point[SelAxis]].mod; }
            // A mismatched interpolation step takes priority over the mode: top speed, low speed,
            // acceleration and deceleration are all disabled and greyed, while the default caption
            // stays.
            if (cans)
            {
                FormCtrl2 = false; FormCtrl3 = false;
                col_back1 = Color.Gainsboro;
                col_fore1 = Color.Gray;
                col_back2 = Color.Gainsboro;
                col_fore2 = Color.Gray;
            }
            else if (OpeMode == 1 || OpeMode == 2)
            {
                // Modes 1 and 2 hide the total-time label and lock only the deceleration time.
                str1 = fm1.Para_str[fm1.Lng, 28];
                FormCtrl1 = false;
                FormCtrl3 = false;
                col_back2 = Color.Gainsboro;
                col_fore2 = Color.Gray;
            }
            else if (OpeMode == 3 || OpeMode == 5)
            {
                // Modes 3 and 5 are time based: the caption changes, the unit becomes ms and every
                // speed and time box is locked. Any other mode keeps every box enabled with the
                // pulse caption.
                str1 = fm1.Para_str[fm1.Lng, 10];
                str2 = "ms";
                FormCtrl2 = false;
                FormCtrl3 = false;
                col_back1 = Color.Gainsboro;
                col_fore1 = Color.Gray;
                col_back2 = Color.Gainsboro;
                col_fore2 = Color.Gray;
            }


            l_pulses.Text = str1;
            label4.Text = str2;
            l_AllTime_culc.Visible= FormCtrl1;
            t_TopSpeed.Enabled= FormCtrl2;
            t_LowSpeed.Enabled = FormCtrl2;
            t_AccTime.Enabled = FormCtrl2;
            t_DecTime.Enabled = FormCtrl3;
            l_TopSpeed.BackColor = col_back1;
            l_LowSpeed.BackColor = col_back1;
            l_AccTime.BackColor = col_back1;
            l_DecTime.BackColor = col_back2;
            l_TopSpeed.ForeColor = col_fore1;
            l_LowSpeed.ForeColor = col_fore1;
            l_AccTime.ForeColor = col_fore1;
            l_DecTime.ForeColor = col_fore2;
        }

        /// <summary>
        /// Shows the low 16 bits of ntf as a 4 by 4 grid of NtfWait labels, with bit p*4+rs at [p,
        /// rs]; set bits are red on light yellow. Example: ntf 0x21 lights [0,0] and [1,1]. Bits 16
        /// and above, which hold the notification number, are not shown here.
        /// </summary>
        private void SetNtfColor(UInt32 ntf)
        {
            UInt32 filter = 0x01;
            Color col, col_back;
            for (int p = 0; p < 4; p++)
            {
                for (int rs=0 ; rs<4;rs++)
                {
                    if ((ntf & filter) == 0)
                    {
                        col = Color.Gray;
                        col_back = Color.Silver;
                    }
                    else
                    {
                        col = Color.Red;
                        col_back = Color.LightYellow;
                    }
                    NtfWait[p, rs].ForeColor = col;
                    NtfWait[p, rs].BackColor = col_back;
                    filter <<= 1;
                }
            }
        }

        /// <summary>
        /// Loads the current step into the edit controls. InterruptCansel stays true while values
        /// are written, so the change handlers that check it return at once; it is cleared just
        /// before the final Culc_and_Text, which updates the labels for the loaded step.
        /// </summary>
        private void SetParaDatas()
        {
            fm1.InterruptCansel = true;
            int SelAxis= GetSelAx();
            int num= fm1.Par_point[SelAxis];
            t_Label.Text = fm1.PAR[SelAxis, num].label;
            int Nmode = fm1.PAR[SelAxis, num].mod;
            cm_ope.SelectedIndex = fm1.SerchItemObject(cm_ope, Nmode);
            Change_CmOpe_action(Nmode);
            // The mode is read back from the combo box rather than taken from Nmode, so
            // SetString_RMV follows what the list actually selected.
            int OpeMode = fm1.GetSelectedItem(cm_ope);
            SetString_RMV(OpeMode, false);

            if (fm1.PAR[SelAxis, num].cw) { cm_cw.SelectedIndex = 0; }
            else { cm_cw.SelectedIndex = 1; }
            int port_num = (int)fm1.PAR[SelAxis, num].mod_sub;
            Set_cm_ope_port(port_num);
            // Bit 4 of mod_sub is the sensor level shown in the level combo;
            // cm_ope_port_lebel_SelectedIndexChanged writes it back at the same bit.
            cm_ope_port_lebel.SelectedIndex = (port_num & 0x10) >> 4;
            // A set no_dat bit means the value was never entered, so the box is left empty instead
            // of showing the stored number.
            tx_st_push.Text = ((fm1.PAR[SelAxis, num].no_dat & 0x00000100) == 0)? fm1.PAR[SelAxis, num].push.ToString():"";

            Nmode = fm1.PAR[SelAxis, num].stim;
            cm_st.SelectedIndex = fm1.SerchItemObject(cm_st, Nmode);
            Change_CmSt_action(Nmode);
            int st_port_num = (int)fm1.PAR[SelAxis, num].stim_sub;
            Set_cm_st_port(st_port_num);
            // Bit 12 of stim_sub is the start sensor level; bits 0 to 11 are the port selection.
            cm_st_port_lebel.SelectedIndex = (st_port_num & 0x1000) >> 12;
            UInt32 ntf = fm1.PAR[SelAxis, num].stim_sub2;
            // The notification number sits in bits 16 to 23 of stim_sub2; the low 16 bits are the
            // flags shown by SetNtfColor.
            tx_receiv_notifi.Text = ((fm1.PAR[SelAxis, num].no_dat & 0x00000080) != 0)?"" : ((ntf>>16) & 0xff).ToString();
            SetNtfColor(ntf);

            SetComboboxList_EX();
            cm_exc.SelectedIndex = fm1.SerchItemObject(cm_exc, fm1.PAR[SelAxis, num].exc);
            SetComboboxList_LINE(SelAxis, num);
            cm_line.SelectedIndex= fm1.SerchItemObject(cm_line, fm1.PAR[SelAxis, num].line);
            tx_comment.Text = fm1.PAR[SelAxis, num].comm;
            // Three cases: the missing bit gives an empty box, the refused bit (16 to 18) gives 0
            // because the refused value was never stored, and otherwise the stored value is shown.
            // Example: no_dat 0x10000 shows 0 in the pulses box.
            t_pulses.Text = ((fm1.PAR[SelAxis, num].no_dat & 0x00000001) != 0) ? "" : ((fm1.PAR[SelAxis, num].no_dat & 0x00010000) != 0) ? "0": fm1.PAR[SelAxis, num].rmv.ToString();
            t_TopSpeed.Text = ((fm1.PAR[SelAxis, num].no_dat & 0x00000002) != 0) ? "" : ((fm1.PAR[SelAxis, num].no_dat & 0x00020000) != 0) ? "0": fm1.PAR[SelAxis, num].fh.ToString();
            t_LowSpeed.Text = ((fm1.PAR[SelAxis, num].no_dat & 0x00000004) != 0) ? "" : ((fm1.PAR[SelAxis, num].no_dat & 0x00040000) != 0) ? "0": fm1.PAR[SelAxis, num].fl.ToString();
            t_AccTime.Text = ((fm1.PAR[SelAxis, num].no_dat & 0x00000008) != 0) ? "" : fm1.PAR[SelAxis, num].AccT.ToString();
            t_DecTime.Text = ((fm1.PAR[SelAxis, num].no_dat & 0x00000010) != 0) ? "" : fm1.PAR[SelAxis, num].DecT.ToString();
            ck_jmp.Checked = fm1.PAR[SelAxis, num].jump;
            // If the jump target is not in the list, its text is written in directly so the stored
            // target stays visible.
            cm_jmp_to.SelectedIndex = fm1.SerchStringObject(cm_jmp_to, fm1.PAR[SelAxis, num].jumpTo);
            if (cm_jmp_to.SelectedIndex == -1) { cm_jmp_to.Text= fm1.PAR[SelAxis, num].jumpTo; }
            tx_jmp_times.Text = ((fm1.PAR[SelAxis, num].no_dat & 0x00000020) != 0) ? "" : fm1.PAR[SelAxis, num].jump_tims.ToString();
            cb_Notify.Checked = fm1.PAR[SelAxis, num].notify;
            tx_notify.Text = ((fm1.PAR[SelAxis, num].no_dat & 0x00000040) != 0) ? "" : fm1.PAR[SelAxis, num].notifyNum.ToString();
            ck_ignore.Checked = fm1.PAR[SelAxis, num].ignore;

            // Panel visibility is set here because Ck_jmp_CheckedChanged and
            // Cb_Notify_CheckedChanged return early while InterruptCansel is set.
            p_jp2.Visible = ck_jmp.Checked;
            p_nt2.Visible = cb_Notify.Checked;
            SetPortString(SelAxis, num);
            fm1.InterruptCansel = false;
            Culc_and_Text();

        }

    }
}
