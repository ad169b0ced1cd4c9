namespace Detail_Motion
{
    partial class Renv_management
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lb_renvList = new System.Windows.Forms.ListBox();
            this.P_selecty = new System.Windows.Forms.Panel();
            this.bt_select = new System.Windows.Forms.Button();
            this.bt_cancel = new System.Windows.Forms.Button();
            this.p_save = new System.Windows.Forms.Panel();
            this.l_setname = new System.Windows.Forms.Label();
            this.tx_fname = new System.Windows.Forms.TextBox();
            this.l_err = new System.Windows.Forms.Label();
            this.bt_s_cancel = new System.Windows.Forms.Button();
            this.bt_s_save = new System.Windows.Forms.Button();
            this.bt_s_saveas = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.p_delet = new System.Windows.Forms.Panel();
            this.bt_delet = new System.Windows.Forms.Button();
            this.bt_d_cancel = new System.Windows.Forms.Button();
            this.P_selecty.SuspendLayout();
            this.p_save.SuspendLayout();
            this.p_delet.SuspendLayout();
            this.SuspendLayout();
            // 
            // lb_renvList
            // 
            this.lb_renvList.FormattingEnabled = true;
            this.lb_renvList.HorizontalScrollbar = true;
            this.lb_renvList.ItemHeight = 12;
            this.lb_renvList.Location = new System.Drawing.Point(1, 1);
            this.lb_renvList.Name = "lb_renvList";
            this.lb_renvList.ScrollAlwaysVisible = true;
            this.lb_renvList.Size = new System.Drawing.Size(505, 172);
            this.lb_renvList.TabIndex = 0;
            this.lb_renvList.Click += new System.EventHandler(this.Lb_renvList_Click);
            this.lb_renvList.DoubleClick += new System.EventHandler(this.lb_renvList_DoubleClick);
            // 
            // P_selecty
            // 
            this.P_selecty.Controls.Add(this.bt_select);
            this.P_selecty.Controls.Add(this.bt_cancel);
            this.P_selecty.Location = new System.Drawing.Point(1, 249);
            this.P_selecty.Name = "P_selecty";
            this.P_selecty.Size = new System.Drawing.Size(505, 35);
            this.P_selecty.TabIndex = 3;
            // 
            // bt_select
            // 
            this.bt_select.Location = new System.Drawing.Point(369, 3);
            this.bt_select.Name = "bt_select";
            this.bt_select.Size = new System.Drawing.Size(124, 21);
            this.bt_select.TabIndex = 4;
            this.bt_select.Text = "Select";
            this.bt_select.UseVisualStyleBackColor = true;
            this.bt_select.Click += new System.EventHandler(this.bt_select_Click);
            // 
            // bt_cancel
            // 
            this.bt_cancel.Location = new System.Drawing.Point(239, 3);
            this.bt_cancel.Name = "bt_cancel";
            this.bt_cancel.Size = new System.Drawing.Size(124, 21);
            this.bt_cancel.TabIndex = 3;
            this.bt_cancel.Text = "Cancel";
            this.bt_cancel.UseVisualStyleBackColor = true;
            this.bt_cancel.Click += new System.EventHandler(this.bt_cancel_Click);
            // 
            // p_save
            // 
            this.p_save.Controls.Add(this.l_setname);
            this.p_save.Controls.Add(this.tx_fname);
            this.p_save.Controls.Add(this.l_err);
            this.p_save.Controls.Add(this.bt_s_cancel);
            this.p_save.Controls.Add(this.bt_s_save);
            this.p_save.Controls.Add(this.bt_s_saveas);
            this.p_save.Location = new System.Drawing.Point(1, 172);
            this.p_save.Name = "p_save";
            this.p_save.Size = new System.Drawing.Size(505, 62);
            this.p_save.TabIndex = 4;
            // 
            // l_setname
            // 
            this.l_setname.AutoSize = true;
            this.l_setname.BackColor = System.Drawing.Color.White;
            this.l_setname.ForeColor = System.Drawing.Color.LightSalmon;
            this.l_setname.Location = new System.Drawing.Point(22, 33);
            this.l_setname.Name = "l_setname";
            this.l_setname.Size = new System.Drawing.Size(185, 12);
            this.l_setname.TabIndex = 8;
            this.l_setname.Text = "名前を付けて保存するときのファイル名";
            this.l_setname.Click += new System.EventHandler(this.L_setname_Click);
            // 
            // tx_fname
            // 
            this.tx_fname.Location = new System.Drawing.Point(11, 30);
            this.tx_fname.Name = "tx_fname";
            this.tx_fname.Size = new System.Drawing.Size(482, 19);
            this.tx_fname.TabIndex = 6;
            this.tx_fname.TextChanged += new System.EventHandler(this.Tx_fname_TextChanged);
            // 
            // l_err
            // 
            this.l_err.AutoSize = true;
            this.l_err.BackColor = System.Drawing.Color.Bisque;
            this.l_err.Location = new System.Drawing.Point(11, 3);
            this.l_err.Name = "l_err";
            this.l_err.Size = new System.Drawing.Size(50, 12);
            this.l_err.TabIndex = 7;
            this.l_err.Text = "err mess";
            // 
            // bt_s_cancel
            // 
            this.bt_s_cancel.Location = new System.Drawing.Point(239, 3);
            this.bt_s_cancel.Name = "bt_s_cancel";
            this.bt_s_cancel.Size = new System.Drawing.Size(124, 21);
            this.bt_s_cancel.TabIndex = 5;
            this.bt_s_cancel.Text = "Cancel";
            this.bt_s_cancel.UseVisualStyleBackColor = true;
            this.bt_s_cancel.Click += new System.EventHandler(this.bt_cancel_Click);
            // 
            // bt_s_save
            // 
            this.bt_s_save.Location = new System.Drawing.Point(369, 3);
            this.bt_s_save.Name = "bt_s_save";
            this.bt_s_save.Size = new System.Drawing.Size(124, 21);
            this.bt_s_save.TabIndex = 4;
            this.bt_s_save.Text = "Save";
            this.bt_s_save.UseVisualStyleBackColor = true;
            this.bt_s_save.Click += new System.EventHandler(this.bt_s_save_Click);
            // 
            // bt_s_saveas
            // 
            this.bt_s_saveas.Location = new System.Drawing.Point(11, 3);
            this.bt_s_saveas.Name = "bt_s_saveas";
            this.bt_s_saveas.Size = new System.Drawing.Size(124, 21);
            this.bt_s_saveas.TabIndex = 3;
            this.bt_s_saveas.Text = "名前を付けて保存";
            this.bt_s_saveas.UseVisualStyleBackColor = true;
            this.bt_s_saveas.Click += new System.EventHandler(this.bt_s_saveas_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 600000;
            this.toolTip1.InitialDelay = 1;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ReshowDelay = 100;
            // 
            // p_delet
            // 
            this.p_delet.Controls.Add(this.bt_delet);
            this.p_delet.Controls.Add(this.bt_d_cancel);
            this.p_delet.Location = new System.Drawing.Point(1, 302);
            this.p_delet.Name = "p_delet";
            this.p_delet.Size = new System.Drawing.Size(505, 35);
            this.p_delet.TabIndex = 5;
            // 
            // bt_delet
            // 
            this.bt_delet.Location = new System.Drawing.Point(239, 3);
            this.bt_delet.Name = "bt_delet";
            this.bt_delet.Size = new System.Drawing.Size(124, 21);
            this.bt_delet.TabIndex = 4;
            this.bt_delet.Text = "Delet";
            this.bt_delet.UseVisualStyleBackColor = true;
            this.bt_delet.Click += new System.EventHandler(this.Bt_delet_Click);
            // 
            // bt_d_cancel
            // 
            this.bt_d_cancel.Location = new System.Drawing.Point(369, 3);
            this.bt_d_cancel.Name = "bt_d_cancel";
            this.bt_d_cancel.Size = new System.Drawing.Size(124, 21);
            this.bt_d_cancel.TabIndex = 3;
            this.bt_d_cancel.Text = "Close";
            this.bt_d_cancel.UseVisualStyleBackColor = true;
            this.bt_d_cancel.Click += new System.EventHandler(this.bt_cancel_Click);
            // 
            // Renv_management
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(506, 349);
            this.Controls.Add(this.p_delet);
            this.Controls.Add(this.p_save);
            this.Controls.Add(this.P_selecty);
            this.Controls.Add(this.lb_renvList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "Renv_management";
            this.Text = "Environment Management";
            this.Load += new System.EventHandler(this.Renv_management_Load);
            this.P_selecty.ResumeLayout(false);
            this.p_save.ResumeLayout(false);
            this.p_save.PerformLayout();
            this.p_delet.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListBox lb_renvList;
        private System.Windows.Forms.Panel P_selecty;
        private System.Windows.Forms.Button bt_select;
        private System.Windows.Forms.Button bt_cancel;
        private System.Windows.Forms.Panel p_save;
        private System.Windows.Forms.Button bt_s_save;
        private System.Windows.Forms.Button bt_s_saveas;
        private System.Windows.Forms.Button bt_s_cancel;
        private System.Windows.Forms.TextBox tx_fname;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label l_err;
        private System.Windows.Forms.Label l_setname;
        private System.Windows.Forms.Panel p_delet;
        private System.Windows.Forms.Button bt_delet;
        private System.Windows.Forms.Button bt_d_cancel;
    }
}
