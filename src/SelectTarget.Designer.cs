namespace Detail_Motion
{
    partial class SelectTarget
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Button bt_set;
        private System.Windows.Forms.Button bt_reset;
        private System.Windows.Forms.ListBox listBox2;
        private System.Windows.Forms.Button bt_down;
        private System.Windows.Forms.Button bt_up;
        private System.Windows.Forms.Button bt_cancel;
        private System.Windows.Forms.Button bt_end;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectTarget));
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.bt_cancel = new System.Windows.Forms.Button();
            this.bt_end = new System.Windows.Forms.Button();
            this.bt_down = new System.Windows.Forms.Button();
            this.bt_up = new System.Windows.Forms.Button();
            this.bt_reset = new System.Windows.Forms.Button();
            this.bt_set = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.HorizontalScrollbar = true;
            this.listBox1.ItemHeight = 12;
            this.listBox1.Location = new System.Drawing.Point(6, 2);
            this.listBox1.Name = "listBox1";
            this.listBox1.ScrollAlwaysVisible = true;
            this.listBox1.Size = new System.Drawing.Size(342, 220);
            this.listBox1.TabIndex = 0;
            this.listBox1.Click += new System.EventHandler(this.ListBox1_Click);
            // 
            // listBox2
            // 
            this.listBox2.FormattingEnabled = true;
            this.listBox2.ItemHeight = 12;
            this.listBox2.Location = new System.Drawing.Point(383, 2);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new System.Drawing.Size(342, 148);
            this.listBox2.TabIndex = 3;
            this.listBox2.Click += new System.EventHandler(this.ListBox2_Click);
            // 
            // bt_cancel
            // 
            this.bt_cancel.Location = new System.Drawing.Point(550, 192);
            this.bt_cancel.Name = "bt_cancel";
            this.bt_cancel.Size = new System.Drawing.Size(69, 23);
            this.bt_cancel.TabIndex = 6;
            this.bt_cancel.Text = "Cancel";
            this.bt_cancel.UseVisualStyleBackColor = true;
            this.bt_cancel.Click += new System.EventHandler(this.Bt_cancel_Click);
            // 
            // bt_end
            // 
            this.bt_end.Location = new System.Drawing.Point(651, 192);
            this.bt_end.Name = "bt_end";
            this.bt_end.Size = new System.Drawing.Size(74, 23);
            this.bt_end.TabIndex = 7;
            this.bt_end.Text = "Exit";
            this.bt_end.UseVisualStyleBackColor = true;
            this.bt_end.Click += new System.EventHandler(this.Bt_end_Click);
            // 
            // bt_down
            // 
            this.bt_down.Image = global::Detail_Motion.Properties.Resources.dd;
            this.bt_down.Location = new System.Drawing.Point(412, 156);
            this.bt_down.Name = "bt_down";
            this.bt_down.Size = new System.Drawing.Size(23, 23);
            this.bt_down.TabIndex = 5;
            this.bt_down.UseVisualStyleBackColor = true;
            this.bt_down.Click += new System.EventHandler(this.Bt_down_Click);
            // 
            // bt_up
            // 
            this.bt_up.Image = global::Detail_Motion.Properties.Resources.uu;
            this.bt_up.Location = new System.Drawing.Point(383, 156);
            this.bt_up.Name = "bt_up";
            this.bt_up.Size = new System.Drawing.Size(23, 23);
            this.bt_up.TabIndex = 4;
            this.bt_up.UseVisualStyleBackColor = true;
            this.bt_up.Click += new System.EventHandler(this.Bt_up_Click);
            // 
            // bt_reset
            // 
            this.bt_reset.Image = global::Detail_Motion.Properties.Resources.ll;
            this.bt_reset.Location = new System.Drawing.Point(355, 41);
            this.bt_reset.Name = "bt_reset";
            this.bt_reset.Size = new System.Drawing.Size(23, 23);
            this.bt_reset.TabIndex = 2;
            this.bt_reset.UseVisualStyleBackColor = true;
            this.bt_reset.Click += new System.EventHandler(this.Bt_reset_Click);
            // 
            // bt_set
            // 
            this.bt_set.Image = global::Detail_Motion.Properties.Resources.rr;
            this.bt_set.Location = new System.Drawing.Point(355, 12);
            this.bt_set.Name = "bt_set";
            this.bt_set.Size = new System.Drawing.Size(23, 23);
            this.bt_set.TabIndex = 1;
            this.bt_set.UseVisualStyleBackColor = true;
            this.bt_set.Click += new System.EventHandler(this.Bt_set_Click);
            // 
            // SelectTarget
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(741, 227);
            this.Controls.Add(this.bt_end);
            this.Controls.Add(this.bt_cancel);
            this.Controls.Add(this.bt_down);
            this.Controls.Add(this.bt_up);
            this.Controls.Add(this.listBox2);
            this.Controls.Add(this.bt_reset);
            this.Controls.Add(this.bt_set);
            this.Controls.Add(this.listBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SelectTarget";
            this.Text = "Select Target";
            this.Load += new System.EventHandler(this.SelectTarget_Load);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
