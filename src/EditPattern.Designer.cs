namespace Detail_Motion
{
    partial class EditPattern
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditPattern));
            this.p_menyu = new System.Windows.Forms.Panel();
            this.pc_connect = new System.Windows.Forms.PictureBox();
            this.bt_stop = new System.Windows.Forms.Button();
            this.bt_start = new System.Windows.Forms.Button();
            this.p_ignore = new System.Windows.Forms.Panel();
            this.ck_ShowIgnore = new System.Windows.Forms.CheckBox();
            this.p_zoom = new System.Windows.Forms.Panel();
            this.bt_zoomOut = new System.Windows.Forms.Button();
            this.bt_zoomIn = new System.Windows.Forms.Button();
            this.bt_all = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SpritMenu_Add = new System.Windows.Forms.ToolStripMenuItem();
            this.SpritMenyu_Add_Pre = new System.Windows.Forms.ToolStripMenuItem();
            this.SpritMenyu_Add_Behind = new System.Windows.Forms.ToolStripMenuItem();
            this.SpritMenu_Dell = new System.Windows.Forms.ToolStripMenuItem();
            this.SpritMenu_Copy = new System.Windows.Forms.ToolStripMenuItem();
            this.SpritMenu_Past = new System.Windows.Forms.ToolStripMenuItem();
            this.SpritMenu_Past_Pre = new System.Windows.Forms.ToolStripMenuItem();
            this.SpritMenu_Past_Behind = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.SpritMenu_RegisterParts = new System.Windows.Forms.ToolStripMenuItem();
            this.SpritMenu_InsertPart = new System.Windows.Forms.ToolStripMenuItem();
            this.SpritMenu_InsertPart_Pre = new System.Windows.Forms.ToolStripMenuItem();
            this.SpritMenu_InsertPart_Behind = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.SpritMenu_Setting = new System.Windows.Forms.ToolStripMenuItem();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rtx_message = new System.Windows.Forms.RichTextBox();
            this.p_parameter_3 = new System.Windows.Forms.Panel();
            this.ck_ignore = new System.Windows.Forms.CheckBox();
            this.panel10 = new System.Windows.Forms.Panel();
            this.l_set_p7 = new System.Windows.Forms.Label();
            this.l_set_p6 = new System.Windows.Forms.Label();
            this.l_set_p5 = new System.Windows.Forms.Label();
            this.l_set_p4 = new System.Windows.Forms.Label();
            this.l_set_p3 = new System.Windows.Forms.Label();
            this.l_set_p2 = new System.Windows.Forms.Label();
            this.l_set_p1 = new System.Windows.Forms.Label();
            this.l_set_p0 = new System.Windows.Forms.Label();
            this.p_jp2 = new System.Windows.Forms.Panel();
            this.label14 = new System.Windows.Forms.Label();
            this.l_jmp_times = new System.Windows.Forms.Label();
            this.tx_jmp_times = new System.Windows.Forms.TextBox();
            this.cm_jmp_to = new System.Windows.Forms.ComboBox();
            this.panel9 = new System.Windows.Forms.Panel();
            this.ck_jmp = new System.Windows.Forms.CheckBox();
            this.P_marker_2 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.p_nt2 = new System.Windows.Forms.Panel();
            this.tx_notify = new System.Windows.Forms.TextBox();
            this.l_notify = new System.Windows.Forms.Label();
            this.l_nt = new System.Windows.Forms.Label();
            this.cb_Notify = new System.Windows.Forms.CheckBox();
            this.p_bt = new System.Windows.Forms.Panel();
            this.pc_para_4 = new System.Windows.Forms.PictureBox();
            this.pc_para_3 = new System.Windows.Forms.PictureBox();
            this.pc_para_2 = new System.Windows.Forms.PictureBox();
            this.pc_para_1 = new System.Windows.Forms.PictureBox();
            this.p_parameter_2 = new System.Windows.Forms.Panel();
            this.cm_line = new System.Windows.Forms.ComboBox();
            this.cm_cw = new System.Windows.Forms.ComboBox();
            this.tx_comment = new System.Windows.Forms.TextBox();
            this.p_Ope_message = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.tx_receiv_notifi = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.l_ntf_00_x = new System.Windows.Forms.Label();
            this.l_ntf_00_y = new System.Windows.Forms.Label();
            this.l_ntf_00_z = new System.Windows.Forms.Label();
            this.l_ntf_00_u = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.l_ntf_01_x = new System.Windows.Forms.Label();
            this.l_ntf_01_y = new System.Windows.Forms.Label();
            this.l_ntf_01_z = new System.Windows.Forms.Label();
            this.l_ntf_01_u = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.l_ntf_10_x = new System.Windows.Forms.Label();
            this.l_ntf_10_y = new System.Windows.Forms.Label();
            this.l_ntf_10_z = new System.Windows.Forms.Label();
            this.l_ntf_10_u = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.l_ntf_11_x = new System.Windows.Forms.Label();
            this.l_ntf_11_y = new System.Windows.Forms.Label();
            this.l_ntf_11_z = new System.Windows.Forms.Label();
            this.l_ntf_11_u = new System.Windows.Forms.Label();
            this.pa_Ope_Port = new System.Windows.Forms.Panel();
            this.cm_ope_port_lebel = new System.Windows.Forms.ComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.cm_ope_port = new System.Windows.Forms.ComboBox();
            this.cm_ope = new System.Windows.Forms.ComboBox();
            this.p_st_port = new System.Windows.Forms.Panel();
            this.cm_st_port_lebel = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cm_st_port = new System.Windows.Forms.ComboBox();
            this.p_st_push = new System.Windows.Forms.Panel();
            this.label13 = new System.Windows.Forms.Label();
            this.tx_st_push = new System.Windows.Forms.TextBox();
            this.l_st_push = new System.Windows.Forms.Label();
            this.cm_exc = new System.Windows.Forms.ComboBox();
            this.cm_st = new System.Windows.Forms.ComboBox();
            this.t_Label = new System.Windows.Forms.TextBox();
            this.l_comment = new System.Windows.Forms.Label();
            this.l_exc = new System.Windows.Forms.Label();
            this.l_StTim = new System.Windows.Forms.Label();
            this.l_ope = new System.Windows.Forms.Label();
            this.l_Label = new System.Windows.Forms.Label();
            this.p_parameter_1 = new System.Windows.Forms.Panel();
            this.l_AllTime_culc = new System.Windows.Forms.Label();
            this.l_OpeTime_culc = new System.Windows.Forms.Label();
            this.P_marker_1 = new System.Windows.Forms.Panel();
            this.tx_reg = new System.Windows.Forms.TextBox();
            this.l_DecTime_culc = new System.Windows.Forms.Label();
            this.l_AccTime_culc = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.t_DecTime = new System.Windows.Forms.TextBox();
            this.l_DecTime = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.t_AccTime = new System.Windows.Forms.TextBox();
            this.l_AccTime = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.t_LowSpeed = new System.Windows.Forms.TextBox();
            this.l_LowSpeed = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.t_TopSpeed = new System.Windows.Forms.TextBox();
            this.l_TopSpeed = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.t_pulses = new System.Windows.Forms.TextBox();
            this.l_pulses = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fILEFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_load = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_save = new System.Windows.Forms.ToolStripMenuItem();
            this.saveOverOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.menu_CreateNew = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.Menu_close = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_exit = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_tool = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_tuning = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_RenvLoad = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.menu_OutputSourceCode = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_cs = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_cpp = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_ShowSourceFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.otherOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.languageLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.jpaneseJToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishEToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.l_last = new System.Windows.Forms.Label();
            this.l_top = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menu_dec = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_hex = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_copy = new System.Windows.Forms.ToolStripMenuItem();
            this.l_CulcSize = new System.Windows.Forms.Label();
            this.p_menyu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pc_connect)).BeginInit();
            this.p_ignore.SuspendLayout();
            this.p_zoom.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.p_parameter_3.SuspendLayout();
            this.panel10.SuspendLayout();
            this.p_jp2.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel8.SuspendLayout();
            this.p_nt2.SuspendLayout();
            this.p_bt.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pc_para_4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pc_para_3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pc_para_2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pc_para_1)).BeginInit();
            this.p_parameter_2.SuspendLayout();
            this.p_Ope_message.SuspendLayout();
            this.panel7.SuspendLayout();
            this.pa_Ope_Port.SuspendLayout();
            this.p_st_port.SuspendLayout();
            this.p_st_push.SuspendLayout();
            this.p_parameter_1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_menyu
            // 
            this.p_menyu.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.p_menyu.Controls.Add(this.pc_connect);
            this.p_menyu.Controls.Add(this.bt_stop);
            this.p_menyu.Controls.Add(this.bt_start);
            this.p_menyu.Controls.Add(this.p_ignore);
            this.p_menyu.Controls.Add(this.p_zoom);
            this.p_menyu.Location = new System.Drawing.Point(1, 30);
            this.p_menyu.Name = "p_menyu";
            this.p_menyu.Size = new System.Drawing.Size(753, 32);
            this.p_menyu.TabIndex = 14;
            // 
            // pc_connect
            // 
            this.pc_connect.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pc_connect.Location = new System.Drawing.Point(3, 3);
            this.pc_connect.Name = "pc_connect";
            this.pc_connect.Size = new System.Drawing.Size(24, 24);
            this.pc_connect.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pc_connect.TabIndex = 22;
            this.pc_connect.TabStop = false;
            this.pc_connect.Click += new System.EventHandler(this.Pc_connect_Click);
            // 
            // bt_stop
            // 
            this.bt_stop.Location = new System.Drawing.Point(119, 3);
            this.bt_stop.Name = "bt_stop";
            this.bt_stop.Size = new System.Drawing.Size(79, 24);
            this.bt_stop.TabIndex = 21;
            this.bt_stop.Text = "Stop";
            this.bt_stop.UseVisualStyleBackColor = true;
            this.bt_stop.Click += new System.EventHandler(this.Bt_stop_Click);
            // 
            // bt_start
            // 
            this.bt_start.Location = new System.Drawing.Point(34, 3);
            this.bt_start.Name = "bt_start";
            this.bt_start.Size = new System.Drawing.Size(79, 24);
            this.bt_start.TabIndex = 20;
            this.bt_start.Text = "Start";
            this.bt_start.UseVisualStyleBackColor = true;
            this.bt_start.Click += new System.EventHandler(this.Bt_start_Click);
            // 
            // p_ignore
            // 
            this.p_ignore.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.p_ignore.Controls.Add(this.ck_ShowIgnore);
            this.p_ignore.Location = new System.Drawing.Point(562, 1);
            this.p_ignore.Name = "p_ignore";
            this.p_ignore.Size = new System.Drawing.Size(105, 28);
            this.p_ignore.TabIndex = 19;
            // 
            // ck_ShowIgnore
            // 
            this.ck_ShowIgnore.AutoSize = true;
            this.ck_ShowIgnore.Location = new System.Drawing.Point(7, 6);
            this.ck_ShowIgnore.Name = "ck_ShowIgnore";
            this.ck_ShowIgnore.Size = new System.Drawing.Size(86, 16);
            this.ck_ShowIgnore.TabIndex = 0;
            this.ck_ShowIgnore.Text = "Show Ignore";
            this.ck_ShowIgnore.UseVisualStyleBackColor = true;
            this.ck_ShowIgnore.Click += new System.EventHandler(this.Ck_ShowIgnore_Click);
            // 
            // p_zoom
            // 
            this.p_zoom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.p_zoom.Controls.Add(this.bt_zoomOut);
            this.p_zoom.Controls.Add(this.bt_zoomIn);
            this.p_zoom.Controls.Add(this.bt_all);
            this.p_zoom.Location = new System.Drawing.Point(670, 1);
            this.p_zoom.Name = "p_zoom";
            this.p_zoom.Size = new System.Drawing.Size(76, 28);
            this.p_zoom.TabIndex = 18;
            // 
            // bt_zoomOut
            // 
            this.bt_zoomOut.Image = global::Detail_Motion.Properties.Resources.shukushou;
            this.bt_zoomOut.Location = new System.Drawing.Point(51, 2);
            this.bt_zoomOut.Name = "bt_zoomOut";
            this.bt_zoomOut.Size = new System.Drawing.Size(23, 23);
            this.bt_zoomOut.TabIndex = 20;
            this.bt_zoomOut.UseVisualStyleBackColor = true;
            this.bt_zoomOut.Click += new System.EventHandler(this.Bt_zoomOut_Click);
            // 
            // bt_zoomIn
            // 
            this.bt_zoomIn.Image = global::Detail_Motion.Properties.Resources.kakudai;
            this.bt_zoomIn.Location = new System.Drawing.Point(25, 2);
            this.bt_zoomIn.Name = "bt_zoomIn";
            this.bt_zoomIn.Size = new System.Drawing.Size(23, 23);
            this.bt_zoomIn.TabIndex = 19;
            this.bt_zoomIn.UseVisualStyleBackColor = true;
            this.bt_zoomIn.Click += new System.EventHandler(this.Bt_zoomIn_Click);
            // 
            // bt_all
            // 
            this.bt_all.Image = global::Detail_Motion.Properties.Resources.zenbu;
            this.bt_all.Location = new System.Drawing.Point(0, 2);
            this.bt_all.Name = "bt_all";
            this.bt_all.Size = new System.Drawing.Size(23, 23);
            this.bt_all.TabIndex = 18;
            this.bt_all.UseVisualStyleBackColor = true;
            this.bt_all.Click += new System.EventHandler(this.Bt_all_Click);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(7, 68);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(302, 142);
            this.panel1.TabIndex = 15;
            this.panel1.Tag = "-1";
            // 
            // hScrollBar1
            // 
            this.hScrollBar1.Location = new System.Drawing.Point(24, 257);
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Size = new System.Drawing.Size(304, 19);
            this.hScrollBar1.TabIndex = 18;
            this.hScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.HScrollBar1_Scroll);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SpritMenu_Add,
            this.SpritMenu_Dell,
            this.SpritMenu_Copy,
            this.SpritMenu_Past,
            this.toolStripMenuItem2,
            this.SpritMenu_RegisterParts,
            this.SpritMenu_InsertPart,
            this.toolStripMenuItem3,
            this.SpritMenu_Setting});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(167, 170);
            this.contextMenuStrip1.Opened += new System.EventHandler(this.contextMenuStrip1_Opened);
            // 
            // SpritMenu_Add
            // 
            this.SpritMenu_Add.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SpritMenyu_Add_Pre,
            this.SpritMenyu_Add_Behind});
            this.SpritMenu_Add.Name = "SpritMenu_Add";
            this.SpritMenu_Add.Size = new System.Drawing.Size(166, 22);
            this.SpritMenu_Add.Text = "追加 (&A)";
            // 
            // SpritMenyu_Add_Pre
            // 
            this.SpritMenyu_Add_Pre.Name = "SpritMenyu_Add_Pre";
            this.SpritMenyu_Add_Pre.Size = new System.Drawing.Size(146, 22);
            this.SpritMenyu_Add_Pre.Tag = "0";
            this.SpritMenyu_Add_Pre.Text = "前に追加   (&P)";
            this.SpritMenyu_Add_Pre.Click += new System.EventHandler(this.SpritMenyu_Add_Pre_Click);
            // 
            // SpritMenyu_Add_Behind
            // 
            this.SpritMenyu_Add_Behind.Name = "SpritMenyu_Add_Behind";
            this.SpritMenyu_Add_Behind.Size = new System.Drawing.Size(146, 22);
            this.SpritMenyu_Add_Behind.Tag = "1";
            this.SpritMenyu_Add_Behind.Text = "後ろに追加 (&B)";
            this.SpritMenyu_Add_Behind.Click += new System.EventHandler(this.SpritMenyu_Add_Pre_Click);
            // 
            // SpritMenu_Dell
            // 
            this.SpritMenu_Dell.Name = "SpritMenu_Dell";
            this.SpritMenu_Dell.Size = new System.Drawing.Size(166, 22);
            this.SpritMenu_Dell.Text = "削除 (&D)";
            this.SpritMenu_Dell.Click += new System.EventHandler(this.SpritMenu_Dell_Click);
            // 
            // SpritMenu_Copy
            // 
            this.SpritMenu_Copy.Name = "SpritMenu_Copy";
            this.SpritMenu_Copy.Size = new System.Drawing.Size(166, 22);
            this.SpritMenu_Copy.Text = "コピー (&C)";
            this.SpritMenu_Copy.Click += new System.EventHandler(this.SpritMenu_Copy_Click);
            // 
            // SpritMenu_Past
            // 
            this.SpritMenu_Past.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SpritMenu_Past_Pre,
            this.SpritMenu_Past_Behind});
            this.SpritMenu_Past.Name = "SpritMenu_Past";
            this.SpritMenu_Past.Size = new System.Drawing.Size(166, 22);
            this.SpritMenu_Past.Text = "貼り付け (&P)";
            // 
            // SpritMenu_Past_Pre
            // 
            this.SpritMenu_Past_Pre.Name = "SpritMenu_Past_Pre";
            this.SpritMenu_Past_Pre.Size = new System.Drawing.Size(164, 22);
            this.SpritMenu_Past_Pre.Tag = "0";
            this.SpritMenu_Past_Pre.Text = "前に貼り付け (&P)";
            this.SpritMenu_Past_Pre.Click += new System.EventHandler(this.SpritMenu_Past_Pre_Click);
            // 
            // SpritMenu_Past_Behind
            // 
            this.SpritMenu_Past_Behind.Name = "SpritMenu_Past_Behind";
            this.SpritMenu_Past_Behind.Size = new System.Drawing.Size(164, 22);
            this.SpritMenu_Past_Behind.Tag = "1";
            this.SpritMenu_Past_Behind.Text = "後ろへ貼り付け (&B)";
            this.SpritMenu_Past_Behind.Click += new System.EventHandler(this.SpritMenu_Past_Pre_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(163, 6);
            // 
            // SpritMenu_RegisterParts
            // 
            this.SpritMenu_RegisterParts.Name = "SpritMenu_RegisterParts";
            this.SpritMenu_RegisterParts.Size = new System.Drawing.Size(166, 22);
            this.SpritMenu_RegisterParts.Tag = "10";
            this.SpritMenu_RegisterParts.Text = "部品として登録 (&R)";
            this.SpritMenu_RegisterParts.Click += new System.EventHandler(this.SpritMenu_RegisterParts_Click);
            // 
            // SpritMenu_InsertPart
            // 
            this.SpritMenu_InsertPart.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SpritMenu_InsertPart_Pre,
            this.SpritMenu_InsertPart_Behind});
            this.SpritMenu_InsertPart.Name = "SpritMenu_InsertPart";
            this.SpritMenu_InsertPart.Size = new System.Drawing.Size(166, 22);
            this.SpritMenu_InsertPart.Text = "部品の挿入 (&I)";
            // 
            // SpritMenu_InsertPart_Pre
            // 
            this.SpritMenu_InsertPart_Pre.Name = "SpritMenu_InsertPart_Pre";
            this.SpritMenu_InsertPart_Pre.Size = new System.Drawing.Size(137, 22);
            this.SpritMenu_InsertPart_Pre.Tag = "20";
            this.SpritMenu_InsertPart_Pre.Text = "前に挿入 (&P)";
            this.SpritMenu_InsertPart_Pre.Click += new System.EventHandler(this.SpritMenu_RegisterParts_Click);
            // 
            // SpritMenu_InsertPart_Behind
            // 
            this.SpritMenu_InsertPart_Behind.Name = "SpritMenu_InsertPart_Behind";
            this.SpritMenu_InsertPart_Behind.Size = new System.Drawing.Size(137, 22);
            this.SpritMenu_InsertPart_Behind.Tag = "21";
            this.SpritMenu_InsertPart_Behind.Text = "後に挿入 (&B)";
            this.SpritMenu_InsertPart_Behind.Click += new System.EventHandler(this.SpritMenu_RegisterParts_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(163, 6);
            // 
            // SpritMenu_Setting
            // 
            this.SpritMenu_Setting.Name = "SpritMenu_Setting";
            this.SpritMenu_Setting.Size = new System.Drawing.Size(166, 22);
            this.SpritMenu_Setting.Text = "Setting (&S)";
            this.SpritMenu_Setting.Click += new System.EventHandler(this.SpritMenu_Setting_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.rtx_message);
            this.panel2.Controls.Add(this.p_parameter_3);
            this.panel2.Controls.Add(this.p_bt);
            this.panel2.Controls.Add(this.p_parameter_2);
            this.panel2.Controls.Add(this.p_parameter_1);
            this.panel2.Location = new System.Drawing.Point(9, 281);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(898, 371);
            this.panel2.TabIndex = 20;
            this.panel2.Tag = "-1";
            // 
            // rtx_message
            // 
            this.rtx_message.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rtx_message.Location = new System.Drawing.Point(564, 3);
            this.rtx_message.Name = "rtx_message";
            this.rtx_message.ReadOnly = true;
            this.rtx_message.Size = new System.Drawing.Size(199, 117);
            this.rtx_message.TabIndex = 26;
            this.rtx_message.Text = "";
            this.rtx_message.WordWrap = false;
            this.rtx_message.DoubleClick += new System.EventHandler(this.Rtx_message_DoubleClick);
            // 
            // p_parameter_3
            // 
            this.p_parameter_3.BackColor = System.Drawing.Color.Lavender;
            this.p_parameter_3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.p_parameter_3.Controls.Add(this.ck_ignore);
            this.p_parameter_3.Controls.Add(this.panel10);
            this.p_parameter_3.Controls.Add(this.p_jp2);
            this.p_parameter_3.Controls.Add(this.panel9);
            this.p_parameter_3.Controls.Add(this.P_marker_2);
            this.p_parameter_3.Controls.Add(this.panel6);
            this.p_parameter_3.Controls.Add(this.panel8);
            this.p_parameter_3.Location = new System.Drawing.Point(27, 246);
            this.p_parameter_3.Name = "p_parameter_3";
            this.p_parameter_3.Size = new System.Drawing.Size(534, 121);
            this.p_parameter_3.TabIndex = 24;
            this.p_parameter_3.Tag = "-1";
            // 
            // ck_ignore
            // 
            this.ck_ignore.BackColor = System.Drawing.Color.White;
            this.ck_ignore.Location = new System.Drawing.Point(4, 71);
            this.ck_ignore.Name = "ck_ignore";
            this.ck_ignore.Size = new System.Drawing.Size(351, 19);
            this.ck_ignore.TabIndex = 66;
            this.ck_ignore.Tag = "Ignore";
            this.ck_ignore.Text = "Ignore";
            this.ck_ignore.UseVisualStyleBackColor = false;
            this.ck_ignore.CheckedChanged += new System.EventHandler(this.ck_ignore_CheckedChanged);
            // 
            // panel10
            // 
            this.panel10.BackColor = System.Drawing.Color.White;
            this.panel10.Controls.Add(this.l_set_p7);
            this.panel10.Controls.Add(this.l_set_p6);
            this.panel10.Controls.Add(this.l_set_p5);
            this.panel10.Controls.Add(this.l_set_p4);
            this.panel10.Controls.Add(this.l_set_p3);
            this.panel10.Controls.Add(this.l_set_p2);
            this.panel10.Controls.Add(this.l_set_p1);
            this.panel10.Controls.Add(this.l_set_p0);
            this.panel10.Location = new System.Drawing.Point(2, 48);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(353, 22);
            this.panel10.TabIndex = 65;
            // 
            // l_set_p7
            // 
            this.l_set_p7.BackColor = System.Drawing.Color.White;
            this.l_set_p7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.l_set_p7.Cursor = System.Windows.Forms.Cursors.Hand;
            this.l_set_p7.Location = new System.Drawing.Point(311, 5);
            this.l_set_p7.Name = "l_set_p7";
            this.l_set_p7.Size = new System.Drawing.Size(42, 14);
            this.l_set_p7.TabIndex = 74;
            this.l_set_p7.Tag = "7";
            this.l_set_p7.Text = " P7=H ";
            this.l_set_p7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_set_p7.Click += new System.EventHandler(this.l_set_p0_Click);
            // 
            // l_set_p6
            // 
            this.l_set_p6.BackColor = System.Drawing.Color.White;
            this.l_set_p6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.l_set_p6.Cursor = System.Windows.Forms.Cursors.Hand;
            this.l_set_p6.Location = new System.Drawing.Point(267, 5);
            this.l_set_p6.Name = "l_set_p6";
            this.l_set_p6.Size = new System.Drawing.Size(42, 14);
            this.l_set_p6.TabIndex = 73;
            this.l_set_p6.Tag = "6";
            this.l_set_p6.Text = " P6=H ";
            this.l_set_p6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_set_p6.Click += new System.EventHandler(this.l_set_p0_Click);
            // 
            // l_set_p5
            // 
            this.l_set_p5.BackColor = System.Drawing.Color.White;
            this.l_set_p5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.l_set_p5.Cursor = System.Windows.Forms.Cursors.Hand;
            this.l_set_p5.Location = new System.Drawing.Point(223, 5);
            this.l_set_p5.Name = "l_set_p5";
            this.l_set_p5.Size = new System.Drawing.Size(42, 14);
            this.l_set_p5.TabIndex = 72;
            this.l_set_p5.Tag = "5";
            this.l_set_p5.Text = " P5=H ";
            this.l_set_p5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_set_p5.Click += new System.EventHandler(this.l_set_p0_Click);
            // 
            // l_set_p4
            // 
            this.l_set_p4.BackColor = System.Drawing.Color.White;
            this.l_set_p4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.l_set_p4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.l_set_p4.Location = new System.Drawing.Point(179, 5);
            this.l_set_p4.Name = "l_set_p4";
            this.l_set_p4.Size = new System.Drawing.Size(42, 14);
            this.l_set_p4.TabIndex = 71;
            this.l_set_p4.Tag = "4";
            this.l_set_p4.Text = " P4=H ";
            this.l_set_p4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_set_p4.Click += new System.EventHandler(this.l_set_p0_Click);
            // 
            // l_set_p3
            // 
            this.l_set_p3.BackColor = System.Drawing.Color.White;
            this.l_set_p3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.l_set_p3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.l_set_p3.Location = new System.Drawing.Point(135, 5);
            this.l_set_p3.Name = "l_set_p3";
            this.l_set_p3.Size = new System.Drawing.Size(42, 14);
            this.l_set_p3.TabIndex = 70;
            this.l_set_p3.Tag = "3";
            this.l_set_p3.Text = " P3=H ";
            this.l_set_p3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_set_p3.Click += new System.EventHandler(this.l_set_p0_Click);
            // 
            // l_set_p2
            // 
            this.l_set_p2.BackColor = System.Drawing.Color.White;
            this.l_set_p2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.l_set_p2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.l_set_p2.Location = new System.Drawing.Point(91, 5);
            this.l_set_p2.Name = "l_set_p2";
            this.l_set_p2.Size = new System.Drawing.Size(42, 14);
            this.l_set_p2.TabIndex = 69;
            this.l_set_p2.Tag = "2";
            this.l_set_p2.Text = " P2=H ";
            this.l_set_p2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_set_p2.Click += new System.EventHandler(this.l_set_p0_Click);
            // 
            // l_set_p1
            // 
            this.l_set_p1.BackColor = System.Drawing.Color.White;
            this.l_set_p1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.l_set_p1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.l_set_p1.Location = new System.Drawing.Point(47, 5);
            this.l_set_p1.Name = "l_set_p1";
            this.l_set_p1.Size = new System.Drawing.Size(42, 14);
            this.l_set_p1.TabIndex = 68;
            this.l_set_p1.Tag = "1";
            this.l_set_p1.Text = " P1=H ";
            this.l_set_p1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_set_p1.Click += new System.EventHandler(this.l_set_p0_Click);
            // 
            // l_set_p0
            // 
            this.l_set_p0.BackColor = System.Drawing.Color.White;
            this.l_set_p0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.l_set_p0.Cursor = System.Windows.Forms.Cursors.Hand;
            this.l_set_p0.Location = new System.Drawing.Point(2, 5);
            this.l_set_p0.Name = "l_set_p0";
            this.l_set_p0.Size = new System.Drawing.Size(42, 14);
            this.l_set_p0.TabIndex = 67;
            this.l_set_p0.Tag = "0";
            this.l_set_p0.Text = " P0=H ";
            this.l_set_p0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_set_p0.Click += new System.EventHandler(this.l_set_p0_Click);
            // 
            // p_jp2
            // 
            this.p_jp2.BackColor = System.Drawing.Color.White;
            this.p_jp2.Controls.Add(this.label14);
            this.p_jp2.Controls.Add(this.l_jmp_times);
            this.p_jp2.Controls.Add(this.tx_jmp_times);
            this.p_jp2.Controls.Add(this.cm_jmp_to);
            this.p_jp2.Location = new System.Drawing.Point(160, 2);
            this.p_jp2.Name = "p_jp2";
            this.p_jp2.Size = new System.Drawing.Size(195, 22);
            this.p_jp2.TabIndex = 64;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.BackColor = System.Drawing.Color.White;
            this.label14.Location = new System.Drawing.Point(5, 6);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(9, 12);
            this.label14.TabIndex = 65;
            this.label14.Text = "(";
            // 
            // l_jmp_times
            // 
            this.l_jmp_times.AutoSize = true;
            this.l_jmp_times.BackColor = System.Drawing.Color.White;
            this.l_jmp_times.Location = new System.Drawing.Point(149, 6);
            this.l_jmp_times.Name = "l_jmp_times";
            this.l_jmp_times.Size = new System.Drawing.Size(41, 12);
            this.l_jmp_times.TabIndex = 64;
            this.l_jmp_times.Text = "times )";
            // 
            // tx_jmp_times
            // 
            this.tx_jmp_times.Location = new System.Drawing.Point(105, 2);
            this.tx_jmp_times.MaxLength = 5;
            this.tx_jmp_times.Name = "tx_jmp_times";
            this.tx_jmp_times.Size = new System.Drawing.Size(41, 19);
            this.tx_jmp_times.TabIndex = 63;
            this.tx_jmp_times.Tag = "jump_tims";
            this.tx_jmp_times.Text = "1";
            this.tx_jmp_times.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tx_jmp_times.TextChanged += new System.EventHandler(this.T_pulses_TextChanged);
            this.tx_jmp_times.KeyDown += new System.Windows.Forms.KeyEventHandler(this.T_pulses_KeyDown);
            this.tx_jmp_times.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.T_pulses_KeyPress);
            // 
            // cm_jmp_to
            // 
            this.cm_jmp_to.FormattingEnabled = true;
            this.cm_jmp_to.Location = new System.Drawing.Point(17, 1);
            this.cm_jmp_to.Name = "cm_jmp_to";
            this.cm_jmp_to.Size = new System.Drawing.Size(85, 20);
            this.cm_jmp_to.TabIndex = 62;
            this.cm_jmp_to.Tag = "jumpTo";
            this.cm_jmp_to.TextChanged += new System.EventHandler(this.cm_jmp_to_TextChanged);
            // 
            // panel9
            // 
            this.panel9.BackColor = System.Drawing.Color.White;
            this.panel9.Controls.Add(this.ck_jmp);
            this.panel9.Location = new System.Drawing.Point(2, 2);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(353, 22);
            this.panel9.TabIndex = 59;
            // 
            // ck_jmp
            // 
            this.ck_jmp.BackColor = System.Drawing.Color.White;
            this.ck_jmp.Location = new System.Drawing.Point(2, 2);
            this.ck_jmp.Name = "ck_jmp";
            this.ck_jmp.Size = new System.Drawing.Size(340, 19);
            this.ck_jmp.TabIndex = 54;
            this.ck_jmp.Tag = "jump";
            this.ck_jmp.Text = "Jump after finished";
            this.ck_jmp.UseVisualStyleBackColor = false;
            this.ck_jmp.CheckedChanged += new System.EventHandler(this.Ck_jmp_CheckedChanged);
            // 
            // P_marker_2
            // 
            this.P_marker_2.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.P_marker_2.Location = new System.Drawing.Point(356, 1);
            this.P_marker_2.Name = "P_marker_2";
            this.P_marker_2.Size = new System.Drawing.Size(174, 90);
            this.P_marker_2.TabIndex = 58;
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.panel6.Location = new System.Drawing.Point(2, 92);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(527, 24);
            this.panel6.TabIndex = 56;
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.White;
            this.panel8.Controls.Add(this.p_nt2);
            this.panel8.Controls.Add(this.cb_Notify);
            this.panel8.Location = new System.Drawing.Point(2, 25);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(353, 22);
            this.panel8.TabIndex = 55;
            // 
            // p_nt2
            // 
            this.p_nt2.BackColor = System.Drawing.Color.White;
            this.p_nt2.Controls.Add(this.tx_notify);
            this.p_nt2.Controls.Add(this.l_notify);
            this.p_nt2.Controls.Add(this.l_nt);
            this.p_nt2.Location = new System.Drawing.Point(158, 1);
            this.p_nt2.Name = "p_nt2";
            this.p_nt2.Size = new System.Drawing.Size(195, 22);
            this.p_nt2.TabIndex = 0;
            // 
            // tx_notify
            // 
            this.tx_notify.Location = new System.Drawing.Point(134, 2);
            this.tx_notify.MaxLength = 2;
            this.tx_notify.Name = "tx_notify";
            this.tx_notify.Size = new System.Drawing.Size(26, 19);
            this.tx_notify.TabIndex = 68;
            this.tx_notify.Tag = "notifyNum";
            this.tx_notify.Text = "0";
            this.tx_notify.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tx_notify.TextChanged += new System.EventHandler(this.T_pulses_TextChanged);
            this.tx_notify.KeyDown += new System.Windows.Forms.KeyEventHandler(this.T_pulses_KeyDown);
            this.tx_notify.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.T_pulses_KeyPress);
            // 
            // l_notify
            // 
            this.l_notify.AutoSize = true;
            this.l_notify.BackColor = System.Drawing.Color.White;
            this.l_notify.Location = new System.Drawing.Point(5, 5);
            this.l_notify.Name = "l_notify";
            this.l_notify.Size = new System.Drawing.Size(121, 12);
            this.l_notify.TabIndex = 67;
            this.l_notify.Text = "( notification number =";
            // 
            // l_nt
            // 
            this.l_nt.AutoSize = true;
            this.l_nt.BackColor = System.Drawing.Color.White;
            this.l_nt.Location = new System.Drawing.Point(163, 5);
            this.l_nt.Name = "l_nt";
            this.l_nt.Size = new System.Drawing.Size(9, 12);
            this.l_nt.TabIndex = 66;
            this.l_nt.Text = ")";
            // 
            // cb_Notify
            // 
            this.cb_Notify.BackColor = System.Drawing.Color.White;
            this.cb_Notify.Location = new System.Drawing.Point(2, 2);
            this.cb_Notify.Name = "cb_Notify";
            this.cb_Notify.Size = new System.Drawing.Size(340, 19);
            this.cb_Notify.TabIndex = 54;
            this.cb_Notify.Tag = "notify";
            this.cb_Notify.Text = "Notify that it has finished";
            this.cb_Notify.UseVisualStyleBackColor = false;
            this.cb_Notify.CheckedChanged += new System.EventHandler(this.Cb_Notify_CheckedChanged);
            // 
            // p_bt
            // 
            this.p_bt.BackColor = System.Drawing.Color.LightSteelBlue;
            this.p_bt.Controls.Add(this.pc_para_4);
            this.p_bt.Controls.Add(this.pc_para_3);
            this.p_bt.Controls.Add(this.pc_para_2);
            this.p_bt.Controls.Add(this.pc_para_1);
            this.p_bt.Location = new System.Drawing.Point(1, 0);
            this.p_bt.Name = "p_bt";
            this.p_bt.Size = new System.Drawing.Size(26, 122);
            this.p_bt.TabIndex = 23;
            // 
            // pc_para_4
            // 
            this.pc_para_4.Location = new System.Drawing.Point(2, 95);
            this.pc_para_4.Name = "pc_para_4";
            this.pc_para_4.Size = new System.Drawing.Size(22, 22);
            this.pc_para_4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pc_para_4.TabIndex = 3;
            this.pc_para_4.TabStop = false;
            this.pc_para_4.Tag = "3";
            this.pc_para_4.Click += new System.EventHandler(this.PictureBox1_Click);
            // 
            // pc_para_3
            // 
            this.pc_para_3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pc_para_3.Location = new System.Drawing.Point(2, 65);
            this.pc_para_3.Name = "pc_para_3";
            this.pc_para_3.Size = new System.Drawing.Size(22, 22);
            this.pc_para_3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pc_para_3.TabIndex = 2;
            this.pc_para_3.TabStop = false;
            this.pc_para_3.Tag = "2";
            this.pc_para_3.Click += new System.EventHandler(this.PictureBox1_Click);
            // 
            // pc_para_2
            // 
            this.pc_para_2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pc_para_2.Location = new System.Drawing.Point(2, 35);
            this.pc_para_2.Name = "pc_para_2";
            this.pc_para_2.Size = new System.Drawing.Size(22, 22);
            this.pc_para_2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pc_para_2.TabIndex = 1;
            this.pc_para_2.TabStop = false;
            this.pc_para_2.Tag = "1";
            this.pc_para_2.Click += new System.EventHandler(this.PictureBox1_Click);
            // 
            // pc_para_1
            // 
            this.pc_para_1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pc_para_1.Location = new System.Drawing.Point(2, 5);
            this.pc_para_1.Name = "pc_para_1";
            this.pc_para_1.Size = new System.Drawing.Size(22, 22);
            this.pc_para_1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pc_para_1.TabIndex = 0;
            this.pc_para_1.TabStop = false;
            this.pc_para_1.Tag = "0";
            this.pc_para_1.Click += new System.EventHandler(this.PictureBox1_Click);
            // 
            // p_parameter_2
            // 
            this.p_parameter_2.BackColor = System.Drawing.Color.Lavender;
            this.p_parameter_2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.p_parameter_2.Controls.Add(this.cm_line);
            this.p_parameter_2.Controls.Add(this.cm_cw);
            this.p_parameter_2.Controls.Add(this.tx_comment);
            this.p_parameter_2.Controls.Add(this.p_Ope_message);
            this.p_parameter_2.Controls.Add(this.pa_Ope_Port);
            this.p_parameter_2.Controls.Add(this.cm_ope);
            this.p_parameter_2.Controls.Add(this.p_st_port);
            this.p_parameter_2.Controls.Add(this.p_st_push);
            this.p_parameter_2.Controls.Add(this.cm_exc);
            this.p_parameter_2.Controls.Add(this.cm_st);
            this.p_parameter_2.Controls.Add(this.t_Label);
            this.p_parameter_2.Controls.Add(this.l_comment);
            this.p_parameter_2.Controls.Add(this.l_exc);
            this.p_parameter_2.Controls.Add(this.l_StTim);
            this.p_parameter_2.Controls.Add(this.l_ope);
            this.p_parameter_2.Controls.Add(this.l_Label);
            this.p_parameter_2.Location = new System.Drawing.Point(28, 1);
            this.p_parameter_2.Name = "p_parameter_2";
            this.p_parameter_2.Size = new System.Drawing.Size(533, 121);
            this.p_parameter_2.TabIndex = 22;
            this.p_parameter_2.Tag = "-1";
            // 
            // cm_line
            // 
            this.cm_line.FormattingEnabled = true;
            this.cm_line.Location = new System.Drawing.Point(159, 72);
            this.cm_line.Name = "cm_line";
            this.cm_line.Size = new System.Drawing.Size(65, 20);
            this.cm_line.TabIndex = 48;
            this.cm_line.SelectedIndexChanged += new System.EventHandler(this.cm_line_SelectedIndexChanged);
            // 
            // cm_cw
            // 
            this.cm_cw.BackColor = System.Drawing.Color.White;
            this.cm_cw.FormattingEnabled = true;
            this.cm_cw.Items.AddRange(new object[] {
            "CW",
            "CCW"});
            this.cm_cw.Location = new System.Drawing.Point(192, 26);
            this.cm_cw.Name = "cm_cw";
            this.cm_cw.Size = new System.Drawing.Size(52, 20);
            this.cm_cw.TabIndex = 47;
            this.cm_cw.SelectedIndexChanged += new System.EventHandler(this.cm_cw_SelectedIndexChanged);
            // 
            // tx_comment
            // 
            this.tx_comment.Location = new System.Drawing.Point(61, 96);
            this.tx_comment.Name = "tx_comment";
            this.tx_comment.Size = new System.Drawing.Size(464, 19);
            this.tx_comment.TabIndex = 46;
            this.tx_comment.Tag = "comm";
            this.tx_comment.TextChanged += new System.EventHandler(this.tx_comment_TextChanged);
            // 
            // p_Ope_message
            // 
            this.p_Ope_message.BackColor = System.Drawing.Color.Black;
            this.p_Ope_message.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.p_Ope_message.Controls.Add(this.panel7);
            this.p_Ope_message.Controls.Add(this.label30);
            this.p_Ope_message.Controls.Add(this.l_ntf_00_x);
            this.p_Ope_message.Controls.Add(this.l_ntf_00_y);
            this.p_Ope_message.Controls.Add(this.l_ntf_00_z);
            this.p_Ope_message.Controls.Add(this.l_ntf_00_u);
            this.p_Ope_message.Controls.Add(this.label35);
            this.p_Ope_message.Controls.Add(this.l_ntf_01_x);
            this.p_Ope_message.Controls.Add(this.l_ntf_01_y);
            this.p_Ope_message.Controls.Add(this.l_ntf_01_z);
            this.p_Ope_message.Controls.Add(this.l_ntf_01_u);
            this.p_Ope_message.Controls.Add(this.label25);
            this.p_Ope_message.Controls.Add(this.l_ntf_10_x);
            this.p_Ope_message.Controls.Add(this.l_ntf_10_y);
            this.p_Ope_message.Controls.Add(this.l_ntf_10_z);
            this.p_Ope_message.Controls.Add(this.l_ntf_10_u);
            this.p_Ope_message.Controls.Add(this.label24);
            this.p_Ope_message.Controls.Add(this.l_ntf_11_x);
            this.p_Ope_message.Controls.Add(this.l_ntf_11_y);
            this.p_Ope_message.Controls.Add(this.l_ntf_11_z);
            this.p_Ope_message.Controls.Add(this.l_ntf_11_u);
            this.p_Ope_message.Location = new System.Drawing.Point(217, 6);
            this.p_Ope_message.Name = "p_Ope_message";
            this.p_Ope_message.Size = new System.Drawing.Size(307, 20);
            this.p_Ope_message.TabIndex = 44;
            this.p_Ope_message.Tag = "-1";
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.Lavender;
            this.panel7.Controls.Add(this.tx_receiv_notifi);
            this.panel7.Location = new System.Drawing.Point(0, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(29, 18);
            this.panel7.TabIndex = 60;
            // 
            // tx_receiv_notifi
            // 
            this.tx_receiv_notifi.BackColor = System.Drawing.SystemColors.Window;
            this.tx_receiv_notifi.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tx_receiv_notifi.Location = new System.Drawing.Point(4, 3);
            this.tx_receiv_notifi.MaxLength = 2;
            this.tx_receiv_notifi.Name = "tx_receiv_notifi";
            this.tx_receiv_notifi.Size = new System.Drawing.Size(20, 12);
            this.tx_receiv_notifi.TabIndex = 11;
            this.tx_receiv_notifi.Tag = "stim_sub_notify";
            this.tx_receiv_notifi.Text = "0";
            this.tx_receiv_notifi.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tx_receiv_notifi.TextChanged += new System.EventHandler(this.T_pulses_TextChanged);
            this.tx_receiv_notifi.KeyDown += new System.Windows.Forms.KeyEventHandler(this.T_pulses_KeyDown);
            this.tx_receiv_notifi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.T_pulses_KeyPress);
            // 
            // label30
            // 
            this.label30.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.label30.Location = new System.Drawing.Point(236, 0);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(17, 18);
            this.label30.TabIndex = 30;
            this.label30.Text = "0";
            this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // l_ntf_00_x
            // 
            this.l_ntf_00_x.BackColor = System.Drawing.Color.Silver;
            this.l_ntf_00_x.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_ntf_00_x.ForeColor = System.Drawing.Color.Gray;
            this.l_ntf_00_x.Location = new System.Drawing.Point(290, 0);
            this.l_ntf_00_x.Name = "l_ntf_00_x";
            this.l_ntf_00_x.Size = new System.Drawing.Size(14, 18);
            this.l_ntf_00_x.TabIndex = 29;
            this.l_ntf_00_x.Tag = "0";
            this.l_ntf_00_x.Text = "X";
            this.l_ntf_00_x.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_ntf_00_x.Click += new System.EventHandler(this.L_ntf_00_x_Click);
            // 
            // l_ntf_00_y
            // 
            this.l_ntf_00_y.BackColor = System.Drawing.Color.Silver;
            this.l_ntf_00_y.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_ntf_00_y.ForeColor = System.Drawing.Color.Gray;
            this.l_ntf_00_y.Location = new System.Drawing.Point(278, 0);
            this.l_ntf_00_y.Name = "l_ntf_00_y";
            this.l_ntf_00_y.Size = new System.Drawing.Size(14, 18);
            this.l_ntf_00_y.TabIndex = 28;
            this.l_ntf_00_y.Tag = "1";
            this.l_ntf_00_y.Text = "Y";
            this.l_ntf_00_y.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_ntf_00_y.Click += new System.EventHandler(this.L_ntf_00_x_Click);
            // 
            // l_ntf_00_z
            // 
            this.l_ntf_00_z.BackColor = System.Drawing.Color.Silver;
            this.l_ntf_00_z.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_ntf_00_z.ForeColor = System.Drawing.Color.Gray;
            this.l_ntf_00_z.Location = new System.Drawing.Point(266, 0);
            this.l_ntf_00_z.Name = "l_ntf_00_z";
            this.l_ntf_00_z.Size = new System.Drawing.Size(14, 18);
            this.l_ntf_00_z.TabIndex = 27;
            this.l_ntf_00_z.Tag = "2";
            this.l_ntf_00_z.Text = "Z";
            this.l_ntf_00_z.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_ntf_00_z.Click += new System.EventHandler(this.L_ntf_00_x_Click);
            // 
            // l_ntf_00_u
            // 
            this.l_ntf_00_u.BackColor = System.Drawing.Color.Silver;
            this.l_ntf_00_u.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_ntf_00_u.ForeColor = System.Drawing.Color.Gray;
            this.l_ntf_00_u.Location = new System.Drawing.Point(253, 0);
            this.l_ntf_00_u.Name = "l_ntf_00_u";
            this.l_ntf_00_u.Size = new System.Drawing.Size(14, 18);
            this.l_ntf_00_u.TabIndex = 26;
            this.l_ntf_00_u.Tag = "3";
            this.l_ntf_00_u.Text = "U";
            this.l_ntf_00_u.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_ntf_00_u.Click += new System.EventHandler(this.L_ntf_00_x_Click);
            // 
            // label35
            // 
            this.label35.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.label35.Location = new System.Drawing.Point(167, 0);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(17, 18);
            this.label35.TabIndex = 25;
            this.label35.Text = "1";
            this.label35.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // l_ntf_01_x
            // 
            this.l_ntf_01_x.BackColor = System.Drawing.Color.Silver;
            this.l_ntf_01_x.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_ntf_01_x.ForeColor = System.Drawing.Color.Gray;
            this.l_ntf_01_x.Location = new System.Drawing.Point(221, 0);
            this.l_ntf_01_x.Name = "l_ntf_01_x";
            this.l_ntf_01_x.Size = new System.Drawing.Size(14, 18);
            this.l_ntf_01_x.TabIndex = 24;
            this.l_ntf_01_x.Tag = "4";
            this.l_ntf_01_x.Text = "X";
            this.l_ntf_01_x.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_ntf_01_x.Click += new System.EventHandler(this.L_ntf_00_x_Click);
            // 
            // l_ntf_01_y
            // 
            this.l_ntf_01_y.BackColor = System.Drawing.Color.Silver;
            this.l_ntf_01_y.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_ntf_01_y.ForeColor = System.Drawing.Color.Gray;
            this.l_ntf_01_y.Location = new System.Drawing.Point(209, 0);
            this.l_ntf_01_y.Name = "l_ntf_01_y";
            this.l_ntf_01_y.Size = new System.Drawing.Size(14, 18);
            this.l_ntf_01_y.TabIndex = 23;
            this.l_ntf_01_y.Tag = "5";
            this.l_ntf_01_y.Text = "Y";
            this.l_ntf_01_y.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_ntf_01_y.Click += new System.EventHandler(this.L_ntf_00_x_Click);
            // 
            // l_ntf_01_z
            // 
            this.l_ntf_01_z.BackColor = System.Drawing.Color.Silver;
            this.l_ntf_01_z.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_ntf_01_z.ForeColor = System.Drawing.Color.Gray;
            this.l_ntf_01_z.Location = new System.Drawing.Point(197, 0);
            this.l_ntf_01_z.Name = "l_ntf_01_z";
            this.l_ntf_01_z.Size = new System.Drawing.Size(14, 18);
            this.l_ntf_01_z.TabIndex = 22;
            this.l_ntf_01_z.Tag = "6";
            this.l_ntf_01_z.Text = "Z";
            this.l_ntf_01_z.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_ntf_01_z.Click += new System.EventHandler(this.L_ntf_00_x_Click);
            // 
            // l_ntf_01_u
            // 
            this.l_ntf_01_u.BackColor = System.Drawing.Color.Silver;
            this.l_ntf_01_u.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_ntf_01_u.ForeColor = System.Drawing.Color.Gray;
            this.l_ntf_01_u.Location = new System.Drawing.Point(184, 0);
            this.l_ntf_01_u.Name = "l_ntf_01_u";
            this.l_ntf_01_u.Size = new System.Drawing.Size(14, 18);
            this.l_ntf_01_u.TabIndex = 21;
            this.l_ntf_01_u.Tag = "7";
            this.l_ntf_01_u.Text = "U";
            this.l_ntf_01_u.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_ntf_01_u.Click += new System.EventHandler(this.L_ntf_00_x_Click);
            // 
            // label25
            // 
            this.label25.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.label25.Location = new System.Drawing.Point(98, 0);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(17, 18);
            this.label25.TabIndex = 20;
            this.label25.Text = "2";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // l_ntf_10_x
            // 
            this.l_ntf_10_x.BackColor = System.Drawing.Color.Silver;
            this.l_ntf_10_x.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_ntf_10_x.ForeColor = System.Drawing.Color.Gray;
            this.l_ntf_10_x.Location = new System.Drawing.Point(152, 0);
            this.l_ntf_10_x.Name = "l_ntf_10_x";
            this.l_ntf_10_x.Size = new System.Drawing.Size(14, 18);
            this.l_ntf_10_x.TabIndex = 8;
            this.l_ntf_10_x.Tag = "8";
            this.l_ntf_10_x.Text = "X";
            this.l_ntf_10_x.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_ntf_10_x.Click += new System.EventHandler(this.L_ntf_00_x_Click);
            // 
            // l_ntf_10_y
            // 
            this.l_ntf_10_y.BackColor = System.Drawing.Color.Silver;
            this.l_ntf_10_y.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_ntf_10_y.ForeColor = System.Drawing.Color.Gray;
            this.l_ntf_10_y.Location = new System.Drawing.Point(140, 0);
            this.l_ntf_10_y.Name = "l_ntf_10_y";
            this.l_ntf_10_y.Size = new System.Drawing.Size(14, 18);
            this.l_ntf_10_y.TabIndex = 9;
            this.l_ntf_10_y.Tag = "9";
            this.l_ntf_10_y.Text = "Y";
            this.l_ntf_10_y.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_ntf_10_y.Click += new System.EventHandler(this.L_ntf_00_x_Click);
            // 
            // l_ntf_10_z
            // 
            this.l_ntf_10_z.BackColor = System.Drawing.Color.Silver;
            this.l_ntf_10_z.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_ntf_10_z.ForeColor = System.Drawing.Color.Gray;
            this.l_ntf_10_z.Location = new System.Drawing.Point(128, 0);
            this.l_ntf_10_z.Name = "l_ntf_10_z";
            this.l_ntf_10_z.Size = new System.Drawing.Size(14, 18);
            this.l_ntf_10_z.TabIndex = 10;
            this.l_ntf_10_z.Tag = "10";
            this.l_ntf_10_z.Text = "Z";
            this.l_ntf_10_z.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_ntf_10_z.Click += new System.EventHandler(this.L_ntf_00_x_Click);
            // 
            // l_ntf_10_u
            // 
            this.l_ntf_10_u.BackColor = System.Drawing.Color.Silver;
            this.l_ntf_10_u.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_ntf_10_u.ForeColor = System.Drawing.Color.Gray;
            this.l_ntf_10_u.Location = new System.Drawing.Point(115, 0);
            this.l_ntf_10_u.Name = "l_ntf_10_u";
            this.l_ntf_10_u.Size = new System.Drawing.Size(14, 18);
            this.l_ntf_10_u.TabIndex = 11;
            this.l_ntf_10_u.Tag = "11";
            this.l_ntf_10_u.Text = "U";
            this.l_ntf_10_u.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_ntf_10_u.Click += new System.EventHandler(this.L_ntf_00_x_Click);
            // 
            // label24
            // 
            this.label24.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.label24.Location = new System.Drawing.Point(30, 0);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(17, 18);
            this.label24.TabIndex = 15;
            this.label24.Text = "3";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // l_ntf_11_x
            // 
            this.l_ntf_11_x.BackColor = System.Drawing.Color.Silver;
            this.l_ntf_11_x.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_ntf_11_x.ForeColor = System.Drawing.Color.Gray;
            this.l_ntf_11_x.Location = new System.Drawing.Point(83, 0);
            this.l_ntf_11_x.Name = "l_ntf_11_x";
            this.l_ntf_11_x.Size = new System.Drawing.Size(14, 18);
            this.l_ntf_11_x.TabIndex = 14;
            this.l_ntf_11_x.Tag = "12";
            this.l_ntf_11_x.Text = "X";
            this.l_ntf_11_x.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_ntf_11_x.Click += new System.EventHandler(this.L_ntf_00_x_Click);
            // 
            // l_ntf_11_y
            // 
            this.l_ntf_11_y.BackColor = System.Drawing.Color.Silver;
            this.l_ntf_11_y.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_ntf_11_y.ForeColor = System.Drawing.Color.Gray;
            this.l_ntf_11_y.Location = new System.Drawing.Point(71, 0);
            this.l_ntf_11_y.Name = "l_ntf_11_y";
            this.l_ntf_11_y.Size = new System.Drawing.Size(14, 18);
            this.l_ntf_11_y.TabIndex = 13;
            this.l_ntf_11_y.Tag = "13";
            this.l_ntf_11_y.Text = "Y";
            this.l_ntf_11_y.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_ntf_11_y.Click += new System.EventHandler(this.L_ntf_00_x_Click);
            // 
            // l_ntf_11_z
            // 
            this.l_ntf_11_z.BackColor = System.Drawing.Color.Silver;
            this.l_ntf_11_z.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_ntf_11_z.ForeColor = System.Drawing.Color.Gray;
            this.l_ntf_11_z.Location = new System.Drawing.Point(59, 0);
            this.l_ntf_11_z.Name = "l_ntf_11_z";
            this.l_ntf_11_z.Size = new System.Drawing.Size(14, 18);
            this.l_ntf_11_z.TabIndex = 12;
            this.l_ntf_11_z.Tag = "14";
            this.l_ntf_11_z.Text = "Z";
            this.l_ntf_11_z.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_ntf_11_z.Click += new System.EventHandler(this.L_ntf_00_x_Click);
            // 
            // l_ntf_11_u
            // 
            this.l_ntf_11_u.BackColor = System.Drawing.Color.Silver;
            this.l_ntf_11_u.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_ntf_11_u.ForeColor = System.Drawing.Color.Gray;
            this.l_ntf_11_u.Location = new System.Drawing.Point(46, 0);
            this.l_ntf_11_u.Name = "l_ntf_11_u";
            this.l_ntf_11_u.Size = new System.Drawing.Size(14, 18);
            this.l_ntf_11_u.TabIndex = 9;
            this.l_ntf_11_u.Tag = "15";
            this.l_ntf_11_u.Text = "U";
            this.l_ntf_11_u.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_ntf_11_u.Click += new System.EventHandler(this.L_ntf_00_x_Click);
            // 
            // pa_Ope_Port
            // 
            this.pa_Ope_Port.BackColor = System.Drawing.Color.White;
            this.pa_Ope_Port.Controls.Add(this.cm_ope_port_lebel);
            this.pa_Ope_Port.Controls.Add(this.label19);
            this.pa_Ope_Port.Controls.Add(this.cm_ope_port);
            this.pa_Ope_Port.Location = new System.Drawing.Point(248, 26);
            this.pa_Ope_Port.Name = "pa_Ope_Port";
            this.pa_Ope_Port.Size = new System.Drawing.Size(149, 20);
            this.pa_Ope_Port.TabIndex = 40;
            this.pa_Ope_Port.Tag = "-1";
            // 
            // cm_ope_port_lebel
            // 
            this.cm_ope_port_lebel.FormattingEnabled = true;
            this.cm_ope_port_lebel.Items.AddRange(new object[] {
            "Low",
            "High"});
            this.cm_ope_port_lebel.Location = new System.Drawing.Point(90, 0);
            this.cm_ope_port_lebel.Name = "cm_ope_port_lebel";
            this.cm_ope_port_lebel.Size = new System.Drawing.Size(53, 20);
            this.cm_ope_port_lebel.TabIndex = 12;
            this.cm_ope_port_lebel.Tag = "mod_port_lebel";
            this.cm_ope_port_lebel.SelectedIndexChanged += new System.EventHandler(this.cm_ope_port_lebel_SelectedIndexChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.BackColor = System.Drawing.Color.White;
            this.label19.Location = new System.Drawing.Point(78, 3);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(11, 12);
            this.label19.TabIndex = 11;
            this.label19.Text = "=";
            // 
            // cm_ope_port
            // 
            this.cm_ope_port.FormattingEnabled = true;
            this.cm_ope_port.Location = new System.Drawing.Point(3, 0);
            this.cm_ope_port.Name = "cm_ope_port";
            this.cm_ope_port.Size = new System.Drawing.Size(72, 20);
            this.cm_ope_port.TabIndex = 10;
            this.cm_ope_port.Tag = "mod_port";
            this.cm_ope_port.Text = "PORT0";
            this.cm_ope_port.TextChanged += new System.EventHandler(this.Cm_ope_port_TextChanged);
            // 
            // cm_ope
            // 
            this.cm_ope.FormattingEnabled = true;
            this.cm_ope.Location = new System.Drawing.Point(61, 26);
            this.cm_ope.Name = "cm_ope";
            this.cm_ope.Size = new System.Drawing.Size(125, 20);
            this.cm_ope.TabIndex = 39;
            this.cm_ope.Tag = "mod";
            this.cm_ope.SelectionChangeCommitted += new System.EventHandler(this.Cm_ope_SelectionChangeCommitted);
            // 
            // p_st_port
            // 
            this.p_st_port.BackColor = System.Drawing.Color.White;
            this.p_st_port.Controls.Add(this.cm_st_port_lebel);
            this.p_st_port.Controls.Add(this.label6);
            this.p_st_port.Controls.Add(this.cm_st_port);
            this.p_st_port.Location = new System.Drawing.Point(193, 49);
            this.p_st_port.Name = "p_st_port";
            this.p_st_port.Size = new System.Drawing.Size(166, 20);
            this.p_st_port.TabIndex = 38;
            this.p_st_port.Tag = "-1";
            // 
            // cm_st_port_lebel
            // 
            this.cm_st_port_lebel.BackColor = System.Drawing.Color.White;
            this.cm_st_port_lebel.FormattingEnabled = true;
            this.cm_st_port_lebel.Items.AddRange(new object[] {
            "Low",
            "High"});
            this.cm_st_port_lebel.Location = new System.Drawing.Point(108, 0);
            this.cm_st_port_lebel.Name = "cm_st_port_lebel";
            this.cm_st_port_lebel.Size = new System.Drawing.Size(53, 20);
            this.cm_st_port_lebel.TabIndex = 12;
            this.cm_st_port_lebel.Tag = "stim_port_lebel";
            this.cm_st_port_lebel.SelectedIndexChanged += new System.EventHandler(this.cm_st_port_lebel_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.White;
            this.label6.Location = new System.Drawing.Point(95, 3);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(11, 12);
            this.label6.TabIndex = 11;
            this.label6.Text = "=";
            // 
            // cm_st_port
            // 
            this.cm_st_port.BackColor = System.Drawing.Color.White;
            this.cm_st_port.FormattingEnabled = true;
            this.cm_st_port.Location = new System.Drawing.Point(0, 0);
            this.cm_st_port.Name = "cm_st_port";
            this.cm_st_port.Size = new System.Drawing.Size(91, 20);
            this.cm_st_port.TabIndex = 10;
            this.cm_st_port.Tag = "stim_port";
            this.cm_st_port.TextChanged += new System.EventHandler(this.Cm_st_port_TextChanged);
            // 
            // p_st_push
            // 
            this.p_st_push.BackColor = System.Drawing.Color.White;
            this.p_st_push.Controls.Add(this.label13);
            this.p_st_push.Controls.Add(this.tx_st_push);
            this.p_st_push.Controls.Add(this.l_st_push);
            this.p_st_push.Location = new System.Drawing.Point(393, 26);
            this.p_st_push.Name = "p_st_push";
            this.p_st_push.Size = new System.Drawing.Size(133, 20);
            this.p_st_push.TabIndex = 37;
            this.p_st_push.Tag = "-1";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.BackColor = System.Drawing.Color.White;
            this.label13.Location = new System.Drawing.Point(DefaultTimeWidth, 3);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(32, 12);
            this.label13.TabIndex = 11;
            this.label13.Text = "pulse";
            // 
            // tx_st_push
            // 
            this.tx_st_push.BackColor = System.Drawing.Color.White;
            this.tx_st_push.Location = new System.Drawing.Point(56, 0);
            this.tx_st_push.MaxLength = 5;
            this.tx_st_push.Name = "tx_st_push";
            this.tx_st_push.Size = new System.Drawing.Size(44, 19);
            this.tx_st_push.TabIndex = 10;
            this.tx_st_push.Tag = "push";
            this.tx_st_push.Text = "0";
            this.tx_st_push.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tx_st_push.TextChanged += new System.EventHandler(this.T_pulses_TextChanged);
            this.tx_st_push.KeyDown += new System.Windows.Forms.KeyEventHandler(this.T_pulses_KeyDown);
            this.tx_st_push.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.T_pulses_KeyPress);
            // 
            // l_st_push
            // 
            this.l_st_push.AutoSize = true;
            this.l_st_push.Location = new System.Drawing.Point(5, 4);
            this.l_st_push.Name = "l_st_push";
            this.l_st_push.Size = new System.Drawing.Size(49, 12);
            this.l_st_push.TabIndex = 9;
            this.l_st_push.Text = "押し込み";
            // 
            // cm_exc
            // 
            this.cm_exc.FormattingEnabled = true;
            this.cm_exc.Location = new System.Drawing.Point(61, 72);
            this.cm_exc.Name = "cm_exc";
            this.cm_exc.Size = new System.Drawing.Size(65, 20);
            this.cm_exc.TabIndex = 36;
            this.cm_exc.Tag = "exc";
            this.cm_exc.SelectedIndexChanged += new System.EventHandler(this.cm_exc_SelectedIndexChanged);
            // 
            // cm_st
            // 
            this.cm_st.BackColor = System.Drawing.Color.White;
            this.cm_st.FormattingEnabled = true;
            this.cm_st.Location = new System.Drawing.Point(61, 49);
            this.cm_st.Name = "cm_st";
            this.cm_st.Size = new System.Drawing.Size(125, 20);
            this.cm_st.TabIndex = 34;
            this.cm_st.Tag = "stim";
            this.cm_st.SelectionChangeCommitted += new System.EventHandler(this.Cm_st_SelectionChangeCommitted);
            // 
            // t_Label
            // 
            this.t_Label.BackColor = System.Drawing.Color.White;
            this.t_Label.Location = new System.Drawing.Point(61, 4);
            this.t_Label.MaxLength = 8;
            this.t_Label.Name = "t_Label";
            this.t_Label.Size = new System.Drawing.Size(54, 19);
            this.t_Label.TabIndex = 3;
            this.t_Label.Tag = "label";
            this.t_Label.TextChanged += new System.EventHandler(this.t_Label_TextChanged);
            // 
            // l_comment
            // 
            this.l_comment.BackColor = System.Drawing.Color.White;
            this.l_comment.Location = new System.Drawing.Point(2, 94);
            this.l_comment.Name = "l_comment";
            this.l_comment.Size = new System.Drawing.Size(527, 22);
            this.l_comment.TabIndex = 45;
            this.l_comment.Text = "コメント";
            this.l_comment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_exc
            // 
            this.l_exc.BackColor = System.Drawing.Color.White;
            this.l_exc.Location = new System.Drawing.Point(2, 71);
            this.l_exc.Name = "l_exc";
            this.l_exc.Size = new System.Drawing.Size(527, 22);
            this.l_exc.TabIndex = 35;
            this.l_exc.Text = "Excitation";
            this.l_exc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_StTim
            // 
            this.l_StTim.BackColor = System.Drawing.Color.White;
            this.l_StTim.Location = new System.Drawing.Point(2, 48);
            this.l_StTim.Name = "l_StTim";
            this.l_StTim.Size = new System.Drawing.Size(527, 22);
            this.l_StTim.TabIndex = 33;
            this.l_StTim.Text = "タイミング";
            this.l_StTim.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_ope
            // 
            this.l_ope.BackColor = System.Drawing.Color.White;
            this.l_ope.Location = new System.Drawing.Point(2, 25);
            this.l_ope.Name = "l_ope";
            this.l_ope.Size = new System.Drawing.Size(527, 22);
            this.l_ope.TabIndex = 32;
            this.l_ope.Text = "Operation";
            this.l_ope.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_Label
            // 
            this.l_Label.BackColor = System.Drawing.Color.White;
            this.l_Label.Location = new System.Drawing.Point(2, 2);
            this.l_Label.Name = "l_Label";
            this.l_Label.Size = new System.Drawing.Size(527, 22);
            this.l_Label.TabIndex = 2;
            this.l_Label.Text = "ラベル";
            this.l_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // p_parameter_1
            // 
            this.p_parameter_1.BackColor = System.Drawing.Color.Lavender;
            this.p_parameter_1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.p_parameter_1.Controls.Add(this.l_AllTime_culc);
            this.p_parameter_1.Controls.Add(this.l_OpeTime_culc);
            this.p_parameter_1.Controls.Add(this.P_marker_1);
            this.p_parameter_1.Controls.Add(this.tx_reg);
            this.p_parameter_1.Controls.Add(this.l_DecTime_culc);
            this.p_parameter_1.Controls.Add(this.l_AccTime_culc);
            this.p_parameter_1.Controls.Add(this.label11);
            this.p_parameter_1.Controls.Add(this.t_DecTime);
            this.p_parameter_1.Controls.Add(this.l_DecTime);
            this.p_parameter_1.Controls.Add(this.label9);
            this.p_parameter_1.Controls.Add(this.t_AccTime);
            this.p_parameter_1.Controls.Add(this.l_AccTime);
            this.p_parameter_1.Controls.Add(this.label7);
            this.p_parameter_1.Controls.Add(this.t_LowSpeed);
            this.p_parameter_1.Controls.Add(this.l_LowSpeed);
            this.p_parameter_1.Controls.Add(this.label5);
            this.p_parameter_1.Controls.Add(this.t_TopSpeed);
            this.p_parameter_1.Controls.Add(this.l_TopSpeed);
            this.p_parameter_1.Controls.Add(this.label4);
            this.p_parameter_1.Controls.Add(this.t_pulses);
            this.p_parameter_1.Controls.Add(this.l_pulses);
            this.p_parameter_1.Location = new System.Drawing.Point(28, 123);
            this.p_parameter_1.Name = "p_parameter_1";
            this.p_parameter_1.Size = new System.Drawing.Size(533, 121);
            this.p_parameter_1.TabIndex = 21;
            this.p_parameter_1.Tag = "-1";
            // 
            // l_AllTime_culc
            // 
            this.l_AllTime_culc.AutoSize = true;
            this.l_AllTime_culc.BackColor = System.Drawing.Color.White;
            this.l_AllTime_culc.Location = new System.Drawing.Point(167, 8);
            this.l_AllTime_culc.Name = "l_AllTime_culc";
            this.l_AllTime_culc.Size = new System.Drawing.Size(67, 12);
            this.l_AllTime_culc.TabIndex = 59;
            this.l_AllTime_culc.Text = "(XXXXX ms)";
            // 
            // l_OpeTime_culc
            // 
            this.l_OpeTime_culc.AutoSize = true;
            this.l_OpeTime_culc.BackColor = System.Drawing.Color.White;
            this.l_OpeTime_culc.Location = new System.Drawing.Point(150, 31);
            this.l_OpeTime_culc.Name = "l_OpeTime_culc";
            this.l_OpeTime_culc.Size = new System.Drawing.Size(67, 12);
            this.l_OpeTime_culc.TabIndex = 58;
            this.l_OpeTime_culc.Text = "(XXXXX ms)";
            // 
            // P_marker_1
            // 
            this.P_marker_1.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.P_marker_1.Location = new System.Drawing.Point(430, 2);
            this.P_marker_1.Name = "P_marker_1";
            this.P_marker_1.Size = new System.Drawing.Size(DefaultTimeWidth, 114);
            this.P_marker_1.TabIndex = 57;
            // 
            // tx_reg
            // 
            this.tx_reg.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.tx_reg.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.tx_reg.Location = new System.Drawing.Point(306, 2);
            this.tx_reg.Multiline = true;
            this.tx_reg.Name = "tx_reg";
            this.tx_reg.ReadOnly = true;
            this.tx_reg.Size = new System.Drawing.Size(124, 114);
            this.tx_reg.TabIndex = 18;
            this.tx_reg.Text = "PRMV  =\r\nRFL   = -0123456789\r\nPRFH  =\r\nPRUD  =\r\nPRDR  =\r\nRMG   =\r\nPRDP  =\r\nPR" +
    "MD  =\r\nComm  =";
            this.tx_reg.DoubleClick += new System.EventHandler(this.tx_reg_DoubleClick);
            // 
            // l_DecTime_culc
            // 
            this.l_DecTime_culc.AutoSize = true;
            this.l_DecTime_culc.BackColor = System.Drawing.Color.White;
            this.l_DecTime_culc.Location = new System.Drawing.Point(150, DefaultTimeWidth);
            this.l_DecTime_culc.Name = "l_DecTime_culc";
            this.l_DecTime_culc.Size = new System.Drawing.Size(67, 12);
            this.l_DecTime_culc.TabIndex = 16;
            this.l_DecTime_culc.Text = "(XXXXX ms)";
            // 
            // l_AccTime_culc
            // 
            this.l_AccTime_culc.AutoSize = true;
            this.l_AccTime_culc.BackColor = System.Drawing.Color.White;
            this.l_AccTime_culc.Location = new System.Drawing.Point(150, 77);
            this.l_AccTime_culc.Name = "l_AccTime_culc";
            this.l_AccTime_culc.Size = new System.Drawing.Size(67, 12);
            this.l_AccTime_culc.TabIndex = 15;
            this.l_AccTime_culc.Text = "(XXXXX ms)";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.BackColor = System.Drawing.Color.White;
            this.label11.Location = new System.Drawing.Point(128, 99);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(20, 12);
            this.label11.TabIndex = 14;
            this.label11.Text = "ms";
            // 
            // t_DecTime
            // 
            this.t_DecTime.Location = new System.Drawing.Point(81, 96);
            this.t_DecTime.MaxLength = 6;
            this.t_DecTime.Name = "t_DecTime";
            this.t_DecTime.Size = new System.Drawing.Size(44, 19);
            this.t_DecTime.TabIndex = 13;
            this.t_DecTime.Tag = "dect";
            this.t_DecTime.Text = "0";
            this.t_DecTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.t_DecTime.TextChanged += new System.EventHandler(this.T_pulses_TextChanged);
            this.t_DecTime.KeyDown += new System.Windows.Forms.KeyEventHandler(this.T_pulses_KeyDown);
            this.t_DecTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.T_pulses_KeyPress);
            // 
            // l_DecTime
            // 
            this.l_DecTime.BackColor = System.Drawing.Color.White;
            this.l_DecTime.Location = new System.Drawing.Point(2, 94);
            this.l_DecTime.Name = "l_DecTime";
            this.l_DecTime.Size = new System.Drawing.Size(303, 22);
            this.l_DecTime.TabIndex = 12;
            this.l_DecTime.Text = "減速時間";
            this.l_DecTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.BackColor = System.Drawing.Color.White;
            this.label9.Location = new System.Drawing.Point(128, 76);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(20, 12);
            this.label9.TabIndex = 11;
            this.label9.Text = "ms";
            // 
            // t_AccTime
            // 
            this.t_AccTime.Location = new System.Drawing.Point(81, 73);
            this.t_AccTime.MaxLength = 6;
            this.t_AccTime.Name = "t_AccTime";
            this.t_AccTime.Size = new System.Drawing.Size(44, 19);
            this.t_AccTime.TabIndex = 10;
            this.t_AccTime.Tag = "acct";
            this.t_AccTime.Text = "0";
            this.t_AccTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.t_AccTime.TextChanged += new System.EventHandler(this.T_pulses_TextChanged);
            this.t_AccTime.KeyDown += new System.Windows.Forms.KeyEventHandler(this.T_pulses_KeyDown);
            this.t_AccTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.T_pulses_KeyPress);
            // 
            // l_AccTime
            // 
            this.l_AccTime.BackColor = System.Drawing.Color.White;
            this.l_AccTime.Location = new System.Drawing.Point(2, 71);
            this.l_AccTime.Name = "l_AccTime";
            this.l_AccTime.Size = new System.Drawing.Size(303, 22);
            this.l_AccTime.TabIndex = 9;
            this.l_AccTime.Text = "加速時間";
            this.l_AccTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.White;
            this.label7.Location = new System.Drawing.Point(128, 53);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(23, 12);
            this.label7.TabIndex = 8;
            this.label7.Text = "pps";
            // 
            // t_LowSpeed
            // 
            this.t_LowSpeed.Location = new System.Drawing.Point(81, 50);
            this.t_LowSpeed.MaxLength = 7;
            this.t_LowSpeed.Name = "t_LowSpeed";
            this.t_LowSpeed.Size = new System.Drawing.Size(44, 19);
            this.t_LowSpeed.TabIndex = 7;
            this.t_LowSpeed.Tag = "fl";
            this.t_LowSpeed.Text = "0";
            this.t_LowSpeed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.t_LowSpeed.TextChanged += new System.EventHandler(this.T_pulses_TextChanged);
            this.t_LowSpeed.KeyDown += new System.Windows.Forms.KeyEventHandler(this.T_pulses_KeyDown);
            this.t_LowSpeed.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.T_pulses_KeyPress);
            // 
            // l_LowSpeed
            // 
            this.l_LowSpeed.BackColor = System.Drawing.Color.White;
            this.l_LowSpeed.Location = new System.Drawing.Point(2, 48);
            this.l_LowSpeed.Name = "l_LowSpeed";
            this.l_LowSpeed.Size = new System.Drawing.Size(303, 22);
            this.l_LowSpeed.TabIndex = 6;
            this.l_LowSpeed.Text = "Low Speed";
            this.l_LowSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.White;
            this.label5.Location = new System.Drawing.Point(128, 30);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(23, 12);
            this.label5.TabIndex = 5;
            this.label5.Text = "pps";
            // 
            // t_TopSpeed
            // 
            this.t_TopSpeed.Location = new System.Drawing.Point(81, 27);
            this.t_TopSpeed.MaxLength = 7;
            this.t_TopSpeed.Name = "t_TopSpeed";
            this.t_TopSpeed.Size = new System.Drawing.Size(44, 19);
            this.t_TopSpeed.TabIndex = 4;
            this.t_TopSpeed.Tag = "fh";
            this.t_TopSpeed.Text = "0";
            this.t_TopSpeed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.t_TopSpeed.TextChanged += new System.EventHandler(this.T_pulses_TextChanged);
            this.t_TopSpeed.KeyDown += new System.Windows.Forms.KeyEventHandler(this.T_pulses_KeyDown);
            this.t_TopSpeed.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.T_pulses_KeyPress);
            // 
            // l_TopSpeed
            // 
            this.l_TopSpeed.BackColor = System.Drawing.Color.White;
            this.l_TopSpeed.Location = new System.Drawing.Point(2, 25);
            this.l_TopSpeed.Name = "l_TopSpeed";
            this.l_TopSpeed.Size = new System.Drawing.Size(303, 22);
            this.l_TopSpeed.TabIndex = 3;
            this.l_TopSpeed.Text = "Top speed";
            this.l_TopSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(128, 7);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 12);
            this.label4.TabIndex = 2;
            this.label4.Text = "pulses";
            // 
            // t_pulses
            // 
            this.t_pulses.Location = new System.Drawing.Point(81, 4);
            this.t_pulses.MaxLength = 6;
            this.t_pulses.Name = "t_pulses";
            this.t_pulses.Size = new System.Drawing.Size(44, 19);
            this.t_pulses.TabIndex = 1;
            this.t_pulses.Tag = "rmv";
            this.t_pulses.Text = "0";
            this.t_pulses.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.t_pulses.TextChanged += new System.EventHandler(this.T_pulses_TextChanged);
            this.t_pulses.KeyDown += new System.Windows.Forms.KeyEventHandler(this.T_pulses_KeyDown);
            this.t_pulses.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.T_pulses_KeyPress);
            // 
            // l_pulses
            // 
            this.l_pulses.BackColor = System.Drawing.Color.White;
            this.l_pulses.Location = new System.Drawing.Point(2, 2);
            this.l_pulses.Name = "l_pulses";
            this.l_pulses.Size = new System.Drawing.Size(303, 22);
            this.l_pulses.TabIndex = 0;
            this.l_pulses.Text = "Pulses";
            this.l_pulses.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fILEFToolStripMenuItem,
            this.menu_tool,
            this.otherOToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1018, 24);
            this.menuStrip1.TabIndex = 21;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fILEFToolStripMenuItem
            // 
            this.fILEFToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_load,
            this.Menu_save,
            this.saveOverOToolStripMenuItem,
            this.toolStripMenuItem1,
            this.menu_CreateNew,
            this.toolStripMenuItem4,
            this.Menu_close,
            this.Menu_exit});
            this.fILEFToolStripMenuItem.Name = "fILEFToolStripMenuItem";
            this.fILEFToolStripMenuItem.Size = new System.Drawing.Size(57, 20);
            this.fILEFToolStripMenuItem.Text = "FILE (&F)";
            // 
            // Menu_load
            // 
            this.Menu_load.Name = "Menu_load";
            this.Menu_load.Size = new System.Drawing.Size(175, 22);
            this.Menu_load.Text = "Load (&L)";
            this.Menu_load.Click += new System.EventHandler(this.Menu_load_Click);
            // 
            // Menu_save
            // 
            this.Menu_save.Name = "Menu_save";
            this.Menu_save.Size = new System.Drawing.Size(175, 22);
            this.Menu_save.Text = "Save As (&S)";
            this.Menu_save.Click += new System.EventHandler(this.Menu_save_Click);
            // 
            // saveOverOToolStripMenuItem
            // 
            this.saveOverOToolStripMenuItem.Name = "saveOverOToolStripMenuItem";
            this.saveOverOToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.saveOverOToolStripMenuItem.Text = "Save  Overwrite (O)";
            this.saveOverOToolStripMenuItem.Click += new System.EventHandler(this.saveOverOToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(172, 6);
            // 
            // menu_CreateNew
            // 
            this.menu_CreateNew.Name = "menu_CreateNew";
            this.menu_CreateNew.Size = new System.Drawing.Size(175, 22);
            this.menu_CreateNew.Text = "Create new (&N)";
            this.menu_CreateNew.Click += new System.EventHandler(this.Menu_CreateNew_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(172, 6);
            // 
            // Menu_close
            // 
            this.Menu_close.Name = "Menu_close";
            this.Menu_close.Size = new System.Drawing.Size(175, 22);
            this.Menu_close.Text = "Close (&C)";
            this.Menu_close.Click += new System.EventHandler(this.Menu_close_Click);
            // 
            // Menu_exit
            // 
            this.Menu_exit.Name = "Menu_exit";
            this.Menu_exit.Size = new System.Drawing.Size(175, 22);
            this.Menu_exit.Text = "Exit &(E)";
            this.Menu_exit.Click += new System.EventHandler(this.Menu_exit_Click);
            // 
            // menu_tool
            // 
            this.menu_tool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_tuning,
            this.menu_RenvLoad,
            this.toolStripMenuItem5,
            this.menu_OutputSourceCode,
            this.menu_ShowSourceFolder});
            this.menu_tool.Name = "menu_tool";
            this.menu_tool.Size = new System.Drawing.Size(58, 20);
            this.menu_tool.Text = "Tool (&T)";
            // 
            // Menu_tuning
            // 
            this.Menu_tuning.Name = "Menu_tuning";
            this.Menu_tuning.Size = new System.Drawing.Size(233, 22);
            this.Menu_tuning.Text = "LSI の状態と調整 (&T)";
            this.Menu_tuning.Click += new System.EventHandler(this.Menu_tuning_Click);
            // 
            // menu_RenvLoad
            // 
            this.menu_RenvLoad.Name = "menu_RenvLoad";
            this.menu_RenvLoad.Size = new System.Drawing.Size(233, 22);
            this.menu_RenvLoad.Text = "環境情報の読込み (&L)";
            this.menu_RenvLoad.Click += new System.EventHandler(this.Menu_RenvLoad_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(230, 6);
            // 
            // menu_OutputSourceCode
            // 
            this.menu_OutputSourceCode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_cs,
            this.menu_cpp});
            this.menu_OutputSourceCode.Name = "menu_OutputSourceCode";
            this.menu_OutputSourceCode.Size = new System.Drawing.Size(233, 22);
            this.menu_OutputSourceCode.Text = "Output source code (&O)";
            // 
            // menu_cs
            // 
            this.menu_cs.Name = "menu_cs";
            this.menu_cs.Size = new System.Drawing.Size(139, 22);
            this.menu_cs.Text = "C# (&S)";
            this.menu_cs.Click += new System.EventHandler(this.Menu_cs_Click);
            // 
            // menu_cpp
            // 
            this.menu_cpp.Name = "menu_cpp";
            this.menu_cpp.Size = new System.Drawing.Size(139, 22);
            this.menu_cpp.Text = "Arduino  (&A)";
            this.menu_cpp.Click += new System.EventHandler(this.Menu_cpp_Click);
            // 
            // menu_ShowSourceFolder
            // 
            this.menu_ShowSourceFolder.Name = "menu_ShowSourceFolder";
            this.menu_ShowSourceFolder.Size = new System.Drawing.Size(233, 22);
            this.menu_ShowSourceFolder.Text = "ソースコード出力フォルダを表示 (&S)";
            this.menu_ShowSourceFolder.Click += new System.EventHandler(this.Menu_ShowSourceFolder_Click);
            // 
            // otherOToolStripMenuItem
            // 
            this.otherOToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.languageLToolStripMenuItem});
            this.otherOToolStripMenuItem.Name = "otherOToolStripMenuItem";
            this.otherOToolStripMenuItem.Size = new System.Drawing.Size(73, 20);
            this.otherOToolStripMenuItem.Text = "Setting (&S)";
            // 
            // languageLToolStripMenuItem
            // 
            this.languageLToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.jpaneseJToolStripMenuItem,
            this.englishEToolStripMenuItem});
            this.languageLToolStripMenuItem.Name = "languageLToolStripMenuItem";
            this.languageLToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.languageLToolStripMenuItem.Text = "Language (&L)";
            // 
            // jpaneseJToolStripMenuItem
            // 
            this.jpaneseJToolStripMenuItem.Name = "jpaneseJToolStripMenuItem";
            this.jpaneseJToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.jpaneseJToolStripMenuItem.Tag = "0";
            this.jpaneseJToolStripMenuItem.Text = "Jpanese (&J)";
            this.jpaneseJToolStripMenuItem.Click += new System.EventHandler(this.JpaneseJToolStripMenuItem_Click);
            // 
            // englishEToolStripMenuItem
            // 
            this.englishEToolStripMenuItem.Name = "englishEToolStripMenuItem";
            this.englishEToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.englishEToolStripMenuItem.Tag = "1";
            this.englishEToolStripMenuItem.Text = "English (&E)";
            this.englishEToolStripMenuItem.Click += new System.EventHandler(this.JpaneseJToolStripMenuItem_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "gia__Blue_0_mini.png");
            this.imageList1.Images.SetKeyName(1, "gia__Blue_1_mini.png");
            this.imageList1.Images.SetKeyName(2, "gia__Green_0_mini.png");
            this.imageList1.Images.SetKeyName(3, "gia__Green_1_mini.png");
            this.imageList1.Images.SetKeyName(4, "gia__Red_0_mini.png");
            this.imageList1.Images.SetKeyName(5, "gia__Red_1_mini.png");
            this.imageList1.Images.SetKeyName(6, "gia__Yellow_0_mini.png");
            this.imageList1.Images.SetKeyName(7, "gia__yellow_1_mini.png");
            // 
            // l_last
            // 
            this.l_last.BackColor = System.Drawing.SystemColors.Control;
            this.l_last.Location = new System.Drawing.Point(249, 237);
            this.l_last.Name = "l_last";
            this.l_last.Size = new System.Drawing.Size(70, 12);
            this.l_last.TabIndex = 17;
            this.l_last.Text = "999999ms";
            this.l_last.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // l_top
            // 
            this.l_top.AutoSize = true;
            this.l_top.BackColor = System.Drawing.SystemColors.Control;
            this.l_top.Location = new System.Drawing.Point(22, 237);
            this.l_top.Name = "l_top";
            this.l_top.Size = new System.Drawing.Size(26, 12);
            this.l_top.TabIndex = 16;
            this.l_top.Text = "0ms";
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 600000;
            this.toolTip1.InitialDelay = 1;
            this.toolTip1.OwnerDraw = true;
            this.toolTip1.ReshowDelay = DefaultTimeWidth;
            this.toolTip1.ShowAlways = true;
            this.toolTip1.Draw += new System.Windows.Forms.DrawToolTipEventHandler(this.ToolTip1_Draw);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.Timer1_Tick);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_dec,
            this.menu_hex,
            this.menu_copy});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(131, 70);
            // 
            // menu_dec
            // 
            this.menu_dec.Name = "menu_dec";
            this.menu_dec.Size = new System.Drawing.Size(130, 22);
            this.menu_dec.Tag = "0";
            this.menu_dec.Text = "10進数 (&D)";
            this.menu_dec.Click += new System.EventHandler(this.Menu_dec_Click);
            // 
            // menu_hex
            // 
            this.menu_hex.Name = "menu_hex";
            this.menu_hex.Size = new System.Drawing.Size(130, 22);
            this.menu_hex.Tag = "1";
            this.menu_hex.Text = "16進数 (&H)";
            this.menu_hex.Click += new System.EventHandler(this.Menu_dec_Click);
            // 
            // menu_copy
            // 
            this.menu_copy.Name = "menu_copy";
            this.menu_copy.Size = new System.Drawing.Size(130, 22);
            this.menu_copy.Text = "コピー (&C)";
            this.menu_copy.Click += new System.EventHandler(this.Menu_copy_Click);
            // 
            // l_CulcSize
            // 
            this.l_CulcSize.AutoSize = true;
            this.l_CulcSize.Location = new System.Drawing.Point(775, 38);
            this.l_CulcSize.Name = "l_CulcSize";
            this.l_CulcSize.Size = new System.Drawing.Size(35, 12);
            this.l_CulcSize.TabIndex = 22;
            this.l_CulcSize.Text = "label1";
            this.l_CulcSize.Visible = false;
            // 
            // EditPattern
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1018, 687);
            this.Controls.Add(this.l_CulcSize);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.hScrollBar1);
            this.Controls.Add(this.l_last);
            this.Controls.Add(this.l_top);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.p_menyu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(750, 500);
            this.Name = "EditPattern";
            this.Text = "EditPattern";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.EditPattern_FormClosed);
            this.Load += new System.EventHandler(this.EditPattern_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.EditPattern_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.EditPattern_DragEnter);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditPattern_KeyDown);
            this.Resize += new System.EventHandler(this.EditPattern_Resize);
            this.p_menyu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pc_connect)).EndInit();
            this.p_ignore.ResumeLayout(false);
            this.p_ignore.PerformLayout();
            this.p_zoom.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.p_parameter_3.ResumeLayout(false);
            this.panel10.ResumeLayout(false);
            this.p_jp2.ResumeLayout(false);
            this.p_jp2.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.p_nt2.ResumeLayout(false);
            this.p_nt2.PerformLayout();
            this.p_bt.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pc_para_4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pc_para_3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pc_para_2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pc_para_1)).EndInit();
            this.p_parameter_2.ResumeLayout(false);
            this.p_parameter_2.PerformLayout();
            this.p_Ope_message.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.pa_Ope_Port.ResumeLayout(false);
            this.pa_Ope_Port.PerformLayout();
            this.p_st_port.ResumeLayout(false);
            this.p_st_port.PerformLayout();
            this.p_st_push.ResumeLayout(false);
            this.p_st_push.PerformLayout();
            this.p_parameter_1.ResumeLayout(false);
            this.p_parameter_1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.contextMenuStrip2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
