/*
 * Renders one axis's motion-parameter sequence into bitmaps shown in a set of PictureBox layers,
 * and handles the parameter-panel, notify-bit, language and pulse-textbox events of the pattern
 * editor. DrawWave walks the entries in fm1.Order, turning each entry's time into x through DotW
 * and its speed into y through DotH and Y_cw_check. The helpers that follow draw overlays on
 * numbered layers of P_Pulse: layer 3 for the error cursor, 4 for the focus box and 6 for the
 * square cursor. Each helper replaces the layer's Image, and the Delete helpers clear it to null.
 * The final methods recompute the notify and zero-value bits kept in fm1.ParaErr.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Detail_Motion
{
    public partial class EditPattern
    {
        /// <summary>
        /// Paints the visible window from VC_Time_start to VC_Time_end into a new bitmap and swaps
        /// it into pb. cor_t holds the running absolute time, and pre_Yc holds the y where the
        /// previous entry ended, so each entry is joined to the one before by a vertical step.
        /// </summary>
        void DrawWave(PictureBox pb, int Selax)
        {
            if (!DrawWaveEn)
                return;

            double line = 1.0;
            // cor_t is the start time of the entry being drawn, and top_t is the end time reached
            // so far in the search loop below.
            long cor_t = 0, top_t = 0;
            Pen pn = new Pen(Color.Black, 1f);
            // Both arrays are indexed by PAR.mod, so mod must stay in 0..6. Modes 3 and 5 are
            // drawn flat, and mode 5 is drawn two pixels wide.
            Color[] modcolor = { Color.MediumVioletRed, Color.DarkViolet, Color.DarkViolet, Color.DarkBlue, Color.Green, Color.Magenta, Color.Red };
            int[] penWidth = { 1, 1, 1, 1, 1, 2, 1 };
            
            Bitmap bm = new Bitmap(pb.Width, pb.Height);
            Graphics gr = Graphics.FromImage(bm);

            int pre_Yc = (int)WavCenter;
            int ss = 0;

            // Finds the first entry whose end time reaches VC_Time_start. When it breaks, cor_t is
            // that entry's start time. Hidden ignored entries add no time here.
            for (ss = 0; ss < fm1.Par_Count[Selax]; ss++)
            {
                int order = fm1.Order[Selax, ss];
                if (fm1.PAR[Selax, order].ignore && !ck_ShowIgnore.Checked)
                    continue;
                cor_t = top_t;

                AddTime(Selax, fm1.Order[Selax, ss], ref top_t);
                if (VC_Time_start <= top_t)
                    break;
            }
            // preTopY is the x just past the previous drawn entry. Markers for hidden ignored
            // entries are placed there.
            int preTopY = 0;

            for (int cnt = ss; cnt < fm1.Par_Count[Selax]; cnt++)
            {

                // Inside the add/delete range of the selected axis, only the entry at AddDelPoint
                // itself is skipped, and its time becomes SubAddDelTime. The later entries in the
                // range are drawn normally.
                if (cnt >= AddDelPoint && cnt < AddDelPoint + AddDellCnt && AddDelPoint >= 0 && Selax == GetSelAx())
                {
                    if (cnt == AddDelPoint)
                    {
                        cor_t += SubAddDelTime;
                        continue;
                    }
                }


                int order = fm1.Order[Selax, cnt];
                // A hidden ignored entry gets a green downward triangle 16 px wide at preTopY,
                // from y 2 to WavTop. cor_t is not advanced, so the entry takes no width on the
                // time axis.
                if (fm1.PAR[Selax, order].ignore && !ck_ShowIgnore.Checked)
                {
                    int markL = preTopY - 8;
                    int markR = preTopY + 8;
                    Pen ignorePen = new Pen(Color.Green, 2f);
                    gr.DrawLine(ignorePen, markL, 2, markR, 2);
                    gr.DrawLine(ignorePen, markR, 2, preTopY, WavTop);
                    gr.DrawLine(ignorePen, preTopY, WavTop, markL, 2);
                    ignorePen.Dispose();
                    continue;
                }
                    
                pn.Dispose();
                // The pen is rebuilt for each entry from its mode, so the colour of one entry does
                // not carry over to the next.
                pn = new Pen(modcolor[fm1.PAR[Selax, order].mod], penWidth[fm1.PAR[Selax, order].mod]);
                double tx = 0, speed, tx2 = 0, tmp = 0, tlastY = 0, nowyy = WavCenter;

                bool Drawed = false;
                bool LineDrawed = false, ConstDrawed = false;
                int ActYY = -1, ActUY = -1, ActLY = -1;

                // For stim 2 or 3, a flat centre-line segment lasting c_NtExpectTime is drawn
                // ahead of the motion itself, labelled with bits 16..23 of stim_sub2 followed by "
                // >>".
                if (fm1.PAR[Selax, order].stim == 2 || fm1.PAR[Selax, order].stim == 3)
                {
                    int xx = (int)((cor_t - VC_Time_start) * DotW);
                    cor_t += fm1.CULCs[Selax, order].c_NtExpectTime;
                    int xxx = (int)((cor_t - VC_Time_start) * DotW - line);

                    int nyy = (int)WavCenter;
                    if (pre_Yc != nyy)
                    {
                        // A vertical step at x 0 is moved to column 1, the same adjustment used
                        // for the step joins further down.
                        if (xx == 0)
                            xx++;
                        gr.DrawLine(pn, xx, pre_Yc, xx, nyy);
                        pre_Yc = nyy;
                    }
                    gr.DrawLine(pn, xx, nyy, xxx, nyy);

                    uint adAx = (fm1.PAR[Selax, order].stim_sub2 >> 16) & 0xff;
                    string txx = adAx.ToString() + " >>";
                    Font font = new Font("MS UI Gothic", (TxtFontSize + 2), FontStyle.Regular);
                    Size sizeTxx = TextRenderer.MeasureText(gr, txx, font, new Size(1000, 1000), TextFormatFlags.NoPadding);
                    // The label is right-aligned to end 2 px before the segment's end and sits 12
                    // px above the centre line.
                    gr.DrawString(txx, font, Brushes.Blue, (int)((double)xxx - (sizeTxx.Width + 2)), (int)WavCenter - 12);
                    font.Dispose();
                    DrawLine_exc(gr, pn, Selax, xx, xxx);
                    // The ports line for this segment uses PrePort, the port of the previous drawn
                    // entry, because this entry's own port is applied only after its motion.
                    DrawLine_ports(gr, Selax, PrePort, xx, xxx);

                    pn.Dispose();
                    pn = new Pen(modcolor[fm1.PAR[Selax, order].mod], 1f);
                }

                // Modes 3 and 5 draw no speed profile. The whole c_TortalT plus c_NtExpectTime is
                // one flat line on the centre, so the start and end y are both WavCenter.
                if (fm1.PAR[Selax, order].mod == 3 || fm1.PAR[Selax, order].mod == 5)
                {
                    tx = (cor_t - VC_Time_start) * DotW;
                    cor_t += fm1.CULCs[Selax, order].c_TortalT;
                    cor_t += fm1.CULCs[Selax, order].c_NtExpectTime;
                    tx2 = ((cor_t - VC_Time_start) * DotW - line);
                    gr.DrawLine(pn, (int)tx, (int)WavCenter, (int)tx2, (int)WavCenter);                   
                    tmp = WavCenter;
                    tlastY = tmp;

                    ActYY = (int)tx;
                    ActUY = (int)tmp;
                    ActLY = (int)tlastY;

                    Drawed = true;

                }
                else
                {

                    if (fm1.CULCs[Selax, order].c_AccP != 0)
                    {
                        if (fm1.PAR[Selax, order].line == 0)
                        {

                            tx = (cor_t - VC_Time_start) * DotW;
                            // The ref cor_t that GetSomeValue returns is taken as the end of the
                            // phase, and tx2 is computed from it.
                            GetSomeValue("c_AccT", Selax, order, ref cor_t);
                            tx2 = (cor_t - VC_Time_start) * DotW - line;
                            speed = fm1.CULCs[Selax, order].c_LowSpeed * DotH;
                            tmp = Y_cw_check(nowyy, speed, fm1.PAR[Selax, order].cw);

                            speed = GetTopSpeed(Selax, order) * DotH;
                            tlastY = Y_cw_check(nowyy, speed, fm1.PAR[Selax, order].cw);

                            gr.DrawLine(pn, (int)tx, (int)tmp, (int)tx2, (int)tlastY);
                            
                        }
                        else
                        {
                            tx = (cor_t - VC_Time_start) * DotW;

                            double first_tx = tx, first_tx2 = tx;

                            GetSomeValue("c_AccT", Selax, order, ref cor_t);

                            double lowspeed = fm1.CULCs[Selax, order].c_LowSpeed * DotH;
                            // The curve is two mirrored parabolas over half the accel width each.
                            // The first half climbs as actAP·i², and the second half replays the
                            // stored mirror values in reverse. For example, with 20 px of accel
                            // and a 40 px rise: actHalfT is 10, actAP is 20/100 = 0.2, and the
                            // first half reaches low+16.2 at i 9. The second half runs from
                            // upcnt[9] = low+23.8 back to upcnt[0] = low+40.
                            double actT = fm1.CULCs[Selax, order].c_AccT * DotW;
                            double actHalfT = actT / 2.0;
                            double actRSpeed = (GetTopSpeed(Selax, order) - fm1.CULCs[Selax, order].c_LowSpeed) * DotH;
                            double actHalfPower = actRSpeed / 2.0;
                            double actAP = actHalfPower / (actHalfT * actHalfT);

                            double first_tlastY = Y_cw_check(nowyy, lowspeed, fm1.PAR[Selax, order].cw);

                            speed = fm1.CULCs[Selax, order].c_LowSpeed * DotH;
                            tmp = Y_cw_check(nowyy, speed, fm1.PAR[Selax, order].cw);

                            // The step count is the half width truncated to whole pixels. With
                            // fewer than 2 px of accel, neither loop runs.
                            int Up_CntNum = (int)actHalfT;
                            double[] upcnt = new double[Up_CntNum];

                            for (int i = 0; i < Up_CntNum; i++)
                            {
                                double y = actAP * (i * i);
                                tx2 = first_tx + i;
                                tlastY = Y_cw_check(nowyy, lowspeed + y, fm1.PAR[Selax, order].cw);
                                gr.DrawLine(pn, (int)first_tx2, (int)first_tlastY, (int)tx2, (int)tlastY);
                                first_tx2 = tx2;
                                first_tlastY = tlastY;
                                upcnt[i] = actRSpeed - y + lowspeed;
                            }

                            first_tx = first_tx2;

                            // The mirrored half starts 2 px after the first half ends. Its x comes
                            // from counting pixels, not from the cor_t reached by GetSomeValue.
                            int wait_cnt = 2;
                            for (int i = Up_CntNum - 1; i >= 0; i--)
                            {

                                tx2 = first_tx + wait_cnt++;
                                tlastY = Y_cw_check(nowyy, upcnt[i], fm1.PAR[Selax, order].cw);
                                gr.DrawLine(pn, (int)first_tx2, (int)first_tlastY, (int)tx2, (int)tlastY);
                                first_tx2 = tx2;
                                first_tlastY = tlastY;
                            }

                        }

                        // ActYY and ActUY record where the entry starts, for the join from pre_Yc,
                        // and ActLY records where it ends. tx moves to the curve's end so the
                        // constant phase continues from there.
                        LineDrawed = true;
                        ActYY = (int)tx;
                        ActUY = (int)tmp;
                        ActLY = (int)tlastY;
                        Drawed = true;
                        tx = tx2;
                    }

                    // Constant phase. It runs level at tlastY, so after an accel curve it
                    // continues at the height that curve reached. Without acceleration it starts
                    // at the top speed at the current cor_t.
                    if (fm1.CULCs[Selax, order].c_ConstT != 0)
                    {
                        if (!LineDrawed)
                        {
                            LineDrawed = true;
                            tx = (cor_t - VC_Time_start) * DotW;
                            speed = GetTopSpeed(Selax, order) * DotH;
                            tlastY = Y_cw_check(nowyy, speed, fm1.PAR[Selax, order].cw);
                        }

                        GetSomeValue("c_ConstT", Selax, order, ref cor_t);
                        tx2 = ((cor_t - VC_Time_start) * DotW) - line;
                        gr.DrawLine(pn, (int)tx, (int)tlastY, (int)tx2, (int)tlastY);
                        ConstDrawed = true;

                        if (!Drawed)
                        {
                            ActYY = (int)tx;
                            ActUY = (int)tlastY;
                            Drawed = true;
                        }

                        ActLY = (int)tlastY;
                        tx = tx2;
                        // tmp receives the constant level so that deceleration starts from it.
                        tmp = tlastY;
                    }


                    if (fm1.CULCs[Selax, order].c_DecP != 0)
                    {
                        // Unless both accel and constant were drawn, deceleration restarts at the
                        // current cor_t at the top speed, instead of continuing from the previous
                        // phase.
                        if (!LineDrawed || !ConstDrawed)
                        {
                            tx = (cor_t - VC_Time_start) * DotW;
                            speed = GetTopSpeed(Selax, order) * DotH;
                            tmp = Y_cw_check(nowyy, speed, fm1.PAR[Selax, order].cw);
                        }

                        if (fm1.PAR[Selax, order].line == 0)
                        {
                            
                            GetSomeValue("c_DecT", Selax, order, ref cor_t);
                            tx2 = (cor_t - VC_Time_start) * DotW - line;
                            speed = fm1.CULCs[Selax, order].c_LowSpeed * DotH;
                            tlastY = Y_cw_check(nowyy, speed, fm1.PAR[Selax, order].cw);
                            gr.DrawLine(pn, (int)tx, (int)tmp, (int)tx2, (int)tlastY);

                        }
                        else
                        {

                            // first_tx joins the curve to where the previous phase ended, while
                            // base_tx is the time-based start of the decel. The first half is
                            // stepped from base_tx, falling as actRSpeed − actAP·i² above the low
                            // speed.
                            double first_tx = tx;

                            double base_tx = (cor_t - VC_Time_start) * DotW;
                            GetSomeValue("c_DecT", Selax, order, ref cor_t);

                            double lowspeed = fm1.CULCs[Selax, order].c_LowSpeed * DotH;
                            double actT = fm1.CULCs[Selax, order].c_DecT * DotW;
                            double actHalfT = actT / 2.0;
                            double actRSpeed = (GetTopSpeed(Selax, order) - fm1.CULCs[Selax, order].c_LowSpeed) * DotH;
                            double actHalfPower = actRSpeed / 2.0;
                            double actAP = actHalfPower / (actHalfT * actHalfT);

                            double first_tlastY = tmp;

                            int Dw_CntNum = (int)actHalfT;
                            double[] dwcnt = new double[Dw_CntNum];

                            for (int i = 0; i < Dw_CntNum; i++)
                            {
                                double y = actAP * (i * i);
                                tx2 = base_tx + i;
                                tlastY = Y_cw_check(nowyy, actRSpeed - y + lowspeed, fm1.PAR[Selax, order].cw);
                                gr.DrawLine(pn, (int)first_tx, (int)first_tlastY, (int)tx2, (int)tlastY);
                                first_tx = tx2;
                                first_tlastY = tlastY;
                                dwcnt[i] = lowspeed + y;
                            }

                            base_tx = first_tx;

                            // The mirrored half of the decel starts 3 px after the first half, one
                            // more than the accel curve uses.
                            int wait_cnt = 3;
                            for (int i = Dw_CntNum - 1; i >= 0; i--)
                            {
                                tx2 = base_tx + wait_cnt++;
                                tlastY = Y_cw_check(nowyy, dwcnt[i], fm1.PAR[Selax, order].cw);
                                gr.DrawLine(pn, (int)first_tx, (int)first_tlastY, (int)tx2, (int)tlastY);
                                first_tx = tx2;
                                first_tlastY = tlastY;
                            }


                        }

                        if (!Drawed)
                        {
                            Drawed = true;
                            ActYY = (int)tx;
                            ActUY = (int)tmp;
                        }
                        ActLY = (int)tlastY;
                    }

                }


                // The vertical step joining the previous entry's end height to this entry's start
                // height is drawn at the entry's start x.
                if (pre_Yc != ActUY)
                {
                    if (ActYY == 0)
                        ActYY += 1;

                    gr.DrawLine(pn, ActYY, pre_Yc, ActYY, ActUY);
                }

                // The next entry's step starts from this entry's final height.
                pre_Yc = ActLY;

                // After the last entry of the axis, the trace is brought back down or up to the
                // centre line at its end x.
                if (cnt + 1 == fm1.Par_Count[Selax])
                {
                    if (tlastY != nowyy)
                    {
                        gr.DrawLine(pn, (int)tx2, (int)tlastY, (int)tx2, (int)nowyy);
                    }
                }

                Font wavefont = new Font("MS UI Gothic", (TxtFontSize + 2), FontStyle.Regular);

                //ラベル
                if (fm1.PAR[Selax, order].label != "")
                {
                    // A label is marked by a magenta flag at the entry start, with the label text
                    // to its right.
                    Point[] p ={
                    new Point(ActYY, 0),
                    new Point(ActYY, WavTop),
                    new Point(ActYY + 4, 0)};
                    gr.FillPolygon(Brushes.Magenta, p, System.Drawing.Drawing2D.FillMode.Alternate);
                    gr.DrawString(fm1.PAR[Selax, order].label, wavefont, Brushes.Blue, ActYY + 2, 0);
                }

                //ジャンプ
                if ((fm1.PAR[Selax, order].jump) && (fm1.PAR[Selax, order].jumpTo != ""))
                {
                    // A jump is marked by a blue flag pointing left at the entry end, with the
                    // jump target text right-aligned to end there.
                    string txx = fm1.PAR[Selax, order].jumpTo;
                    Size sizeTxx = TextRenderer.MeasureText(gr, txx, wavefont, new Size(1000, 1000), TextFormatFlags.NoPadding);

                    int xxx = (int)(tx2 - sizeTxx.Width);
                    int jumpX = (int)tx2;

                    Point[] p ={
                    new Point(jumpX,0),
                    new Point(jumpX,WavTop),
                    new Point(jumpX - 4,0)};
                    gr.FillPolygon(Brushes.Blue, p, System.Drawing.Drawing2D.FillMode.Alternate);
                    gr.DrawString(txx, wavefont, Brushes.Magenta, xxx, 0);
                }


                //通知
                if (fm1.PAR[Selax, order].notify)
                {
                    // Bit 64 of no_dat replaces the notify number with "?". The text is placed at
                    // y WavHeigh and ends 2 px before the entry's end.
                    string txx = ((fm1.PAR[Selax, order].no_dat & 64) == 0) ? ">> " + fm1.PAR[Selax, order].notifyNum : ">> ?";
                    Size sizeTxx = TextRenderer.MeasureText(gr, txx, wavefont, new Size(1000, 1000), TextFormatFlags.NoPadding);
                    gr.DrawString(txx, wavefont, Brushes.Blue, (int)(tx2 - (sizeTxx.Width + 2)), WavHeigh);
                }
                wavefont.Dispose();

                //排他

                int tmp2 = (int)tx2 + 1;
                // The exclusion line is drawn only when slot 2 of ExPort or CdPort for this axis
                // is 1. SetExcInfo supplies both the pen and the row y from exc, starting from
                // TxtLSp.
                if ((fm1.ExPort[Selax, 2] == 1) || (fm1.CdPort[Selax, 2] == 1))
                {
                    int exy = TxtLSp[Selax, 0];
                    byte exc = fm1.PAR[Selax, order].exc;

                    pn.Dispose();
                    SetExcInfo(ref pn, ref exy, exc);
                    gr.DrawLine(pn, ActYY, exy, tmp2, exy);
                }

                byte port = fm1.PAR[Selax, order].port;
                // PrePort keeps this port for the next stim 2/3 segment.
                PrePort = port;

                DrawLine_ports(gr, Selax, port, ActYY, tmp2);

            // The entry that crosses VC_Time_end is still drawn in full before the loop stops.
            if (VC_Time_end < cor_t)
                    break;

                preTopY = tmp2;
            }
            pn.Dispose();
            gr.Dispose();
            // The previous bitmap is disposed before the new one is assigned, so repeated redraws
            // do not hold onto old images.
            pb.Image?.Dispose();
            pb.Image = bm;
        }

        /// <summary>
        /// Shades the entries that have errors (red, alpha 32), and the ignored entries when
        /// ck_ShowIgnore is checked (light grey, alpha 180), on a transparent overlay. topt is the
        /// x-time of the current entry relative to VC_Time_start.
        /// </summary>
        void Highlight_ErrorWave(PictureBox pb, int Selax)
        {
            if (!DrawWaveEn)
                return;
            
            int ss = 0;
            long topt = 0, cor_t = 0;


            // This search counts every entry, ignored or not. When it breaks, topt is the start
            // offset of the first entry that reaches the view and may be negative.
            for (ss = 0; ss < fm1.Par_Count[Selax]; ss++)
            {
                topt = cor_t - VC_Time_start;
                GetSomeValue("c_TortalT", Selax, fm1.Order[Selax, ss], ref cor_t);
                cor_t += fm1.CULCs[Selax, fm1.Order[Selax, ss]].c_NtExpectTime;
                if (VC_Time_start <= cor_t)
                    break;
            }

            Bitmap bm = new Bitmap(pb.Width, pb.Height);
            Graphics gr = Graphics.FromImage(bm);
            gr.Clear(Color.Transparent);

            bool Highlighted = false;
            int y = pb.Height - 2;
            for (int cnt = ss; cnt < fm1.Par_Count[Selax]; cnt++)
            {
                int order = fm1.Order[Selax, cnt];
                uint err = fm1.ParaErr[Selax, order];
                long cor_expt = 0;//expectパルス幅に使います
                // cor_expt is the entry's own duration: c_TortalT plus c_NtExpectTime, counted
                // from zero.
                GetSomeValue("c_TortalT", Selax, order, ref cor_expt);
                cor_expt += fm1.CULCs[Selax, order].c_NtExpectTime;
                //ここまで

                if (fm1.PAR[Selax, order].ignore)
                {
                    // A hidden ignored entry does not advance topt, in line with DrawWave giving
                    // such entries no width.
                    if (ck_ShowIgnore.Checked)
                    {
                        Highlighted = true;
                        int start = (int)(topt * DotW);
                        topt += cor_expt;
                        int end = (int)(topt * DotW);

                        // The height passed is pb.Height − 2, counted from WavTop, so the box may
                        // run past the bottom edge of the bitmap.
                        Rectangle rect = new Rectangle(start, WavTop, end - start, y);
                        SolidBrush br = new SolidBrush(Color.FromArgb(180, 240, 240, 240));
                        gr.FillRectangle(br, rect);
                        br.Dispose();
                    }
                }
                else if (err != 0)
                {
                    Highlighted = true;
                    int start = (int)(topt * DotW);
                    topt += cor_expt;
                    int end = (int)(topt * DotW);

                    Rectangle rect = new Rectangle(start, WavTop, end - start, y);
                    SolidBrush br = new SolidBrush(Color.FromArgb(32, 255, 0, 0));
                    gr.FillRectangle(br, rect);
                    br.Dispose();
                }
                else
                {
                    topt += cor_expt;
                }

            }
            gr.Dispose();
            pb.Image?.Dispose();
            // When nothing was shaded, the layer is cleared and the unused bitmap is disposed, so
            // an empty overlay never covers the wave.
            if (Highlighted)
                pb.Image = bm;
            else
            {
                pb.Image = null;
                bm.Dispose();
            }
            

        }


        

        /// <summary>
        /// Fills a cyan box on layer 3 starting at st_time. pulse_time starts at 0, so y1 is the
        /// entry's own duration in pixels and is used directly as the rectangle width.
        /// </summary>
        void Highlight_SquareWave(int SelPicture, int SelAx, int ParaNum, long st_time)
        {
            long pulse_time = 0;
            AddTime(SelAx, ParaNum, ref pulse_time);

            PictureBox pbx = P_Pulse[SelPicture, 3];

            Pen pn = new Pen(Color.Red, 1f);

            Bitmap bm = new Bitmap(pbx.Width, pbx.Height);
            Graphics gr = Graphics.FromImage(bm);

            int y0 = (int)(st_time * DotW) + 1;
            int y1 = (int)(pulse_time * DotW - 1.0);

            Rectangle rect = new Rectangle(y0, WavTop, y1, WavHeigh);
            SolidBrush br = new SolidBrush(Color.FromArgb(32, 0, 255, 255));
            gr.FillRectangle(br, rect);

            gr.Dispose();

            pbx.Image = bm;
        }

        /// <summary>
        /// Outlines one entry in red on layer 6, from st_time to st_time plus its duration. For
        /// example, with st_time 100, a duration of 50 and DotW 0.5, the x range is 51..74, and the
        /// top and bottom edges are at 1 and Height − 2.
        /// </summary>
        void Draw_SquareWave(int SelPicture, int SelAx, int ParaNum, long st_time)
        {
            long pulse_time = st_time;
            AddTime(SelAx, ParaNum, ref pulse_time);

            PictureBox pbx = P_Pulse[SelPicture, 6];

            Pen pn = new Pen(Color.Red, 1f);

            Bitmap bm = new Bitmap(pbx.Width, pbx.Height);
            Graphics gr = Graphics.FromImage(bm);

            int y0 = (int)(st_time * DotW) + 1;
            int y1 = (int)(pulse_time * DotW - 1.0);
            int y2 = pbx.Height - 2;

            gr.DrawLine(pn, y0, 1, y1, 1);
            gr.DrawLine(pn, y0, y2, y1, y2);
            gr.DrawLine(pn, y0, 1, y0, y2);
            gr.DrawLine(pn, y1, 1, y1, y2);

            gr.Dispose();

            pbx.Image = bm;
        }

        /// <summary>
        /// st_time is made relative to the view first, and order is a position in the sequence that
        /// fm1.Order maps to a parameter number. Only the picture selected by SelPicture gets the
        /// cursor, and the other pictures in use have their layer 6 cleared.
        /// </summary>
        void SquareWave(int SelPicture, int order, int SelAx, long st_time)
        {
            st_time -= VC_Time_start;
            int num = fm1.Order[SelAx, order];
            for (int cnt = 0; cnt < 4; cnt++)
            {
                if (fm1.NowSelAxis[cnt] >= 0)
                {
                    if (cnt == SelPicture)
                    {
                        Draw_SquareWave(SelPicture, SelAx, num, st_time);
                    }
                    else
                    {
                        P_Pulse[cnt, 6].Image = null;
                    }
                }
            }

        }

        /// <summary>
        /// Enables or disables all three parameter panels together and recolours their headers and
        /// the 4×4 NtfWait grid, using WhiteSmoke when disabled.
        /// </summary>
        void SetEnableParametorBox(bool En)
        {
            Parameter_panel[0].Enabled = En;
            Parameter_panel[1].Enabled = En;
            Parameter_panel[2].Enabled = En;

            Color c1 = Color.Silver;
            Color c2 = SystemColors.GradientInactiveCaption;
            if (!En)
            {
                c1 = Color.WhiteSmoke;
                c2 = Color.WhiteSmoke;
            }
            label24.BackColor = c2;
            label25.BackColor = c2;
            label35.BackColor = c2;
            label30.BackColor = c2;
            for (int p = 0; p < 4; p++)
            {
                for (int n = 0; n < 4; n++)
                {
                    NtfWait[p, n].BackColor = c1;
                }
            }
        }

        /// <summary>
        /// Draws a translucent blue box with a red outline over SelectNum consecutive entries
        /// starting at sequence position order. order + SelectNum must stay within the axis's
        /// entries, because fm1.Order is indexed directly.
        /// </summary>
        void FocusSelectWave(int SelPicture, int order, int SelAx, long st_time, int SelectNum)
        {
            if (order == -1)
                return;
            st_time -= VC_Time_start;
            // A count of zero or less is treated as one. Any multi-selection disables the
            // parameter panels, since they edit a single entry.
            if (SelectNum <= 0)
                SelectNum = 1;
            bool Enable = true;
            if (SelectNum > 1)
                Enable = false;

            SetEnableParametorBox(Enable);

            long pulse_time = st_time;
            int ss;
            // pulse_time accumulates the durations of every selected entry, so the box spans the
            // whole selection.
            for (ss = 0; ss < SelectNum; ss++)
            {
                int num = fm1.Order[SelAx, ss + order];
                AddTime(SelAx, num, ref pulse_time);
            }

            for (int cnt = 0; cnt < 4; cnt++)
            {
                if (fm1.NowSelAxis[cnt] >= 0)
                {
                    // The box is drawn only on the selected picture, and only while NowSelAxis_num
                    // is not negative. Every other picture in use has its layer 4 cleared.
                    if (cnt == SelPicture && fm1.NowSelAxis_num >= 0)
                    {
                        PictureBox pbx = P_Pulse[SelPicture, 4];

                        Bitmap bm = new Bitmap(pbx.Width, pbx.Height);
                        Graphics gr = Graphics.FromImage(bm);

                        Pen pn2 = new Pen(Color.Red, 1f);

                        int y0 = (int)(st_time * DotW) + 1;
                        int y1 = (int)(pulse_time * DotW - 1.0);
                        int y2 = pbx.Height - 2;

                        Rectangle rect = new Rectangle(y0, 1, (y1 - y0), y2);
                        SolidBrush br = new SolidBrush(Color.FromArgb(16, 0, 0, 255));
                        gr.Clear(Color.Transparent);

                        gr.FillRectangle(br, rect);

                        gr.DrawLine(pn2, y0, 1, y1, 1);
                        gr.DrawLine(pn2, y0, y2, y1, y2);
                        gr.DrawLine(pn2, y0, 1, y0, y2);
                        gr.DrawLine(pn2, y1, 1, y1, y2);

                        gr.Dispose();
                        pbx.Image = bm;
                    }
                    else
                    {
                        P_Pulse[cnt, 4].Image = null;
                    }
                }
            }
        }
        /// <summary>
        /// Clears the focus box on all four pictures. When ignore is true, it also disables the
        /// parameter panels.
        /// </summary>
        void FocusSelectWaveDelete(bool ignore)
        {
            for (int cnt = 0; cnt < 4; cnt++)
            {
                P_Pulse[cnt, 4].Image = null;
            }
            if (ignore == true)
            {
                SetEnableParametorBox(false);
            }

        }

        void CursolDelete()
        {
            for (short cnt = 0; cnt < 4; cnt++)
            {
                P_Pulse[cnt, 6].Image = null;
            }
        }
        void ErrorCursolDelete()
        {
            for (short cnt = 0; cnt < 4; cnt++)
            {
                P_Pulse[cnt, 3].Image = null;
            }
        }
        /// <summary>
        /// y grows downward, so cw speeds are plotted above the centre and the others below it.
        /// With YC 100 and YY 30, the result is 70 for cw and 130 otherwise.
        /// </summary>
        double Y_cw_check(double YC, double YY, bool cw)
        {
            if (cw) YY = YC - YY;
            else YY = YC + YY;
            return YY;
        }

        /// <summary>
        /// Only num values 0..2 change anything. Panels below Parameter_View stay visible with
        /// their odd "open" image. Panels from Parameter_View to 2 are shown only when they equal
        /// num, using image pc*2+1 if shown and pc*2 if not. For example, with Parameter_View 1 and
        /// num 2: panel 1 is hidden with image 2, and panel 2 is shown with image 5.
        /// </summary>
        void View_ParameterPanel(int num)
        {
            int LoopEnd = 3;
            if (num < LoopEnd)
            {
                int pCnt = 0;
                bool visi = false;


                int pc = 0;
                for (pc = 0; pc < Parameter_View; pc++)
                {
                    Parameter_panel[pc].Visible = true;
                    Parameter_sel[pc].Image = imageList1.Images[pc * 2 + 1];
                }



                for (pc = Parameter_View; pc < LoopEnd; pc++)
                {
                    pCnt = pc * 2;
                    if (pc == num)
                    {
                        pCnt++;
                        visi = true;
                    }
                    else
                        visi = false;

                    Parameter_panel[pc].Visible = visi;

                    Parameter_sel[pc].Image = imageList1.Images[pCnt];
                }

                Parameter_sel[LoopEnd].Image = imageList1.Images[6];//スクロールの画像
            }

        }
        void PictureBox1_Click(object sender, EventArgs e)
        {
            PictureBox st = (PictureBox)sender;
            int num = Convert.ToInt32(st.Tag);
            // The Tag gives the panel index. Clicks on panels below Parameter_View are ignored,
            // because those panels are always open.
            if (num >= Parameter_View)
            {
                ViewParaPanel = num;
                AdjustViewNum();
                View_ParameterPanel(ViewParaPanel);
            }
        }

        /// <summary>
        /// The Tag gives a bit index in stim_sub2 of the current entry (Par_point), and the click
        /// toggles that bit. For example, Tag 3 flips mask 8. Because a uint shift uses only the
        /// low 5 bits of the count, the Tag should stay within 0..31.
        /// </summary>
        void L_ntf_00_x_Click(object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            int labCnt = Convert.ToInt32(lb.Tag);
            int SelAx = GetSelAx();
            int pointNum = fm1.Par_point[SelAx];

            uint wk = fm1.PAR[SelAx, pointNum].stim_sub2;
            uint wk2 = (uint)1 << labCnt;

            if ((wk & wk2) == 0)
            {
                wk |= wk2;
            }
            else
            {
                wk &= ~wk2;
            }


            // The value is written back before CheckNotifyAllData and the redraw, so both see the
            // new bit.
            SetNtfColor(wk);
            fm1.PAR[SelAx, pointNum].stim_sub2 = wk;

            CheckNotifyAllData();

            DrawComponent(SelAx);
            SetErrorColor(SelAx, fm1.Order[SelAx, PreOrder2], Highlight_Error);

        }


        

        void Rtx_message_DoubleClick(object sender, EventArgs e)
        {
            // Copies the double-clicked line into tx_comment. Any exception is swallowed, which
            // leaves the comment unchanged.
            try
            {
                int line = rtx_message.GetLineFromCharIndex(rtx_message.SelectionStart);
                tx_comment.Text = rtx_message.Lines[line];

            }
            catch { }
        }

        void JpaneseJToolStripMenuItem_Click(object sender, EventArgs e)
        {

            ToolStripMenuItem ts = (ToolStripMenuItem)sender;
            // The Tag gives the language index. It is stored before the menu strings and forms are
            // rebuilt below.
            fm1.Lng = Convert.ToInt32(ts.Tag);

            SetMenuString();


            int SelAx = GetSelAx();
            uint Er = fm1.ParaErr[SelAx, fm1.Par_point[SelAx]];

            SelLanuageSelect();
            fm1.SetInitial();
            fm1.SelLanuageSelect();
            fm1.SetInitial();
            fm1.SetFormMenu();
            fm1.Update();
            fm1.Tuning_ReBuilde();
        }
        void T_pulses_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox wk = (TextBox)sender;
            if (e.KeyCode == Keys.C && e.Control == true)
            {
                Clipboard.SetData(DataFormats.Text, wk.Text);
            }
            // On Ctrl+V the whole text is replaced, and only when the clipboard parses as an int;
            // int.TryParse also accepts a sign and surrounding whitespace. Otherwise nothing is
            // pasted.
            if (e.KeyCode == Keys.V && e.Control == true)
            {
                int tmp = 0;
                string clipText = Clipboard.GetText();
                if (int.TryParse(clipText, out tmp))
                    wk.Text = clipText;
            }
            else
            {
                char key = (char)e.KeyCode;
                // 押したキーごとに決め直す（文字にならないキーの判定を次の数字に残さない）
                KeyCancel = e.Shift;
                // The accepted keys are the top-row digits, the number-pad digits (key codes
                // '`'..'i', which are NumPad0..NumPad9) and Backspace. Any other key, any key held
                // with Shift, and Ctrl+C all mark the next KeyPress for cancelling.
                if ((key < '0' || key > '9') &&
                   (key < '`' || key > 'i') &&
                   (key != '\b')
                   )
                {
                    KeyCancel = true;
                }

            }

        }

        void T_pulses_KeyPress(object sender, KeyPressEventArgs e)
        {


            // The flag set by KeyDown applies to one KeyPress only and is cleared as it is used.
            if (KeyCancel)
            {
                KeyCancel = false;
                e.Handled = true;
            }
        }
        /// <summary>
        /// Recomputes the notify error bits of err from the no_dat flags in NoFlag. Bits 9..11
        /// (0xE00) are cleared first. Bit 10 is set when NoFlag has 0x40 and the entry notifies.
        /// Bit 9 is set when any other of the low nine NoFlag bits is set. For example, NoFlag 0x41
        /// with notify on gives 0x600.
        /// </summary>
        void CheckPara_space(ref uint err, uint NoFlag, int SelAx, int order)
        {
            uint bp_err = 0;

            err &= ~0xE00u;   // bit 8 (0値) はここでは見ない


            //通知がらみ

            uint NotAr = 1 << 10;

            if ((NoFlag & 0x40) != 0)
            {
                if (fm1.PAR[SelAx, order].notify)
                    err |= NotAr;
                else
                    err &= ~NotAr;
            }


            NotAr = 1 << 9;

            if ((NoFlag & (0x1ff & (~0x40))) != 0)
            {
                err |= NotAr;
            }
            else
            {
                err &= ~NotAr;
            }



        }
        /// <summary>
        /// For each of the four picture slots that holds an axis, every entry of that axis is
        /// re-checked in sequence order, and its ParaErr is rewritten in place.
        /// </summary>
        void CheckDataAll_Space()
        {
            for (int SelAx = 0; SelAx < 4; SelAx++)
            {

                if (fm1.NowSelAxis[SelAx] != -1)
                {
                    int scnt = fm1.NowSelAxis[SelAx];

                    int tcnt = 0;

                    while (tcnt < fm1.Par_Count[scnt])
                    {

                        int order = fm1.Order[scnt, tcnt];


                        uint wk = fm1.PAR[scnt, order].no_dat;
                        uint Er = fm1.ParaErr[scnt, order];

                        CheckPara_space(ref Er, wk, scnt, order);

                        fm1.ParaErr[scnt, order] = Er;


                        tcnt++;
                    }
                }
            }
        }
        /// <summary>
        /// Sets bit 8 (0x100) of err when dat is zero and returns true. The array is written here
        /// only when the bit is set. Both outcomes go to StoreError, and err also returns the
        /// updated value to the caller.
        /// </summary>
        bool BadSetZeroCheck(int SelAx, int ParaNum, uint dat, ref uint err)
        {
            bool b = false;

            err = fm1.ParaErr[SelAx, ParaNum];
            uint Arm = 1u << 8;
            if (dat == 0)
            {
                err |= Arm;
                fm1.ParaErr[SelAx, ParaNum] = err;
                b = true;
            }
            else
            {
                err &= ~Arm;
            }

            StoreError(SelAx, ParaNum, err, "Draw_Highlight");

            return b;
        }



    }
}
