/*
 * Lists the environment or parts files in the main form's data folder whose header names the
 * selected device, and lets the user load one, save the main form's current values over a listed
 * file or under a new name, or delete several files. The caller sets type and Extension before the
 * form loads. Renv_management_Load then picks the folder and header marker, shows one of three
 * button panels and fills the list. The save methods write a fixed text layout from the main
 * form's arrays. LoadFile reads that layout back into this form's staging arrays, and they are
 * copied into the main form only when the whole file parsed. Parts files are not parsed here:
 * their body after the marker line is handed to the main form as one string.
 */
using System;
using System.IO;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Detail_Motion
{
    public partial class Renv_management : Form
    {
        /* メインフォームのポインタ */
        private Form1 fm1;

        /* ボタンのアクセス用 */
        Button bt;

        /// <summary>
        /// Chooses the dialog mode in Renv_management_Load: 0, 20 and 21 show the select panel, 1
        /// and 10 the save panel, 2 and 12 the delete panel. Only type 0 adds the extra first list
        /// entry that Select_EnvInfo_renv treats as "keep the current settings".
        /// </summary>
        public int type = 0;
        /* 全体を保存記録 */
        public int[] LPsel = new int[16];
        
        /* 読み込みの一時メモリ */
        public Form1.renvs_parametors[] RENV = new Form1.renvs_parametors[16];
        /// <summary>
        /// Together with LPsel and RENV, these arrays stage the values LoadFile reads, one slot per
        /// "Device info" block 0 to 15. Select_EnvInfo_renv copies them into the main form's *_ext
        /// arrays only after a load with no error, so a bad file leaves the main form untouched.
        /// </summary>
        public Form1.TimeUps[] TimeUp = new Form1.TimeUps[16];
        /// <summary>
        /// The three columns per device follow the order in the "# Ex" header that SaveFile_renv
        /// writes: port number, active level and use flag. CdPort below uses the same layout for
        /// the "# Cdw" section.
        /// </summary>
        public byte[,] ExPort = new byte[16, 3];
        public byte[,] CdPort = new byte[16, 3];
        /// <summary>
        /// ".rnv" selects environment handling (folder, header marker, save and load code); any
        /// other value selects parts handling. It must be set before the form loads.
        /// </summary>
        public string Extension = ".rnv";
        /// <summary>
        /// Filled in Renv_management_Load from the main form's RenvDir or PartsDir. Every path
        /// below is built as DataDir + the directory separator + name.
        /// </summary>
        private string DataDir = "";

       /// <summary>
       /// This constructor leaves fm1 null, and Renv_management_Load reads fm1 at once, so the
       /// dialog can only be shown through the Form1 constructor below.
       /// </summary>
       public Renv_management()
        {
            InitializeComponent();
        }
        
        /* メインフォームの呼び出し */
        public Renv_management(Form1 f)
        {
            InitializeComponent();
            // The main form supplies the folders, device name, language tables and live settings,
            // and it receives the loaded results.
            fm1 = f;
        }

        /**************************************************************************/
        /*			ロード													 */
        /**************************************************************************/
        private void Renv_management_Load(object sender, EventArgs e)
        {
            // The list is rebuilt from the folder on each load, so entries added or removed by
            // this dialog only last while it is open.
            lb_renvList.Items.Clear();
            
            int fheight = 0;

            // Placeholder; both branches below replace it with the section marker a file's header
            // must contain.
            string dt = "xxxxxxxxxx";
            
            // The window title, the folder and the required section line all depend on Extension,
            // so one dialog class serves both file kinds.
            if(Extension == ".rnv")
            {
                this.Text = "Environment Management";
                DataDir = fm1.RenvDir;
                dt = "# [ Environmental Information ]";
            }
            else
            {
                this.Text = "Parts Management";
                DataDir = fm1.PartsDir;
                dt = "# [ Parts Information ]";
            }                

            // bt is assigned only in these three branches, so the Load code expects type to be one
            // of 0, 20, 21, 1, 10, 2 or 12; it enables bt further down.
            if (type == 0 || type == 20 || type == 21)
            {
                if (type == 0)
                {
                    // Index 0 of the list is this language-table entry and not a file;
                    // Select_EnvInfo_renv checks SelectedIndex == 0 for it.
                    lb_renvList.Items.Add(fm1.EnvSet_str[fm1.Lng, 0]);
                }

                lb_renvList.SelectionMode = SelectionMode.One;

                p_save.Visible = false;
                P_selecty.Visible = true;
                p_delet.Visible = false;

                // Each panel sits just under the list and the client height is cut to end at the
                // panel. With the designer sizes (list 172 high, select panel 35) this gives Top
                // 174 and height 209; the save panel (62 high) gives 236.
                P_selecty.Top = lb_renvList.Height + 2;

                fheight = P_selecty.Top + P_selecty.Height;

                bt = bt_select;
            }
            else if (type == 1 || type == 10)
            {
                lb_renvList.SelectionMode = SelectionMode.One;

                p_save.Visible = true;
                P_selecty.Visible = false;
                p_delet.Visible = false;

                p_save.Top = lb_renvList.Height + 2;

                fheight = p_save.Top + p_save.Height;

                bt = bt_s_save;
                // Save-as stays disabled until Tx_fname_TextChanged accepts a non-empty name.
                bt_s_saveas.Enabled = false;
            }
            else if (type == 2 || type == 12)
            {
                // Several files can be picked at once; Bt_delet_Click walks SelectedIndices.
                lb_renvList.SelectionMode = SelectionMode.MultiExtended;

                    p_save.Visible = false;
                P_selecty.Visible = false;
                p_delet.Visible = true;

                p_delet.Top = lb_renvList.Height + 2;

                fheight = p_delet.Top + p_delet.Height;

                bt = bt_delet;
            }

            // The width is the list's width, so all panels, which share the list's 505-pixel
            // width, fit exactly.
            Size sz = new Size(lb_renvList.Width, fheight);
            this.ClientSize = sz;

            int h = fm1.Height;
            int w = fm1.Width;
            int t = fm1.Top;
            int l = fm1.Left;
            // Centres the dialog over the main form. For example, main form at Left 100 and 1000
            // wide with a 520-wide dialog gives x = 240 and Left = 340; a dialog larger than the
            // main form gets a negative offset.
            int x = (w - this.Width) / 2;
            int y = (h - this.Height) / 2;
            this.Left = l + x;
            this.Top = t + y;

            try
            {
                string devise = fm1.cb_DeviceSelect.Text;

                // With a three-character extension such as ".rnv", the .NET search pattern also
                // matches longer extensions that start with it.
                string[] Files = Directory.GetFiles( DataDir, "*"+Extension);

                string rc = "";

                foreach(string fl in Files)
                {
                    // ff is a small state machine per file: 0 waits for the program marker line, 1
                    // waits for the section marker in dt, 2 waits for the device line, and 99
                    // means the file matches and is listed.
                    int ff = 0;

                    StreamReader fin = null;

                    try
                    {
                        // Files are read as Shift-JIS, the encoding the save methods write.
                        fin = new StreamReader(fl, Encoding.GetEncoding("shift_jis"));

                        while((rc = fin.ReadLine()) != null)
                        {
                            if(ff == 0)
                            {
                                // Either of two program marker lines is accepted; SaveFile_renv
                                // and SaveFile_parts write the first one.
                                if(rc.Contains("# Pattern Builder GIII") || rc.Contains("# Detail_Motion"))
                                {
                                    ff = 1;
                                }
                            }
                            else if(ff == 1)
                            {
                                // This keeps parts files out of the environment list and the other
                                // way round, even when both share a folder and extension.
                                if(rc.Contains(dt))
                                {
                                    ff = 2;
                                }
                            }
                            else if(ff == 2)
                            {
                                if(rc.Contains("#  Devise Name = "))
                                {
                                    // Contains is a substring test, so a file is listed whenever
                                    // the device line includes the combo box text anywhere.
                                    if(rc.Contains(devise))
                                    {
                                        ff = 99;
                                    }
                                    // Only the first device line is used. The loop stops there
                                    // whether or not the device matched, so a non-matching file
                                    // keeps ff at 2 and is not listed.
                                    break;
                                }
                            }
                        }

                        fin.Close();
                        fin.Dispose();
                    }
                    catch
                    {
                        // A file that cannot be opened or read is skipped quietly and the scan
                        // goes on with the next one.
                        if (fin != null)
                        {
                            fin.Close();
                            fin.Dispose();
                        }
                    }

                    if (ff == 99)
                    {
                        lb_renvList.Items.Add(Path.GetFileNameWithoutExtension(fl));
                    }
                }
            }
            catch(System.Exception evt)
            {
                // A folder that cannot be scanned, for example one that does not exist, puts a
                // message and the exception text into the list instead of file names.
                lb_renvList.Items.Add(fm1.EnvSet_str[fm1.Lng, 1]);
                lb_renvList.Items.Add(evt.ToString());
            }

            tx_fname.Text = "";
            // The action button stays off until Lb_renvList_Click sees a selection.
            bt.Enabled = false;

            l_err.Visible = false;
            // Button and label texts come from the main form's language table, row Lng; the column
            // numbers are fixed per control.
            l_setname.Text = fm1.EnvSet_str[fm1.Lng, 3];
            bt_s_saveas.Text = fm1.EnvSet_str[fm1.Lng, 4];
            bt_s_cancel.Text = fm1.EnvSet_str[fm1.Lng, 5];
            bt_s_save.Text = fm1.EnvSet_str[fm1.Lng, 6];
            bt_cancel.Text = fm1.EnvSet_str[fm1.Lng, 5];
            bt_select.Text = fm1.EnvSet_str[fm1.Lng, 7];

            bt_d_cancel.Text = fm1.EnvSet_str[fm1.Lng, 12];
            bt_delet.Text = fm1.EnvSet_str[fm1.Lng, 8];
        }

        /**************************************************************************/
        /*			環境情報ファイル保存									  */
        /**************************************************************************/
        bool SaveFile_renv(string filename)
        {
            // Writes the main form's live settings (fm1.LPsel, RENV, TimeUp, ExPort, CdPort), not
            // this form's staging arrays, and returns true only when every line was written. An
            // empty name returns false without touching the disk.
            bool ret = false;

            if (filename != "")
            {
                StreamWriter fout = null;

                try
                {
                    // The false argument truncates an existing file, which is how "Save"
                    // overwrites a listed file.
                    fout = new StreamWriter(filename, false, Encoding.GetEncoding("shift_jis"));

                    DateTime dt = DateTime.Now;

                    fout.WriteLine("#########################################################");
                    fout.WriteLine("#");
                    // The program marker, section marker and "#  Devise Name = " line are exactly
                    // what Renv_management_Load looks for, so changing them hides saved files from
                    // the list.
                    fout.WriteLine("# Pattern Builder GIII");
                    fout.WriteLine("# [ Environmental Information ]");
                    fout.WriteLine("#");
                    fout.WriteLine("#  Devise Name = " + fm1.cb_DeviceSelect.Text);
                    fout.WriteLine("#  Version = " + fm1.Ver);
                    fout.WriteLine("#  " + dt.ToString());
                    fout.WriteLine("#");
                    fout.WriteLine("#  Target name = 仮");
                    fout.WriteLine("#");
                    fout.WriteLine("#  Example Motion Devices Inc.");
                    fout.WriteLine("#");
                    fout.WriteLine("#########################################################");
                    fout.WriteLine("");

                    // Exactly 16 device blocks are written; LoadFile reports error 20 unless all
                    // 16 "Device info" numbers appear.
                    for (int i = 0; i < 16; i++)
                    {
                        fout.WriteLine("#========================================================");
                        // LoadFile takes the number from character 14 onward, which is right after
                        // "Device info = ", so this prefix and its spacing must stay as they are.
                        fout.WriteLine("Device info = " + i.ToString());
                        fout.WriteLine("#========================================================");

                        fout.WriteLine("# Speed Limit -------------------------------------------");
                        // One value only; LoadFile rejects a second number in this section with
                        // error 3.
                        fout.WriteLine(fm1.LPsel[i].ToString());

                        // Header lines start with '#' and LoadFile picks the section by the text
                        // after "# ", so each value group must follow its header in this order.
                        fout.WriteLine("# Renv (renv1,renv2,renv3,renv4,renv5,renv6.renv7,rmg,rmd,port)");
                        fout.WriteLine(fm1.RENV[i].renv1.ToString());
                        fout.WriteLine(fm1.RENV[i].renv2.ToString());
                        fout.WriteLine(fm1.RENV[i].renv3.ToString());
                        fout.WriteLine(fm1.RENV[i].renv4.ToString());
                        fout.WriteLine(fm1.RENV[i].renv5.ToString());
                        fout.WriteLine(fm1.RENV[i].renv6.ToString());
                        fout.WriteLine(fm1.RENV[i].renv7.ToString());
                        fout.WriteLine(fm1.RENV[i].rmg.ToString());
                        fout.WriteLine(fm1.RENV[i].rmd.ToString());
                        fout.WriteLine(fm1.RENV[i].port.ToString());

                        // Four values in tle, org, sig, ntf order, matching LoadFile's cnt 0 to 3.
                        fout.WriteLine("# TimeUp (原点解析の許容誤差,原点TimeUp,信号待ちTimeUp,終了通知TimeUp)");
                        fout.WriteLine(fm1.TimeUp[i].tle.ToString());
                        fout.WriteLine(fm1.TimeUp[i].org.ToString());
                        fout.WriteLine(fm1.TimeUp[i].sig.ToString());
                        fout.WriteLine(fm1.TimeUp[i].ntf.ToString());

                        // The header text must not contain "# Speed Limit", "# Renv" or "#
                        // TimeUp", because LoadFile tests those first and would file the values
                        // under the wrong section.
                        fout.WriteLine("# Ex (ポート番号,アクティブレベル,使用有無)");
                        fout.WriteLine(fm1.ExPort[i, 0].ToString());
                        fout.WriteLine(fm1.ExPort[i, 1].ToString());
                        fout.WriteLine(fm1.ExPort[i, 2].ToString());

                        fout.WriteLine("# Cdw (ポート番号,アクティブレベル,使用有無)");
                        fout.WriteLine(fm1.CdPort[i, 0].ToString());
                        fout.WriteLine(fm1.CdPort[i, 1].ToString());
                        fout.WriteLine(fm1.CdPort[i, 2].ToString());
                    }

                    // The result is set before the file is closed.
                    ret = true;

                    fout.Close();
                    fout.Dispose();
                }
                catch
                {
                    if (fout != null)
                    {
                        fout.Close();
                        fout.Dispose();
                    }
                }
            }

            return ret;
        }
        /**************************************************************************/
        /*			パーツファイル保存									      */
        /**************************************************************************/
        bool SaveFile_parts(string filename)
        {
            // Saves the parts picked in the main form's editor for one axis: SelectNum entries
            // starting at position DelOrder in the axis's Order table.
            bool ret = false;

            if (filename != "")
            {
                int DelOrder = fm1.hEP.DelOrder;
                int SelectNum = fm1.hEP.SelectNum;
                // The axis is looked up through NowSelAxis using hEP.SelAx_move as the index.
                int axis = fm1.NowSelAxis[fm1.hEP.SelAx_move];

                uint Ctime = 0;

                for (int i = 0; i < SelectNum; i++)
                {
                    // Order maps a list position to a program slot. For example, DelOrder 2 and
                    // SelectNum 3 read Order[axis, 2..4] and add those three entries' c_TortalT
                    // values into Ctime.
                    int iCulcP = fm1.Order[axis, i + DelOrder];
                    Ctime += fm1.CULCs[axis, iCulcP].c_TortalT;
                }

                StreamWriter fout = null;

                try
                {
                    // Same header as the environment file, apart from the section marker that
                    // sorts parts files into the parts list.
                    fout = new StreamWriter(filename, false, Encoding.GetEncoding("shift_jis"));

                    DateTime dt = DateTime.Now;

                    fout.WriteLine("#########################################################");
                    fout.WriteLine("#");
                    fout.WriteLine("# Pattern Builder GIII");
                    fout.WriteLine("# [ Parts Information ]");
                    fout.WriteLine("#");
                    fout.WriteLine("#  Devise Name = " + fm1.cb_DeviceSelect.Text);
                    fout.WriteLine("#  Version = " + fm1.Ver);
                    fout.WriteLine("#  " + dt.ToString());
                    fout.WriteLine("#");
                    fout.WriteLine("#  Target name = 仮");
                    fout.WriteLine("#");
                    fout.WriteLine("#  Example Motion Devices Inc.");
                    fout.WriteLine("#");
                    fout.WriteLine("#########################################################");
                    fout.WriteLine("");

                    // LoadParts returns everything after the line containing this word, so the
                    // count, the total time and the per-part lines below form the body that
                    // reaches the main form.
                    fout.WriteLine("infomation");

                    // SelectNum of zero still writes a valid file with count 0, the total 0 and no
                    // part blocks.
                    fout.WriteLine(SelectNum.ToString());
                    fout.WriteLine(Ctime.ToString());

                    // Each part is a separator line followed by 25 value lines, in the same slot
                    // order as the Ctime sum above.
                    for(int i=0; i< SelectNum; i++ )
                    {
                        int iProg = fm1.Order[axis, i+DelOrder];

                        fout.WriteLine("#========================================================");

                        fout.WriteLine(fm1.PAR[axis, iProg].mod.ToString());
                        fout.WriteLine(fm1.PAR[axis, iProg].mod_sub.ToString());
                        fout.WriteLine(fm1.PAR[axis, iProg].InterNum.ToString());
                        fout.WriteLine(fm1.PAR[axis, iProg].stim.ToString());
                        fout.WriteLine(fm1.PAR[axis, iProg].stim_sub.ToString());
                        fout.WriteLine(fm1.PAR[axis, iProg].stim_sub2.ToString());
                        fout.WriteLine(fm1.PAR[axis, iProg].exc.ToString());
                        // label, comm and jumpTo are written as raw text. They must stay on one
                        // line each, or the line count per part in the body shifts.
                        fout.WriteLine(fm1.PAR[axis, iProg].label);
                        fout.WriteLine(fm1.PAR[axis, iProg].comm);
                        fout.WriteLine(fm1.PAR[axis, iProg].cw.ToString());
                        fout.WriteLine(fm1.PAR[axis, iProg].line.ToString());
                        fout.WriteLine(fm1.PAR[axis, iProg].rmv.ToString());
                        fout.WriteLine(fm1.PAR[axis, iProg].fl.ToString());
                        fout.WriteLine(fm1.PAR[axis, iProg].fh.ToString());
                        fout.WriteLine(fm1.PAR[axis, iProg].AccT.ToString());
                        fout.WriteLine(fm1.PAR[axis, iProg].DecT.ToString());
                        fout.WriteLine(fm1.PAR[axis, iProg].push.ToString());
                        fout.WriteLine(fm1.PAR[axis, iProg].jump.ToString());
                        fout.WriteLine(fm1.PAR[axis, iProg].jump_tims.ToString());
                        fout.WriteLine(fm1.PAR[axis, iProg].jumpTo);
                        fout.WriteLine(fm1.PAR[axis, iProg].notify.ToString());
                        fout.WriteLine(fm1.PAR[axis, iProg].notifyNum.ToString());
                        fout.WriteLine(fm1.PAR[axis, iProg].port.ToString());
                        fout.WriteLine(fm1.PAR[axis, iProg].ignore.ToString());
                        fout.WriteLine(fm1.PAR[axis, iProg].no_dat.ToString());
                    }

                    ret = true;

                    fout.Close();
                    fout.Dispose();
                }
                catch
                {
                    if (fout != null)
                    {
                        fout.Close();
                        fout.Dispose();
                    }
                }
            }

            return ret;
        }

        /**************************************************************************/
        /*			ファイル保存											  */
        /**************************************************************************/
        bool SaveFile(string filename)
        {
            // Sends the save to the writer for the current file kind; the result is false for an
            // empty name or a write failure.
            bool ret = false;

            if (Extension == ".rnv")
            {
                ret = SaveFile_renv(filename);
            }
            else
            {
                ret = SaveFile_parts(filename);
            }
                     
            return ret;
        }

        /**************************************************************************/
        /*			個別環境情報ファイルの読み込み							      */
        /**************************************************************************/
        int LoadFile(string filename)
        {
            // Parses one environment file into the staging arrays and returns 0 on success or an
            // error code: 1 bad device number, 2/3 Speed Limit bad value or extra value, 4/5 Renv,
            // 6/7 TimeUp, 8/9 Ex, 10/11 Cdw (bad value or too many), 20 when any of the 16 device
            // blocks is missing or the file cannot be opened. Select_EnvInfo_renv turns the code
            // into the message Err2_str[Lng, code - 1].
            StreamReader fin = null;

            int ff = 0;
            string rc = "";

            int No = 0;
            int tmp = 0;
            int cnt = 0;

            int err = 0;

            // Marks which device numbers appeared, for the check for all 16 blocks after the loop.
            bool[] fld = new bool[16];

            try
            {
                fin = new StreamReader(filename, Encoding.GetEncoding("shift_jis"));

                while ((rc = fin.ReadLine()) != null)
                {
                    // Blank lines are skipped. Lines starting with '#' only switch sections; all
                    // other lines are device headers or values.
                    if (rc != "")
                    {
                        if (rc[0] != '#')
                        {
                            if (rc.Contains("Device info ="))
                            {
                                // A new device block resets the section to 0, so values are
                                // ignored until the next section header line.
                                ff = 0;

                                // For "Device info = 12" the length is 16, so Substring(14, 2)
                                // gives "12" and No becomes 12.
                                int len = rc.Length;
                                int anp = len - 14;
                                string foo = rc.Substring(14, anp);

                                if (!int.TryParse(foo, out No))
                                {
                                    ff = 1;
                                    err = 1;
                                    break;
                                }
                                else
                                {
                                    fld[No] = true;
                                }
                            }

                            if (ff == 2)
                            {
                                if (!int.TryParse(rc, out tmp))
                                {
                                    err = 2;
                                    break;
                                }
                                else
                                {
                                    // cnt counts values read in the current section and is reset
                                    // to 0 by each section header.
                                    if (cnt == 0)
                                    {
                                        LPsel[No] = tmp;
                                        cnt++;
                                    }
                                    else
                                    {
                                        err = 3;
                                        break;
                                    }
                                }
                            }

                            if (ff == 3)
                            {
                                if (!int.TryParse(rc, out tmp))
                                {
                                    err = 4;
                                    break;
                                }
                                else
                                {
                                    if (cnt == 0)
                                    {
                                        // Values are parsed as int and then cast, so the file must
                                        // hold numbers within int range.
                                        RENV[No].renv1 = (uint)tmp;
                                    }
                                    else if (cnt == 1)
                                    {
                                        RENV[No].renv2 = (uint)tmp;
                                    }
                                    else if (cnt == 2)
                                    {
                                        RENV[No].renv3 = (uint)tmp;
                                    }
                                    else if (cnt == 3)
                                    {
                                        RENV[No].renv4 = (uint)tmp;
                                    }
                                    else if (cnt == 4)
                                    {
                                        RENV[No].renv5 = (uint)tmp;
                                    }
                                    else if (cnt == 5)
                                    {
                                        RENV[No].renv6 = (uint)tmp;
                                    }
                                    else if (cnt == 6)
                                    {
                                        RENV[No].renv7 = (uint)tmp;
                                    }
                                    else if (cnt == 7)
                                    {
                                        RENV[No].rmg = (uint)tmp;
                                    }
                                    else if (cnt == 8)
                                    {
                                        RENV[No].rmd = (uint)tmp;
                                    }
                                    else if (cnt == 9)
                                    {
                                        // port is the tenth and last Renv value; an eleventh
                                        // number before the next header gives error 5.
                                        RENV[No].port = (uint)tmp;
                                    }
                                    else
                                    {
                                        err = 5;
                                        break;
                                    }

                                    cnt++;
                                }
                            }

                            if (ff == 4)
                            {
                                if (!int.TryParse(rc, out tmp))
                                {
                                    err = 6;
                                    break;
                                }
                                else
                                {
                                    if (cnt == 0)
                                    {
                                        TimeUp[No].tle = tmp;
                                    }
                                    else if (cnt == 1)
                                    {
                                        TimeUp[No].org = tmp;
                                    }
                                    else if (cnt == 2)
                                    {
                                        TimeUp[No].sig = tmp;
                                    }
                                    else if (cnt == 3)
                                    {
                                        TimeUp[No].ntf = tmp;
                                    }
                                    else
                                    {
                                        err = 7;
                                        break;
                                    }
                                    cnt++;
                                }
                            }

                            if (ff == 5)
                            {
                                if (!int.TryParse(rc, out tmp))
                                {
                                    err = 8;
                                    break;
                                }
                                else
                                {
                                    if (cnt == 0)
                                    {
                                        // The unchecked cast keeps only the low byte, so 300 is
                                        // stored as 44.
                                        ExPort[No, 0] = (byte)tmp;
                                    }
                                    else if (cnt == 1)
                                    {
                                        ExPort[No, 1] = (byte)tmp;
                                    }
                                    else if (cnt == 2)
                                    {
                                        ExPort[No, 2] = (byte)tmp;
                                    }
                                    else
                                    {
                                        err = 9;
                                        break;
                                    }
                                    cnt++;
                                }
                            }

                            if (ff == 6)
                            {
                                if (!int.TryParse(rc, out tmp))
                                {
                                    err = 10;
                                    break;
                                }
                                else
                                {
                                    if (cnt == 0)
                                    {
                                        CdPort[No, 0] = (byte)tmp;
                                    }
                                    else if (cnt == 1)
                                    {
                                        CdPort[No, 1] = (byte)tmp;
                                    }
                                    else if (cnt == 2)
                                    {
                                        CdPort[No, 2] = (byte)tmp;
                                    }
                                    else
                                    {
                                        err = 11;
                                        break;
                                    }
                                    cnt++;
                                }
                            }
                        }
                        else
                        {
                            // Order matters only if a header could contain two of these phrases;
                            // the first match wins.
                            if (rc.Contains("# Speed Limit"))
                            {
                                ff = 2;
                                cnt = 0;
                            }
                            else if (rc.Contains("# Renv"))
                            {
                                ff = 3;
                                cnt = 0;
                            }
                            else if (rc.Contains("# TimeUp"))
                            {
                                ff = 4;
                                cnt = 0;
                            }
                            else if (rc.Contains("# Ex"))
                            {
                                ff = 5;
                                cnt = 0;
                            }
                            else if (rc.Contains("# Cdw"))
                            {
                                ff = 6;
                                cnt = 0;
                            }
                        }                        
                    }
                }

                fin.Close();
                fin.Dispose();

                // The 16-block check runs only after an otherwise clean parse, so it never hides
                // an earlier error code.
                if (err == 0)
                {
                    for (int i = 0; i < 16; i++)
                    {
                        if (!fld[i])
                        {
                            err = 20;
                            break;
                        }
                    }
                }                
            }
            catch
            {
                // A file that cannot be opened gives error 20, as no device block was read; past
                // the opening, the loop throws only for a device line that is cut short or holds a
                // number outside 0 to 15, which gives error 1.
                err = (fin == null) ? 20 : 1;

                if (fin != null)
                {
                    fin.Close();
                    fin.Dispose();
                }
            }

            // The staging arrays may be partly filled even when the result is non-zero; the caller
            // copies them only on 0.
            return err;
        }

        /**************************************************************************/
        /*			名前を付けて保存									      */
        /**************************************************************************/
        bool SelectFileName_save()
        {
            bool ret = false;
            
            // ChangeExtension adds or replaces the last extension: "motorA" becomes "motorA.rnv"
            // and "a.b" becomes "a.rnv".
            string fn = Path.ChangeExtension(tx_fname.Text, Extension);

            string fname = DataDir + Path.DirectorySeparatorChar + fn;

            ret = SaveFile(fname);

            if (ret)
            {
                // The new name is added to the list without checking whether it is already there.
                lb_renvList.Items.Add(Path.GetFileNameWithoutExtension(fname));

                // Only an environment file names the environment. The name is stored with its
                // extension here, while bt_s_save_Click stores the list text without it.
                if (Extension == ".rnv")
                {
                    fm1.DeepRenvName = fn;
                }
            }

            return ret;
        }
        private void bt_s_saveas_Click(object sender, EventArgs e)
        {
            // The dialog stays open when the save fails, so the user can change the name.
            if (SelectFileName_save())
            {
                this.Close();
            }
        }

        private void bt_s_save_Click(object sender, EventArgs e)
        {
            // Overwrites the selected file with the current settings. When the file cannot be
            // written, nothing is recorded and the dialog stays open, as with save-as.
            if (lb_renvList.SelectedIndex >= 0)
            {
                string st = lb_renvList.SelectedItem.ToString();

                string fname = Path.ChangeExtension(st, Extension);

                fname = DataDir + Path.DirectorySeparatorChar + fname;

                if (!SaveFile(fname))
                {
                    return;
                }

                if (Extension == ".rnv")
                {
                    fm1.DeepRenvName = st;
                }

                // Marks the settings as saved in the main form after the environment name is
                // recorded.
                fm1.RenvInitial();

                fm1.SetRenvs_save = true;
            }

            // The dialog closes even when nothing was selected.
            this.Close();
        }


        private void Bt_delet_Click(object sender, EventArgs e)
        {            
            // Names are copied out before any deletion, because removing list items would shift
            // the remaining SelectedIndices. The buffer holds 1000 names.
            string[] st = new string[1000];

            int ww = 0;

            for (int i = 0; i < lb_renvList.SelectedIndices.Count; i++)
            {
                int ss = lb_renvList.SelectedIndices[i];
                st[ww++] = lb_renvList.Items[ss].ToString();
            }

            if (ww > 0)
            {
                // The confirmation text puts the number of files between two language-table
                // strings, e.g. "…3…" for three selected files.
                string de = fm1.EnvSet_str[fm1.Lng, 9] + ww.ToString() + fm1.EnvSet_str[fm1.Lng, 10];

                DialogResult result = Form1.CustomMessageBox.Show(this, de, "Information",
                                               MessageBoxButtons.OKCancel, MessageBoxIcon.Information);

                if (result == DialogResult.OK)
                {
                    for (int i = 0; i < ww; i++)
                    {
                        string fname = DataDir + Path.DirectorySeparatorChar + st[i] + Extension;

                        try
                        {
                            // File.Delete does not throw for a file that no longer exists, so such
                            // an entry is simply removed from the list.
                            File.Delete(fname);
                            lb_renvList.Items.Remove(st[i]);
                        }
                        catch
                        {
                            de = "[ " + st[i] + " ]\n\n" + fm1.EnvSet_str[fm1.Lng, 11];
                            Form1.CustomMessageBox.Show(this, de, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // On the first failure the remaining selected files are left
                            // undeleted.
                            break;
                        }
                    }
                }
            }
        }

        private void bt_cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        /**************************************************************************/
        /*			リストから環境を選んで作業のやり直し					      */
        /**************************************************************************/
        int Select_EnvInfo_renv()
        {
            // Applies the selected environment to the main form: index 0 restores the name derived
            // from the main form's current file, and any other index loads that file. Returns
            // LoadFile's code, or 0 when no file was loaded.
            int flg = 0;

            string fname = DataDir + Path.DirectorySeparatorChar;

            if (lb_renvList.SelectedIndex == 0)
            {
                if (fm1.DeepFileName == "")
                {
                    fm1.DeepRenvName = "";
                }
                else
                {
                    // Shows the current pattern file's bare name in parentheses; for example
                    // "C:\work\job1.dat" gives "(job1)".
                    fm1.DeepRenvName = "(" + Path.GetFileNameWithoutExtension(fm1.DeepFileName) + ")";
                }

                fm1.tx_renvName.Text = fm1.DeepRenvName;
            }
            else if (lb_renvList.SelectedIndex > 0)
            {
                fname = fname + lb_renvList.SelectedItem.ToString() + Extension;

                flg = LoadFile(fname);

                // Only a clean parse is copied, so an error keeps all the main form's *_ext
                // values.
                if (flg == 0)
                {
                    /* 設定値読み込んで確定 */
                    for (int i = 0; i < 16; i++)
                    {
                        fm1.LPsel_ext[i] = LPsel[i];

                        fm1.RENV_ext[i].renv1 = RENV[i].renv1;
                        fm1.RENV_ext[i].renv2 = RENV[i].renv2;
                        fm1.RENV_ext[i].renv3 = RENV[i].renv3;
                        fm1.RENV_ext[i].renv4 = RENV[i].renv4;
                        fm1.RENV_ext[i].renv5 = RENV[i].renv5;
                        fm1.RENV_ext[i].renv6 = RENV[i].renv6;
                        fm1.RENV_ext[i].renv7 = RENV[i].renv7;
                        fm1.RENV_ext[i].rmd = RENV[i].rmd;
                        fm1.RENV_ext[i].rmg = RENV[i].rmg;
                        fm1.RENV_ext[i].port = RENV[i].port;
                        fm1.TimeUp_ext[i] = TimeUp[i];

                        for (int j = 0; j < 3; j++)
                        {
                            fm1.ExPort_ext[i, j] = ExPort[i, j];
                            fm1.CdPort_ext[i, j] = CdPort[i, j];
                        }
                    }

                    // The list text without extension becomes the environment name shown in the
                    // main form.
                    fm1.DeepRenvName = lb_renvList.SelectedItem.ToString();
                    fm1.tx_renvName.Text = lb_renvList.SelectedItem.ToString();

                    Close();
                }
                else
                {
                    // flg is 1 to 11 or 20 here, so the message row index runs from 0 to 10, or is
                    // 19.
                    DialogResult result = Form1.CustomMessageBox.Show(this, fm1.Err2_str[fm1.Lng, flg - 1], "Error",
                                                   MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            // Runs for every outcome, including no selection and a failed load.
            fm1.SetRenvInfo_();

            return flg;
        }

        /**************************************************************************/
        /*			パーツ情報を読み込む									      */
        /**************************************************************************/
        string LoadParts()
        {
            // Returns the body of the selected parts file: every line after the one containing
            // "infomation", joined with "\n" and with no trailing newline. It returns "" when
            // nothing is selected or the file cannot be read.
            string pbuf = "";
            string  buf = "";

            if (lb_renvList.SelectedIndex >= 0)
            {
                StreamReader fin = null;
                string fname = DataDir + Path.DirectorySeparatorChar + lb_renvList.SelectedItem.ToString()+Extension;

                try
                {
                    fin = new StreamReader(fname, Encoding.GetEncoding("shift_jis"));
                    
                    bool mm = false;
                    string bb = "";

                    while ((buf = fin.ReadLine()) != null)
                    {
                        if (mm)
                        {
                            // bb starts empty so the first body line gets no leading separator.
                            // For the lines "3", "1200", "#====" the result is "3\n1200\n#====".
                            pbuf += bb + buf;

                            if(bb == "")
                            {
                                bb = "\n";
                            }
                        }
                        // Checked after the copy, so the marker line itself is never part of the
                        // body.
                        if (buf.Contains("infomation"))
                        {
                            mm = true;
                        }
                    }

                    fin.Close();
                    fin.Dispose();
                }
                catch
                {
                    if (fin != null)
                    {
                        fin.Close();
                        fin.Dispose();
                    }
                }
            }

            return pbuf;
        }

        /**************************************************************************/
        /*			情報のセレクト											  */
        /**************************************************************************/
        private void Select_EnvInfo()
        {
            if (Extension == ".rnv")
            {
                Select_EnvInfo_renv();
            }
            else
            {
                // The parts text goes straight to the editor's PartsBuff; the main form reads it
                // from there.
                fm1.hEP.PartsBuff = LoadParts();
            }
        }

        void Info_Select()
        {
            Select_EnvInfo();

            // Runs after either kind of selection and before the dialog closes, whatever the load
            // result.
            fm1.RenvInitial();
            fm1.SetRenvs_save = true;
            Close();
        }


        private void bt_select_Click(object sender, EventArgs e)
        {
            Info_Select();
        }

        private void lb_renvList_DoubleClick(object sender, EventArgs e)
        {
            // In select mode a double-click does the same as the Select button, in save mode the
            // same as the overwrite button; in delete mode it does nothing.
            if (P_selecty.Visible)
            {
                Info_Select();
            }
            else if (p_save.Visible)
            {
                if (lb_renvList.SelectedIndex >= 0)
                {
                    bt_s_save_Click(sender, e);
                }
            }
        }

        /// <summary>
        /// Turns on the current mode's action button (select, save or delete) only while an item is
        /// selected.
        /// </summary>
        private void Lb_renvList_Click(object sender, EventArgs e)
        {
            if(lb_renvList.SelectedIndex >= 0)
            {
                bt.Enabled = true;
            }
            else
            {
                bt.Enabled = false;
            }
        }

        private void Tx_fname_TextChanged(object sender, EventArgs e)
        {
            // These characters are rejected; '.' is allowed, and ChangeExtension in
            // SelectFileName_save replaces whatever follows the last dot.
            string[] fms = { ":", "/", "?", "<", ">", "\\", "*", "|", "(", "^", ")", "\""};

            bool ok = true;

            string txt = tx_fname.Text;

            string err_txt = "";

            tx_fname.BackColor = Color.White;

            // An empty box shows l_setname, which sits over the text box as a hint, and keeps
            // save-as disabled.
            if (txt == "")
            {
                ok = false;
                l_setname.Visible = true;
            }
            else
            {
                l_setname.Visible = false;

                // Only the first forbidden character in array order is reported: for "a*b(c" the
                // message names "*".
                for (int i = 0;i < fms.Length; i++)
                {
                    if (txt.Contains(fms[i]))
                    {
                        ok = false;
                        err_txt = "\n " + fms[i] + fm1.EnvSet_str[fm1.Lng, 2]+ " \n ";

                        tx_fname.BackColor = Color.Pink;
                        break;
                    }
                }
            }

            l_err.Text = err_txt;

            l_err.Visible = !ok;
            // This is the only place save-as is enabled, so a name that passes these checks is the
            // only way to reach SelectFileName_save.
            bt_s_saveas.Enabled = ok;
        }


        /// <summary>
        /// The hint label covers part of the text box, so a click on it passes focus to the box
        /// underneath.
        /// </summary>
        private void L_setname_Click(object sender, EventArgs e)
        {
            tx_fname.Focus();
        }
    }
}
