/*
 * Runs the pattern editor's timeline: it sets the localised captions, fills the port combo boxes,
 * handles mouse selection on the per-axis wave pictures, and carries out the context-menu actions
 * that insert, delete, copy, paste and register instruction blocks. Almost all state lives on fm1:
 * the per-axis order tables (Order, OrderPoint, Par_Count), the parameter records (PAR) and the
 * computed timings (CULCs). The mouse handlers keep a selection anchor (PreSelAxisNumber,
 * PreOrder2, PreStTime) and a span (DelOrder, SelectNum, AddDelTime), and the menu handlers later
 * use both. Insertion edits the order table before animating the view width by AddDelTime, while
 * deletion animates first and then removes the entries. AnimationFlag keeps mouse input out while
 * that animation runs.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Detail_Motion
{
    public partial class EditPattern : Form
    {

        /// <summary>
        /// Captions are read from fm1.Para_str in one running sequence for the current language, so
        /// their order here must match the string table's order; inserting or removing a line
        /// shifts every later caption.
        /// </summary>
        private void SetMenuString()
        {
            // Running index into the parameter caption row; every j++ moves on to the next
            // caption.
            int j = 0;

            SetString_RMV(0, true); //rmv

            // Example: with j at 0, l_pulses takes entry 0, l_TopSpeed entry 1, and so on down to
            // l_ope at entry 6.
            l_pulses.Text = fm1.Para_str[fm1.Lng, j++];
            l_TopSpeed.Text = fm1.Para_str[fm1.Lng, j++];
            l_LowSpeed.Text = fm1.Para_str[fm1.Lng, j++];
            l_AccTime.Text = fm1.Para_str[fm1.Lng, j++];
            l_DecTime.Text = fm1.Para_str[fm1.Lng, j++];
            l_Label.Text = fm1.Para_str[fm1.Lng, j++];
            // SetComboboxList's return value becomes the new j, so the captions after each combo
            // box continue from the index where its item strings ended.
            l_ope.Text = fm1.Para_str[fm1.Lng, j++];
            //Condition
            j = SetComboboxList(cm_ope, j, 4);

            l_StTim.Text = fm1.Para_str[fm1.Lng, j++];
            //Condition
            j = SetComboboxList(cm_st, j, 4);

            l_st_push.Text = fm1.Para_str[fm1.Lng, j++];
            l_exc.Text = fm1.Para_str[fm1.Lng, j++];
            //Reaction
            j = SetComboboxList(cm_exc, j, 3);
            l_comment.Text = fm1.Para_str[fm1.Lng, j++];
            ck_jmp.Text = fm1.Para_str[fm1.Lng, j++];
            l_jmp_times.Text = fm1.Para_str[fm1.Lng, j++];
            cb_Notify.Text = fm1.Para_str[fm1.Lng, j++];
            l_notify.Text = fm1.Para_str[fm1.Lng, j++];
            // The text box is placed at the label's right edge, so this must run after the label's
            // text has been set; l_nt then sits a fixed 29 pixels right of the text box's left
            // edge.
            tx_notify.Left = l_notify.Left + l_notify.Width;
            l_nt.Left = tx_notify.Left + 29;
            ck_ignore.Text = fm1.Para_str[fm1.Lng, j++];
            ck_ShowIgnore.Text = fm1.Para_str[fm1.Lng, j++];

            //Popメニュー
            SpritMenu_Add.Text = fm1.PopMenu_str[fm1.Lng, 0]; ;
            SpritMenu_Dell.Text = fm1.PopMenu_str[fm1.Lng, 1]; ;
            SpritMenu_Copy.Text = fm1.PopMenu_str[fm1.Lng, 2]; ;
            SpritMenu_Past.Text = fm1.PopMenu_str[fm1.Lng, 3]; ;
            SpritMenu_RegisterParts.Text = fm1.PopMenu_str[fm1.Lng, 4];
            SpritMenu_InsertPart.Text = fm1.PopMenu_str[fm1.Lng, 5];

            SpritMenyu_Add_Pre.Text = fm1.PopMenu_str[fm1.Lng, 6];
            SpritMenyu_Add_Behind.Text = fm1.PopMenu_str[fm1.Lng, 7];
            SpritMenu_Past_Pre.Text = fm1.PopMenu_str[fm1.Lng, 8];
            SpritMenu_Past_Behind.Text = fm1.PopMenu_str[fm1.Lng, 9];
            SpritMenu_InsertPart_Pre.Text = fm1.PopMenu_str[fm1.Lng, 10];
            SpritMenu_InsertPart_Behind.Text = fm1.PopMenu_str[fm1.Lng, 11];
            // The settings entry of the pop-up menu takes its text from the menu-bar table (index
            // 7), not from PopMenu_str.
            SpritMenu_Setting.Text = fm1.menu1_str[fm1.Lng, 7];   //Renv set

            //メニューstrip
            fILEFToolStripMenuItem.Text = fm1.menu1_str[fm1.Lng, 0];    //file
            Menu_load.Text = fm1.menu1_str[fm1.Lng, 1];    //LOAD
            Menu_save.Text = fm1.menu1_str[fm1.Lng, 2];    //save
            saveOverOToolStripMenuItem.Text = fm1.menu1_str[fm1.Lng, 3]; //Overwrite
            menu_CreateNew.Text = fm1.menu1_str[fm1.Lng, 24]; //Create new
            Menu_close.Text = fm1.menu1_str[fm1.Lng, 23];   //close
            Menu_close.Text = fm1.menu1_str[fm1.Lng, 23];   //close
            Menu_exit.Text = fm1.menu1_str[fm1.Lng, 32];    //exit

            otherOToolStripMenuItem.Text = fm1.menu1_str[fm1.Lng, 6];   //other
            languageLToolStripMenuItem.Text = fm1.menu1_str[fm1.Lng, 8];    //language

            menu_tool.Text = fm1.menu1_str[fm1.Lng, 17];   //tools
            menu_OutputSourceCode.Text = fm1.menu1_str[fm1.Lng, 25];    //Output source code
            Menu_tuning.Text = fm1.menu1_str[fm1.Lng, 26];    //Tuning
            menu_RenvLoad.Text = fm1.menu1_str[fm1.Lng, 28];   //Renv open
            menu_ShowSourceFolder.Text = fm1.menu1_str[fm1.Lng, 33];   //Show source folder

            // Fields are refilled last, once every caption is in place.
            SetParaDatas();
        }

        /// <summary>
        /// Returns the real axis number for the selected display slot (fm1.NowSelAxis_num). If the
        /// slot maps to a negative (unassigned) axis, the selection is reset to slot 0 as a side
        /// effect. Example: NowSelAxis = {2, -1, …} with NowSelAxis_num = 1 gives -1, so
        /// NowSelAxis_num becomes 0 and 2 is returned. A negative slot index returns 0 without
        /// looking anything up.
        /// </summary>
        private int GetSelAx()
        {
            int SelAx = 0;

            if (fm1.NowSelAxis_num >= 0)
            {
                SelAx = fm1.NowSelAxis[fm1.NowSelAxis_num];
                if (SelAx < 0)
                {
                    fm1.NowSelAxis_num = 0;
                    // If slot 0 also holds a negative value, that negative value is what gets
                    // returned.
                    SelAx = fm1.NowSelAxis[fm1.NowSelAxis_num];
                }
            }
            return SelAx;
        }

        /// <summary>
        /// Maps the axis's current order position (OrderPoint) through the Order table to the
        /// parameter slot stored there.
        /// </summary>
        private int GetSelParanum(int SelAx)
        {
            int SelOrder = fm1.OrderPoint[SelAx];
            return fm1.Order[SelAx, SelOrder];
        }

        //SmartRack Port Configチェック
        public void GetDeviceInformation(int PortSel, ref int ds, ref int ax, ref int pnum)
        {
            ds = (PortSel >> 5) & 0x3;
            ax = (PortSel >> 3) & 0x3;
            pnum = PortSel & 0x07;
        }

        /// <summary>
        /// Linear search for the first item whose ToString equals PortName exactly. It returns -1
        /// when nothing matches, so an empty PortName can only match an empty item.
        /// </summary>
        private int FindPoditionSignal(ComboBox cb, string PortName)
        {
            int SelIndex = -1;
            for (int i = 0; i < cb.Items.Count; i++)
            {
                if (cb.Items[i].ToString() == PortName)
                {
                    SelIndex = i;
                    break;
                }
            }
            return SelIndex;
        }

        /// <summary>
        /// Recomputes only the 0x10000000 flag of fm1.ParaErr for one parameter, and leaves its
        /// other bits unchanged. The flag is set when the device type supports sensor changes, the
        /// mode is 1 or 2, and the port named by the low 4 bits of mod_sub is missing from
        /// cm_ope_port. The Order argument is used directly as the parameter index into ParaErr and
        /// PAR. cm_ope_port must already be filled for SelAx.
        /// </summary>
        private void CheckPositioningSignalAttribute_sub(int SelAx, int Order)
        {
            uint ParaErrMask = 0x10000000;
            // The flag is cleared first, so a parameter that no longer matches the conditions
            // loses a flag left from an earlier check.
            uint ParaErr = (fm1.ParaErr[SelAx, Order] & ~ParaErrMask);

            //port11の結線チェック
            if (fm1.hPCL.ChangeSensor[fm1.DeviceType])
            {
                if ((fm1.PAR[SelAx, Order].mod == 1) || (fm1.PAR[SelAx, Order].mod == 2))
                {
                    // mod_sub values 8–15 give an empty name from MakePoditionSignal, which then
                    // matches only an empty combo item.
                    uint mod_sub = fm1.PAR[SelAx, Order].mod_sub & 0xf;
                    string PortName = MakePoditionSignal((int)(mod_sub & 0xf));
                    int SelIndex = FindPoditionSignal(cm_ope_port, PortName);

                    if (SelIndex == -1)
                    {
                        ParaErr |= ParaErrMask;
                    }
                }
            }
            fm1.ParaErr[SelAx, Order] = ParaErr;
        }


        //初回起動時等にComboboxにPortが存在するかチェック
        private void ChekPoditionSignalExist_all()
        {
            // Walks all four display slots. Before checking a slot's parameters, cm_ope_port is
            // refilled for that slot's axis, so each axis is checked against its own port list.
            // The combo box is left holding the port list of the last assigned slot.
            for (int Ax = 0; Ax < 4; Ax++)
            {
                int SelAx = fm1.NowSelAxis[Ax];

                if (SelAx != -1)
                {
                    fm1.hPCL.SetPoditionPortComboBox(fm1, SelAx, cm_ope_port);

                    for (int order = 0; order < fm1.Par_Count[SelAx]; order++)
                    {
                        int paranum = fm1.Order[SelAx, order];
                        CheckPositioningSignalAttribute_sub(SelAx, paranum);
                    }
                }
            }
        }



        /// <summary>
        /// Refills cm_ope_port for the selected axis and shows the port named by the low 4 bits of
        /// mod_sub. When that port is not in the list, the raw name is still written to the text,
        /// so the stored value stays visible.
        /// </summary>
        private void Set_cm_ope_port(int mod_sub)
        {
            fm1.hPCL.SetPoditionPortComboBox(fm1, GetSelAx(), cm_ope_port);

            string PortName = MakePoditionSignal(mod_sub & 0xf);
            int SelIndex = FindPoditionSignal(cm_ope_port, PortName);

            cm_ope_port.SelectedItem = SelIndex;
            if (SelIndex == -1)
            {
                cm_ope_port.Text = PortName;
            }
            else
            {
                cm_ope_port.Text = cm_ope_port.Items[SelIndex].ToString();
            }

        }

        /// <summary>
        /// stim_sub packs its fields differently from GetDeviceInformation: ds is in bits 8–11, ax
        /// in bits 4–7 and pnum in bits 0–3. Example: 0x125 gives ds = 1, ax = 2, pnum = 5, which
        /// reads "1/Z/PORT5". cm_st_port is not refilled here; SetPortComboBox fills it.
        /// </summary>
        private void Set_cm_st_port(int stim_sub)
        {
            int ds = (stim_sub >> 8) & 0xf;
            int ax = ((stim_sub >> 4) & 0xf);
            int pnum = stim_sub & 0xf;
            string PortName = MakeStartSignal(ds,ax, pnum);
            int SelIndex = FindPoditionSignal(cm_st_port, PortName);

            cm_st_port.SelectedItem = SelIndex;
            if (SelIndex == -1)
            {
                cm_st_port.Text = PortName;
            }
            else
            {
                cm_st_port.Text = cm_st_port.Items[SelIndex].ToString();
            }
        }

        /// <summary>
        /// Returns "PORT0" to "PORT7" for pnum 0–7, and an empty string for any other value.
        /// </summary>
        public string MakePoditionSignal(int pnum)
        {
            string PortName = "";
            if ((pnum >= 0) && (pnum <= 7))
            {
                PortName = "PORT" + pnum.ToString();
            }
            return PortName;
        }

        /// <summary>
        /// Builds "ds/axis letter/PORTn" with the axis index mapped to X, Y, Z or U. Any field out
        /// of range (ds or ax outside 0–3, pnum outside 0–7) gives an empty string.
        /// </summary>
        public string MakeStartSignal(int ds, int ax, int pnum)
        {
            string[] SlaveName = { "X", "Y", "Z", "U" };
            string PortName = "";

            if ((ds >= 0) && (ds <= 3) && (ax >= 0) && (ax <= 3) && (pnum >= 0) && (pnum <= 7))
            {
                PortName = ds.ToString() + "/" + SlaveName[ax] + "/" + "PORT" + pnum.ToString();
            }
            return PortName;
        }


        private void SetPortComboBox()
        {
            fm1.hPCL.SetStartPortComboBox(fm1, cm_st_port);
        }

        /// <summary>
        /// Creates a hidden square picture box at the origin. Tag stores the display slot ax, which
        /// the mouse handlers read back through pb.Tag, and the name combines tt, ax and num.
        /// </summary>
        private PictureBox Add_PictureBox(string tt, int ax, int num)
        {
            PictureBox PB = new PictureBox();
            PB.Location = new Point(0, 0);
            PB.Size = new Size(DefaultTimeWidth, DefaultTimeWidth);
            PB.Tag = ax;
            PB.Name = tt + ax.ToString() + "_" + num.ToString();
            PB.Visible = false;
            return PB;
        }

        /// <summary>
        /// Records what is under the cursor before a click or a context menu. Delete is enabled
        /// only if the axis keeps at least one instruction afterwards. Example: Par_Count 3 with a
        /// three-instruction multi-selection disables Delete, while a two-instruction selection
        /// enables it. Paste is enabled only when the clipboard yields a non-empty parameter
        /// string.
        /// </summary>
        private void PB_Top_MouseDown(object sender, MouseEventArgs e)
        {
            if (AnimationFlag == true)
                return;

            PictureBox pb = (PictureBox)sender;
            // pb.Tag is the display slot, not the axis number; VerticalCursorAxis below is the
            // real axis used for searching orders.
            SelAx_move = PictureNum = SelPicture = Convert.ToInt32(pb.Tag);
            VerticalCursorAxis = fm1.NowSelAxis[SelAx_move];
            // 複数選択は選んだ軸のもの。別の軸では左クリックと同じく引き継がない
            if (VerticalCursorAxis != PreSelAxisNumber) MultSel = false;
            // 軸に1命令は残す (複数選択ならその数より多いときだけ削除できる)
            SpritMenu_Dell.Enabled = fm1.Par_Count[VerticalCursorAxis] <= (MultSel ? SelectNum : 1) ? false : true;
            int paranum = 0;
            SpritMenu_Past.Enabled = GetParamatorFromClipboard(ref paranum) == "" ? false : true;

            bool Invalid_view = true;
            // order_move and st_time_move are also read by contextMenuStrip1_Opened, so a
            // right-click menu acts on the instruction found here.
            order_move = SerchOrder(VerticalCursorAxis, e.X, ref st_time_move, ref Invalid_view);

            if (e.Button == MouseButtons.Left)
            {
                ST_Order = order_move;
                ST_StTime = st_time_move;

                // ST_x marks the start of a possible range drag and is set only inside the valid
                // view. ED_Order is reset so that a click with no movement is not taken as a
                // range.
                if (Invalid_view == false)
                {
                    ST_x = e.X;
                    ED_Order = -1;
                }
            }
        }

        /// <summary>
        /// Ends either a range drag, which zooms the view, or a click, which selects. A drag counts
        /// as a zoom only if its start and end hit two different, valid orders; otherwise the
        /// cursor lines are erased. After a zoom, SelectSearchFlag stays false and click selection
        /// is skipped. CursolCancel is cleared on every exit path except the early animation
        /// return.
        /// </summary>
        public void PB_Top_MouseUp(object sender, MouseEventArgs e)
        {
            if (AnimationFlag == true)
                return;
            bool SelectSearchFlag = true;
            if (ST_x != -1)
            {
                if ((ST_Order != ED_Order) && (ST_Order != -1) && (ED_Order != -1))
                {
                    SelectSearchFlag = false;
                    long width_ext_time_start;
                    long width_ext_time_end;

                    // Pixels become times through ValW from the current view start, and negative
                    // times are clamped to 0. Example: ST_x 100, ED_x 40, ValW 10, VC_Time_start
                    // 500 give 1500 and 900; these are swapped to a view of 900–1500 with width
                    // 600 and VC_Order_end = ST_Order.
                    width_ext_time_start = (long)(ST_x * ValW) + VC_Time_start;
                    width_ext_time_end = (long)(ED_x * ValW) + VC_Time_start;
                    if (width_ext_time_start < 0)
                    {
                        width_ext_time_start = 0;
                    }
                    if (width_ext_time_end < 0)
                    {
                        width_ext_time_end = 0;
                    }


                    long CurPtr;
                    if (width_ext_time_start < width_ext_time_end)
                    {
                        VC_Time_pre = VC_Time_start = CurPtr = width_ext_time_start;
                        VC_Time_end = width_ext_time_end;
                        VC_Order_end = ED_Order;
                    }
                    else
                    {
                        VC_Time_pre = VC_Time_start = CurPtr = width_ext_time_end;
                        VC_Time_end = width_ext_time_start;
                        VC_Order_end = ST_Order; ;
                    }
                    CrntWidthTime = VC_Time_end - VC_Time_start;
                    AdjustDot();
                    ReDrawWave(true);
                    FocusSelectWaveDelete(true);
                }
                else
                {
                    CursolDelete();
                }
                ST_x = -1;
            }

            if (SelectSearchFlag)
            {
                if (CursolCancel == false)
                {
                    if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
                    {

                        // Shift makes this click extend a range from the stored anchor instead of
                        // starting a new one.
                        bool MulSel = false;
                        if ((ModifierKeys & Keys.Shift) == Keys.Shift)
                        {
                            MulSel = true;
                        }

                        PictureBox pb = (PictureBox)sender;
                        fm1.NowSelAxis_num = Convert.ToInt32(pb.Tag);
                        SetLabelComboBox();
                        SelectNum = 1;
                        long st_time = 0;
                        int SelAx = GetSelAx();
                        bool Invalid_view = true;
                        int order = SerchOrder(SelAx, e.X, ref st_time, ref Invalid_view);

                        // A range needs the same axis as the anchor, a different and valid order,
                        // and Shift. The anchor fields are not updated in this branch, so later
                        // Shift-clicks still measure from the same anchor. st_time becomes the
                        // earlier of the two starts.
                        if ((PreSelAxisNumber == SelAx) && (PreOrder2 != order) && (MulSel) && (order >= 0))
                        {
                            MultSel = true;
                            long Work = st_time;
                            if (PreStTime < st_time)
                            {
                                st_time = PreStTime;
                            }
                            if (PreOrder2 < order)
                            {
                                // The span runs from the anchor's start to the end of the clicked
                                // instruction, with its notify time added. Example: anchor 2 at
                                // 1000, clicked order 5 starting at 4000 with c_TortalT 500 and
                                // c_NtExpectTime 100 gives 3600; SelectNum becomes 4 and the range
                                // starts at order 2.
                                AddDelTime = (uint)Work + fm1.CULCs[SelAx, fm1.Order[SelAx, order]].c_TortalT - (uint)PreStTime;
                                AddDelTime += (uint)fm1.CULCs[SelAx, fm1.Order[SelAx, order]].c_NtExpectTime;
                                SelectNum = order - PreOrder2 + 1;
                                order = PreOrder2;
                                DelOrder = PreOrder2;
                            }
                            else
                            {
                                // The clicked instruction comes before the anchor, so the span
                                // runs from the clicked start to the end of the anchor
                                // instruction, and the range starts at the clicked order.
                                AddDelTime = (uint)PreStTime + fm1.CULCs[SelAx, fm1.Order[SelAx, PreOrder2]].c_TortalT - (uint)Work;
                                AddDelTime += (uint)fm1.CULCs[SelAx, fm1.Order[SelAx, PreOrder2]].c_NtExpectTime;
                                SelectNum = PreOrder2 - order + 1;
                                DelOrder = order;
                            }
                        }
                        else
                        {
                            MultSel = false;
                            // 命令の無い所 (order -1) では時間を取らない
                            if (order >= 0)
                            {
                                AddDelTime = fm1.CULCs[SelAx, fm1.Order[SelAx, order]].c_TortalT;
                                AddDelTime += (uint)fm1.CULCs[SelAx, fm1.Order[SelAx, order]].c_NtExpectTime;
                            }
                            // A plain click makes this order the new anchor. This includes -1,
                            // which is also stored in OrderPoint.
                            PreSelAxisNumber = SelAx;
                            PreOrder = order;
                            PreOrder2 = order;
                            PreStTime = st_time;
                            fm1.OrderPoint[SelAx] = order;
                        }

                        if ((order >= 0) && (Invalid_view == false))
                        {
                            // FS_order, FS_StTime and FS_SelNum keep the focused range so it can
                            // be drawn again after the settings dialog closes.
                            FocusSelectWave(fm1.NowSelAxis_num, order, SelAx, st_time, SelectNum);
                            FS_order = order;
                            FS_StTime = st_time;
                            FS_SelNum = SelectNum;
                            fm1.Par_point[SelAx] = fm1.Order[SelAx, order];

                            // ReDrawFlag is held false while the fields are refilled and the error
                            // colour is applied, and is set back to true afterwards.
                            ReDrawFlag = false;
                            SetParaDatas();
                            SetErrorColor(SelAx, fm1.Order[SelAx, order], Highlight_Error);
                            ReDrawFlag = true;
                        }
                        else
                        {
                            FocusSelectWaveDelete(true);
                            CursolDelete();
                            FS_order = -1;
                            FS_StTime = 0;
                            FS_SelNum = 0;
                        }
                    }
                }
            }
            CursolCancel = false;

        }

        /// <summary>
        /// With no button held, tracks hovering and builds tooltips. While a left drag is in
        /// progress (ST_x set), it draws the two range cursor lines instead. Right-button moves are
        /// ignored.
        /// </summary>
        public void PB_Top_MouseMove(object sender, MouseEventArgs e)
        {
            if (AnimationFlag == true)
                return;

            if (e.Button == MouseButtons.Right)
            {
                return;
            }

            if (ST_x == -1)
            {
                PictureBox pb = (PictureBox)sender;
                SelAx_move = Convert.ToInt32(pb.Tag);
                long st_time = 0;
                int SelAx = fm1.NowSelAxis[SelAx_move];

                bool Invalid_view = true;
                int order = SerchOrder(SelAx, e.X, ref st_time, ref Invalid_view);
                // The hover marker is redrawn only when the hovered axis or order changes, and
                // only for a real instruction.
                if ((PreSelAxisNumber != SelAx) || (PreOrder != order))
                {
                    PreSelAxisNumber = SelAx;
                    PreOrder = order;
                    if (order >= 0)
                    {
                        SquareWave(SelAx_move, order, SelAx, st_time);
                    }
                }
                order_move = order;
                st_time_move = st_time;
                // Tooltip text is rebuilt only when the pointer has actually moved.
                if ((PreMove_x != e.X) || (PreMove_y != e.Y))
                {
                    string ss = "";
                    if ((order >= 0) && (Invalid_view == false))
                    {
                        int paranum = fm1.Order[SelAx, order_move];
                        if (!fm1.PAR[SelAx, paranum].ignore)
                        {
                            // An error description takes priority. Motion information is shown
                            // only when InformationOn is set and there is no error text, and
                            // ignored instructions show a fixed message instead.
                            ss = SetErrorColor(SelAx, paranum, No_Highlight_Error);


                            if (InformationOn)
                            {
                                if (ss == "")
                                {
                                    ss = GetMotionInformation(SelAx, order_move);
                                }
                            }
                        }
                        else
                        {
                            ss = "  " + fm1.Mess_str[fm1.Lng, 4] + " ";
                        }

                    }

                    // No tooltip is set while the control is running or when the text is empty, so
                    // the previous tooltip stays.
                    if (!fm1.ControlRunning)
                    {
                        if (ss != "")
                        {
                            toolTip1.SetToolTip(P_Pulse[SelAx_move, 6], ss);
                        }
                    }

                    PreMove_x = e.X;
                    PreMove_y = e.Y;
                }
            }
            else
            {
                bool Invalid_view = true;
                // The end of the range is searched on the axis where the drag started, whichever
                // picture the pointer is over now.
                ED_Order = SerchOrder(VerticalCursorAxis, e.X, ref ED_StTime, ref Invalid_view);


                if (Invalid_view == false)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (fm1.NowSelAxis[i] != -1)
                        {
                            PictureBox PB = P_Pulse[i, 6];
                            // A fresh bitmap with just the two lines replaces each slot's overlay
                            // image, and the previous image is disposed first. ED_x is updated
                            // only inside the valid view, so MouseUp uses the last valid position.
                            Bitmap img = new Bitmap(PB.Width, PB.Height);

                            Graphics g = Graphics.FromImage(img);
                            Pen p = new Pen(Color.MediumTurquoise, 1);
                            g.DrawLine(p, ST_x, 1, ST_x, PB.Height);
                            g.DrawLine(p, e.X, 1, e.X, PB.Height);
                            p.Dispose();
                            g.Dispose();
                            PB.Image?.Dispose();
                            PB.Image = img;
                            ED_x = e.X;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes the instruction under the pointer both the selection and the anchor when the
        /// context menu opens. An active multi-selection keeps its DelOrder, SelectNum and
        /// AddDelTime, so Delete and Copy act on the whole range. Over empty space, the focus is
        /// cleared and nothing further is set.
        /// </summary>
        private void contextMenuStrip1_Opened(object sender, EventArgs e)
        {
            fm1.NowSelAxis_num = SelAx_move;
            int SelAx = GetSelAx();
            PreSelAxisNumber = SelAx;
            PreOrder = PreOrder2 = order_move;
            PreStTime = st_time_move;

            fm1.OrderPoint[SelAx] = order_move;
            // 命令の無い所 (order_move -1) では選ぶ命令がない (左クリックと同じく入力欄も閉じる)
            if (order_move < 0) { FocusSelectWaveDelete(true); return; }
            if (MultSel == false)
            {
                FocusSelectWave(fm1.NowSelAxis_num, order_move, SelAx, st_time_move, 1);
                int SelOrder = fm1.Order[SelAx, order_move];

                AddDelTime = fm1.CULCs[SelAx, SelOrder].c_TortalT;
                AddDelTime += (uint)fm1.CULCs[SelAx, SelOrder].c_NtExpectTime;

                DelOrder = order_move;
                SelectNum = 1;
            }
            fm1.Par_point[SelAx] = fm1.Order[SelAx, order_move];
            SetParaDatas();
        }

        /// <summary>
        /// Busy-waits for tim milliseconds by polling a Stopwatch, so it keeps the calling thread
        /// running without yielding for the whole wait.
        /// </summary>
        private void High_Sleep(int tim)
        {
            Stopwatch sw;
            sw = new Stopwatch();
            sw.Restart();

            TimeSpan ts;
            ts = sw.Elapsed;
            while (ts.TotalMilliseconds < tim)
            {
                ts = sw.Elapsed;
            }
            sw.Stop();
        }
        /// <summary>
        /// Animates an insertion (Action_del false) or a deletion over 10 frames by widening or
        /// shrinking the visible time span in steps of TimeUnit. Example: AddDelTime 1000 gives
        /// TimeUnit 90 and a remainder of 10; the frames add 900, and the final call adds 90 + 10,
        /// reaching exactly 1000. Deletion uses the same figures with negative signs. AnimationFlag
        /// keeps the mouse handlers idle, because DoEvents processes input between frames.
        /// </summary>
        private void AddWaveAnimation(int nextOrder)
        {
            AnimationFlag = true;
            FocusSelectWaveDelete(true);
            CursolDelete();

            long width_w = CrntWidthTime;

            uint AnimeCnt = 10;   //挿入する時はdev数に関係ない
            long TimeUnit = 0;
            long MaxAxisTime = 0;//ST_Time_max
            long AddDelTimex = 0;

            PreCulc_AddWaveTime(ref width_w, ref TimeUnit, ref MaxAxisTime, AnimeCnt, ref AddDelTimex);
            long angle_time = PreStTime + TimeUnit;

            for (int j = 0; j < AnimeCnt; j++)
            {
                CrntWidthTime = Culc_AddWaveTime(ref width_w, TimeUnit, MaxAxisTime, 0);
                VC_Time_end = VC_Time_start + CrntWidthTime;
                AdjustDot();

                // j2 counts only assigned slots, so the P_Pulse rows are filled in a compacted
                // order.
                for (int i = 0, j2 = 0; i < 4; i++)
                {
                    if (fm1.NowSelAxis[i] >= 0)
                    {
                        int SelAx = fm1.NowSelAxis[i];

                        DrawWave(P_Pulse[j2, 1], SelAx);
                        Highlight_ErrorWave(P_Pulse[j2, 3], SelAx);
                        j2++;
                    }
                }
                // The selection marker follows the new block only when inserting; with Add_Behind
                // it slides one TimeUnit per frame.
                if (!Action_del)
                {
                    FocusSelectWave(fm1.NowSelAxis_num, nextOrder, GetSelAx(), angle_time, 1);
                }
                SubAddDelTime = (uint)(SubAddDelTime + TimeUnit);

                if (Add_Behind == true)
                {
                    angle_time += TimeUnit;
                }
                High_Sleep(30);

                Application.DoEvents();
            }
            // After inserting with Add_Behind, the anchor start moves by the full inserted time,
            // because AddEditSpace placed the new block ahead of the selected instruction.
            if ((Add_Behind == true) && !Action_del)
            {
                PreStTime += AddDelTime;
            }
            CrntWidthTime = Culc_AddWaveTime(ref width_w, TimeUnit, MaxAxisTime, AddDelTimex);
            VC_Time_end = VC_Time_start + CrntWidthTime;

            // Only this slot's total time changes; the overall maximum is then found again from
            // all slots.
            if (!Action_del)
            {
                CrntAxisTime[PictureNum] = CrntAxisTime[PictureNum] + AddDelTime;
            }
            else
            {
                CrntAxisTime[PictureNum] = CrntAxisTime[PictureNum] - AddDelTime;
            }

            Serch_CrntMaxTime();
            AdjustDot();
            ClearMoveItem();
            AnimationFlag = false;
        }

        /// <summary>
        /// Sets up the animation. The working width starts from the slot's content end if that lies
        /// inside the view, and otherwise from the view width. The step is AddDelTime / (DevCnt +
        /// 1) and the remainder goes to AddDelTimeX; both are negated when deleting. MaxAxisTime is
        /// the longest time among the other assigned slots, or this slot's own time if none exceeds
        /// 0.
        /// </summary>
        private void PreCulc_AddWaveTime(ref long WorkWidthTime, ref long TimeUnit, ref long MaxAxisTime, uint DevCnt, ref long AddDelTimeX)
        {
            if (CrntAxisTime[PictureNum] < VC_Time_end)
            {
                WorkWidthTime = CrntAxisTime[PictureNum]; ;
            }
            else
            {
                WorkWidthTime = CrntWidthTime;
            }

            TimeUnit = AddDelTime / (DevCnt + 1);
            AddDelTimeX = AddDelTime - (TimeUnit * (DevCnt + 1));

            if (!Action_del)
            {
                // SubAddDelTime starts at one step when inserting. When deleting, it starts at
                // AddDelTime minus one step.
                SubAddDelTime = (uint)TimeUnit;
            }
            else
            {
                TimeUnit = 0 - TimeUnit;
                AddDelTimeX = 0 - AddDelTimeX;
                SubAddDelTime = (uint)(AddDelTime + TimeUnit);
            }

            MaxAxisTime = 0;
            int CrntMaxAx = PictureNum;

            for (int i = 0; i < 4; i++)
            {
                int SelAx = fm1.NowSelAxis[i];
                if (SelAx != -1)
                {
                    if (i != PictureNum)
                    {
                        if (MaxAxisTime < CrntAxisTime[i])
                        {
                          MaxAxisTime = CrntAxisTime[i];
                          CrntMaxAx = i;
                        }
                    }
                }
            }
            MaxAxisTime = CrntAxisTime[CrntMaxAx];

        }

        /// <summary>
        /// Adds one step plus the given remainder to the working width and returns the new view
        /// width. Inserting never shrinks the view below CrntWidthTime. Deleting never shrinks it
        /// below the longest other axis, so that axis stays fully visible.
        /// </summary>
        private long Culc_AddWaveTime(ref long WorkWidthTime, long TimeUnit, long MaxAxisTime, long AddDelTimeX)
        {
            long width_ExtW = 0;
            WorkWidthTime = WorkWidthTime + TimeUnit + AddDelTimeX;

            if (!Action_del)
            {
                width_ExtW = CrntWidthTime;
                if (CrntWidthTime < WorkWidthTime)
                {
                    width_ExtW = WorkWidthTime;
                }
            }
            else
            {
                width_ExtW = MaxAxisTime;
                if (MaxAxisTime <= WorkWidthTime)
                {
                    width_ExtW = WorkWidthTime;
                }
            }
            return width_ExtW;
        }

        /// <summary>
        /// Moves the view end by however much this slot's total time changed. If the view already
        /// reached past the content, the new end is the content's new end, but never less than the
        /// old view end. Example: view end 8000, content 6000, growth 1000 gives 7000, which is
        /// raised to 8000. A view end of 5000 with a change of -500 gives 4500.
        /// </summary>
        private void AdjustDrawTime(uint first, uint next)
        {
            long pre_view_end = VC_Time_end;
            long pre_Time_max = CrntAxisTime[PictureNum];

            CulcMaxTime(true); //new Max
            long Delta = CrntAxisTime[PictureNum] - pre_Time_max;

            long endx = pre_view_end + Delta;
            if (pre_view_end > pre_Time_max)
            {
                endx = pre_Time_max + Delta;
                if (endx < pre_view_end)
                {
                    endx = pre_view_end;
                }
            }
            VC_Time_end = endx;
            CrntWidthTime = VC_Time_end - VC_Time_start;
        }
        /// <summary>
        /// Animates an insertion, recomputes the maximum time, redraws, and selects the instruction
        /// at nextOrder at PreStTime, which the animation has already adjusted.
        /// </summary>
        private void InsertParaBlock(int nextOrder)
        {
            Action_del = false;
            AddWaveAnimation(nextOrder);

            CulcMaxTime_sub();
            ReDrawWave(true);
            FocusSelectWave(fm1.NowSelAxis_num, nextOrder, GetSelAx(), PreStTime, 1);
        }

        private void SpritMenyu_Add_Pre_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            int tag = Convert.ToInt32(tsmi.Tag);
            // The menu item's Tag picks the placement: 0 places the new block ahead of the
            // selection, any other value after it. A blank instruction uses fm1.def_rmv as its
            // animated width.
            int nextOrder = AddEditSpace(1, tag, "", 0);

            // The timings are recalculated before the animation so the redrawn waves already
            // include the new instruction.
            SettingFirst_All(false, false);
            Culc_and_Text();
            InsertParaBlock(nextOrder);
        }

        private void SpritMenu_Dell_Click(object sender, EventArgs e)
        {
            // The selected range goes to the clipboard first, so Delete also works as a cut. The
            // animation runs while the entries still exist, and DellEditSpace removes them
            // afterwards.
            Action_del = true;
            ToClipboard(DelOrder, SelectNum);
            AddDellCnt = SelectNum;
            AddDelPoint = DelOrder;

            AddWaveAnimation(DelOrder);

            DellEditSpace(SelectNum);

            SettingFirst_All(false, true);
            CulcMaxTime_sub();
            AdjustDot();
            Culc_and_Text();
            ReDrawWave(true);
            FocusSelectWaveDelete(true);
        }

        private void SpritMenu_Copy_Click(object sender, EventArgs e)
        {
            ToClipboard(DelOrder, SelectNum);
        }


        /// <summary>
        /// After pasting, the whole view is redrawn if it spans from 0 to the maximum time;
        /// otherwise only the backgrounds are redrawn.
        /// </summary>
        private void SpritMenu_Past_Pre_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            int tag = Convert.ToInt32(tsmi.Tag);

            FromClipboard(tag);

            SettingFirst_All(false, true);
            CursolDelete();

            if ((VC_Time_start == 0) && (VC_Time_end == CrntMaxTime))
            {
                AllViewDraw();
            }
            else
            {
                DrawBackAll();
            }
        }

        private void SpritMenu_RegisterParts_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            int tag = Convert.ToInt32(tsmi.Tag);

            // 取消し時に前回の部品を挿入しないよう空にしておく
            PartsBuff = "";
            // The management dialog is created once and reused until it is disposed. ShowDialog is
            // modal, so PartsBuff is read only after the dialog closes.
            if (fm1.hRM == null || fm1.hRM.IsDisposed)
            {
                fm1.hRM = new Renv_management(fm1);
                fm1.hRM.Owner = this;
                fm1.hRM.type = tag;
                fm1.hRM.Extension = ".pts";
                fm1.hRM.ShowDialog();
            }
            else
            {
                fm1.hRM.type = tag;
                fm1.hRM.Extension = ".pts";
                fm1.hRM.ShowDialog();
            }

            // Only tags of 20 or more insert a part. The buffer begins with an instruction count
            // and a total time; a word that fails to parse leaves 0, and then nothing is inserted.
            // Because a buffer is given, AddEditSpace keeps this parsed time as the animation
            // width.
            if (tag >= 20)
            {
                int SelAx = tag - 20;
                int nPointer = 0;
                int Number = 0;
                string intWk = GetWordFromBuff(PartsBuff, ref nPointer);
                int.TryParse(intWk, out Number);

                AddDelTime = 0;

                intWk = GetWordFromBuff(PartsBuff, ref nPointer);
                uint.TryParse(intWk, out AddDelTime);
                if ((Number > 0) && (AddDelTime != 0))
                {
                    // The value tag − 20 is passed as AddEditSpace's placement argument, where 0
                    // places the block ahead of the selection and any other value after it.
                    int nextOrder = AddEditSpace(Number, SelAx, PartsBuff, nPointer);
                    InsertParaBlock(nextOrder);
                }
            }
        }

        /// <summary>
        /// Opens the settings for the selected axis only. Afterwards it refills the start-port
        /// combo, runs the position and start signal checks, recomputes all registers, and restores
        /// the previous focus from the FS_ fields.
        /// </summary>
        private void SpritMenu_Setting_Click(object sender, EventArgs e)
        {
            int SelAx = GetSelAx();
            fm1.SetRenvAxis = SelAx;
            fm1.SetRenvByAll = false;
            fm1.LaunchRenvSet();

            SetPortComboBox();
            ChekPoditionSignalExist_all();
            CheckStartSignalAttribute_all();


            AllCulcregs();

            ReSizeForm();
            AdjustDot();
            DrawBackAll();
            FocusSelectWave(fm1.NowSelAxis_num, FS_order, GetSelAx(), FS_StTime, FS_SelNum);
            SetParaDatas();
        }

        /// <summary>
        /// Inserts AddNum instructions into the selected axis's order table and returns the order
        /// index of the instruction that was selected. Example: orders [A,B,C] with B selected and
        /// AddNum 1. Placement 0 gives [A,N,B,C] and returns 2; any other value gives [A,B,N,C] and
        /// returns 1.
        /// </summary>
        private int AddEditSpace(int AddNum, int AddBehind, string buffer, int BuffNum)
        {

            AddDellCnt = AddNum;
            if (buffer == "")
            {
                AddDelTime = fm1.def_rmv;
            }

            int SelAx = GetSelAx();
            int setnum = fm1.Par_Count[SelAx];

            int SelectPointer = fm1.OrderPoint[SelAx];

            // The combined count must stay below 2000. Example: 1997 + 2 is accepted, but 1998 + 2
            // only shows the error.
            if ((setnum + AddNum) >= 2000)
            {
                MessageBox.Show(fm1.Mess_str[fm1.Lng, 5], "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                int j2 = SelectPointer;
                int j = j2;
                int AddNum2 = AddNum;

                if (AddBehind == 0)
                {   // Behind              
                    Add_Behind = true;
                    AddDelPoint = SelectPointer;
                    j2--;
                    // With placement 0, the new entries take over the selected index, and
                    // OrderPoint follows the old selection to its shifted position.
                    SelectPointer = (fm1.OrderPoint[SelAx] + AddNum);
                    fm1.OrderPoint[SelAx] = SelectPointer;
                }
                else
                {    //Pre
                    Add_Behind = false;
                    AddDelPoint = SelectPointer + 1;
                    j++;
                }

                int SelOrder = setnum - 1;
                // Moves every order entry after j2 up by AddNum, starting from the top so that no
                // entry is overwritten before it is copied.
                while (SelOrder > j2)
                {
                    fm1.Order[SelAx, SelOrder + AddNum2] = fm1.Order[SelAx, SelOrder];
                    SelOrder--;
                }


                for (int i = 0; i < AddNum; i++)
                {
                    // Each new instruction takes a free parameter slot, which is marked used. The
                    // loop stops at the first slot search that fails.
                    int freenum = SearchFreeParametorNumber(SelAx);
                    if (freenum == -1)
                    {
                        MessageBox.Show(fm1.Mess_str[fm1.Lng, 5] + " (bool)", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        break;
                    }

                    fm1.Order[SelAx, j] = freenum;
                    fm1.FreeOrder[SelAx, freenum] = true;

                    fm1.Par_Count[SelAx]++;

                    if (buffer == "")
                    {
                        // A blank instruction copies exc and port from the entry at j2, which is
                        // just before the new block. At the very front (j2 < 0), it falls back to
                        // def_exc and the axis's configured port.
                        byte preexc = fm1.def_exc;
                        byte preport = (byte)fm1.RENV[SelAx].port;
                        if (j2 >= 0)
                        {
                            int p = fm1.Order[SelAx, j2];
                            preexc = fm1.PAR[SelAx, p].exc;
                            preport = fm1.PAR[SelAx, p].port;
                        }
                        fm1.Clear_parameter(SelAx, freenum, preexc, preport);
                    }
                    else
                    {
                        // Set_parameter advances BuffNum, so each new instruction reads the next
                        // record in the buffer; its registers are then computed from those values.
                        Set_parameter(SelAx, freenum, buffer, ref BuffNum);
                        fm1.hPCL.CulcRegs(fm1, SelAx, freenum);
                    }
                    if (i == 0)
                    {
                        fm1.Par_point[SelAx] = freenum;
                    }
                    j++;
                }
            }

            // The current parameter becomes the one at the returned order index, which is the
            // instruction that was selected before the insert.
            fm1.Par_point[SelAx] = fm1.Order[SelAx, SelectPointer];

            return SelectPointer;
        }

        /// <summary>
        /// Fills a parameter record from successive words of the buffer, advancing BuffNum past
        /// each word. The field order here is the record layout the buffer must follow. The first
        /// word is skipped.
        /// </summary>
        private void Set_parameter(int SelAx, int ParaNum, string buffer, ref int BuffNum)
        {
            GetWordFromBuff(buffer, ref BuffNum);   //Get LineID

            fm1.PAR[SelAx, ParaNum].mod = (byte)Str2Int(GetWordFromBuff(buffer, ref BuffNum));
            fm1.PAR[SelAx, ParaNum].mod_sub = (uint)Str2Int(GetWordFromBuff(buffer, ref BuffNum));
            fm1.PAR[SelAx, ParaNum].InterNum = Str2Int(GetWordFromBuff(buffer, ref BuffNum));
            fm1.PAR[SelAx, ParaNum].stim = (byte)Str2Int(GetWordFromBuff(buffer, ref BuffNum));
            fm1.PAR[SelAx, ParaNum].stim_sub = (uint)Str2Int(GetWordFromBuff(buffer, ref BuffNum));
            fm1.PAR[SelAx, ParaNum].stim_sub2 = (uint)Str2Int(GetWordFromBuff(buffer, ref BuffNum));
            fm1.PAR[SelAx, ParaNum].exc = (byte)Str2Int(GetWordFromBuff(buffer, ref BuffNum));
            fm1.PAR[SelAx, ParaNum].label = GetWordFromBuff(buffer, ref BuffNum);
            fm1.PAR[SelAx, ParaNum].comm = GetWordFromBuff(buffer, ref BuffNum);
            fm1.PAR[SelAx, ParaNum].cw = Str2Bool(GetWordFromBuff(buffer, ref BuffNum));
            fm1.PAR[SelAx, ParaNum].line = Str2Int(GetWordFromBuff(buffer, ref BuffNum));
            fm1.PAR[SelAx, ParaNum].rmv = (uint)Str2Int(GetWordFromBuff(buffer, ref BuffNum));
            fm1.PAR[SelAx, ParaNum].fl = (uint)Str2Int(GetWordFromBuff(buffer, ref BuffNum));
            fm1.PAR[SelAx, ParaNum].fh = (uint)Str2Int(GetWordFromBuff(buffer, ref BuffNum));
            fm1.PAR[SelAx, ParaNum].AccT = (uint)Str2Int(GetWordFromBuff(buffer, ref BuffNum));
            fm1.PAR[SelAx, ParaNum].DecT = (uint)Str2Int(GetWordFromBuff(buffer, ref BuffNum));
            fm1.PAR[SelAx, ParaNum].push = (uint)Str2Int(GetWordFromBuff(buffer, ref BuffNum));
            fm1.PAR[SelAx, ParaNum].jump = Str2Bool(GetWordFromBuff(buffer, ref BuffNum));
            fm1.PAR[SelAx, ParaNum].jump_tims = Str2Int(GetWordFromBuff(buffer, ref BuffNum));
            fm1.PAR[SelAx, ParaNum].jumpTo = GetWordFromBuff(buffer, ref BuffNum);
            fm1.PAR[SelAx, ParaNum].notify = Str2Bool(GetWordFromBuff(buffer, ref BuffNum));
            fm1.PAR[SelAx, ParaNum].notifyNum = (byte)Str2Int(GetWordFromBuff(buffer, ref BuffNum));
            fm1.PAR[SelAx, ParaNum].port = (byte)Str2Int(GetWordFromBuff(buffer, ref BuffNum));
            fm1.PAR[SelAx, ParaNum].ignore = Str2Bool(GetWordFromBuff(buffer, ref BuffNum));
            fm1.PAR[SelAx, ParaNum].no_dat = (uint)Str2Int(GetWordFromBuff(buffer, ref BuffNum));
        }
    }


}
