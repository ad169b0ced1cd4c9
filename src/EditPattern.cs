using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Detail_Motion
{
    public partial class EditPattern : Form
    {
        private Form1 fm1;

        /// <summary>
        /// 波形表示の上側の位置
        /// </summary>
        private const int TopPictureBox = 7; //waveform_drawings位置

        /// <summary>
        /// デフォルトの波形更新間隔
        /// </summary>
        private const int DefaultTimeWidth = 100; // default waveform renewal interval

        // 波形編集画面で選択されているパルスの位置
        public int CurX;
        public int CurY;
        public int CurXX;
        public int CurYY;

        // 調整画面オフセットのインスタンス, 波形編集画面
        // 軸名文字列 オフセット放置>>
        // instance of adjustment screen offset waveform editing screen axis name character string offset leave >>
        private double OffSetT = 0.0;
        private double OffSetB = 0.0;
        private double OffSetLT = 0.0;
        private double OffSetLB = 0.0;

        /// <summary>
        /// 軸名のテキスト表示場所の設定
        /// </summary>
        private int TxtHight = 0; //axis name text display place setting

        // 波形編集画面上部での1→0の割合（調整画面から代入する）
        // 波形の下部(軸名)
        // 波形の上（パルスなどに使う）
        // 取り込んだ、軸名文字列
        // パルスの対応テキストデータ表示
        /// <summary>
        /// 項目テキストのY方向のオフセット位置
        /// </summary>
        private int Txt_T_offset = 0; // 0->1 ratio (from adjustment screen) upper part of waveform editing screen waveform lower part (axis name) above waveform (used for pulse etc.) take in axis name string pulse corresponding text data display Y direction offset position of item text

        /// <summary>
        /// toとboへの影響が逆なので新たに作成
        /// </summary>
        private int Txt_B_offset = 0; // created a new one because the effect on to and bo is reverse

        /// <summary>
        /// 軸名の表示オフセット
        /// </summary>
        private int Txt_LT_offset = 0; //axis name display offset

        /// <summary>
        /// 軸名オフセット下放置
        /// </summary>
        private int Txt_LB_offset = 0; // axis name offset under the leave
        private const int Parameter_Cnts = 4;
        public const int COM_SIZE = 2048;
        public const int REG_SIZE = 16384;

        //評価用ストップウォッチ
        //stopwatch for evaluation
        public System.Diagnostics.Stopwatch sw;

        private Panel p_menyu;
        private Panel panel1;
        private HScrollBar hScrollBar1;
        private ContextMenuStrip contextMenuStrip1;
        private Panel panel2;
        private Panel p_parameter_2;
        private Panel p_parameter_1;
        private Label label7;
        private TextBox t_LowSpeed;
        private Label l_LowSpeed;
        private Label label5;
        private TextBox t_TopSpeed;
        private Label l_TopSpeed;
        private Label label4;
        private TextBox t_pulses;
        private Label l_pulses;
        private Label l_DecTime_culc;
        private Label l_AccTime_culc;
        private Label label11;
        private TextBox t_DecTime;
        private Label l_DecTime;
        private Label label9;
        private TextBox t_AccTime;
        private Label l_AccTime;
        private TextBox t_Label;
        private Label l_Label;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fILEFToolStripMenuItem;
        private Panel p_bt;
        private PictureBox pc_para_4;
        private PictureBox pc_para_3;
        private PictureBox pc_para_2;
        private PictureBox pc_para_1;
        private Panel p_parameter_3;
        private Panel pa_Ope_Port;
        private ComboBox cm_ope_port_lebel;
        private Label label19;
        private ComboBox cm_ope_port;
        private ComboBox cm_ope;
        private Panel p_st_port;
        private ComboBox cm_st_port_lebel;
        private Label label6;
        private ComboBox cm_st_port;
        private Panel p_st_push;
        private Label label13;
        private TextBox tx_st_push;
        private Label l_st_push;
        private ComboBox cm_exc;
        private Label l_exc;
        private ComboBox cm_st;
        private Label l_StTim;
        private Label l_ope;
        private TextBox tx_comment;
        private Label l_comment;
        private Panel p_Ope_message;
        private Label label30;
        private Label l_ntf_00_x;
        private Label l_ntf_00_y;
        private Label l_ntf_00_z;
        private Label l_ntf_00_u;
        private Label label35;
        private Label l_ntf_01_x;
        private Label l_ntf_01_y;
        private Label l_ntf_01_z;
        private Label l_ntf_01_u;
        private Label label25;
        private Label l_ntf_10_x;
        private Label l_ntf_10_y;
        private Label l_ntf_10_z;
        private Label l_ntf_10_u;
        private Label label24;
        private Label l_ntf_11_x;
        private Label l_ntf_11_y;
        private Label l_ntf_11_z;
        private Label l_ntf_11_u;
        private Panel panel8;
        private CheckBox cb_Notify;
        private Panel panel6;
        private TextBox tx_reg;
        private ImageList imageList1;
        private Panel P_marker_1;
        private Panel P_marker_2;
        private Panel panel7;
        private TextBox tx_receiv_notifi;
        private RichTextBox rtx_message;
        private Panel p_jp2;
        private Label label14;
        private Label l_jmp_times;
        private TextBox tx_jmp_times;
        private ComboBox cm_jmp_to;
        private Panel panel9;
        private CheckBox ck_jmp;
        private Panel p_nt2;
        private TextBox tx_notify;
        private Label l_notify;
        private Label l_nt;
        private ToolStripMenuItem otherOToolStripMenuItem;
        private ToolStripMenuItem languageLToolStripMenuItem;
        private ToolStripMenuItem jpaneseJToolStripMenuItem;
        private ToolStripMenuItem englishEToolStripMenuItem;
        private Label l_last;
        private Label l_top;
        private ComboBox cm_cw;
        private ToolTip toolTip1;
        private ToolStripMenuItem SpritMenu_Add;
        private ToolStripMenuItem SpritMenyu_Add_Pre;
        private ToolStripMenuItem SpritMenyu_Add_Behind;
        private ToolStripMenuItem SpritMenu_Dell;
        private ToolStripMenuItem SpritMenu_Copy;
        private ToolStripMenuItem SpritMenu_Past;
        private ToolStripMenuItem SpritMenu_Past_Pre;
        private ToolStripMenuItem SpritMenu_Past_Behind;
        private Label l_OpeTime_culc;
        private ToolStripMenuItem Menu_save;
        private ToolStripMenuItem Menu_load;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem Menu_close;
        private ToolStripMenuItem saveOverOToolStripMenuItem;
        private Panel panel10;
        private Label l_set_p0;
        private Label l_set_p7;
        private Label l_set_p6;
        private Label l_set_p5;
        private Label l_set_p4;
        private Label l_set_p3;
        private Label l_set_p2;
        private Label l_set_p1;
        private Label l_AllTime_culc;
        private Panel p_zoom;
        private Button bt_zoomOut;
        private Button bt_zoomIn;
        private Button bt_all;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem SpritMenu_RegisterParts;
        private ToolStripMenuItem SpritMenu_InsertPart;
        private ToolStripMenuItem SpritMenu_InsertPart_Pre;
        private ToolStripMenuItem SpritMenu_InsertPart_Behind;
        private CheckBox ck_ignore;
        private Panel p_ignore;
        private CheckBox ck_ShowIgnore;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem SpritMenu_Setting;
        private Button bt_stop;
        public Timer timer1;
        private ToolStripMenuItem menu_CreateNew;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem menu_tool;
        private ToolStripMenuItem menu_OutputSourceCode;
        private ToolStripMenuItem menu_cs;
        private ToolStripMenuItem menu_cpp;
        public PictureBox pc_connect;
        public Button bt_start;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem menu_dec;
        private ToolStripMenuItem menu_hex;
        private ToolStripMenuItem menu_copy;
        private ToolStripMenuItem Menu_tuning;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem menu_RenvLoad;
        private Label l_CulcSize;
        private ComboBox cm_line;
        private ToolStripMenuItem Menu_exit;
        private ToolStripMenuItem menu_ShowSourceFolder;

        /// <summary>
        /// zoom in/out表示ボタン
        /// </summary>
        private int messH = 10; // zoom in / out display button

        /// <summary>
        /// 上記文字サイズ
        /// </summary>
        private int messL = 12;

        /// <summary>
        /// 下データ表示いくつか
        /// </summary>
        private int LowTextCnt = 3; // some lower data display

        /// <summary>
        /// 矢印ボタン位置
        /// </summary>
        private int Yoko = 40;

        /// <summary>
        /// 左側光位置（+MessHずれるが・・）。MessHはメッセージの垂直位置の調整。
        /// Left side light position (+ MessH shift) ... MessH adjusts the vertical position of the message.
        /// </summary>
        private int MessP_H = 126;

        /// <summary>
        /// 波形情報で使用する各時間のデータ
        /// 波形の表示がイレギュラーになぅた場合に利用する。
        /// (イレギュラーの場合のEnvメッセージの幅に影響してしまう)
        /// Time data used in waveform information
        /// Used when the display of the waveform uneven.
        ///
        /// waveform information data for each time
        /// Used when waveform display is irregular
        /// (in case of irregular will affect the width of Env message)
        /// (affects the width of Env message for irregular)
        /// </summary>
        private long CrntMaxTime = 0;
        private uint CrntMaxPps = 0;
        private long CrntWidthTime = 0;
        private long[] CrntAxisTime = new long[Parameter_Cnts];

        private double Space = 0.08;
        public int[] MxPps = new int[16] { 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000 };

        private PictureBox[,] P_Pulse = new PictureBox[4, 7];
        private PictureBox[] P_Tate = new PictureBox[4];

        //単位系
        private int MenyuHeigh = 30;
        public bool ResizeFlag = false;
        private double DotW = 0.0, DotH = 0.0, ValW = 0.0, ValH = 0.0;


        //文字表示位置と文字サイズ
        //E1=78
        private int TxtUpperSide = 0;
        private int TxtLowerSide = 0;
        private int TxtCenter = 0;
        private int TxtFontSize = 8;
        private int TxtFontSizeExc = 7;

        private int[,] TxtLSp = new int[16, 10];

        //考査波形表示位置及びサイズ
        //E1=85
        private double WavCenter = 0;
        private int WavTop = 0, WavBottom = 0, WavHeigh = 0;

        //考査データ色付け設定
        //E1=85
        private Color DefDotCol = Color.LightGreen;        //描画点
        private Color DefMsCol = Color.Blue;        //マーカー
        private Color DefOrg = Color.Aqua;        //原点の色
        private Color errcol = Color.LightPink;        //考査エラー表示色

        //[Ope]
        //文字列指定
        //グラフ位置情報
        //pointing string graph position information
        private int Parameter_View = 0;
        private int Pre_Parameter_View = 0;

        /// <summary>
        /// 条件セット
        /// </summary>
        private int ViewParaPanel = 0; // condition set

        /// <summary>
        /// ドロップダウンリスト表示エフェクタ
        /// </summary>
        private Panel[] Parameter_panel = new Panel[Parameter_Cnts]; // drop-down list display effector

        private PictureBox[] Parameter_sel = new PictureBox[Parameter_Cnts];
        private const int S_bottom = 0;
        private const int S_Pulse = 1;
        private const int S_Text = 2;
        private const int S_Error = 3;
        private const int S_Highlight = 4;
        private const int S_Ignore = 5;
        private const int S_Cursol = 6;
        private const int S_Top = 6;  //波形表示する位置。いくつ目にデータがあるかを指定
        private Label[,] NtfWait = new Label[Parameter_Cnts, 4];
        private Label[] ports = new Label[8];

        //ユーザーラベルデータベース
        private string[,] DB_Label = new string[16, 2000];
        private int[,] DB_Label_order = new int[16, 2000];
        private int[] DB_LabelCnt = new int[16];

        //通知データデータベース
        private byte[] DB_Notify_Value = new byte[2000];
        private int[] DB_Notify_time = new int[2000];
        private int[] DB_Notify_ax = new int[2000];
        private bool[,] DB_Notify_order = new bool[16, 2000];
        private bool KeyCancel = false;
        private int ToolTipType = 0;

        //Wave波形のマウス位置記録変数
        //Wave mouse position record variable
        private int PreSelAxisNumber = 0, PreOrder = -1, PreOrder2 = 0;
        private long PreStTime = 0;
        private bool DrawWaveEn = true;
        public int SelAx_move = -1;
        private int order_move = -1, PictureNum = 0;
        private long st_time_move = 0;

        //Wave波形選択エリアの色変更イベント
        //Wave manage SelPicture event
        private int SelPicture = 0;
        private bool ReDrawFlag = true;

        //波形選択の表示変更（～彩色）
        //show waveform change (coloring ～)
        private int VerticalCursorAxis = -1;
        private bool InformationOn = true;
        private byte PreExc = 0, PrePort = 0;
        private bool Highlight_Error = true, No_Highlight_Error = false;
        private int[] ExcMode = new int[16];

        private long VC_Time_start = 0, VC_Time_end = 0, VC_Time_pre = 0;
        private int VC_Order_end = 0;

        /// <summary>
        /// 始点座標
        /// </summary>
        private int ST_Order = -1, ED_Order = -1; // coordinates of starting point

        /// <summary>
        /// 終点は始点より後になるとは限らない。こっちに足しても引いてても使えるので
        /// </summary>
        private long ST_StTime = 0, ED_StTime = 0; // where is the ending point always after the starting point? You can subtract it

        /// <summary>
        /// 始点座標
        /// </summary>
        private int ST_x = -1, ED_x = 0; //coordinates of starting point

        private int PreMove_x = -1, PreMove_y = 0;
        private bool CursolCancel = false;
        private bool AnimationFlag = false;

        //コピーペースト関連
        //copy paste related
        private int AddPoint = -1, DelPoint = -1, AddDelPoint = -1, AddDellCnt = 0;
        private uint AddDelTime = 0, SubAddDelTime = 0;
        private bool Add_Behind = true;
        public int SelectNum = 0;
        private bool MultSel = false;
        public int DelOrder = 0;
        private bool Action_del = false;
        public string PartsBuff = "";

        /// <summary>
        /// 選択範囲と１つの波形（軸）の複数箇所切り出し
        /// Multiple selection of selection range and one waveform (axis)
        /// </summary>
        private int FS_order = -1; // Multiple strand of selected range and one wave (shaft)

        /// <summary>
        /// 選択LINE条件がTimeの時に使う
        /// Used when selecting LINE condition is Time
        /// </summary>
        private long FS_StTime = 0; //used when selecting LINE condition is Time

        private int FS_SelNum = 0;

        private int[,] SX = new int[20, 2];
        private int[,] SY = new int[20, 2];

        private int ScreenCnt = -1;
        private int Fpodition = 0;

        //サイズ保存
        private int Now_Heigh = 0, Now_Width = 0, new_Heigh = 0, new_Width = 0, new_Top = 0, new_Left = 0;
        private bool PcDiff = false, SizeFull = false, Now_SizeFull = false;
        public uint[,] COMMr = new uint[COM_SIZE, Parameter_Cnts];
        public int[] COMM2Order = new int[COM_SIZE];

        public uint[] REG_D = new uint[REG_SIZE];
        public uint[] JUMP_T = new uint[COM_SIZE];
        private int[] JUMP_T_order = new int[COM_SIZE];
        public int[] COMMrCnts = new int[Parameter_Cnts];

        //ジャンプ命令行番号記録変数
        //jump instruction row number recording variable
        private int JumpOder = 0;

        //実行波形を軸別に切り出す
        //execute waveform by axis
        public int[] ExeSelAxis = new int[Parameter_Cnts];
        public int ExeAxisCnt = 0;
        public int CommCnt = 0;
        public int[] ExeAxisPoint = new int[Parameter_Cnts];

        //考査用 OrgAナライザが変化した時の行数を記録する配列。
        //Analyzer array to record line number when Org A analyzer changes
        public byte OrgAnaPt = 0;
        private byte OrgAnaPt_back = 0;
        private int OrgAnaPtSub = 0;
        public int[] OrgAna_num = new int[256];
        public int[] OrgAna_SelAx = new int[256];
        public int[] OrgAna_counter = new int[256];
        private bool OrgOut = false;

        //Orgまとめ変数
        //Org summary variable
        public int OrgBad = -1;
        public int[] DispP = new int[Parameter_Cnts]; //１秒ドット描画する
        public int[] DispP_back = new int[Parameter_Cnts];
        //タイムが増えるのに応じて毎行１命令を送るために必要な時間。//2012/04/05追加
        //time needed to send one instruction each line as the time increases // added 2012/04/05
        private int[] RemainingTime = new int[Parameter_Cnts];
        private string OrgFileName = "";

        //グラフ表示色格納用構造体
        //struct for storing graph display color
        public CompornetColor ErrCol = new CompornetColor();


        #region INIT
        public EditPattern(Form1 f)
        {
            InitializeComponent();
            fm1 = f;

        }

        private void SetFormTitle()
        {
            //ファイルロード時に呼び出してタイトルに選択しているファイル名をセットする
            //call when loading file and set selected file name to title
            if (fm1.DeepFileName != "")
            {
                Text = fm1.Text + "  [" + fm1.cb_DeviceSelect.Text + " / " + Path.GetFileNameWithoutExtension(fm1.DeepFileName) + "]";
            }
            else
            {
                Text = fm1.Text + "  [" + fm1.cb_DeviceSelect.Text + " / no file]";
            }
        }

        private void SettingFirst_All(bool AllSize, bool MaxTimeEn)
        {

            // 初回のみ全データベースを入れる
            //only first time put all databases
            //画面のデータ表示に関わる所のデータベースクリア >> クリアイベントの時初期化して再表示。
            //database clear where it is related to display data on screen >> At the time of the clear event, initialize and display again.

            //①画面（２つ）解像度検知 >> 戻しイベントの時、画面のサイズが０になったらここに飛んでくる
            //① Screen (2) resolution detection >> If the size of the screen becomes 0 at the time of the restore event, you will fly here

            SerchScreen();

            //②ラベルに影響するcrnt生成
            //get parameter register constants
            AllCulcregs();

            //>>③補完データのリリース
            //release interpolation data
            Interpolation_release(-1);

            //⑤入出力ポート名設定
            //set input/output port name
            SetPortComboBox();

            //④ラベル
            //comment columns on list
            CreatDatabase_Label();
            SetLabelComboBox();

            //②Setパラメータをテキストボックスに表示
            //②Set parameter to text box
            SetParaDatas();

            //③エラーデータ作成（現在空白以外のエラーが残っているのなら・・）
            //③ Error data creation (If there are errors other than blank now ...)
            CheckDataAll_Space();

            //④放置・通知情報；ユーザーデータベースに格納する
            CheckNotifyAllData();

            //クリックイベント時→選択位置切り替え
            //クリックした瞬間は表示位置が代入されていないのでクリックしたPICTURE取得するのはここで行う。
            //click event time> select position switch
            //PICTURE to get is done here at the moment of click because the display position is not assigned.
            FocusSelectWave(fm1.NowSelAxis_num, FS_order, GetSelAx(), FS_StTime, FS_SelNum);

            // 波形全体に渡り、ユーザーラベルが正しく置かれるか確認する。
            //check whether user label is placed correctly over the whole waveform.
            CheckLabelExist_all();

            // Env文字の配置が正しいか確認する
            //check whether Env character arrangement is correct
            ChekPoditionSignalExist_all();

            // Env文字の配置が正しいか確認する
            // ここで判定すると、始点戻りで変になりうる（もっと根本的な何かが変なだけなのだろうが・・）
            //check whether Env character arrangement is correct
            //Judging here may become strange at the starting point (maybe something is more fundamental ...)
            CheckStartSignalAttribute_all();

            //だめ光を光らせる、まとめ作業                   　　　　さらにだめ光用意
            //make NG light shine, summary work and further prepare NG light

            //だめ光ボタン、再描画
            CheckBadSet_All();

            //③入出力ポートのチェック
            //③ check input / output port
            CheckInputPort_all();

            //ジャンプ時間データのチェック
            //check jump time data
            CheckJumpTimeData_all();

            //考査結果を放置しているor..し始めた時に、波形全体のエラー情報を評価する
            //Evaluate error information of whole waveform at the time when examination result is left out or ..
            if (MaxTimeEn == true)
            {
                CulcMaxTime(AllSize);
            }

        }

        private void CheckBadSet_All()
        {
            for (int i = 0; i < Parameter_Cnts; i++)
            {
                int AxisNum = fm1.NowSelAxis[i];

                if (AxisNum >= 0)
                {
                    for (int j = 0; j < fm1.Par_Count[AxisNum]; j++)
                    {
                        //##表示される行を取り出す
                        int par_no = fm1.Order[AxisNum, j];
                        uint no_dat = fm1.PAR[AxisNum, par_no].no_dat;
                        if ((no_dat & 0x10000) == 0x10000)
                        {
                            fm1.ParaErr[AxisNum, par_no] |= (1 << 8);
                        }
                        if ((no_dat & 0x20000) == 0x20000)
                        {
                            fm1.ParaErr[AxisNum, par_no] |= (1 << 8);
                        }
                        if ((no_dat & 0x40000) == 0x40000)
                        {
                            fm1.ParaErr[AxisNum, par_no] |= (1 << 8);
                        }

                        if ((no_dat & 0xFFBF) != 0)
                        {
                            fm1.ParaErr[AxisNum, par_no] |= 1 << 9;
                        }
                        if ((no_dat & 0x40) != 0)
                        {
                            fm1.ParaErr[AxisNum, par_no] |= 1 << 10;
                        }
                    }
                }
            }
        }

        #endregion
        #region "MainForm"
        /// <summary>
        /// フォームロード時に行う初期化処理
        /// initialization processing performed when form is loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditPattern_Load(object sender, EventArgs e)
        {
            Visible = false;

            //ドラッグアンドドロップ可能にする
            AllowDrop = true;
            //wavefile名でタイトルバー名を上書き
            SetFormTitle();
            //タイトルバーから最小化ボタンを消す
            MinimizeBox = false;
            //ペーストボタンを無効
            ClearMoveItem();

            if (fm1.Connect == 0)
            {
                bt_start.Enabled = false;
                pc_connect.Image = fm1.imageList1.Images[0];
            }
            else
            {
                bt_start.Enabled = true;
                pc_connect.Image = fm1.imageList1.Images[1];
            }

            bt_stop.Enabled = false;

            Pre_Parameter_View = 0;

            for (int i = 0; i < Parameter_Cnts; i++)
            {
                for (int j = 0; j < 7; j++) //b0-b6
                {
                    P_Pulse[i, j] = Add_PictureBox("pb", i, j);
                }
            }

            for (int i = 0; i < Parameter_Cnts; i++)
            {
                P_Tate[i] = Add_PictureBox("tb", i, 0);
            }

            for (int i = 0; i < Parameter_Cnts; i++)
            {
                P_Pulse[i, 6].ContextMenuStrip = contextMenuStrip1;
                //このピクチャボックスで右クリックした時に表示するコンテキストメニューを指定する
                //shows the context menu to display when right-clicked with this picture box
                //p1の上部クリックイベント
                //p1 top click event
                P_Pulse[i, 6].MouseDown += PB_Top_MouseDown; //リボンのダウンイベント;open ribbon down event
                P_Pulse[i, 6].MouseUp += PB_Top_MouseUp; //リボンのアップイベント;open ribbon up event
                P_Pulse[i, 6].MouseMove += PB_Top_MouseMove; //リボンのムーブイベント;open ribbon move event

                P_Tate[i].Parent = panel1;
                P_Pulse[i, 0].Parent = panel1;
                for (int j = 1; j < 7; j++)
                {
                    P_Pulse[i, j].Parent = P_Pulse[i, j - 1];
                    P_Pulse[i, j].Parent.BackColor = Color.Transparent;
                    //親の背景色を透明にする
                    //make parent background transparent
                }

            }

            //レジスタにコンテキストメニューを追加
            //Add context menu to register
            tx_reg.ContextMenuStrip = contextMenuStrip2;
            //10進表示のチェックボックスのデフォルト値を設定
            //Set default value of decimal display check box
            menu_dec.Checked = true;

            NtfWait[0, 0] = l_ntf_00_x;
            NtfWait[0, 1] = l_ntf_00_y;
            NtfWait[0, 2] = l_ntf_00_z;
            NtfWait[0, 3] = l_ntf_00_u;
            NtfWait[1, 0] = l_ntf_01_x;
            NtfWait[1, 1] = l_ntf_01_y;
            NtfWait[1, 2] = l_ntf_01_z;
            NtfWait[1, 3] = l_ntf_01_u;
            NtfWait[2, 0] = l_ntf_10_x;
            NtfWait[2, 1] = l_ntf_10_y;
            NtfWait[2, 2] = l_ntf_10_z;
            NtfWait[2, 3] = l_ntf_10_u;
            NtfWait[3, 0] = l_ntf_11_x;
            NtfWait[3, 1] = l_ntf_11_y;
            NtfWait[3, 2] = l_ntf_11_z;
            NtfWait[3, 3] = l_ntf_11_u;
            Parameter_sel[0] = pc_para_1;
            Parameter_sel[1] = pc_para_2;
            Parameter_sel[2] = pc_para_3;
            Parameter_sel[3] = pc_para_4;
            Parameter_panel[0] = p_parameter_2;
            Parameter_panel[1] = p_parameter_1;
            Parameter_panel[2] = p_parameter_3;

            ports[0] = l_set_p0;
            ports[1] = l_set_p1;
            ports[2] = l_set_p2;
            ports[3] = l_set_p3;
            ports[4] = l_set_p4;
            ports[5] = l_set_p5;
            ports[6] = l_set_p6;
            ports[7] = l_set_p7;
            //basic varible
            //10/11/29 レイアウト修正
            Parameter_panel[0].Top = 1;
            Parameter_panel[0].Left = 28;
            Parameter_panel[0].Visible = true;

            Parameter_panel[1].Top = 1;
            Parameter_panel[1].Left = 28;
            Parameter_panel[1].Visible = false;

            Parameter_panel[2].Top = 1;
            Parameter_panel[2].Left = 28;
            Parameter_panel[2].Visible = false;

            pc_para_1.Image = imageList1.Images[1];
            pc_para_2.Image = imageList1.Images[2];
            pc_para_3.Image = imageList1.Images[4];
            pc_para_4.Image = imageList1.Images[6];
            rtx_message.Top = 1;
            //④操作記録第一画面の言語モードを取得する
            //④Get the language mode of the first screen of operation record
            SetMenuString();

            FS_order = 0;
            FS_StTime = 0;
            FS_SelNum = 1;
            //①波形の作成
            //①Creating Waveform
            //②他
            //②etc
            SettingFirst_All(true, true);

            AdjustFormSize();

            //メイン画面の中央に波形編集画面を表示する。
            //Center the waveform editing window on the main window.
            int x1 = (fm1.Width - this.Width) / 2;
            int y1 = (fm1.Height - this.Height) / 2;
            x1 = fm1.Left + x1;
            y1 = fm1.Top + y1;

            //画面の大きさを取得
            //Get the size of the screen
            Rectangle r = Screen.GetBounds(this);
            //フォーム右端が画面を超えた場合フォーム左位置を戻す。
            //Move the form left when its right edge exceeds the screen.
            if (x1 + this.Width > SX[Fpodition, 1])
            {
                int Dif = (x1 + this.Width) - SX[Fpodition, 1];
                x1 = x1 - Dif;
            }
            if (x1 < SX[Fpodition, 0])
            {
                x1 = SX[Fpodition, 0];
            }

            //フォーム下端が画面を超えた場合フォーム上位置を戻す。
            //Move the form up when its bottom edge exceeds the screen.
            if (y1 + this.Height > SY[Fpodition, 1])
            {
                int Dif = (y1 + this.Height) - SY[Fpodition, 1];
                y1 = y1 - Dif;
            }
            if (y1 < SY[Fpodition, 0])
            {
                y1 = SY[Fpodition, 0];
            }

            //フォームのサイズと位置をロード時に変更する    ---編集画面---
            //Change the size and position of the form at load time csae of edited
            this.Left = x1;
            this.Top = y1;
            Now_Heigh = new_Heigh = this.Height;
            Now_Width = new_Width = this.Width;
            Now_SizeFull = SizeFull;

            if (SizeFull == true) //フルサイズ
            {
                this.WindowState = FormWindowState.Maximized;
            }
            else
            {
                this.WindowState = FormWindowState.Normal;
            }

            this.Visible = true;
            fm1.Visible = false;
            //["pulses"] の場所に秒換算を表示。
            //Show in seconds conversion at the place of ["pulses"].
            //表示変数配置
            //Display variable arrangement
            label4.Parent = l_pulses;
            label4.Top = 5;
            label4.Left = 126;
            label4.BackColor = Color.Transparent;

            label5.Parent = l_TopSpeed;
            label5.Top = 5;
            label5.Left = 126;
            label5.BackColor = Color.Transparent;

            label7.Parent = l_LowSpeed;
            label7.Top = 5;
            label7.Left = 126;
            label7.BackColor = Color.Transparent;

            label9.Parent = l_AccTime;
            label9.Top = 5;
            label9.Left = 126;
            label9.BackColor = Color.Transparent;

            label11.Parent = l_DecTime;
            label11.Top = 5;
            label11.Left = 126;
            label11.BackColor = Color.Transparent;

            l_OpeTime_culc.Parent = l_TopSpeed;
            l_OpeTime_culc.Top = 5;
            l_OpeTime_culc.Left = 148;
            l_OpeTime_culc.BackColor = Color.Transparent;

            l_AccTime_culc.Parent = l_AccTime;
            l_AccTime_culc.Top = 5;
            l_AccTime_culc.Left = 148;
            l_AccTime_culc.BackColor = Color.Transparent;

            l_DecTime_culc.Parent = l_DecTime;
            l_DecTime_culc.Top = 5;
            l_DecTime_culc.Left = 148;
            l_DecTime_culc.BackColor = Color.Transparent;
            //日本語/英語選択
            //Japanese / English selection
            SelLanuageSelect();
            //⑤選択状態書き込まれた波形を上げる
            FocusSelectWaveDelete(true);

            timer1.Interval = DefaultTimeWidth;     //更新時間指定 ms

            timer1.Start();

            sw = System.Diagnostics.Stopwatch.StartNew();
            sw.Stop();

        }

        /// <summary>
        /// システム画面数を取得する
        /// </summary>

        private void SerchScreen()
        {
            ScreenCnt = 0;
            Fpodition = 0;
            //サイズ選択窓管理
            foreach (Screen scr in Screen.AllScreens)
            {
                SX[ScreenCnt, 0] = scr.Bounds.X;
                SX[ScreenCnt, 1] = scr.Bounds.X + scr.Bounds.Width;
                SY[ScreenCnt, 0] = scr.Bounds.Y;
                SY[ScreenCnt, 1] = scr.Bounds.Y + scr.Bounds.Height;

                // どちらのモニタも含まれない領域が存在する場合があるので、判定をする
                int x = fm1.Left + fm1.bt_editWave.Left;
                int y = fm1.Top + fm1.bt_editWave.Top;

                Point po = new Point(x, y);
                if (scr.WorkingArea.Contains(po) == true)
                {
                    Fpodition = ScreenCnt;
                }

                ScreenCnt++;
            }
        }

        /// <summary>
        /// 日本語/英語切替
        /// </summary>

        private void SelLanuageSelect()
        {
            if (fm1.Lng == 0)
            {
                jpaneseJToolStripMenuItem.Checked = true;
                englishEToolStripMenuItem.Checked = false;
            }
            else
            {
                jpaneseJToolStripMenuItem.Checked = false;
                englishEToolStripMenuItem.Checked = true;
            }
        }

        /// <summary>
        /// ComboBox初期化
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="StrNum"></param>
        /// <returns></returns>

        private int SetComboboxList(ComboBox cb, int StrNum, int SetNum)
        {
            cb.Items.Clear();
            Form1.CmbObject ComboboxItem = null;

            bool ab = false;
            if (fm1.DeviceType == 1 || fm1.DeviceType == 10 || fm1.DeviceType == 11 || fm1.DeviceType == 12)
            {
                ab = true;
            }
            for (int i = 0; i < SetNum; i++)
            {
                if (cb == cm_ope && ab == true && i == 1)
                {
                    //Special Action を追加
                    ComboboxItem = new Form1.CmbObject(4, fm1.Para_str[fm1.Lng, 31]);
                    cb.Items.Add(ComboboxItem);

                }
                ComboboxItem = new Form1.CmbObject(i, fm1.Para_str[fm1.Lng, StrNum++]);
                cb.Items.Add(ComboboxItem);
            }
            if ((cb == cm_ope) && fm1.DeviceType == 3 && ((fm1.RENV[fm1.SetRenvAxis].renv1 & 0x0800) == 0))
            {
                ComboboxItem = new Form1.CmbObject(5, fm1.Para_str[fm1.Lng, 32]);
                cb.Items.Add(ComboboxItem);
            }
            return StrNum;
        }

        /// <summary>
        /// 入出力端子選択ドロップダウンボックス
        /// Enviroment設定行を生成する
        /// </summary>

        private void SetComboboxList_EX()
        {
            // PicternNumの代わり・・
            int SelAxis = GetSelAx();
            int ParPoint = GetSelParanum(SelAxis);
            cm_exc.Items.Clear();
            uint Env1 = fm1.RENV[SelAxis].renv1;
            //入出力端子名設定
            if (fm1.ExPort[SelAxis, 2] != 0)
            {
                if (fm1.CdPort[SelAxis, 2] != 0 && ((Env1 & 0x0c00) != 0x0c00) && !((Env1 & ((1 << 14) | (1 << 15))) == (1 << 14 | 1 << 15)))
                {
                    for (int i = 0, sp = 18; i < 3; i++)
                    {
                        Form1.CmbObject cb = new Form1.CmbObject(i, fm1.Para_str[fm1.Lng, sp++]);
                        cm_exc.Items.Add(cb);
                    }
                }
                else if (!(fm1.CdPort[SelAxis, 2] != 0 && ((Env1 & 0x0c00) != 0x0c00)) || (Env1 & ((1 << 14) | (1 << 15))) == (1 << 14 | 1 << 15))
                {
                    Form1.CmbObject cb = new Form1.CmbObject(0, fm1.Para_str[fm1.Lng, 18]);
                    cm_exc.Items.Add(cb);
                    cb = new Form1.CmbObject(2, fm1.Para_str[fm1.Lng, 20]);
                    cm_exc.Items.Add(cb);
                }

                cm_exc.Enabled = true;
            }
            else
            {
                cm_exc.Enabled = false;
            }

            return;
        }
        /// <summary>
        /// Line条件の設定
        /// </summary>
        /// <param name="SelAxis"></param>
        /// <param name="ParPoint"></param>
        private void SetComboboxList_LINE(int SelAxis, int ParPoint)
        {
            cm_line.Items.Clear();
            Form1.CmbObject cb = new Form1.CmbObject(0, fm1.Para_str[fm1.Lng, 29]);

            cm_line.Items.Add(cb);
            cb = new Form1.CmbObject(1, fm1.Para_str[fm1.Lng, 30]);
            cm_line.Items.Add(cb);
            bool modeflag = false;

            if (!(fm1.DeviceType == 0 || fm1.DeviceType == 4))
            {
                int mode = fm1.PAR[SelAxis, ParPoint].mod;
                //モードによって使えるかどうかが異なる。
                //Depending on the mode, whether it can be used or not differs.
                if (mode == 0 || mode == 1 || mode == 2 || mode == 4)
                {
                    modeflag = true;
                }
            }

            cm_line.Visible = modeflag;

        }
        #endregion
    }


}
