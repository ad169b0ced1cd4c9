/*
 * Keeps the motion pattern: it resets it, saves it to a shift_jis text file, loads it back, and
 * guards against losing edits. Writing and reading share one routine, PatternBody, driven by a
 * PatternIO. When writing, each accessor appends a value as a line. When reading, each accessor
 * hands back the next line parsed, and headings must match exactly. A load parses into scratch
 * arrays and copies them into the form only when the whole body parses. PatternSaved holds the
 * body text as of the last reset, save or load. CheckSourceChange compares the current text with
 * it, and with Modfy, before any action that would replace the pattern.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Detail_Motion
{
    public partial class Form1
    {
        /// <summary>
        /// 新規パターン: 全軸を1命令の初期状態にする
        /// </summary>
        public void InitialOrder()
        {
            for (int ax = 0; ax < MaxAxis; ax++)
            {
                // Every axis starts with one instruction in slot 0, shown at position 0.
                Par_Count[ax] = 1;
                Par_point[ax] = 0;
                OrderPoint[ax] = 0;
                for (int j = 0; j < MaxParam; j++)
                {
                    // Order maps display position to slot; the identity mapping keeps position j
                    // in slot j.
                    Order[ax, j] = j;
                    // Only slot 0 is marked in use, matching Par_Count = 1.
                    FreeOrder[ax, j] = (j == 0);
                    CULCs[ax, j] = new CULC();
                    REGs[ax, j] = new REGS();
                }
                Clear_parameter(ax, 0, def_exc, (byte)RENV[ax].port);
                hPCL.CulcRegs(this, ax, 0);
            }
            for (int n = 0; n < MaxNotify; n++)
            {
                // -1 marks every notify entry as having no axis.
                InterP[n].SelAxis = -1;
            }
            Modfy = 0;
            // Taking the snapshot after the reset means a fresh pattern counts as unchanged.
            PatternSaved = PatternText();
        }

        /// <summary>
        /// 命令を初期値にする
        /// </summary>
        public void Clear_parameter(int ax, int num, byte exc, byte port)
        {
            PARAMs p = new PARAMs();
            p.mod = 1;
            p.InterNum = -1;
            p.exc = exc;
            p.port = port;
            p.label = "";
            p.comm = "";
            p.jumpTo = "";
            p.cw = true;
            p.rmv = def_rmv;
            // Start and top speeds follow the axis speed limit. For example, LPsel 10000 gives fl
            // 100 and fh 1000; LPsel below 100 gives the floors 1 and 2.
            p.fl = (uint)Math.Max(1, LPsel[ax] / 100);
            p.fh = (uint)Math.Max(2, LPsel[ax] / 10);
            p.AccT = 100;
            p.DecT = 100;
            PAR[ax, num] = p;
            ParaErr[ax, num] = 0;
        }

        // パターンファイルの拡張子
        private const string PatternFilter = "Pattern (*.ptn)|*.ptn|All files (*.*)|*.*";
        // 最後に読み込み・保存・新規作成したときのパターン本文 (変更の判定用)
        private string PatternSaved = "";

        /// <summary>
        /// パターン本文の書き込み/読み込み
        /// 書き込みでは値を1行にして返し、読み込みでは次の行を値にして返すので、同じ手順で両方向に使う
        /// </summary>
        private class PatternIO
        {
            /// <summary>
            /// Chooses the direction for every accessor below and for slot placement in
            /// PatternBody.
            /// </summary>
            public bool Read;
            public List<string> Lines = new List<string>();
            /// <summary>
            /// Index of the next line to hand out when reading.
            /// </summary>
            int pos = 0;
            // 書き込みではForm1の配列そのもの、読み込みでは一時領域 (成功したときだけ反映する)
            public PARAMs[,] Par;
            public int[] Cnt, Sel, LP, LL;
            public renvs_parametors[] Renv;
            public TimeUps[] TU;
            public byte[,] Ex, Cd;
            public string RenvName;

            public PatternIO(Form1 fm, bool read)
            {
                Read = read;
                // When writing, these fields alias the form's own arrays, so PatternBody writes
                // each value back to where it came from unchanged. When reading, they are fresh
                // arrays, so fields the file does not cover keep their default values.
                Par = read ? new PARAMs[MaxAxis, MaxParam] : fm.PAR;
                Cnt = read ? new int[MaxAxis] : fm.Par_Count;
                Sel = read ? new int[4] : fm.NowSelAxis;
                LP = read ? new int[MaxAxis] : fm.LPsel;
                LL = read ? new int[MaxAxis] : fm.LLsel;
                Renv = read ? new renvs_parametors[MaxAxis] : fm.RENV;
                TU = read ? new TimeUps[MaxAxis] : fm.TimeUp;
                Ex = read ? new byte[MaxAxis, 3] : fm.ExPort;
                Cd = read ? new byte[MaxAxis, 3] : fm.CdPort;
                // Copied in both directions; a load replaces it with the file's value.
                RenvName = fm.DeepRenvName;
            }

            public string S(string v)
            {
                if (!Read)
                {
                    Lines.Add(v);
                    return v;
                }
                // Running out of lines mid-body throws, which LoadPattern turns into result 3.
                if (pos >= Lines.Count) { throw new FormatException(); }
                return Lines[pos++];
            }
            // 見出し行 (読み込みでは一致しなければエラー)
            public void H(string h) { if (S(h) != h) { throw new FormatException(); } }
            /// <summary>
            /// Parse failures throw, and LoadPattern's catch turns any exception into 3. When
            /// writing, this simply re-parses the text just produced.
            /// </summary>
            public int I(int v) { return int.Parse(S(v.ToString())); }
            public uint U(uint v) { return uint.Parse(S(v.ToString())); }
            public byte B(byte v) { return byte.Parse(S(v.ToString())); }
            public bool F(bool v) { return bool.Parse(S(v.ToString())); }
        }

        /// <summary>
        /// パターン本文: 選択軸、環境、全軸の命令 (Order の順に1命令25行)
        /// </summary>
        private void PatternBody(PatternIO f)
        {
            const string sep = "#========================================================";
            // Headings are compared character for character on load, so editing any heading string
            // here makes existing files fail with code 3.
            f.H("# Select Axis");
            for (int i = 0; i < 4; i++)
            {
                f.Sel[i] = f.I(f.Sel[i]);
                // Valid entries are -1 (empty) up to MaxAxis - 1. The check also runs while
                // writing, on the form's own selection.
                if (f.Sel[i] < -1 || f.Sel[i] >= MaxAxis) { throw new FormatException(); }
            }
            f.H("# Renv Name");
            f.RenvName = f.S(f.RenvName);
            // All environment blocks come first, one per axis, before any instructions.
            for (int i = 0; i < MaxAxis; i++)
            {
                f.H(sep);
                f.H("Device info = " + i.ToString());
                f.H(sep);
                f.H("# Speed Limit -------------------------------------------");
                f.LP[i] = f.I(f.LP[i]);
                f.H("# Renv (renv1,renv2,renv3,renv4,renv5,renv6.renv7,rmg,rmd,port)");
                // The local copy is stored back at the end, so the parsed fields land in the array
                // slot.
                renvs_parametors r = f.Renv[i];
                r.renv1 = f.U(r.renv1);
                r.renv2 = f.U(r.renv2);
                r.renv3 = f.U(r.renv3);
                r.renv4 = f.U(r.renv4);
                r.renv5 = f.U(r.renv5);
                r.renv6 = f.U(r.renv6);
                r.renv7 = f.U(r.renv7);
                r.rmg = f.U(r.rmg);
                r.rmd = f.U(r.rmd);
                r.port = f.U(r.port);
                f.Renv[i] = r;
                f.H("# TimeUp (原点解析の許容誤差,原点TimeUp,信号待ちTimeUp,終了通知TimeUp)");
                TimeUps t = f.TU[i];
                t.tle = f.I(t.tle);
                t.org = f.I(t.org);
                t.sig = f.I(t.sig);
                t.ntf = f.I(t.ntf);
                f.TU[i] = t;
                f.H("# Ex (ポート番号,アクティブレベル,使用有無)");
                // Three bytes per axis, in the order the heading names them.
                for (int k = 0; k < 3; k++) { f.Ex[i, k] = f.B(f.Ex[i, k]); }
                f.H("# Cdw (ポート番号,アクティブレベル,使用有無)");
                for (int k = 0; k < 3; k++) { f.Cd[i, k] = f.B(f.Cd[i, k]); }
                f.H("# LLsel");
                f.LL[i] = f.I(f.LL[i]);
            }
            for (int ax = 0; ax < MaxAxis; ax++)
            {
                f.H(sep);
                f.H("Axis = " + ax.ToString());
                f.Cnt[ax] = f.I(f.Cnt[ax]);
                // A count from 0 to MaxParam is accepted; anything else rejects the file.
                if (f.Cnt[ax] < 0 || f.Cnt[ax] > MaxParam) { throw new FormatException(); }
                for (int j = 0; j < f.Cnt[ax]; j++)
                {
                    // 読み込みでは並び順の番号に置く
                    int n = f.Read ? j : Order[ax, j];
                    // When reading, this is the default value, and every listed field is
                    // overwritten from the file.
                    PARAMs p = f.Par[ax, n];
                    f.H(sep);
                    p.mod = f.B(p.mod);
                    p.mod_sub = f.U(p.mod_sub);
                    p.InterNum = f.I(p.InterNum);
                    p.stim = f.B(p.stim);
                    p.stim_sub = f.U(p.stim_sub);
                    p.stim_sub2 = f.U(p.stim_sub2);
                    p.exc = f.B(p.exc);
                    p.label = f.S(p.label);
                    p.comm = f.S(p.comm);
                    p.cw = f.F(p.cw);
                    p.line = f.I(p.line);
                    p.rmv = f.U(p.rmv);
                    p.fl = f.U(p.fl);
                    p.fh = f.U(p.fh);
                    p.AccT = f.U(p.AccT);
                    p.DecT = f.U(p.DecT);
                    p.push = f.U(p.push);
                    p.jump = f.F(p.jump);
                    p.jump_tims = f.I(p.jump_tims);
                    p.jumpTo = f.S(p.jumpTo);
                    p.notify = f.F(p.notify);
                    p.notifyNum = f.B(p.notifyNum);
                    p.port = f.B(p.port);
                    p.ignore = f.F(p.ignore);
                    p.no_dat = f.U(p.no_dat);
                    f.Par[ax, n] = p;
                }
            }
        }

        // 現在のパターン本文
        private List<string> PatternLines()
        {
            // Write mode: the text is generated from the live arrays.
            PatternIO f = new PatternIO(this, false);
            PatternBody(f);
            return f.Lines;
        }

        private string PatternText()
        {
            // Used only as a comparison key for change detection; lines are joined with "\n"
            // whatever the file uses.
            return string.Join("\n", PatternLines());
        }

        /// <summary>
        /// パターンファイルの書き込み (失敗はメッセージを表示して false)
        /// </summary>
        private bool SavePattern(string filename)
        {
            // The body is built before the file is opened.
            List<string> body = PatternLines();
            try
            {
                using (StreamWriter fout = new StreamWriter(filename, false, Encoding.GetEncoding("shift_jis")))
                {
                    fout.WriteLine("#########################################################");
                    fout.WriteLine("#");
                    fout.WriteLine("# Pattern Builder GIII");
                    fout.WriteLine("# [ Pattern Information ]");
                    fout.WriteLine("#");
                    fout.WriteLine("#  Devise Name = " + cb_DeviceSelect.Text);
                    fout.WriteLine("#  Version = " + Ver);
                    // The header carries a timestamp, so it is kept out of PatternSaved and only
                    // the body is compared.
                    fout.WriteLine("#  " + DateTime.Now.ToString());
                    fout.WriteLine("#");
                    fout.WriteLine("#########################################################");
                    // This blank line ends the header; LoadPattern looks for the first empty line
                    // to find where the body starts.
                    fout.WriteLine("");
                    foreach (string s in body) { fout.WriteLine(s); }
                }
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(ActiveForm, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // On failure PatternSaved and Modfy keep their old values, so the pattern still
                // counts as changed.
                return false;
            }
            SetPatternFile(filename);
            PatternSaved = string.Join("\n", body);
            return true;
        }

        /// <summary>
        /// パターンファイルの読み込み 0:成功 1:読めない 2:パターンファイルではない 3:内容の誤り
        /// 一時領域に読み、成功したときだけ現在のパターンと置き換える
        /// </summary>
        private int LoadPattern(string filename)
        {
            string[] lines;
            try
            {
                // Any read error, such as a missing file or a denied access, gives 1.
                lines = File.ReadAllLines(filename, Encoding.GetEncoding("shift_jis"));
            }
            catch
            {
                return 1;
            }
            // 見出しは最初の空行まで
            int top = Array.IndexOf(lines, "");
            // Both marker lines must appear before the first empty line. A file with no empty line
            // at all gives 2.
            if (top < 0 || Array.IndexOf(lines, "# Pattern Builder GIII", 0, top) < 0 || Array.IndexOf(lines, "# [ Pattern Information ]", 0, top) < 0)
            {
                return 2;
            }
            PatternIO f = new PatternIO(this, true);
            // Parsing starts after the blank line. Lines left after the last instruction are never
            // read, so they are ignored.
            f.Lines.AddRange(lines.Skip(top + 1));
            try
            {
                PatternBody(f);
            }
            catch
            {
                // Nothing in the form has been touched yet, so a bad file leaves the current
                // pattern as it was.
                return 3;
            }

            // 反映: 命令は並び順の番号に置き直す
            Array.Copy(f.Par, PAR, PAR.Length);
            Array.Clear(ParaErr, 0, ParaErr.Length);
            for (int ax = 0; ax < MaxAxis; ax++)
            {
                Par_Count[ax] = f.Cnt[ax];
                Par_point[ax] = 0;
                OrderPoint[ax] = 0;
                for (int j = 0; j < MaxParam; j++)
                {
                    Order[ax, j] = j;
                    // The first Cnt slots are marked in use, for example Cnt 3 marks slots 0 to 2.
                    FreeOrder[ax, j] = j < f.Cnt[ax];
                }
            }
            Array.Copy(f.Sel, NowSelAxis, 4);
            Array.Copy(f.LP, LPsel, MaxAxis);
            Array.Copy(f.LL, LLsel, MaxAxis);
            Array.Copy(f.Renv, RENV, MaxAxis);
            Array.Copy(f.TU, TimeUp, MaxAxis);
            Array.Copy(f.Ex, ExPort, ExPort.Length);
            Array.Copy(f.Cd, CdPort, CdPort.Length);
            DeepRenvName = f.RenvName;
            NowSelAxis_num = 0;
            SetSelectedDevices();
            // SetPatternFile clears Modfy, but PatternSaved is left for After_FileLoad to refresh
            // after RenvInitial. A caller that gets 0 must call After_FileLoad, as
            // DragDropFileLoad does.
            SetPatternFile(filename);
            return 0;
        }

        // 現在のファイル名 (メイン画面の表示、フォルダ)
        private void SetPatternFile(string filename)
        {
            DeepFileName = filename;
            // The folder becomes the starting folder for later open and save dialogs.
            DeepDir = Path.GetDirectoryName(filename);
            tx_filename.Text = Path.GetFileNameWithoutExtension(filename);
            Modfy = 0;
        }

        /// <summary>
        /// パターンファイルを選んで読み込む 999:キャンセル 0:成功 (fn=フォルダ) その他:エラー
        /// </summary>
        public int Menu_Load_sub(ref string fn)
        {
            // Cancelling the unsaved-changes prompt, or a failed save inside it, returns 999
            // before any dialog opens.
            if (!CheckSourceChange())
            {
                return 999;
            }
            using (OpenFileDialog od = new OpenFileDialog())
            {
                od.InitialDirectory = DeepDir;
                od.Filter = PatternFilter;
                if (od.ShowDialog() != DialogResult.OK)
                {
                    return 999;
                }
                int ret = LoadPattern(od.FileName);
                // After a failed load DeepDir is unchanged, so fn is still the previous folder.
                fn = DeepDir;
                return ret;
            }
        }

        /// <summary>
        /// 読み込んだパターンの環境を反映する
        /// </summary>
        public void After_FileLoad(int result)
        {
            RenvInitial();
            tx_renvName.Text = DeepRenvName;
            // The snapshot is taken after RenvInitial, so it reflects the arrays as they stand
            // once the environment is applied.
            PatternSaved = PatternText();
        }

        /// <summary>
        /// 名前を付けて保存
        /// </summary>
        public void Select_SaveFileName()
        {
            using (SaveFileDialog sd = new SaveFileDialog())
            {
                sd.InitialDirectory = DeepDir;
                sd.FileName = Path.GetFileName(DeepFileName);
                sd.Filter = PatternFilter;
                if (sd.ShowDialog() == DialogResult.OK)
                {
                    // Cancelling the dialog saves nothing and leaves the change state as it was.
                    SavePattern(sd.FileName);
                }
            }
        }

        /// <summary>
        /// 上書き保存
        /// </summary>
        public void Menu_Overwrite_sub()
        {
            SavePattern(DeepFileName);
        }

        /// <summary>
        /// 波形編集画面に落とされたファイルを読み込む
        /// </summary>
        public void DragDropFileLoad(DragEventArgs e)
        {
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (files == null || files.Length == 0 || !CheckSourceChange())
            {
                return;
            }
            // Only the first dropped file is loaded.
            int ret = LoadPattern(files[0]);
            if (ret == 0)
            {
                After_FileLoad(0);
            }
            else
            {
                CustomMessageBox.Show(hEP, Mess_str[Lng, 2] + " " + ret.ToString() + "）。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// 最後の読み込み・保存・新規作成から変わっていれば保存するかを尋ねる
        /// true:続けてよい false:やめる
        /// </summary>
        public bool CheckSourceChange()
        {
            // The prompt is skipped only when Modfy is 0 and the regenerated text still equals the
            // last snapshot.
            if (Modfy == 0 && PatternText() == PatternSaved)
            {
                return true;
            }
            DialogResult r = CustomMessageBox.Show(ActiveForm, Mess_str[Lng, 115],
                "Pattern Builder GIII", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (r != DialogResult.Yes)
            {
                // No means discard and go on; Cancel, or closing the box, stops the action.
                return r == DialogResult.No;
            }
            if (DeepFileName != "") { Menu_Overwrite_sub(); }
            else { Select_SaveFileName(); }
            // 保存できたときだけ続ける
            return Modfy == 0 && PatternText() == PatternSaved;
        }
    }
}
