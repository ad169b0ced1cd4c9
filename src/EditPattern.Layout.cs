/*
 * Lays out the pattern editor and draws each displayed axis's row. ReSizeForm stacks the menu, the
 * wave panel, the time labels, the scrollbar and the message panel, and gives each of the
 * fm1.UseAxis rows seven stacked picture boxes plus a side label box. SettingSize derives the
 * vertical geometry of the header, wave band and port text rows from the row height, and AdjustDot
 * derives the pixel-to-time and pixel-to-speed scales. Drawback and DrawTate paint using those
 * values. The window size is saved to and restored from mofp.ini, and AddTime, GetSomeValue and
 * GetTopSpeed take linked (mod 4) steps' values from the linked step.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Detail_Motion
{
    public partial class EditPattern : Form
    {
        //--------------------------------
        //  パターン編集選択削除
        //--------------------------------
        private void DellEditSpace(int DelNum)
        {
            // Removes DelNum steps of the selected axis, starting at play position DelOrder. Their
            // parameter slots are first marked free in FreeOrder, then later Order entries shift
            // down and Par_Count shrinks. The marking must come first because the shift overwrites
            // those entries. For example, Order [5,2,7,9] with DelOrder 1 and DelNum 2 frees slots
            // 2 and 7 and leaves [5,9].
            int Selax = GetSelAx();
            int MaxOrder = fm1.Par_Count[Selax];

            int from = DelOrder;
            int to = from;
            int range = from + DelNum;
            int size = MaxOrder - from - DelNum;
            for (int i = 0; i < DelNum; i++)
            {
                fm1.FreeOrder[Selax, fm1.Order[Selax, from++]] = false;
            }
            from = DelOrder;
            to = from;
            range = from + DelNum;
            for (int i = 0; i < size; i++)
            {
                fm1.Order[Selax, from++] = fm1.Order[Selax, range++];
            }

            fm1.Par_Count[Selax] = MaxOrder - DelNum;
        }

        // 開始時間から対象波形を探す
        private int SerchOrder(int SelAx, int px, ref long st_time, ref bool OutFlame)
        {
            OutFlame = false;
            int ord = -1;
            int SkipCnt = 0;
            // The pixel is turned into a time: px times ValW (ms per pixel), rounded up, plus the
            // view start. For example, ValW 2, px 10 and start 100 give 120; with steps of 50 ms
            // each, the end times are 50, 100, 150, so index 2 is hit with st_time 100.
            long SrchTime = (long)(Math.Ceiling(px * ValW)) + VC_Time_start;
            long tm = 0;

            for (int i = 0; i < fm1.Par_Count[SelAx]; i++)
            {
                int op = fm1.Order[SelAx, i];

                if (!fm1.PAR[SelAx, op].ignore || ck_ShowIgnore.Checked)
                {
                    st_time = tm;
                    AddTime(SelAx, op, ref tm);
                    if (SrchTime <= tm)
                    {
                        ord = i;
                        break;
                    }
                }
                else
                {
                    // Counts the hidden ignored steps passed before the hit, so JumpOder becomes
                    // the position among visible steps.
                    SkipCnt += fm1.PAR[SelAx, op].ignore ? 1 : 0;
                }
            }
            // 最大周波数を超えている場合
            if (ord == -1)
            {
                ord = fm1.Par_Count[SelAx] - 1;
                OutFlame = true;
            }
            JumpOder = ord - SkipCnt;

            return ord;
        }

        //------------------------------------
        //  各パネルやピクチャーサイズ調整
        //------------------------------------
        private void AdjustFormSize()
        {
            // fg stays true only if mofp.ini reads without error, its directory equals fm1.CurDir,
            // its screen count equals ScreenCnt and every stored screen bound matches SX/SY.
            // Otherwise the window gets 760x530 and PcDiff is set, so the size is rewritten on
            // close.
            bool fg = true;

            ResizeFlag = false;
            if (System.IO.File.Exists("mofp.ini"))       // File Exsit?
            {
                int[,] sx = new int[20, 2];
                int[,] sy = new int[20, 2];
                int scnt = 0;
                string dir = "";
                PcDiff = false;
                SizeFull = false;
                System.IO.StreamReader sr = null;
                try
                {
                    sr = new System.IO.StreamReader("mofp.ini", System.Text.Encoding.Default);
                    // Skips the 15 comment lines plus the saved Top and Left, which are not used.
                    for (int i = 0; i < 17; i++)
                    {
                        sr.ReadLine();
                    }

                    this.Height = int.Parse(sr.ReadLine());
                    this.Width = int.Parse(sr.ReadLine());
                    dir = sr.ReadLine();
                    string winmode;
                    winmode = sr.ReadLine();
                    if (winmode == "full")
                    {
                        SizeFull = true;
                    }
                    // Skips the screen-count header line.
                    sr.ReadLine();
                    scnt = int.Parse(sr.ReadLine());
                    // sx and sy hold 20 entries; a larger stored count throws, and the catch below
                    // then applies the default size.
                    for (int k = 0; k < scnt; k++)
                    {
                        sx[k, 0] = int.Parse(sr.ReadLine());
                        sx[k, 1] = int.Parse(sr.ReadLine());
                        sy[k, 0] = int.Parse(sr.ReadLine());
                        sy[k, 1] = int.Parse(sr.ReadLine());

                        if ((sx[k, 0] != SX[k, 0]) || (sx[k, 1] != SX[k, 1]) || (sy[k, 0] != SY[k, 0]) || (sy[k, 1] != SY[k, 1]))
                        {
                            fg = false;
                        }
                    }

                    sr.Close();
                    sr.Dispose();

                    // フォルダパスやモニタ数が異なる場合初期化
                    if ((dir != fm1.CurDir) || (scnt != ScreenCnt))
                    {
                        fg = false;
                    }
                }
                catch
                {
                    sr?.Close();
                    fg = false;
                }
            }
            else
            {
                fg = false;
            }

            // 画面が見切れたらサイズ初期化(これでメッセージ画面は不要)
            if (fg == false)
            {
                this.Height = 530;
                this.Width = 760;
                PcDiff = true;
                SizeFull = false;
            }

            // The operation message panel takes the start-port panel's position.
            p_Ope_message.Top = p_st_port.Top;
            p_Ope_message.Left = p_st_port.Left;
            ReSizeForm();
            AdjustDot();
            DrawBackAll();
            // ResizeFlag stays false during this setup, so EditPattern_Resize does nothing while
            // Height and Width are being assigned.
            ResizeFlag = true;
        }

        private void ReSizeForm()
        {

            // Vertical stack: menu strip, p_menyu, panel1 for the waves, the l_top/l_last time
            // labels, hScrollBar1, then panel2 with height MessP_H. panel1 takes whatever height
            // is left.
            p_menyu.Top = menuStrip1.Height;
            p_menyu.Left = 1;
            p_menyu.Height = MenyuHeigh + 2;
            p_menyu.Width = ClientSize.Width-2;
            p_zoom.Top = 1;
            p_zoom.Left = p_menyu.Width - p_zoom.Width - 3;

            p_ignore.Top = 1;
            p_ignore.Left = p_zoom.Left - p_ignore.Width - 2;

            panel1.Top = p_menyu.Top + p_menyu.Height;
            panel1.Left = 1;
            panel1.Width = p_menyu.Width;
            panel1.Height = ClientSize.Height - menuStrip1.Height - p_menyu.Height - hScrollBar1.Height - MessP_H - l_top.Height - 1;

            l_top.Top = panel1.Top + panel1.Height;
            l_top.Left = Yoko;
            l_last.Top = l_top.Top;
            l_last.Left = panel1.Width - l_last.Width;
            hScrollBar1.Top = l_top.Top + l_top.Height;
            hScrollBar1.Left = Yoko+1;
            hScrollBar1.Width = panel1.Width - Yoko;
            panel2.Top = hScrollBar1.Top + hScrollBar1.Height;
            panel2.Left = 1;
            panel2.Width = panel1.Width;
            panel2.Height = MessP_H;

            //------------
            //  波形描画
            //------------
            int Now_Width = Yoko - 1;
            int Now_Heigh = -1;
            int dis_width = panel1.Width - Yoko - 1;
            // Row height is panel1's height divided by UseAxis in whole pixels, and panel1 is then
            // cut to an exact multiple. For example, 403 px with 4 axes gives 100-px rows and a
            // 400-px panel. Layer 0 of each row is placed down panel1 starting at -1; layers 1–6
            // all get 0,0 and the same size.
            int W_Height = panel1.Height/fm1.UseAxis;   // 描画する波形の高さ

            panel1.Height = W_Height * fm1.UseAxis;
            SettingSize(W_Height);      // テキスト座標の再計算（波形高さ幅に依存するため）

            for (int i = 0; i < fm1.UseAxis; i++)
            {
                P_Pulse[i, 0].Top = Now_Heigh;
                P_Pulse[i, 0].Left = Now_Width;
                P_Pulse[i, 0].Width = dis_width;
                P_Pulse[i, 0].Height = W_Height;
                P_Pulse[i, 1].Top = 0;
                P_Pulse[i, 1].Left = 0;
                P_Pulse[i, 1].Width = dis_width;
                P_Pulse[i, 1].Height = W_Height;
                P_Pulse[i, 2].Top = 0;
                P_Pulse[i, 2].Left = 0;
                P_Pulse[i, 2].Width = dis_width;
                P_Pulse[i, 2].Height = W_Height;
                P_Pulse[i, 3].Top = 0;
                P_Pulse[i, 3].Left = 0;
                P_Pulse[i, 3].Width = dis_width;
                P_Pulse[i, 3].Height = W_Height;
                P_Pulse[i, 4].Top = 0;
                P_Pulse[i, 4].Left = 0;
                P_Pulse[i, 4].Width = dis_width;
                P_Pulse[i, 4].Height = W_Height;
                P_Pulse[i, 5].Top = 0;
                P_Pulse[i, 5].Left = 0;
                P_Pulse[i, 5].Width = dis_width;
                P_Pulse[i, 5].Height = W_Height;
                P_Pulse[i, 6].Top = 0;
                P_Pulse[i, 6].Left = 0;
                P_Pulse[i, 6].Width = dis_width;
                P_Pulse[i, 6].Height = W_Height;

                P_Tate[i].Top = Now_Heigh;
                P_Tate[i].Left = -1;
                P_Tate[i].Width = Yoko+1;
                P_Tate[i].Height = P_Pulse[i, 0].Height;

                Now_Heigh = Now_Heigh + W_Height;
            }

            //------------------------
            // パラメータパネルの描画
            //------------------------
            int va1 = 0 - P_marker_1.Width;
            int va2 = p_bt.Width;      // 実験択パネル
            int va3 = Parameter_panel[0].Width;    // 左パラメータパネル
            int va5 = Parameter_panel[0].Width - P_marker_1.Width;    // 選択波形左パラメータパネル
            int va6 = Parameter_panel[0].Width - P_marker_2.Width;    // 選択波形右パラメータパネル
            int va7 = Parameter_panel[0].Width;    // メッセージ
            int zamax = panel2.Width;
            // Chooses how many selected-wave parameter panels fit in panel2. The result is 2 when
            // panels 0–2, p_bt and the message area fit, or when the looser second test passes; 1
            // when only one selection panel fits; otherwise 0. Because va1 starts as minus
            // P_marker_1's width, subtracting it adds that width. Each branch leaves in va1 the
            // width left for rtx_message.
            if ((zamax - (va2 + va3 + va5 + va6 + va7) - va1) >= 0)
            {
                Parameter_View = 2;
                Parameter_panel[1].Width = va5;     // 選択波形左パラメータ
                Parameter_panel[2].Width = va6;     // 選択波形右パラメータ
                Parameter_panel[1].Left = Parameter_panel[0].Left + Parameter_panel[0].Width; // 位置調整
                Parameter_panel[2].Left = Parameter_panel[1].Left + Parameter_panel[1].Width;
                va1 = panel2.Width - (Parameter_panel[2].Left + Parameter_panel[2].Width);
            }
            else if ((zamax - (va2 + va3 + va3 + va6) - va1 + 30) >= 0)
            {
                Parameter_View = 2;
                Parameter_panel[1].Width = va5;     // 選択波形左パラメータ
                Parameter_panel[2].Width = va6;     // 選択波形右パラメータ
                Parameter_panel[1].Left = Parameter_panel[0].Left + Parameter_panel[0].Width; // 位置調整
                Parameter_panel[2].Left = Parameter_panel[1].Left + Parameter_panel[1].Width;
                va1 = panel2.Width - (Parameter_panel[2].Left + Parameter_panel[2].Width);
            }
            else if ((zamax - (va2 + va3 + va5) - va1) >= 0)
            {
                Parameter_View = 1;
                Parameter_panel[1].Width = va5;     // 選択波形パラメータ
                Parameter_panel[2].Width = Parameter_panel[1].Width;     // 選択波形パラメータ
                Parameter_panel[1].Left = Parameter_panel[0].Left + Parameter_panel[0].Width; // 位置調整
                Parameter_panel[2].Left = Parameter_panel[1].Left;
                va1 = panel2.Width - (Parameter_panel[1].Left + Parameter_panel[1].Width);
            }
            else
            {
                Parameter_View = 0;
                Parameter_panel[1].Left = 28;   // 見えなくする。（全コントロールが表示された状態で）
                Parameter_panel[1].Width = Parameter_panel[0].Width;
                Parameter_panel[2].Left = 28;
                Parameter_panel[2].Width = Parameter_panel[1].Width;
                va1 = panel2.Width - (Parameter_panel[0].Left + Parameter_panel[0].Width);
            }

            // Panel visibility is rebuilt only when the layout level changes.
            if (Pre_Parameter_View != Parameter_View)
            {
                AdjustViewNum();
                Pre_Parameter_View = Parameter_View;
                View_ParameterPanel(ViewParaPanel);
            }
            rtx_message.Left = Parameter_panel[2].Left + Parameter_panel[2].Width;
            rtx_message.Width = va1;
            rtx_message.Height = Parameter_panel[0].Height;

            SetUseAxisPictureBox();
        }

        private void AdjustViewNum()
        {
            // When the level grows, ViewParaPanel is raised to at least the new level; when it
            // shrinks, ViewParaPanel is set to it.
            if (Pre_Parameter_View < Parameter_View)
            {
                if (ViewParaPanel < Parameter_View) ViewParaPanel = Parameter_View;
            }
            else if (Pre_Parameter_View > Parameter_View)
            {
                ViewParaPanel = Parameter_View;
            }
        }

        // 描画する波形を有効にして、それ以外の波形をすべて無効を表示する。
        private void SetUseAxisPictureBox()
        {
            // Rows 0..UseAxis-1 and their side boxes are shown; the remaining rows up to 4 are
            // hidden.
            for (int i = 0; i < fm1.UseAxis; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    P_Pulse[i, j].Visible = true;
                }
                P_Tate[i].Visible = true;
            }

            for (int i = fm1.UseAxis; i < 4; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    P_Pulse[i, j].Visible = false;
                }
                P_Tate[i].Visible = false;
            }

        }

        //------------------------------------
        //  Windowsのサイズを記録しておく
        //------------------------------------
        private void SaveWindowsSize()
        {
            try
            {
                // Writes the layout that AdjustFormSize reads back: 15 comment lines, Top, Left,
                // Height, Width, the directory, "full" or "empty", a screen-count header, the
                // count and four bounds per screen. Any failure is swallowed.
                System.IO.StreamWriter sw = new System.IO.StreamWriter("mofp.ini", false, System.Text.Encoding.GetEncoding("shift_jis"));

                sw.WriteLine("###########################################################");
                sw.WriteLine("#");
                sw.WriteLine("#  Pattern Builder GIII");
                sw.WriteLine("#");
                sw.WriteLine("#  Version = " + fm1.Ver);
                sw.WriteLine("#");
                sw.WriteLine("#  Example Devices Co., Ltd.");
                sw.WriteLine("#");
                sw.WriteLine("#");
                sw.WriteLine("#    Top    : not use.");
                sw.WriteLine("#    Left   : not use.");
                sw.WriteLine("#    Height : Form window height.");
                sw.WriteLine("#    Width  : Form window width.");
                sw.WriteLine("#");
                sw.WriteLine("###########################################################");

                sw.WriteLine(new_Top);
                sw.WriteLine(new_Left);
                sw.WriteLine(new_Heigh);
                sw.WriteLine(new_Width);
                sw.WriteLine(fm1.CurDir);
                if (SizeFull == false)
                {
                    sw.WriteLine("empty");
                }
                else
                {
                    sw.WriteLine("full");
                }

                sw.WriteLine("## Number of Screens -----------");
                sw.WriteLine(ScreenCnt);
                for (int i = 0; i < ScreenCnt; i++)
                {
                    sw.WriteLine(SX[i, 0]);
                    sw.WriteLine(SX[i, 1]);
                    sw.WriteLine(SY[i, 0]);
                    sw.WriteLine(SY[i, 1]);
                }

                sw.Close();
                sw.Dispose();
            }
            catch (Exception)
            {
                // 無視する
            }
        }

        //---------------------
        //  サイズの変わりを検知
        //---------------------
        private void EditPattern_Resize(object sender, EventArgs e)
        {
            // Nothing runs while ResizeFlag is false. The size and position are recorded only in
            // the normal window state; minimized or maximized only sets SizeFull.
            if (ResizeFlag == true)
            {
                ReSizeForm();
                AdjustDot();
                DrawBackAll();
                FocusSelectWave(fm1.NowSelAxis_num, FS_order, GetSelAx(), FS_StTime, FS_SelNum);
                CursolDelete();
                // 最大最小以外
                if (this.WindowState != FormWindowState.Minimized
                 && this.WindowState != FormWindowState.Maximized)
                {
                    new_Heigh = this.Height;
                    new_Width = this.Width;
                    new_Top = this.Top;
                    new_Left = this.Left;
                    SizeFull = false;
                }
                else
                {
                    SizeFull = true;
                }
            }
        }

        //----------------
        //  画面終了時処理
        //----------------
        private void EditPattern_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The ini file is rewritten only when the recorded size or full-screen state differs
            // from the Now_ values, or when the size was reset (PcDiff).
            if ((Now_Heigh != new_Heigh || Now_Width != new_Width || PcDiff == true) || (Now_SizeFull != SizeFull))
            {
                SaveWindowsSize();
            }

            // ResizeFlag is cleared while restoring Normal state so the resize handler does not
            // redraw. fm1 is then centred over this form and shown again.
            ResizeFlag = false;
            this.WindowState = FormWindowState.Normal;
            ResizeFlag = true;
            fm1.Top = this.Top + (this.Height - fm1.Height) / 2;
            fm1.Left = this.Left + (this.Width - fm1.Width) / 2;
            fm1.SetSelectedDevices();
            fm1.Visible = true;
            fm1.Update();
            fm1.Refresh();
        }
        
        //-------------------------
        //  文字列の登録(上のタグ)
        //-------------------------
        private string SetStringTextLower_EXC(int Selax)
        {
            string st = "";
            int wUse = 0;

            // ORs the UsePort values of ports with bit 1 or 2 set. The low three bits 7 give "EXC"
            // (mode 3), 3 gives "EX" and 5 gives "CD" (mode 1); anything else gives an empty tag
            // and mode 0. For example, ports with values 3 and 5 combine to 7, which gives EXC.
            ExcMode[Selax] = 0;

            for (int i = 0; i < 8; i++)
            {
                int prt = fm1.UsePort[Selax, i];

                if ((prt & 6) != 0)
                {
                    wUse |= prt;
                }
            }

            if ((wUse & 7) == 7)
            {
                st = "EXC";
                ExcMode[Selax] = 3;
            }
            else if ((wUse & 7) == 3)
            {
                st = "EX";
                ExcMode[Selax] = 1;
            }
            else if ((wUse & 7) == 5)
            {
                st = "CD";
                ExcMode[Selax] = 1;
            }
            return st;
        }

        //-------------------------
        //  文字列の登録(下のタグ)
        //-------------------------
        private string SetStringTextLower(int Selax, int num)
        {
            string st = "";
            int prt = fm1.UsePort[Selax, num];

            // Only ports whose low three bits equal 1 get a lower "PORTn" label; GetOutPortPoint
            // and DrawLine_ports use the same test.
            if ((prt & 7) == 1)
            {
                st = "PORT" + num.ToString();
            }

            return st;
        }

        //----------------
        //  波形の横に描画
        //----------------
        private void DrawTate(PictureBox pb, int Selax)
        {
            Bitmap bmp = new Bitmap(pb.Width, pb.Height);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);

            // 上
            string[] XYZU = { "X", "Y", "Z", "U" };
            string st;
            // Axis numbers are split into groups of four, each lettered X, Y, Z, U; for example,
            // Selax 6 gives "1 : Z".
            int axis = Selax;
            if (Selax < 4)
            {
                st = "0 : ";
            }
            else if (Selax < 8)
            {
                st = "1 : ";
                axis = Selax - 4;
            }
            else if (Selax < 12)
            {
                st = "2 : ";
                axis = Selax - 8;
            }
            else
            {
                st = "3 : ";
                axis = Selax - 12;
            }
            st = st + XYZU[axis];

            // 下
            System.Drawing.Font font;
            {
                font = new System.Drawing.Font("MS UI Gothic", TxtFontSize, FontStyle.Bold);
                g.DrawString(st, font, Brushes.Black, 6 , TxtUpperSide);
                font.Dispose();
            }
            st = SetStringTextLower_EXC(Selax);
            if (st != "")
            {
                font = new System.Drawing.Font("MS UI Gothic", TxtFontSizeExc + 1, FontStyle.Regular);
                int tx = 19;
                // The tag uses row TxtLSp[Selax,0], and port i uses TxtLSp[Selax,i+1]; both are
                // set by SettingSize.
                g.DrawString(st, font, Brushes.DarkBlue, tx, TxtLSp[Selax, 0]);
                font.Dispose();

            }
            font = new System.Drawing.Font("MS UI Gothic", TxtFontSizeExc, FontStyle.Regular);
            for (int i = 0; i<8; i++)
            {
                int tx = 10;
                st = SetStringTextLower(Selax, i);
                if (st != "")
                {
                    g.DrawString(st, font, Brushes.RoyalBlue, tx, TxtLSp[Selax, i + 1]);
                }
            }
            font.Dispose();

            // 共通
            font = new System.Drawing.Font("MS UI Gothic", TxtFontSize, FontStyle.Regular);
            g.DrawString("0", font, Brushes.Blue, 32, TxtCenter);
            // The LPsel value is printed at the top and bottom dashed-line heights, right-aligned
            // by moving 6 px left per character.
            string DirP = fm1.LPsel[Selax].ToString();
            int tx0 = Yoko - (2 + DirP.Length * 6);
            g.DrawString(DirP, font, Brushes.LightCoral, tx0, Txt_T_offset);
            g.DrawString(DirP, font, Brushes.LightCoral, tx0, Txt_B_offset);

            Pen MsPen = new Pen(DefMsCol, 1);
            MsPen.DashStyle = DashStyle.Solid;
            g.DrawLine(MsPen, 0, pb.Height - 1, pb.Width, pb.Height - 1);
            MsPen.Dispose();

            // wd is half the gap between the centre text and the top line; CW/CCW are drawn only
            // when it exceeds 5. tx1 and tx2 are y positions, swapped when CheckDirInvert is true.
            int wd = (int)((TxtCenter - OffSetT) / 2);
            if (wd > 5)
            {
                int tx1 = TxtCenter - wd;
                int tx2 = TxtCenter + wd;
                if (fm1.hPCL.CheckDirInvert(Selax))
                {
                    tx2 = tx1;
                    tx1 = TxtCenter + wd;
                }
                g.DrawString("CW", font, Brushes.LightSlateGray, 2, tx1);
                g.DrawString("CCW", font, Brushes.IndianRed, 2, tx2);
            }

            font.Dispose();
            g.Dispose();
            // The old image is disposed before the new bitmap is assigned.
            pb.Image?.Dispose();
            pb.Image = bmp;
        }

        private int GetOutPortPoint(int SelAx, int pt)
        {
            // Returns one past the first port at index pt or higher whose low three bits equal 1,
            // or 0 if there is none. For example, with ports 0 and 2 qualifying, pt 0 gives 1 and
            // pt 1 gives 3, which is the TxtLSp column for that port.
            int ret = 0;
            for (int i = pt; i < 8; i++)
            {
                if((fm1.UsePort[SelAx, i] & 7) == 1)
                {
                    ret = i + 1;
                    break;
                }
            }

            return ret;
        }

        private int SerchMaxPortAx(ref int SelAx, ref int geta)
        {
            // OutPortCnt's low seven bits give a port count. The largest count among displayed
            // axes is returned, and SelAx is set to its axis. geta becomes 1 when any displayed
            // axis has bit 7 clear and either the device type is not 3 or renv1 has bit 0x800 set;
            // it is never cleared here.
            int ret = 0;
            for (int i = 0; i < 4; i++)
            {
                int axno = fm1.NowSelAxis[i];
                if (axno != -1)
                {
                    int cnt = fm1.OutPortCnt[axno] & 0x7F;
                    if (cnt > ret)
                    {
                        ret = cnt;
                        SelAx = axno;
                    }

                    if ((fm1.OutPortCnt[axno] & 0x80) == 0)
                    {
                        if ((fm1.DeviceType != 3) ||
                            ((fm1.DeviceType == 3) && ((fm1.RENV[axno].renv1 & 0x00000800) != 0)))
                        {
                            geta = 1;
                        }
                    }
                }
            }
            return ret;
        }

        private void InitialTxDimm()
        {
            for (int i = 0; i < 16; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    TxtLSp[i, j] = 0;
                }
            }
        }

        private void SettingSize(int pb_Heigh)
        {
            InitialTxDimm();

            int SelAx = GetSelAx();
            int geta = 0;
            LowTextCnt = SerchMaxPortAx(ref SelAx, ref geta);

            // テキスト情報の設定
            TxtHight = (messL - 1) * LowTextCnt + 1;                          // 下部テキストの高さ
            // パルスバー情報の再計算
            WavTop = messH;
            // Lower text rows are messL-1 px each. For example, messH 20, messL 12, 3 rows and a
            // 100-px row give TxtHight 34, WavHeigh 46, WavBottom 66 and WavCenter 43.
            WavHeigh = pb_Heigh - (messH + TxtHight);                 // パルス幅
            WavBottom = WavTop + WavHeigh;                          // パルス下幅
            // 上部テキスト
            TxtUpperSide = (messH - TxtFontSize) / 2;             // 上部テキストのY座標
            // 下部テキスト
            TxtLowerSide = WavBottom + (messL - TxtFontSizeExc) / 2 - 3;     // 下部テキストのY座標
            // フォント位置調整
            WavCenter = (WavHeigh >> 1) + WavTop;                           // 高さ半分
            TxtCenter = (int)WavCenter - (TxtFontSize >> 1);                // テキストサイズ半分で描画のため

            // geta is added after the heights are fixed; through (j - geta), the extra row is
            // placed one row above TxtLowerSide.
            LowTextCnt += geta;

            for (int i = 0; i < 4; i++)
            {
                int axno = fm1.NowSelAxis[i];
                if (axno >= 0)
                {
                    // Row 0 of each axis goes to column 0. Each later row goes to the column
                    // GetOutPortPoint returns for the next output port, or back to 0 when none is
                    // left. The first row gets 2 px of extra offset and the later rows 1 px.
                    int pt = 0;
                    int tticnt = 2;

                    for (int j = 0; j < LowTextCnt; j++)
                    {
                        if (j > 0)
                        {
                            pt = GetOutPortPoint(axno, pt);
                        }

                        TxtLSp[axno, pt] = TxtLowerSide + (j - geta) * (messL - 1) + tticnt;
                        tticnt = 1;
                    }
                }
            }
        }

        //---------------
        //  ドットの調整
        //---------------
        private void AdjustDot()
        {
            int gtime;

            // 最大値を設定する
            if(CrntMaxTime > 0 && WavHeigh > 0)
            {
                // Runs only when there is time and wave height. The usable height excludes a Space
                // fraction at the top and bottom. DotH is pixels per LPsel unit across ±LPsel, and
                // DotW and ValW are pixels per ms and its inverse; for example, 500 px over 1000
                // ms gives 0.5 and 2. ValH is pps per pixel across ±CrntMaxPps.
                PictureBox PbWidthRef = P_Pulse[0, 0];

                double val2 = 1 - Space * 2;
                DotH = (double)(WavHeigh * val2) / (fm1.LPsel[GetSelAx()] << 1);
                DotW = (double)PbWidthRef.Width / CrntWidthTime;
                ValH = CrntMaxPps * 2 / (WavHeigh * val2);
                ValW = CrntWidthTime / (double)PbWidthRef.Width;
                DrawWaveEn = true;
            }
            else
            {
                DrawWaveEn = false;
            }

            // The scrollbar is always synced to the window, even when no scale is set.
            gtime = (int)(VC_Time_end - VC_Time_start);
            hScrollBar1.Value = (int)VC_Time_start;
            hScrollBar1.LargeChange = gtime + 1;

            SetScrollTime();
        }

        // スクロールバー
        private void HScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            // Only these event types move the view. VC_Time_pre holds the last drawn start, so
            // redraws happen only when the start actually changes.
            if (e.Type == ScrollEventType.EndScroll ||          //How we check if left mouse button was released.
                e.Type == ScrollEventType.SmallIncrement ||
                e.Type == ScrollEventType.SmallDecrement ||
                e.Type == ScrollEventType.ThumbTrack)
            {
                int chn = hScrollBar1.LargeChange - 1;
                VC_Time_start = hScrollBar1.Value;
                VC_Time_end = VC_Time_start + chn;

                if(VC_Time_pre != VC_Time_start)
                {
                    VC_Time_pre = VC_Time_start;
                    DrawBackAll();
                    CursolDelete();

                    if (Parameter_panel[0].Enabled)
                    {
                        FocusSelectWaveDelete(true);
                    }
                }
                SetScrollTime();
            }
        }

        //----------------------
        //  スクロールタイムの更新
        //----------------------
        private void SetScrollTime()
        {
            l_top.Text = VC_Time_start.ToString()+"ms";
            l_last.Text = VC_Time_end.ToString() + "ms";
        }

        //-----------------------------------------
        //  背景データの更新(グラフ背景の再描画)
        //-----------------------------------------
        private void Drawback(PictureBox pb, int Selax)
        {
            Bitmap bmp = new Bitmap(pb.Width, pb.Height);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);

            System.Drawing.Rectangle rec;
            SolidBrush SlBrash;

            // Three bands: a messH-high header, the gradient wave band and a lower text band of
            // height TxtHight.
            rec = new System.Drawing.Rectangle(0, 0, pb.Width, messH);
            g.FillRectangle(Brushes.Honeydew, rec);
            rec = new System.Drawing.Rectangle(0, WavHeigh + messH, pb.Width, TxtHight);
            g.FillRectangle(Brushes.GhostWhite, rec);

            rec = new System.Drawing.Rectangle(0, messH, pb.Width, WavHeigh);
            LinearGradientBrush Lbrush;
            Lbrush = new LinearGradientBrush(g.VisibleClipBounds, Color.FromArgb(-3904), Color.FromArgb(-16), // -16, -216, -223 : 青, -3904 : pink
                                             LinearGradientMode.Vertical);
            SlBrash = new SolidBrush(Color.Gold);   // グラデーションしたもの

            g.FillRectangle(Lbrush, rec);

            int tpos = 11;
            int Yp = (int)(tpos * 1.2);
            // OffSetT is a Space fraction into the wave band, and OffSetB mirrors it about
            // WavCenter. For example, WavTop 20, WavHeigh 46 and Space 0.1 give 24.6 and 61.4
            // around 43.
            OffSetT = (WavHeigh * Space) + WavTop;
            OffSetB = WavHeigh - OffSetT + (WavTop << 1);

            Txt_T_offset = (int)OffSetT - (TxtFontSize >> 1);
            Txt_B_offset = (int)OffSetB - (TxtFontSize >> 1);


            System.Drawing.Pen Gpen = new System.Drawing.Pen(DefDotCol, 1);
            Gpen.DashStyle = DashStyle.Dash;

            if (fm1.LLsel[Selax] > 0)
            {
                // An extra pair of lines is drawn at the fraction LLsel/LPsel of the
                // centre-to-outer distance; for example, 50/100 puts them halfway between.
                double ratio = (double)fm1.LLsel[Selax] / fm1.LPsel[Selax];
                double dis = (WavCenter - OffSetT) * ratio;

                OffSetLT = (WavCenter - dis);
                OffSetLB = (WavCenter + dis);

                g.DrawLine(Gpen, 0, (int)OffSetLT, pb.Width, (int)(WavCenter - dis));
                g.DrawLine(Gpen, 0, (int)OffSetLB, pb.Width, (int)(WavCenter + dis));

                Txt_LT_offset = (int)OffSetLT - (TxtFontSize >> 1);
                Txt_LB_offset = (int)OffSetLB - (TxtFontSize >> 1);
            }

            g.DrawLine(Gpen, 0, (int)OffSetT, pb.Width, (int)OffSetT);
            g.DrawLine(Gpen, 0, (int)OffSetB, pb.Width, (int)OffSetB);

            Gpen.Color = DefOrg;
            g.DrawLine(Gpen, 0, (int)WavCenter, pb.Width, (int)WavCenter);
            Gpen.DashStyle = DashStyle.Solid;
            Gpen.Color = DefMsCol;
            g.DrawLine(Gpen, 0, pb.Height - 1, pb.Width, pb.Height - 1);

            Gpen.Dispose();
            SlBrash.Dispose();
            Lbrush.Dispose();
            g.Dispose();
            pb.Image?.Dispose();
            pb.Image = bmp;
        }

        private void SetExcInfo(ref Pen GridPen, ref int hh, byte exc)
        {
            // 無駄に配列を増やさないために前回の値を有効にする
            if (exc != 0xFF)
            {
                // 0xFF reuses the last exc value (PreExc, which ClearMoveItem resets to 0). Mode 1
                // draws green 5 px down, mode 2 red 3 px down and any other blue 7 px down; the
                // caller owns the new pen.
                PreExc = exc;
            }
            else exc = PreExc;

            switch (exc)
            {
                case 1:     //単体軸
                    GridPen = new Pen(Color.LimeGreen, 2);
                    hh = hh + 5;
                    break;
                case 2:     // 協調軸
                    GridPen = new Pen(Color.Red, 2);
                    hh = hh + 3;
                    break;
                default:    // 通常
                    GridPen = new Pen(Color.Blue, 2);
                    hh = hh + 7;
                    break;
            }
        }

        private void DrawLine_exc(Graphics g, Pen GridPen, int Selax, int xs_nf, int xe_nt)
        {
            // 0xFF is always passed, so the last exc given to SetExcInfo decides the colour. The
            // incoming pen is replaced by the new one, and only that new pen is disposed here.
            if (ExcMode[Selax] > 0)
            {
                int hh = TxtLSp[Selax, 0];

                SetExcInfo(ref GridPen, ref hh, 0xFF);
                g.DrawLine(GridPen, xs_nf, hh, xe_nt, hh);
                GridPen.Dispose();
            }
        }

        private void DrawLine_ports(Graphics g, int Selax, byte port, int xst, int xed)
        {
            Pen GridPen = new Pen(Color.Blue, 1);
            for (int i = 0; i < 8; i++)
            {
                if ((fm1.UsePort[Selax, i] & 7) == 1)
                {
                    int hh = TxtLSp[Selax, (i + 1)];
                    byte msk = (byte)(1 << i);

                    GridPen.Dispose();
                    if ((port & msk) == 0)
                    {
                        GridPen = new Pen(Color.Blue, 1);
                        hh = hh + 6;
                    }
                    else
                    {
                        GridPen = new Pen(Color.Red, 1);
                        hh = hh + 3;
                    }

                    g.DrawLine(GridPen, xst, hh, xed, hh);
                }
            }
            GridPen.Dispose();
        }

        //--------------------
        //  時刻情報の計算
        //--------------------
        private void AddTime(int SelAxis, int ParaNum, ref long time)
        {
            // Adds the step's total time plus its c_NtExpectTime. For a mod 4 step whose link's
            // SelAxis is not -1, the total time comes from the linked step instead.
            int intnum = fm1.PAR[SelAxis, ParaNum].InterNum;
            int slx = -1;

            if (intnum >= 0)
            {
                slx = fm1.InterP[intnum].SelAxis;
            }

            if ((fm1.PAR[SelAxis, ParaNum].mod != 4) || (slx == -1))
            {
                time = (time + fm1.CULCs[SelAxis, ParaNum].c_TortalT);
            }
            else
            {
                int slp = fm1.InterP[intnum].ParaNum;
                time = (time + fm1.CULCs[slx, slp].c_TortalT);
            }
            time = (time + fm1.CULCs[SelAxis, ParaNum].c_NtExpectTime);
        }

        private void GetSomeValue(string type, int SelAxis, int ParaNum, ref long time)
        {
            // Uses the same link lookup for mod 4 steps, but requires a non-negative linked axis.
            // The type string picks the field; any other string leaves time unchanged.
            int slx = SelAxis;
            int slp = ParaNum;

            // ひも付け時のナットタイムはDRV側から取る
            if (fm1.PAR[SelAxis, ParaNum].mod == 4)
            {
                int intnum = fm1.PAR[SelAxis, ParaNum].InterNum;
                if (intnum >= 0)
                {
                    int iax = fm1.InterP[intnum].SelAxis;
                    if (iax >= 0)
                    {
                        slx = iax;
                        slp = fm1.InterP[intnum].ParaNum;
                    }
                }
            }

            if (type == "c_AccT")
            {
                time += fm1.CULCs[slx, slp].c_AccT;
            }
            else if (type == "c_ConstT")
            {
                time += fm1.CULCs[slx, slp].c_ConstT;
            }
            else if (type == "c_DecT")
            {
                time += fm1.CULCs[slx, slp].c_DecT;
            }
            else if (type == "c_TortalT")
            {
                time += fm1.CULCs[slx, slp].c_TortalT;
            }
        }

        private double GetTopSpeed(int SelAxis, int ParaNum)
        {
            int intnum = fm1.PAR[SelAxis, ParaNum].InterNum;
            int slx = -1;

            if (intnum >= 0)
            {
                slx = fm1.InterP[intnum].SelAxis;
            }

            // For a linked mod 4 step, its own top speed is scaled by its rmv over the linked
            // step's rmv; for example, 200 over 100 doubles it.
            double ts = fm1.CULCs[SelAxis, ParaNum].c_TopSpeed;

            if ((fm1.PAR[SelAxis, ParaNum].mod == 4)
             && (slx != -1))
            {
                int slp = fm1.InterP[intnum].ParaNum;
                double rmv1 = fm1.PAR[SelAxis, ParaNum].rmv;
                double rmv2 = fm1.PAR[slx, slp].rmv;
                ts = ts * (rmv1 / rmv2);
            }

            return ts;
        }
    }
}
