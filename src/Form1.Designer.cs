namespace Detail_Motion
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menu_setting = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_language = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_jp = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_en = new System.Windows.Forms.ToolStripMenuItem();
            this.cb_DeviceSelect = new System.Windows.Forms.ComboBox();
            this.pc_connect = new System.Windows.Forms.PictureBox();
            this.bt_connect = new System.Windows.Forms.Button();
            this.ck_AutoEx = new System.Windows.Forms.CheckBox();
            this.bt_SelectTarget = new System.Windows.Forms.Button();
            this.tx_SelAxis = new System.Windows.Forms.TextBox();
            this.bt_editWave = new System.Windows.Forms.Button();
            this.bt_tuning = new System.Windows.Forms.Button();
            this.l_filename = new System.Windows.Forms.Label();
            this.tx_filename = new System.Windows.Forms.TextBox();
            this.l_renvName = new System.Windows.Forms.Label();
            this.tx_renvName = new System.Windows.Forms.TextBox();
            this.bt_renvLoad = new System.Windows.Forms.Button();
            this.bt_renvSave = new System.Windows.Forms.Button();
            this.bt_renvDelete = new System.Windows.Forms.Button();
            this.bt_partsDelete = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_setting});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(494, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // menu_setting
            // 
            this.menu_setting.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_language});
            this.menu_setting.Name = "menu_setting";
            this.menu_setting.Text = "Setting";
            // 
            // menu_language
            // 
            this.menu_language.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_jp,
            this.menu_en});
            this.menu_language.Name = "menu_language";
            this.menu_language.Text = "Language";
            // 
            // menu_jp
            // 
            this.menu_jp.Name = "menu_jp";
            this.menu_jp.Tag = "0";
            this.menu_jp.Text = "Japanese (&J)";
            this.menu_jp.Click += new System.EventHandler(this.Menu_language_Click);
            // 
            // menu_en
            // 
            this.menu_en.Name = "menu_en";
            this.menu_en.Tag = "1";
            this.menu_en.Text = "English (&E)";
            this.menu_en.Click += new System.EventHandler(this.Menu_language_Click);
            // 
            // cb_DeviceSelect
            // 
            this.cb_DeviceSelect.Location = new System.Drawing.Point(12, 36);
            this.cb_DeviceSelect.Name = "cb_DeviceSelect";
            this.cb_DeviceSelect.Size = new System.Drawing.Size(160, 20);
            this.cb_DeviceSelect.TabIndex = 1;
            this.cb_DeviceSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_DeviceSelect.Items.AddRange(new object[] {
            "PSPC4",
            "PCL61x5",
            "PCD2112",
            "PCD46x1",
            "PCL6240"});
            this.cb_DeviceSelect.SelectedIndexChanged += new System.EventHandler(this.Cb_DeviceSelect_SelectedIndexChanged);
            // 
            // pc_connect
            // 
            this.pc_connect.Location = new System.Drawing.Point(180, 36);
            this.pc_connect.Name = "pc_connect";
            this.pc_connect.Size = new System.Drawing.Size(24, 24);
            this.pc_connect.TabIndex = 2;
            this.pc_connect.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // bt_connect
            // 
            this.bt_connect.Location = new System.Drawing.Point(210, 34);
            this.bt_connect.Name = "bt_connect";
            this.bt_connect.Size = new System.Drawing.Size(110, 26);
            this.bt_connect.TabIndex = 3;
            this.bt_connect.Text = "Connect";
            this.bt_connect.Click += new System.EventHandler(this.Bt_connect_Click);
            // 
            // ck_AutoEx
            // 
            this.ck_AutoEx.Location = new System.Drawing.Point(330, 38);
            this.ck_AutoEx.Name = "ck_AutoEx";
            this.ck_AutoEx.Size = new System.Drawing.Size(150, 20);
            this.ck_AutoEx.TabIndex = 4;
            this.ck_AutoEx.Text = "Auto EX";
            // 
            // bt_SelectTarget
            // 
            this.bt_SelectTarget.Location = new System.Drawing.Point(12, 70);
            this.bt_SelectTarget.Name = "bt_SelectTarget";
            this.bt_SelectTarget.Size = new System.Drawing.Size(160, 26);
            this.bt_SelectTarget.TabIndex = 5;
            this.bt_SelectTarget.Text = "Select axes";
            this.bt_SelectTarget.Click += new System.EventHandler(this.Bt_SelectTarget_Click);
            // 
            // tx_SelAxis
            // 
            this.tx_SelAxis.Location = new System.Drawing.Point(180, 72);
            this.tx_SelAxis.Name = "tx_SelAxis";
            this.tx_SelAxis.Size = new System.Drawing.Size(300, 20);
            this.tx_SelAxis.TabIndex = 6;
            this.tx_SelAxis.ReadOnly = true;
            // 
            // bt_editWave
            // 
            this.bt_editWave.Location = new System.Drawing.Point(12, 104);
            this.bt_editWave.Name = "bt_editWave";
            this.bt_editWave.Size = new System.Drawing.Size(160, 26);
            this.bt_editWave.TabIndex = 7;
            this.bt_editWave.Text = "Edit pattern";
            this.bt_editWave.Click += new System.EventHandler(this.Bt_editWave_Click);
            // 
            // bt_tuning
            // 
            this.bt_tuning.Location = new System.Drawing.Point(180, 104);
            this.bt_tuning.Name = "bt_tuning";
            this.bt_tuning.Size = new System.Drawing.Size(140, 26);
            this.bt_tuning.TabIndex = 8;
            this.bt_tuning.Text = "Tuning";
            this.bt_tuning.Click += new System.EventHandler(this.Bt_tuning_Click);
            // 
            // l_filename
            // 
            this.l_filename.Location = new System.Drawing.Point(12, 144);
            this.l_filename.Name = "l_filename";
            this.l_filename.Size = new System.Drawing.Size(80, 20);
            this.l_filename.TabIndex = 9;
            this.l_filename.Text = "Pattern";
            // 
            // tx_filename
            // 
            this.tx_filename.Location = new System.Drawing.Point(100, 140);
            this.tx_filename.Name = "tx_filename";
            this.tx_filename.Size = new System.Drawing.Size(380, 20);
            this.tx_filename.TabIndex = 10;
            this.tx_filename.ReadOnly = true;
            // 
            // l_renvName
            // 
            this.l_renvName.Location = new System.Drawing.Point(12, 172);
            this.l_renvName.Name = "l_renvName";
            this.l_renvName.Size = new System.Drawing.Size(80, 20);
            this.l_renvName.TabIndex = 11;
            this.l_renvName.Text = "Environment";
            // 
            // tx_renvName
            // 
            this.tx_renvName.Location = new System.Drawing.Point(100, 168);
            this.tx_renvName.Name = "tx_renvName";
            this.tx_renvName.Size = new System.Drawing.Size(380, 20);
            this.tx_renvName.TabIndex = 12;
            this.tx_renvName.ReadOnly = true;
            // 
            // bt_renvLoad
            // 
            this.bt_renvLoad.Location = new System.Drawing.Point(12, 200);
            this.bt_renvLoad.Name = "bt_renvLoad";
            this.bt_renvLoad.Size = new System.Drawing.Size(110, 26);
            this.bt_renvLoad.TabIndex = 13;
            this.bt_renvLoad.Text = "Select";
            this.bt_renvLoad.Tag = "0";
            this.bt_renvLoad.Click += new System.EventHandler(this.Bt_renv_Click);
            // 
            // bt_renvSave
            // 
            this.bt_renvSave.Location = new System.Drawing.Point(130, 200);
            this.bt_renvSave.Name = "bt_renvSave";
            this.bt_renvSave.Size = new System.Drawing.Size(110, 26);
            this.bt_renvSave.TabIndex = 14;
            this.bt_renvSave.Text = "Save";
            this.bt_renvSave.Tag = "1";
            this.bt_renvSave.Click += new System.EventHandler(this.Bt_renv_Click);
            // 
            // bt_renvDelete
            // 
            this.bt_renvDelete.Location = new System.Drawing.Point(248, 200);
            this.bt_renvDelete.Name = "bt_renvDelete";
            this.bt_renvDelete.Size = new System.Drawing.Size(110, 26);
            this.bt_renvDelete.TabIndex = 15;
            this.bt_renvDelete.Text = "Delete";
            this.bt_renvDelete.Tag = "2";
            this.bt_renvDelete.Click += new System.EventHandler(this.Bt_renv_Click);
            // 
            // bt_partsDelete
            // 
            this.bt_partsDelete.Location = new System.Drawing.Point(366, 200);
            this.bt_partsDelete.Name = "bt_partsDelete";
            this.bt_partsDelete.Size = new System.Drawing.Size(114, 26);
            this.bt_partsDelete.TabIndex = 16;
            this.bt_partsDelete.Text = "Delete parts";
            this.bt_partsDelete.Tag = "12";
            this.bt_partsDelete.Click += new System.EventHandler(this.Bt_renv_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.Images.Add(new System.Drawing.Bitmap(16, 16));
            this.imageList1.Images.Add(new System.Drawing.Bitmap(16, 16));
            // 
            // timer1
            // 
            this.timer1.Interval = 100;
            this.timer1.Tick += new System.EventHandler(this.Timer1_Tick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(494, 240);
            this.Controls.Add(this.bt_partsDelete);
            this.Controls.Add(this.bt_renvDelete);
            this.Controls.Add(this.bt_renvSave);
            this.Controls.Add(this.bt_renvLoad);
            this.Controls.Add(this.tx_renvName);
            this.Controls.Add(this.l_renvName);
            this.Controls.Add(this.tx_filename);
            this.Controls.Add(this.l_filename);
            this.Controls.Add(this.bt_tuning);
            this.Controls.Add(this.bt_editWave);
            this.Controls.Add(this.tx_SelAxis);
            this.Controls.Add(this.bt_SelectTarget);
            this.Controls.Add(this.ck_AutoEx);
            this.Controls.Add(this.bt_connect);
            this.Controls.Add(this.pc_connect);
            this.Controls.Add(this.cb_DeviceSelect);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Detail_Motion";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem menu_setting;
        private System.Windows.Forms.ToolStripMenuItem menu_language;
        private System.Windows.Forms.ToolStripMenuItem menu_jp;
        private System.Windows.Forms.ToolStripMenuItem menu_en;
        public System.Windows.Forms.ComboBox cb_DeviceSelect;
        private System.Windows.Forms.PictureBox pc_connect;
        private System.Windows.Forms.Button bt_connect;
        public System.Windows.Forms.CheckBox ck_AutoEx;
        private System.Windows.Forms.Button bt_SelectTarget;
        private System.Windows.Forms.TextBox tx_SelAxis;
        public System.Windows.Forms.Button bt_editWave;
        private System.Windows.Forms.Button bt_tuning;
        private System.Windows.Forms.Label l_filename;
        public System.Windows.Forms.TextBox tx_filename;
        private System.Windows.Forms.Label l_renvName;
        public System.Windows.Forms.TextBox tx_renvName;
        private System.Windows.Forms.Button bt_renvLoad;
        private System.Windows.Forms.Button bt_renvSave;
        private System.Windows.Forms.Button bt_renvDelete;
        private System.Windows.Forms.Button bt_partsDelete;
        public System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Timer timer1;
    }
}
