/*
 * Main form that owns the program's shared state: per-axis pattern arrays sized MaxAxis by
 * MaxParam, the environment with its _ext staging copies, mirrors of device status, and request
 * fields filled by the tuning window. The constructor creates the Renv, Parts and OrgAna folders,
 * builds the helper objects that receive this form, applies the language and starts timer1. Each
 * tick, while connected and not running a control sequence, first serves pending tuning requests
 * and then reads status. A run can make the timer skip one tick through EditPatternTimer. The
 * other handlers open the pattern editor, tuning, axis selection and file management windows.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Detail_Motion
{
    public partial class Form1 : Form
    {
        // 軸数 (4ユニット x 4軸)、1軸あたりのパラメータ数、通知番号の数
        public const int MaxAxis = 16;
        /// <summary>
        /// MaxParam bounds the second index of every per-axis pattern array below and matches the
        /// 2000-command limit in the messages.
        /// </summary>
        public const int MaxParam = 2000;
        /// <summary>
        /// MaxNotify sizes InterP, which is indexed by notification number; a byte notifyNum (0 to
        /// 255) always fits.
        /// </summary>
        public const int MaxNotify = 256;

        #region 構造体
        /// <summary>
        /// コンボボックスに登録する項目 (値と表示文字列)
        /// </summary>
        public class CmbObject
        {
            public int value;
            public string text;
            public CmbObject(int value, string text)
            {
                this.value = value;
                this.text = text;
            }
            /// <summary>
            /// ToString returns text, so a ComboBox shows the text while GetSelectedItem and
            /// SerchItemObject work with value.
            /// </summary>
            public override string ToString()
            {
                return text;
            }
        }

        /// <summary>
        /// オーナーの上に表示するメッセージボックス
        /// </summary>
        public static class CustomMessageBox
        {
            public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
            {
                return MessageBox.Show(owner, text, caption, buttons, icon);
            }
        }

        // 軸ごとの環境レジスタ
        public struct renvs_parametors
        {
            public uint renv1, renv2, renv3, renv4, renv5, renv6, renv7, rmg, rmd, port;
        }

        // 原点解析の許容値とタイムアウト (ms)
        public struct TimeUps
        {
            public int tle, org, sig, ntf;
        }

        // 1命令のパラメータ (並びはファイル/クリップボードの順)
        public struct PARAMs
        {
            public byte mod;
            public uint mod_sub;
            public int InterNum;
            public byte stim;
            public uint stim_sub;
            public uint stim_sub2;
            public byte exc;
            public string label;
            public string comm;
            public bool cw;
            public int line;
            public uint rmv, fl, fh, AccT, DecT, push;
            public bool jump;
            public int jump_tims;
            public string jumpTo;
            public bool notify;
            public byte notifyNum;
            public byte port;
            public bool ignore;
            public uint no_dat;
        }

        // CulcRegs の計算結果
        public struct CULC
        {
            public uint c_AccP, c_DecP, c_ConstP, c_TopSpeed, c_LowSpeed;
            public uint c_AccT, c_DecT, c_ConstT, c_TortalT;
            public int c_NtExpectTime;
            public uint c_stratT;
        }

        // 1命令分のレジスタイメージ
        public struct REGS
        {
            public uint r_rmv, r_rfl, r_rfh, r_rur, r_rdr, r_rmg, r_rdp, r_rmd;
            public byte r_com, r_com2;
        }

        // 通知番号ごとの連動情報
        public struct INTERP
        {
            public int SelAxis;
            public int ParaNum;
            public uint r_rip;
            public uint group;
            public uint start_time;
        }
        #endregion

        #region パターンデータ
        /// <summary>
        /// All pattern arrays are indexed [axis, command slot]; CULCs receives what CulcRegs
        /// computes for a slot.
        /// </summary>
        public PARAMs[,] PAR = new PARAMs[MaxAxis, MaxParam];
        public CULC[,] CULCs = new CULC[MaxAxis, MaxParam];
        public REGS[,] REGs = new REGS[MaxAxis, MaxParam];
        public uint[,] ParaErr = new uint[MaxAxis, MaxParam];
        public int[,] Order = new int[MaxAxis, MaxParam];
        /// <summary>
        /// A true entry marks a slot in use; RenvInitial recalculates registers only for those
        /// slots.
        /// </summary>
        public bool[,] FreeOrder = new bool[MaxAxis, MaxParam];
        public int[] Par_Count = new int[MaxAxis];
        public int[] Par_point = new int[MaxAxis];
        public int[] OrderPoint = new int[MaxAxis];
        public INTERP[] InterP = new INTERP[MaxNotify];
        #endregion

        #region 環境
        public renvs_parametors[] RENV = new renvs_parametors[MaxAxis];
        /// <summary>
        /// The _ext arrays are a staging copy. SetRenvInfo_ moves them into the live arrays only
        /// when some LPsel_ext entry is nonzero.
        /// </summary>
        public renvs_parametors[] RENV_ext = new renvs_parametors[MaxAxis];
        public int[] LPsel = new int[MaxAxis];
        public int[] LPsel_ext = new int[MaxAxis];
        public int[] LLsel = new int[MaxAxis];
        public TimeUps[] TimeUp = new TimeUps[MaxAxis];
        public TimeUps[] TimeUp_ext = new TimeUps[MaxAxis];
        /// <summary>
        /// In ExPort and CdPort, [ax, 0] is the port bit and [ax, 2] == 1 enables the function, as
        /// RenvInitial reads them.
        /// </summary>
        public byte[,] ExPort = new byte[MaxAxis, 3];
        public byte[,] CdPort = new byte[MaxAxis, 3];
        public byte[,] ExPort_ext = new byte[MaxAxis, 3];
        public byte[,] CdPort_ext = new byte[MaxAxis, 3];
        public bool[,] OutPort = new bool[MaxAxis, 8];
        public int[,] UsePort = new int[MaxAxis, 8];
        public int[] OutPortCnt = new int[MaxAxis];
        public int[,] PortSetEX = new int[4, 2];
        public int[,] PortSetCD = new int[4, 2];
        public int AutoExOn = 0;
        /// <summary>
        /// renvset is true while an environment is being applied, set around the import in
        /// LaunchRenvSet and SetRenvInfo_.
        /// </summary>
        public bool renvset = false;
        public int SetRenvAxis = 0;
        public bool SetRenvByAll = false;
        public bool SetRenvs_save = false;
        public byte def_exc = 2;
        public uint def_rmv = 1000;
        #endregion

        #region デバイス状態
        /// <summary>
        /// Connect is 0 or 1 and also selects the pc_connect image from imageList1. While it is 1,
        /// the device selector ignores changes.
        /// </summary>
        public int Connect = 0;
        /// <summary>
        /// One flag per unit; the stop request is sent only to units flagged here.
        /// </summary>
        public bool[] ConnectedDS = new bool[4];
        public bool[] UseDevNo = new bool[MaxAxis];
        public int DeviceType = 1;
        public int DeviceFine = 1;
        public int MaxDsAxis = 4;
        public int MaxPort = 8;
        public uint[] MSTS = new uint[MaxAxis];
        public uint[] SSTS = new uint[MaxAxis];
        /// <summary>
        /// One output byte per axis. The tuning code flips bits from it, and CopyPort saves it.
        /// </summary>
        public byte[] PORT = new byte[MaxAxis];
        public uint[,] REGD = new uint[MaxAxis, 40];
        public uint[] COUNTER = new uint[MaxAxis];
        public byte[] PileUpBuffer = new byte[8192];
        public int index = 0;
        public byte[] WorkData = new byte[65536];
        public int getCnt = 0;
        #endregion

        #region 実行制御
        /// <summary>
        /// volatile makes each read fetch the current value. While true, the timer neither serves
        /// tuning requests nor polls status, and RenvInitial skips LSI initialisation.
        /// </summary>
        public volatile bool ControlRunning = false;
        public volatile int ControlStop = 0;
        /// <summary>
        /// When set, the next tick only clears it and returns, so each setting skips exactly one
        /// tick.
        /// </summary>
        public volatile bool EditPatternTimer = false;
        public int ControlCnt = 0;
        public int[] ControlDs = new int[4];
        public int[] ControlAx = new int[4];
        public int[] ControlAc = new int[4];
        public bool InterruptCansel = false;
        #endregion

        #region 調整画面からの要求 (-1/0 = 要求なし)
        /// <summary>
        /// Each field's idle value means no request, and TuningRequest puts it back after sending.
        /// </summary>
        public int[] SetPort = new int[MaxAxis];
        public int[] SetInch = new int[MaxAxis];
        public int TogglePort = -1;
        public int SetComm = 0;
        #endregion

        #region 選択・表示
        /// <summary>
        /// Four display slots; a negative value marks an empty one.
        /// </summary>
        public int[] NowSelAxis = new int[] { 0, 1, 2, 3 };
        public int NowSelAxis_num = 0;
        public int UseAxis = 4;
        /// <summary>
        /// Lng selects the first index of every string table.
        /// </summary>
        public int Lng = 0;
        public bool base_dec = true;
        public int Modfy = 0;
        #endregion

        #region ファイル・フォルダ
        public string DeepFileName = "";
        public string DeepDir = "";
        public string DeepRenvName = "";
        public string CurDir = "";
        public string RenvDir = "";
        public string PartsDir = "";
        public string OrgAnaForder = "";
        public string Ver = "1.00";
        #endregion

        #region ハンドル
        public EditPattern hEP;
        public Tuning hTU;
        public Renv_management hRM;
        public clsPCL hPCL;
        public clsFTDI hFTDI;
        public clsTHREAD hTHREAD;
        public clsSampleOut hSampleOut;
        #endregion

        public Form1()
        {
            InitializeComponent();

            // 作業フォルダ (環境・部品・原点解析結果)
            CurDir = Environment.CurrentDirectory;
            // CreateDirectory leaves existing folders and their files in place, so this can run on
            // every start.
            RenvDir = Path.Combine(CurDir, "Renv");
            PartsDir = Path.Combine(CurDir, "Parts");
            OrgAnaForder = Path.Combine(CurDir, "OrgAna");
            Directory.CreateDirectory(RenvDir);
            Directory.CreateDirectory(PartsDir);
            Directory.CreateDirectory(OrgAnaForder);
            DeepDir = CurDir;

            for (int ax = 0; ax < MaxAxis; ax++)
            {
                // LPsel starts at 10000 on every axis.
                LPsel[ax] = 10000;
                // SetPort must start at -1: the array default 0 would be read as a request to turn
                // excitation off on every axis at the first tick.
                SetPort[ax] = -1;
            }

            // The helpers receive this form and exist before cb_DeviceSelect is set. Changing
            // SelectedIndex can reach Cb_DeviceSelect_SelectedIndexChanged, which reads
            // hPCL.DevicePorts and calls RenvInitial.
            hFTDI = new clsFTDI(this);
            hPCL = new clsPCL(this);
            hTHREAD = new clsTHREAD(this);
            hSampleOut = new clsSampleOut(this);

            cb_DeviceSelect.SelectedIndex = DeviceType;
            // SetInitial fills list_str and the control texts before anything shows axis names.
            SetInitial();
            InitialOrder();
            // Connect is still 0 here, so the first image of the list is shown.
            pc_connect.Image = imageList1.Images[Connect];
            InitBle();
            // timer1 starts last, once the helpers and tables exist, because each tick can call
            // TuningRequest and MonitorStatus.
            timer1.Start();
        }

        /// <summary>
        /// 機種の選択 (オフライン編集用)
        /// </summary>
        private void Cb_DeviceSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored while connected and when nothing is selected (index -1).
            if (Connect == 1 || cb_DeviceSelect.SelectedIndex < 0)
            {
                return;
            }
            DeviceType = cb_DeviceSelect.SelectedIndex;
            DeviceFine = DeviceType;
            // MaxPort comes from the port count of the chosen type; RenvInitial then rebuilds port
            // use and registers for it.
            MaxPort = hPCL.DevicePorts[DeviceType];
            MaxDsAxis = 4;
            RenvInitial();
        }

        /// <summary>
        /// 波形編集画面を開く
        /// </summary>
        private void Bt_editWave_Click(object sender, EventArgs e)
        {
            // A single editor window is reused and only recreated after it has been closed.
            if (hEP == null || hEP.IsDisposed)
            {
                hEP = new EditPattern(this);
            }
            hEP.Show();
            hEP.Activate();
        }

        /// <summary>
        /// 監視する軸の選択
        /// </summary>
        private void Bt_SelectTarget_Click(object sender, EventArgs e)
        {
            using (SelectTarget st = new SelectTarget(this))
            {
                // Modal; the axis display is refreshed after the dialog closes, whatever result it
                // returns.
                st.ShowDialog(this);
            }
            SetSelectedDevices();
        }

        private void Bt_tuning_Click(object sender, EventArgs e)
        {
            Launch_tuning();
        }

        private void Bt_connect_Click(object sender, EventArgs e)
        {
            ConectCheck();
        }

        /// <summary>
        /// 環境ファイルの選択(0)・保存(1)・削除(2)、部品の削除(12)
        /// </summary>
        private void Bt_renv_Click(object sender, EventArgs e)
        {
            // Example: Tag 12 opens the parts screen with ".pts"; Tags 0, 1 and 2 use ".rnv".
            int type = Convert.ToInt32(((Control)sender).Tag);
            Launch_Renv_SaveLoad(type, type == 12 ? ".pts" : ".rnv");
        }

        /// <summary>
        /// 選択されている軸の表示を更新する
        /// </summary>
        public void SetSelectedDevices()
        {
            // Example: NowSelAxis {0, 5, -1, -1} gives UseAxis 2 and "IC0 / X軸, IC1 / Y軸" in
            // Japanese.
            UseAxis = 0;
            string s = "";
            for (int i = 0; i < 4; i++)
            {
                if (NowSelAxis[i] >= 0)
                {
                    UseAxis++;
                    s += (s == "" ? "" : ", ") + list_str[NowSelAxis[i]];
                }
            }
            // With no slot selected, axis 0 is forced into slot 0, so UseAxis is never 0
            // afterwards.
            if (UseAxis == 0)
            {
                NowSelAxis[0] = 0;
                UseAxis = 1;
                s = list_str[0];
            }
            tx_SelAxis.Text = s;
        }

        /// <summary>
        /// 調整画面を開く
        /// </summary>
        public void Launch_tuning()
        {
            // The tuning window is modeless: a second click brings the existing window forward.
            if (hTU == null || hTU.IsDisposed)
            {
                hTU = new Tuning(this);
                hTU.Show();
            }
            else
            {
                hTU.Activate();
            }
        }

        /// <summary>
        /// 環境/部品ファイルの選択・保存・削除画面
        /// </summary>
        public void Launch_Renv_SaveLoad(int type, string ext)
        {
            if (hRM == null || hRM.IsDisposed)
            {
                hRM = new Renv_management(this);
            }
            // type and Extension are set before every modal show, because the same instance is
            // reused across calls.
            hRM.type = type;
            hRM.Extension = ext;
            hRM.ShowDialog();
        }

        public int GetSelectedItem(ComboBox cb)
        {
            CmbObject o = cb.SelectedItem as CmbObject;
            // Returns -1 when nothing is selected or the item is not a CmbObject.
            return o == null ? -1 : o.value;
        }

        public int SerchItemObject(ComboBox cb, int value)
        {
            // Returns the index of the first item whose value matches, or -1 if none does.
            for (int i = 0; i < cb.Items.Count; i++)
            {
                if (cb.Items[i] is CmbObject o && o.value == value)
                {
                    return i;
                }
            }
            return -1;
        }

        public int SerchStringObject(ComboBox cb, string s)
        {
            for (int i = 0; i < cb.Items.Count; i++)
            {
                // Compares display text, so it also matches CmbObject items through their
                // ToString.
                if (cb.Items[i].ToString() == s)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 周期タイマー: 実行開始の受付、調整画面の要求、状態の読み出し
        /// </summary>
        private void Timer1_Tick(object sender, EventArgs e)
        {
            // This check comes before the connection check, so the skip happens even when no board
            // is connected.
            if (EditPatternTimer)
            {
                // 実行がUSBを使うので監視を止める
                EditPatternTimer = false;
                return;
            }
            if (Connect == 1 && !ControlRunning)
            {
                TuningRequest();
                MonitorStatus();
            }
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            timer1.Stop();
            // timer1 is stopped first so no tick sends requests during shutdown; ControlStop
            // becomes 1 only if a run is active.
            ControlStop = ControlRunning ? 1 : 0;
            hBLE.FormClosing();
        }
    }

    public static class COMMON_DEF
    {
    }
}
