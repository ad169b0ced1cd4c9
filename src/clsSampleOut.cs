/*
 * Builds a small standalone C# or Arduino program that replays the currently edited pattern on the
 * board. Generate first has the pattern editor collect its data. Capture then runs every row of
 * every executing axis through the device-class pile-up builders, taking the bytes gathered in
 * Form1.PileUpBuffer after each row as one step frame, plus one status-read frame per axis. MakeCs
 * renders these lists as source text directly, while MakeArduino first converts each frame to
 * chip-select delimited SPI transfers with ToSpi. The written path is remembered so that
 * CopySource can later put the file into the Downloads folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Detail_Motion
{
    // サンプルソース出力
    // 現在のパターンを Start ボタンと同じデータ (CollectData の結果と各デバイスクラスのフレーム) で
    // ボードに送る小さなプログラム (C# / Arduino) を作る
    public class clsSampleOut
    {
        /// <summary>
        /// Owner form whose PileUpBuffer and index serve as the scratch output of every pile-up
        /// builder; Generate refuses while the control loop is active and always rewinds index when
        /// done.
        /// </summary>
        private Form1 fm1;

        /// <summary>
        /// Stays empty until a Generate call succeeds, and CopySource returns false while it is
        /// empty.
        /// </summary>
        private string lastCs = "";     // 最後に生成した C# ファイル (作業フォルダ)
        private string lastIno = "";    // 最後に生成した Arduino ファイル (作業フォルダ)

        // CollectData の REG_D で com の前に並ぶレジスタ名 (DeviceType 毎)
        private static readonly string[][] RegNames = {
            new[] { "RMV", "RFL", "RFH", "RUR", "RDR", "RDP", "RMD" },
            new[] { "RMV", "RFL", "RFH", "RUR", "RDR", "RMG", "RDP", "RMD", "RIP" },
            new[] { "RDR", "RUR", "RMG", "RDP", "RFL", "RFH", "RMV", "RMD" },
            new[] { "RMV", "RFL", "RFH", "RUR", "RMG", "RDP", "RMD" },
            new[] { "RMV", "RFL", "RFH", "RUR", "RDR", "RMG", "RDP", "RMD" } };

        // ステータス応答の停止判定 (各クラスの StopCheck): 位置, バイト数, ビッグエンディアン, マスク
        private static readonly int[] StsOfs = { 1, 1, 2, 1, 1 };
        /// <summary>
        /// Indexed by DeviceType like RegNames. Both generated programs assemble STS_LEN reply
        /// bytes from STS_OFS, big-endian only for DeviceType 2, and treat the axis as stopped when
        /// no STS_MASK bit is set. For DeviceType 2, r[2] becomes the top byte and only its low
        /// nibble is tested.
        /// </summary>
        private static readonly int[] StsLen = { 2, 2, 4, 1, 2 };
        private static readonly uint[] StsMask = { 0x373, 0x3, 0x0F000000, 0x08, 0x373 };

        // 生成用データ
        private List<int> sAxis, sFirst, sCount, sJump, sTimes, sPollLen;
        /// <summary>
        /// Parallel lists filled by Capture. sAxis, sFirst, sCount, sPoll and sPollLen hold one
        /// entry per axis. sStep, sJump, sTimes and sNote hold one entry per step. sFirst gives
        /// each axis's first global index into the step lists.
        /// </summary>
        private List<byte[]> sStep, sPoll;
        private List<string> sNote;

        public clsSampleOut(Form1 f)
        {
            fm1 = f;
        }

        /// <summary>
        /// Each public pair shares one Generate or CopySource with the arduino flag; the ref
        /// argument is updated only on success.
        /// </summary>
        public bool Generate_CS_Source() { return Generate(false, ref lastCs); }
        public bool Generate_Cpp_Source() { return Generate(true, ref lastIno); }
        public bool CS_CopySource(ref string path) { return CopySource(lastCs, false, ref path); }
        public bool Cpp_CopySource(ref string path) { return CopySource(lastIno, true, ref path); }

        // Downloadフォルダ (EditPattern.OpenDownloadFolder と同じ式)
        public static string DownloadsDir()
        {
            // Every occurrence of Documents in the Personal folder path is replaced with
            // Downloads; CopySource creates the directory when it is needed.
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal).Replace("Documents", "Downloads");
        }

        // ファイル名 (パターン名、英数字と _ のみ)
        private string BaseName()
        {
            string nm = fm1.DeepFileName == "" ? "" : Path.GetFileNameWithoutExtension(fm1.DeepFileName);
            StringBuilder sb = new StringBuilder();
            foreach (char c in nm)
            {
                // Only ASCII letters and digits survive, so a pattern named My Pattern-1 becomes
                // My_Pattern_1, and any non-ASCII letter also becomes an underscore.
                sb.Append((c < 128 && char.IsLetterOrDigit(c)) ? c : '_');
            }
            nm = sb.ToString().Trim('_');
            if (nm == "") nm = "SamplePattern";
            // The result names both the file and the Arduino sketch folder; a leading digit or
            // other non-letter gets a P prefix, so 2axis becomes P2axis.
            if (!char.IsLetter(nm[0])) nm = "P" + nm;
            // The cut to 63 characters happens after prefixing.
            return nm.Length > 63 ? nm.Substring(0, 63) : nm;
        }

        //--------------------------------------------------------------------
        // ソース生成 (作業フォルダ CurDir\Sample に書く)
        //--------------------------------------------------------------------
        private bool Generate(bool arduino, ref string workFile)
        {
            // 動作中は COMMr 等を書き換えないため拒否
            if (fm1.ControlRunning || fm1.ControlStop != 0) return false;
            // DeviceType indexes RegNames and the Sts arrays, so values outside 0..4 are refused
            // before any lookup.
            if (fm1.hEP == null || fm1.DeviceType < 0 || fm1.DeviceType > 4) return false;
            try
            {
                EditPattern ep = fm1.hEP;
                // CollectData fills REG_D, COMMr, COMMrCnts, COMM2Order and the Exe arrays that
                // Capture reads; a nonzero result or no executing axis aborts.
                if (ep.CollectData() != 0 || ep.ExeAxisCnt == 0) return false;

                Capture();
                if (sStep.Count == 0) return false;

                string dir = Path.Combine(fm1.CurDir, "Sample");
                Directory.CreateDirectory(dir);
                string fn = Path.Combine(dir, BaseName() + (arduino ? ".ino" : ".cs"));
                string src = arduino ? MakeArduino() : MakeCs();
                // A UTF-8 byte order mark is written only for the C# file.
                File.WriteAllText(fn, src, new UTF8Encoding(!arduino));
                // Set only after the write succeeds, so a failed run keeps the previous path.
                workFile = fn;
                return true;
            }
            catch (Exception)
            {
                // Any exception, including the InvalidDataException thrown by ToSpi, turns into
                // false without touching workFile.
                return false;
            }
            finally
            {
                // Runs on every exit, including the early returns inside try, so a half-filled
                // PileUpBuffer is never left behind for the next sender.
                fm1.index = 0;
            }
        }

        // PileUpBuffer に積まれたバイトを取り出す
        private byte[] TakePile()
        {
            // Copies the bytes piled since the last take and rewinds index, so each call yields
            // exactly one step frame or one poll frame.
            byte[] b = new byte[fm1.index];
            Array.Copy(fm1.PileUpBuffer, b, fm1.index);
            fm1.index = 0;
            return b;
        }

        // 命令ごとの送信フレームとステータス読み出しフレームを各クラスのビルダーで作る
        private void Capture()
        {
            EditPattern ep = fm1.hEP;
            clsPCL pcl = fm1.hPCL;
            int dt = fm1.DeviceType;
            string[] names = RegNames[dt];

            sAxis = new List<int>(); sFirst = new List<int>(); sCount = new List<int>();
            sJump = new List<int>(); sTimes = new List<int>(); sPollLen = new List<int>();
            sStep = new List<byte[]>(); sPoll = new List<byte[]>(); sNote = new List<string>();
            fm1.index = 0;

            for (int n = 0; n < ep.ExeAxisCnt; n++)
            {
                int ax = ep.ExeSelAxis[n];
                // The axis number packs a selector in bits 2-3 and a one-hot bit from bits 0-1;
                // axis 6 gives ds = 1 and jk = 4.
                int ds = (ax >> 2) & 3;
                int jk = 1 << (ax & 3);
                int top = ep.ExeAxisPoint[n];
                // top and cnt locate this axis's rows in COMMr, and COMM2Order maps each row to
                // its PAR index.
                int cnt = ep.COMMrCnts[n];

                // sFirst is recorded before this axis's steps are added, so it equals the global
                // index of the axis's first step.
                sAxis.Add(ax); sFirst.Add(sStep.Count); sCount.Add(cnt);

                for (int k = top; k < top + cnt; k++)
                {
                    uint f = ep.COMMr[k, 0];
                    // dp walks REG_D from this row's register block, while p0 keeps the block's
                    // start for the note.
                    int dp = (int)ep.COMMr[k, 2];
                    int p0 = dp;
                    int pnt = ep.COMM2Order[k];

                    // レジスタ書き込み (46x1 は OneSet が即送信するため同じフレームを積み直す)
                    if (dt == 3)
                    {
                        // Six registers go out in WriteOrder, then the next word is split into two
                        // command bytes: bits 24-31 with 0xC0 ORed in, and bits 8-15 with 0x40
                        // ORed in. This leaves dp on the eighth word, which is read as com.
                        for (int i = 0; i < 6; i++)
                        {
                            pcl.hPCD46x1E.Write_REG_PileUp(ep.REG_D[dp++], ds, jk, (byte)pcl.hPCD46x1E.WriteOrder[i]);
                        }
                        uint wk = ep.REG_D[dp++];
                        pcl.hPCD46x1E.Write_COM_PileUp(ds, jk, (byte)(((wk >> 24) & 0xFF) | 0xC0));
                        pcl.hPCD46x1E.Write_COM_PileUp(ds, jk, (byte)(((wk >> 8) & 0xFF) | 0x40));
                    }
                    else
                    {
                        // dp is passed by ref, and REG_D[dp] is read afterwards as the start
                        // command word.
                        pcl.OneSet_REG_PileUp(ref dp, ds, jk, ax);
                        // PSPC4 は RFL をスタート直前に書く
                        pcl.Rfl_REG_PileUp(new bool[] { n == 0, n == 1, n == 2, n == 3 });
                    }
                    uint com = ep.REG_D[dp];

                    // ポート (変化したときのみ)
                    if ((f & 0x1000) != 0)
                    {
                        // Flag bit 0x1000 adds a port write whose value is the low byte of
                        // COMMr[k, 1].
                        pcl.Write_PORT_PileUp(ds, jk, new byte[] { (byte)ep.COMMr[k, 1] });
                    }
                    // 原点復帰はカウンタクリア
                    uint mod = (f >> 4) & 0x0F;
                    // The mode is bits 4-7 of the flag word; for example, a flag of 0x1020 gives
                    // mod 2, which adds a counter clear before the start and also a port write.
                    if (mod == 1 || mod == 2)
                    {
                        pcl.Write_CounterClear_PileUp(ds, jk);
                    }
                    // スタートコマンド (2112/46x1 の2重登録は続けて送る)
                    pcl.Write_COMr_PileUp(ds, jk, (byte)com);
                    // For DeviceType 2 and 3, a nonzero upper byte is sent as a second command
                    // right after the low byte; com 0x0152 sends 0x52 and then 0x01.
                    if ((dt == 2 || dt == 3) && (com >> 8) != 0)
                    {
                        pcl.Write_COMr_PileUp(ds, jk, (byte)(com >> 8));
                    }
                    // Everything piled for this row (registers, port, clear and start) becomes one
                    // step frame.
                    sStep.Add(TakePile());

                    // ジャンプ先 (同じ軸の中で jumpTo と同じラベルの最後の命令)
                    int jto = -1;
                    int times = 0;
                    if ((f & 0x4000) != 0)
                    {
                        for (int j = top; j < top + cnt; j++)
                        {
                            // There is no break, so with repeated labels the last match wins. jto
                            // is a global step index: if the axis starts at step 5 and the match
                            // is its third row, jto is 7. Without any match, jto stays -1 but
                            // times is still taken.
                            if (fm1.PAR[ax, ep.COMM2Order[j]].label == fm1.PAR[ax, pnt].jumpTo)
                            {
                                jto = sFirst[n] + j - top;
                            }
                        }
                        times = fm1.PAR[ax, pnt].jump_tims;
                    }
                    sJump.Add(jto); sTimes.Add(times);

                    // コメント: ラベル, モード, レジスタ値, コマンド
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat("[{0}] axis {1} #{2}", sStep.Count - 1, ax, pnt);
                    string lb = fm1.PAR[ax, pnt].label;
                    // CR and LF are replaced because the note is emitted after // on a single
                    // source line, and a line break would leave text outside the comment.
                    if (!string.IsNullOrEmpty(lb)) sb.Append(" label=" + lb.Replace("\r", " ").Replace("\n", " "));
                    sb.AppendFormat(" mod={0}", mod);
                    for (int i = 0; i < names.Length; i++)
                    {
                        // Values are read from p0 in the RegNames order of the device type.
                        sb.AppendFormat(" {0}=0x{1:X8}", names[i], ep.REG_D[p0 + i]);
                    }
                    sb.AppendFormat(" COM=0x{0:X}", com);
                    if ((f & 0x1000) != 0) sb.AppendFormat(" PORT=0x{0:X2}", ep.COMMr[k, 1] & 0xFF);
                    if (jto >= 0) sb.AppendFormat(" jump->[{0}] x{1}", jto, times);
                    // The low four flag bits and bit 0x2000 appear only in the note; neither
                    // generated program acts on them.
                    if ((f & 0x0F) != 0 || (f & 0x2000) != 0) sb.AppendFormat(" stim={0} notify={1} (not replayed)", f & 0x0F, (f & 0x2000) != 0);
                    sNote.Add(sb.ToString());
                }

                // ステータス読み出し (各クラスの StopCheck が見るレジスタ)
                uint len;
                // One status read per axis is piled after all of its steps; the returned len
                // becomes the reply length the C# program reads.
                if (dt == 0) len = pcl.hPSPC4E.Read_Status_PileUp(ds, jk);
                else if (dt == 1) len = pcl.hPCL61x5E.Read_Status_PileUp(ds, jk, 1);
                else if (dt == 2) len = pcl.hPCD2112E.Read_REG_PileUp(ds, clsPCD2112.RSTS);
                else if (dt == 3) len = pcl.hPCD46x1E.Read_Status_PileUp(ds, jk, 1);
                else len = pcl.hPCL6240E.Read_Status_PileUp(ds, jk, 1);
                // A trailing 0x87 ends each poll frame, and ToSpi steps over it as a single byte.
                fm1.PileUpBuffer[fm1.index++] = 0x87;
                sPoll.Add(TakePile());
                sPollLen.Add((int)len);
            }
        }

        private static string Hex(byte[] b)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < b.Length; i++)
            {
                // Produces comma-separated 0xNN literals that are valid in both C# and Arduino
                // initializers; an empty array gives an empty string.
                sb.Append(i == 0 ? "" : ", ").AppendFormat("0x{0:X2}", b[i]);
            }
            return sb.ToString();
        }

        private static string Join(List<int> v)
        {
            return string.Join(", ", v);
        }

        private string Header(string lang)
        {
            // Embeds the sanitized pattern name and the numeric DeviceType.
            return "// Detail_Motion sample (" + lang + "): pattern \"" + BaseName() + "\", DeviceType " + fm1.DeviceType + "\n"
                + "// Replays the pattern's commands with the register values and frames the Start button sends.\n"
                + "// Each axis runs its steps in order (jumps included); waits and notifications are not replayed.\n";
        }

        //--------------------------------------------------------------------
        // C# (FTD2XX_NET, MPSSE フレームをそのまま送る)
        //--------------------------------------------------------------------
        private string MakeCs()
        {
            int dt = fm1.DeviceType;
            StringBuilder s = new StringBuilder();
            s.Append(Header("C#"));
            s.Append("// Build: console application referencing FTD2XX_NET.dll.\n");
            s.Append("using System;\nusing FTD2XX_NET;\n\nclass PatternSample\n{\n");
            // Arrays keep Capture's parallel layout, so FIRST and COUNT slice STEP per axis, and
            // JUMP holds global STEP indexes or -1.
            s.Append("    static readonly int[] AXIS = { " + Join(sAxis) + " };\n");
            s.Append("    static readonly int[] FIRST = { " + Join(sFirst) + " };\n");
            s.Append("    static readonly int[] COUNT = { " + Join(sCount) + " };\n");
            s.Append("    static readonly int[] JUMP = { " + Join(sJump) + " };\n");
            s.Append("    static readonly int[] TIMES = { " + Join(sTimes) + " };\n");
            s.Append("    static readonly byte[][] STEP = {\n");
            for (int k = 0; k < sStep.Count; k++)
            {
                // Each step's note precedes its bytes as a comment.
                s.Append("        // " + sNote[k] + "\n        new byte[] { " + Hex(sStep[k]) + " },\n");
            }
            s.Append("    };\n    static readonly byte[][] POLL = {\n");
            foreach (byte[] b in sPoll) s.Append("        new byte[] { " + Hex(b) + " },\n");
            s.Append("    };\n    static readonly int[] POLL_LEN = { " + Join(sPollLen) + " };\n");
            // Big-endian assembly is chosen only for DeviceType 2.
            s.AppendFormat("    const int STS_OFS = {0}, STS_LEN = {1};\n    const uint STS_MASK = 0x{2:X};\n    static readonly bool STS_BE = {3};\n\n",
                StsOfs[dt], StsLen[dt], StsMask[dt], dt == 2 ? "true" : "false");
            // The generated Main polls the axes round-robin. An idle axis gets its current step
            // sent, and a running axis is polled until Stopped. The axis then jumps while the
            // per-step counter is below TIMES; otherwise the counter resets and the next step
            // follows. With TIMES 2 the jump is taken twice, so a backward target range runs three
            // times.
            s.Append(@"    static FTDI ft = new FTDI();

    static void Send(byte[] b) { uint w = 0; ft.Write(b, b.Length, ref w); }

    static bool Stopped(int n)
    {
        Send(POLL[n]);
        byte[] r = new byte[POLL_LEN[n]];
        uint got = 0;
        ft.Read(r, (uint)r.Length, ref got);
        uint s = 0;
        for (int i = 0; i < STS_LEN; i++) s |= (uint)r[STS_OFS + i] << (8 * (STS_BE ? STS_LEN - 1 - i : i));
        return (s & STS_MASK) == 0;
    }

    static void Main()
    {
        if (ft.OpenByIndex(0) != FTDI.FT_STATUS.FT_OK) { Console.WriteLine(""FTDI open error""); return; }
        ft.ResetDevice(); ft.Purge(3); ft.SetTimeouts(1000, 1000); ft.SetLatency(2);
        ft.SetBitMode(0, 0); ft.SetBitMode(0, 2);
        Send(new byte[] { 0x8A, 0x97, 0x8D, 0x86, 29, 0, 0x85, 0x80, 0x08, 0x0B });   // MPSSE 1MHz, CS high
        int[] pc = (int[])FIRST.Clone();
        bool[] run = new bool[AXIS.Length];
        int[] cnt = new int[STEP.Length];
        bool busy = true;
        while (busy)
        {
            busy = false;
            for (int n = 0; n < AXIS.Length; n++)
            {
                if (pc[n] >= FIRST[n] + COUNT[n]) continue;
                busy = true;
                if (!run[n]) { Send(STEP[pc[n]]); run[n] = true; continue; }
                if (!Stopped(n)) continue;
                run[n] = false;
                int k = pc[n];
                if (JUMP[k] >= 0 && cnt[k] < TIMES[k]) { cnt[k]++; pc[n] = JUMP[k]; }
                else { cnt[k] = 0; pc[n] = k + 1; }
            }
        }
        ft.Close();
    }
}
");
            return s.ToString();
        }

        //--------------------------------------------------------------------
        // Arduino (MPSSE フレームを CS 区間ごとの SPI 転送に直す: 長さ, データ..., 0 で終わり)
        //--------------------------------------------------------------------
        private static List<byte> ToSpi(byte[] b)
        {
            // Each 0x80 command opens or closes a chip-select window. Data bytes inside a window
            // are collected, and each closed window is emitted as a length byte followed by its
            // bytes.
            List<byte> spi = new List<byte>();
            List<byte> cur = null;
            int i = 0;
            while (i < b.Length)
            {
                byte op = b[i];
                if (op == 0x80)
                {
                    // The window counts as selected when bit 0x08 is clear in the first operand
                    // byte and set in the second; a repeated state changes nothing.
                    bool sel = (b[i + 2] & 0x08) != 0 && (b[i + 1] & 0x08) == 0;
                    if (sel && cur == null) cur = new List<byte>();
                    else if (!sel && cur != null)
                    {
                        // The length prefix is one byte, so a window over 255 bytes throws, and
                        // Generate reports false.
                        if (cur.Count > 255) throw new InvalidDataException();
                        spi.Add((byte)cur.Count);
                        spi.AddRange(cur);
                        cur = null;
                    }
                    i += 3;
                }
                else if (op == 0x11 || op == 0x35)
                {
                    // The count is two bytes, little-endian, plus one, so operands 0x03, 0x00
                    // carry 4 data bytes.
                    int n = b[i + 1] + 256 * b[i + 2] + 1;
                    for (int j = 0; j < n; j++)
                    {
                        // Data outside a select window is skipped but still consumed.
                        if (cur != null) cur.Add(b[i + 3 + j]);
                    }
                    i += 3 + n;
                }
                else if (op == 0x87) i++;
                else throw new InvalidDataException();
            }
            // The 0 terminator ends the frame list, so a frame with no select window yields just
            // that single byte.
            spi.Add(0);
            return spi;
        }

        private string MakeArduino()
        {
            int dt = fm1.DeviceType;
            StringBuilder s = new StringBuilder();
            List<int> ofs = new List<int>();
            // ofs and pofs record where each step's and each poll's SPI list starts inside DATA
            // and POLL.
            List<int> pofs = new List<int>();
            List<byte> poll = new List<byte>();
            s.Append(Header("Arduino"));
            s.Append("// Wiring: SPI (MOSI, MISO, SCK) and CS_PIN to the LSI bus; SPI mode 0, MSB first, 1MHz.\n");
            s.Append("#include <SPI.h>\n\nconst int CS_PIN = 10;\n");
            s.AppendFormat("const int AXES = {0};\nconst int STEPS = {1};\n", sAxis.Count, sStep.Count);
            s.Append("const int AXIS[] = { " + Join(sAxis) + " };\n");
            s.Append("const int FIRST[] = { " + Join(sFirst) + " };\n");
            s.Append("const int COUNT[] = { " + Join(sCount) + " };\n");
            s.Append("const int JUMP[] = { " + Join(sJump) + " };\n");
            s.Append("const unsigned int TIMES[] = { " + Join(sTimes) + " };\n");
            s.Append("// SPI frames of each step: length, bytes ... ; 0 ends the step\nconst uint8_t DATA[] PROGMEM = {\n");
            // pos is the running offset into DATA; if step 0 converts to 9 bytes, OFS[1] is 9.
            int pos = 0;
            for (int k = 0; k < sStep.Count; k++)
            {
                byte[] f = ToSpi(sStep[k]).ToArray();
                ofs.Add(pos);
                pos += f.Length;
                s.Append("  // " + sNote[k] + "\n  " + Hex(f) + ",\n");
            }
            s.Append("};\nconst unsigned int OFS[] = { " + Join(ofs) + " };\n");
            foreach (byte[] b in sPoll)
            {
                pofs.Add(poll.Count);
                // Poll lists go into a plain RAM array, which is why stopped calls sendFrames with
                // flash false.
                poll.AddRange(ToSpi(b));
            }
            s.Append("const uint8_t POLL[] = { " + Hex(poll.ToArray()) + " };\n");
            s.Append("const unsigned int POLL_OFS[] = { " + Join(pofs) + " };\n");
            s.AppendFormat("const int STS_OFS = {0}, STS_LEN = {1};\nconst uint32_t STS_MASK = 0x{2:X}UL;\nconst bool STS_BE = {3};\n\n",
                StsOfs[dt], StsLen[dt], StsMask[dt], dt == 2 ? "true" : "false");
            // sendFrames keeps at most 8 bytes, and only from the first transfer, where stopped
            // reads the status; STS_OFS plus STS_LEN is at most 6 for every device type. The whole
            // replay runs once inside setup, and cnt is static, so it starts zeroed.
            s.Append(@"// Sends the frames at p (flash or RAM); the bytes read in the first frame go to rx
void sendFrames(const uint8_t* p, bool flash, uint8_t* rx) {
  uint8_t n;
  bool first = true;
  while ((n = flash ? pgm_read_byte(p++) : *p++) != 0) {
    digitalWrite(CS_PIN, LOW);
    for (uint8_t i = 0; i < n; i++) {
      uint8_t b = SPI.transfer(flash ? pgm_read_byte(p++) : *p++);
      if (rx && first && i < 8) rx[i] = b;
    }
    digitalWrite(CS_PIN, HIGH);
    first = false;
  }
}

bool stopped(int n) {
  uint8_t r[8];
  sendFrames(POLL + POLL_OFS[n], false, r);
  uint32_t s = 0;
  for (int i = 0; i < STS_LEN; i++) s |= (uint32_t)r[STS_OFS + i] << (8 * (STS_BE ? STS_LEN - 1 - i : i));
  return (s & STS_MASK) == 0;
}

void setup() {
  pinMode(CS_PIN, OUTPUT);
  digitalWrite(CS_PIN, HIGH);
  SPI.begin();
  SPI.beginTransaction(SPISettings(1000000, MSBFIRST, SPI_MODE0));
  int pc[AXES];
  bool run[AXES];
  static unsigned int cnt[STEPS];
  for (int n = 0; n < AXES; n++) { pc[n] = FIRST[n]; run[n] = false; }
  bool busy = true;
  while (busy) {
    busy = false;
    for (int n = 0; n < AXES; n++) {
      if (pc[n] >= FIRST[n] + COUNT[n]) continue;
      busy = true;
      if (!run[n]) { sendFrames(DATA + OFS[pc[n]], true, 0); run[n] = true; continue; }
      if (!stopped(n)) continue;
      run[n] = false;
      int k = pc[n];
      if (JUMP[k] >= 0 && cnt[k] < TIMES[k]) { cnt[k]++; pc[n] = JUMP[k]; }
      else { cnt[k] = 0; pc[n] = k + 1; }
    }
  }
  SPI.endTransaction();
}

void loop() {
}
");
            return s.ToString();
        }

        //--------------------------------------------------------------------
        // Downloadフォルダへコピー (Arduino はスケッチ名のフォルダに入れる)
        //--------------------------------------------------------------------
        private bool CopySource(string src, bool sketch, ref string path)
        {
            try
            {
                // Returns false when nothing has been generated yet or the work file has been
                // removed.
                if (src == "" || !File.Exists(src)) return false;
                string name = Path.GetFileName(src);
                string dir = DownloadsDir();
                // Arduino sketches live in a folder named after the sketch, so the .ino goes into
                // Downloads under a folder with its base name.
                if (sketch) dir = Path.Combine(dir, Path.GetFileNameWithoutExtension(src));
                Directory.CreateDirectory(dir);
                string dst = Path.Combine(dir, name);
                // An existing copy is overwritten, and path is set only after the copy succeeds.
                File.Copy(src, dst, true);
                path = dst;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
