namespace ETASIgn
{
    partial class frmDinhKemPhuLuc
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDinhKemPhuLuc));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lbLanKhai = new System.Windows.Forms.Label();
            this.lbLoaiTK = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lbKyTinhThue = new System.Windows.Forms.Label();
            this.lbTenToKhai = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.btDong = new System.Windows.Forms.Button();
            this.btGhi = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.linkBCTC = new System.Windows.Forms.LinkLabel();
            this.linkXoaBCTC = new System.Windows.Forms.LinkLabel();
            this.btXemMauBCTC = new System.Windows.Forms.Button();
            this.btChonTepBCTC = new System.Windows.Forms.Button();
            this.txtTenTepBCTC = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.linkCDTK = new System.Windows.Forms.LinkLabel();
            this.linkXoaCDTK = new System.Windows.Forms.LinkLabel();
            this.btXemMauCDTK = new System.Windows.Forms.Button();
            this.btChonTepCDTK = new System.Windows.Forms.Button();
            this.txtTenTepCDTK = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.myTooltip1 = new MyTooltip(this.components);
            this.groupBox2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lbLanKhai);
            this.groupBox2.Controls.Add(this.lbLoaiTK);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.lbKyTinhThue);
            this.groupBox2.Controls.Add(this.lbTenToKhai);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Location = new System.Drawing.Point(5, 4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(488, 75);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Thông tin tờ khai";
            // 
            // lbLanKhai
            // 
            this.lbLanKhai.AutoSize = true;
            this.lbLanKhai.Location = new System.Drawing.Point(399, 50);
            this.lbLanKhai.Name = "lbLanKhai";
            this.lbLanKhai.Size = new System.Drawing.Size(35, 13);
            this.lbLanKhai.TabIndex = 6;
            this.lbLanKhai.Text = "label7";
            // 
            // lbLoaiTK
            // 
            this.lbLoaiTK.AutoSize = true;
            this.lbLoaiTK.Location = new System.Drawing.Point(266, 50);
            this.lbLoaiTK.Name = "lbLoaiTK";
            this.lbLoaiTK.Size = new System.Drawing.Size(35, 13);
            this.lbLoaiTK.TabIndex = 5;
            this.lbLoaiTK.Text = "label7";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(348, 50);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(51, 13);
            this.label7.TabIndex = 4;
            this.label7.Text = "Lần khai:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(199, 50);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 13);
            this.label6.TabIndex = 3;
            this.label6.Text = "Loại tờ khai:";
            // 
            // lbKyTinhThue
            // 
            this.lbKyTinhThue.AutoSize = true;
            this.lbKyTinhThue.Location = new System.Drawing.Point(96, 50);
            this.lbKyTinhThue.Name = "lbKyTinhThue";
            this.lbKyTinhThue.Size = new System.Drawing.Size(35, 13);
            this.lbKyTinhThue.TabIndex = 2;
            this.lbKyTinhThue.Text = "label7";
            // 
            // lbTenToKhai
            // 
            this.lbTenToKhai.AutoSize = true;
            this.lbTenToKhai.Location = new System.Drawing.Point(96, 25);
            this.lbTenToKhai.Name = "lbTenToKhai";
            this.lbTenToKhai.Size = new System.Drawing.Size(35, 13);
            this.lbTenToKhai.TabIndex = 1;
            this.lbTenToKhai.Text = "label6";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(15, 50);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(68, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Kỳ tính thuế:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 25);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(46, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Tờ khai:";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.btDong);
            this.panel1.Controls.Add(this.btGhi);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(3, 287);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(492, 31);
            this.panel1.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label1.Location = new System.Drawing.Point(4, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 13);
            this.label1.TabIndex = 1;
            // 
            // btDong
            // 
            this.btDong.Location = new System.Drawing.Point(415, 3);
            this.btDong.Name = "btDong";
            this.btDong.Size = new System.Drawing.Size(76, 25);
            this.btDong.TabIndex = 0;
            this.btDong.Text = "&Đóng";
            this.btDong.UseVisualStyleBackColor = true;
            this.btDong.Click += new System.EventHandler(this.btDong_Click);
            // 
            // btGhi
            // 
            this.btGhi.Enabled = false;
            this.btGhi.Location = new System.Drawing.Point(336, 3);
            this.btGhi.Name = "btGhi";
            this.btGhi.Size = new System.Drawing.Size(76, 25);
            this.btGhi.TabIndex = 0;
            this.btGhi.Text = "&Ghi";
            this.btGhi.UseVisualStyleBackColor = true;
            this.btGhi.Click += new System.EventHandler(this.btGhi_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.linkBCTC);
            this.groupBox1.Controls.Add(this.linkXoaBCTC);
            this.groupBox1.Controls.Add(this.btXemMauBCTC);
            this.groupBox1.Controls.Add(this.btChonTepBCTC);
            this.groupBox1.Controls.Add(this.txtTenTepBCTC);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new System.Drawing.Point(5, 86);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(488, 93);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Thuyết minh báo cáo tài chính";
            // 
            // linkBCTC
            // 
            this.linkBCTC.Location = new System.Drawing.Point(68, 57);
            this.linkBCTC.Name = "linkBCTC";
            this.linkBCTC.Size = new System.Drawing.Size(279, 26);
            this.linkBCTC.TabIndex = 19;
            this.linkBCTC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.myTooltip1.SetToolTip(this.linkBCTC, "Tên file đính kèm sẽ được đặt lại theo cấu trúc tên tờ khai để tiện quản lý");
            this.linkBCTC.Visible = false;
            this.linkBCTC.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkBCTC_LinkClicked);
            // 
            // linkXoaBCTC
            // 
            this.linkXoaBCTC.Location = new System.Drawing.Point(370, 58);
            this.linkXoaBCTC.Name = "linkXoaBCTC";
            this.linkXoaBCTC.Size = new System.Drawing.Size(100, 25);
            this.linkXoaBCTC.TabIndex = 19;
            this.linkXoaBCTC.TabStop = true;
            this.linkXoaBCTC.Text = "Xóa";
            this.linkXoaBCTC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkXoaBCTC.Visible = false;
            this.linkXoaBCTC.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkXoaBCTC_LinkClicked);
            // 
            // btXemMauBCTC
            // 
            this.btXemMauBCTC.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btXemMauBCTC.Location = new System.Drawing.Point(404, 25);
            this.btXemMauBCTC.Name = "btXemMauBCTC";
            this.btXemMauBCTC.Size = new System.Drawing.Size(78, 25);
            this.btXemMauBCTC.TabIndex = 18;
            this.btXemMauBCTC.Text = "Xem file mẫu";
            this.btXemMauBCTC.UseVisualStyleBackColor = true;
            this.btXemMauBCTC.Click += new System.EventHandler(this.btXemMauBCTC_Click);
            // 
            // btChonTepBCTC
            // 
            this.btChonTepBCTC.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btChonTepBCTC.Location = new System.Drawing.Point(343, 25);
            this.btChonTepBCTC.Name = "btChonTepBCTC";
            this.btChonTepBCTC.Size = new System.Drawing.Size(59, 25);
            this.btChonTepBCTC.TabIndex = 13;
            this.btChonTepBCTC.Text = "Chọn file";
            this.btChonTepBCTC.UseVisualStyleBackColor = true;
            this.btChonTepBCTC.Click += new System.EventHandler(this.btChonTepBCTC_Click);
            // 
            // txtTenTepBCTC
            // 
            this.txtTenTepBCTC.BackColor = System.Drawing.Color.Silver;
            this.txtTenTepBCTC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTenTepBCTC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenTepBCTC.Location = new System.Drawing.Point(71, 28);
            this.txtTenTepBCTC.Name = "txtTenTepBCTC";
            this.txtTenTepBCTC.ReadOnly = true;
            this.txtTenTepBCTC.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtTenTepBCTC.Size = new System.Drawing.Size(266, 20);
            this.txtTenTepBCTC.TabIndex = 12;
            this.myTooltip1.SetToolTip(this.txtTenTepBCTC, "Tên file đính kèm sẽ được đặt lại theo cấu trúc tên tờ khai để tiện quản lý");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 31);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 13);
            this.label2.TabIndex = 15;
            this.label2.Text = "File hồ sơ:";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.linkCDTK);
            this.groupBox3.Controls.Add(this.linkXoaCDTK);
            this.groupBox3.Controls.Add(this.btXemMauCDTK);
            this.groupBox3.Controls.Add(this.btChonTepCDTK);
            this.groupBox3.Controls.Add(this.txtTenTepCDTK);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Location = new System.Drawing.Point(5, 187);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(488, 93);
            this.groupBox3.TabIndex = 7;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Cân đối tài khoản hoặc báo cáo kiểm toán đối với TT200";
            // 
            // linkCDTK
            // 
            this.linkCDTK.Location = new System.Drawing.Point(68, 59);
            this.linkCDTK.Name = "linkCDTK";
            this.linkCDTK.Size = new System.Drawing.Size(279, 26);
            this.linkCDTK.TabIndex = 21;
            this.linkCDTK.TabStop = true;
            this.linkCDTK.Text = "linkLabel1";
            this.linkCDTK.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.myTooltip1.SetToolTip(this.linkCDTK, "Tên file đính kèm sẽ được đặt lại theo cấu trúc tên tờ khai để tiện quản lý");
            this.linkCDTK.Visible = false;
            this.linkCDTK.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // linkXoaCDTK
            // 
            this.linkXoaCDTK.Location = new System.Drawing.Point(370, 60);
            this.linkXoaCDTK.Name = "linkXoaCDTK";
            this.linkXoaCDTK.Size = new System.Drawing.Size(26, 25);
            this.linkXoaCDTK.TabIndex = 20;
            this.linkXoaCDTK.TabStop = true;
            this.linkXoaCDTK.Text = "Xóa";
            this.linkXoaCDTK.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkXoaCDTK.Visible = false;
            this.linkXoaCDTK.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkXoaCDTK_LinkClicked);
            // 
            // btXemMauCDTK
            // 
            this.btXemMauCDTK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btXemMauCDTK.Location = new System.Drawing.Point(404, 25);
            this.btXemMauCDTK.Name = "btXemMauCDTK";
            this.btXemMauCDTK.Size = new System.Drawing.Size(78, 25);
            this.btXemMauCDTK.TabIndex = 14;
            this.btXemMauCDTK.Text = "Xem file mẫu";
            this.btXemMauCDTK.UseVisualStyleBackColor = true;
            this.btXemMauCDTK.Click += new System.EventHandler(this.btXemMauCDTK_Click);
            // 
            // btChonTepCDTK
            // 
            this.btChonTepCDTK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btChonTepCDTK.Location = new System.Drawing.Point(343, 25);
            this.btChonTepCDTK.Name = "btChonTepCDTK";
            this.btChonTepCDTK.Size = new System.Drawing.Size(59, 25);
            this.btChonTepCDTK.TabIndex = 13;
            this.btChonTepCDTK.Text = "Chọn file";
            this.btChonTepCDTK.UseVisualStyleBackColor = true;
            this.btChonTepCDTK.Click += new System.EventHandler(this.btChonTepCDTK_Click);
            // 
            // txtTenTepCDTK
            // 
            this.txtTenTepCDTK.BackColor = System.Drawing.Color.Silver;
            this.txtTenTepCDTK.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTenTepCDTK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenTepCDTK.Location = new System.Drawing.Point(71, 28);
            this.txtTenTepCDTK.Name = "txtTenTepCDTK";
            this.txtTenTepCDTK.ReadOnly = true;
            this.txtTenTepCDTK.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtTenTepCDTK.Size = new System.Drawing.Size(266, 20);
            this.txtTenTepCDTK.TabIndex = 12;
            this.myTooltip1.SetToolTip(this.txtTenTepCDTK, "Tên file đính kèm sẽ được đặt lại theo cấu trúc tên tờ khai để tiện quản lý");
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 31);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(55, 13);
            this.label3.TabIndex = 15;
            this.label3.Text = "File hồ sơ:";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // myTooltip1
            // 
            this.myTooltip1.OwnerDraw = true;
            // 
            // frmDinhKemPhuLuc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(498, 321);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDinhKemPhuLuc";
            this.Padding = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Đính kèm phụ lục";
            this.Load += new System.EventHandler(this.frmDinhKemPhuLuc_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDinhKemPhuLuc_FormClosing);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btDong;
        private System.Windows.Forms.Button btGhi;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btChonTepBCTC;
        private System.Windows.Forms.TextBox txtTenTepBCTC;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button btXemMauCDTK;
        private System.Windows.Forms.Button btChonTepCDTK;
        private System.Windows.Forms.TextBox txtTenTepCDTK;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btXemMauBCTC;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lbKyTinhThue;
        private System.Windows.Forms.Label lbTenToKhai;
        private System.Windows.Forms.LinkLabel linkBCTC;
        private System.Windows.Forms.LinkLabel linkXoaBCTC;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.LinkLabel linkCDTK;
        private System.Windows.Forms.LinkLabel linkXoaCDTK;
        private MyTooltip myTooltip1;
        private System.Windows.Forms.Label lbLanKhai;
        private System.Windows.Forms.Label lbLoaiTK;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
    }
}
