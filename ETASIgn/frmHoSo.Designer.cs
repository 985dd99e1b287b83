namespace ETASIgn
{
    partial class frmHoSo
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

        private System.Windows.Forms.DataGridViewTextBoxColumn Cot(string name, string header, string property, int width)
        {
            System.Windows.Forms.DataGridViewTextBoxColumn c = new System.Windows.Forms.DataGridViewTextBoxColumn();
            c.Name = name;
            c.HeaderText = header;
            c.DataPropertyName = property;
            c.Width = width;
            c.ReadOnly = true;
            return c;
        }

        private void KhoiTaoLuoi(System.Windows.Forms.DataGridView g)
        {
            g.AllowUserToAddRows = false;
            g.AllowUserToDeleteRows = false;
            g.AutoGenerateColumns = false;
            g.MultiSelect = false;
            g.ReadOnly = true;
            g.RowHeadersVisible = false;
            g.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            g.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        private void InitializeComponent()
        {
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabHoSo = new System.Windows.Forms.TabPage();
            this.tabVanBan = new System.Windows.Forms.TabPage();
            this.splitHoSo = new System.Windows.Forms.SplitContainer();
            this.dgvHoSo = new System.Windows.Forms.DataGridView();
            this.dgvDinhKem = new System.Windows.Forms.DataGridView();
            this.dgvVanBan = new System.Windows.Forms.DataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbTen = new System.Windows.Forms.Label();
            this.txtTen = new System.Windows.Forms.TextBox();
            this.btnThem = new System.Windows.Forms.Button();
            this.btnXem = new System.Windows.Forms.Button();
            this.btnKy = new System.Windows.Forms.Button();
            this.btnNop = new System.Windows.Forms.Button();
            this.btnXemXacNhan = new System.Windows.Forms.Button();
            this.btnXoa = new System.Windows.Forms.Button();
            this.btnDong = new System.Windows.Forms.Button();
            this.tabMain.SuspendLayout();
            this.tabHoSo.SuspendLayout();
            this.tabVanBan.SuspendLayout();
            this.splitHoSo.Panel1.SuspendLayout();
            this.splitHoSo.Panel2.SuspendLayout();
            this.splitHoSo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvHoSo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDinhKem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvVanBan)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabHoSo);
            this.tabMain.Controls.Add(this.tabVanBan);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.TabIndex = 0;
            // 
            // tabHoSo
            // 
            this.tabHoSo.Controls.Add(this.splitHoSo);
            this.tabHoSo.Name = "tabHoSo";
            this.tabHoSo.Text = "Hồ sơ";
            this.tabHoSo.UseVisualStyleBackColor = true;
            // 
            // splitHoSo
            // 
            this.splitHoSo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitHoSo.Name = "splitHoSo";
            this.splitHoSo.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitHoSo.Panel1.Controls.Add(this.dgvHoSo);
            this.splitHoSo.Panel2.Controls.Add(this.dgvDinhKem);
            this.splitHoSo.Size = new System.Drawing.Size(776, 360);
            this.splitHoSo.SplitterDistance = 220;
            // 
            // dgvHoSo
            // 
            this.KhoiTaoLuoi(this.dgvHoSo);
            this.dgvHoSo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
                this.Cot("id", "STT", "id", 50),
                this.Cot("name", "Tên hồ sơ", "name", 260),
                this.Cot("toName", "Cơ quan thuế", "toName", 130),
                this.Cot("isSign", "Ký", "isSign", 80),
                this.Cot("dateSign", "Ngày ký", "dateSign", 120),
                this.Cot("status", "Trạng thái", "status", 130)});
            this.dgvHoSo.Name = "dgvHoSo";
            this.dgvHoSo.TabIndex = 0;
            this.dgvHoSo.SelectionChanged += new System.EventHandler(this.dgvHoSo_SelectionChanged);
            this.dgvHoSo.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_CellDoubleClick);
            // 
            // dgvDinhKem
            // 
            this.KhoiTaoLuoi(this.dgvDinhKem);
            this.dgvDinhKem.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
                this.Cot("TenFile", "File đính kèm", "TenFile", 390),
                this.Cot("IsSign", "Ký", "IsSign", 80),
                this.Cot("LoaiFile", "Loại", "LoaiFile", 60)});
            this.dgvDinhKem.Name = "dgvDinhKem";
            this.dgvDinhKem.TabIndex = 1;
            this.dgvDinhKem.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvDinhKem_CellDoubleClick);
            // 
            // tabVanBan
            // 
            this.tabVanBan.Controls.Add(this.dgvVanBan);
            this.tabVanBan.Name = "tabVanBan";
            this.tabVanBan.Text = "Văn bản";
            this.tabVanBan.UseVisualStyleBackColor = true;
            // 
            // dgvVanBan
            // 
            this.KhoiTaoLuoi(this.dgvVanBan);
            this.dgvVanBan.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
                this.Cot("id", "STT", "id", 50),
                this.Cot("name", "Tên văn bản", "name", 260),
                this.Cot("toName", "Cơ quan thuế", "toName", 130),
                this.Cot("isSign", "Ký", "isSign", 80),
                this.Cot("dateSign", "Ngày ký", "dateSign", 120),
                this.Cot("status", "Trạng thái", "status", 130)});
            this.dgvVanBan.Name = "dgvVanBan";
            this.dgvVanBan.TabIndex = 0;
            this.dgvVanBan.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_CellDoubleClick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lbTen);
            this.panel1.Controls.Add(this.txtTen);
            this.panel1.Controls.Add(this.btnThem);
            this.panel1.Controls.Add(this.btnXem);
            this.panel1.Controls.Add(this.btnKy);
            this.panel1.Controls.Add(this.btnNop);
            this.panel1.Controls.Add(this.btnXemXacNhan);
            this.panel1.Controls.Add(this.btnXoa);
            this.panel1.Controls.Add(this.btnDong);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(784, 72);
            // 
            // lbTen
            // 
            this.lbTen.AutoSize = true;
            this.lbTen.Location = new System.Drawing.Point(8, 12);
            this.lbTen.Name = "lbTen";
            this.lbTen.Text = "Tên:";
            // 
            // txtTen
            // 
            this.txtTen.Location = new System.Drawing.Point(50, 9);
            this.txtTen.Name = "txtTen";
            this.txtTen.Size = new System.Drawing.Size(420, 20);
            this.txtTen.TabIndex = 1;
            // 
            // btnThem
            // 
            this.btnThem.Location = new System.Drawing.Point(480, 7);
            this.btnThem.Name = "btnThem";
            this.btnThem.Size = new System.Drawing.Size(90, 24);
            this.btnThem.TabIndex = 2;
            this.btnThem.Text = "Thêm";
            this.btnThem.Click += new System.EventHandler(this.btnThem_Click);
            // 
            // btnXem
            // 
            this.btnXem.Location = new System.Drawing.Point(8, 40);
            this.btnXem.Name = "btnXem";
            this.btnXem.Size = new System.Drawing.Size(90, 24);
            this.btnXem.TabIndex = 3;
            this.btnXem.Text = "Xem";
            this.btnXem.Click += new System.EventHandler(this.btnXem_Click);
            // 
            // btnKy
            // 
            this.btnKy.Location = new System.Drawing.Point(104, 40);
            this.btnKy.Name = "btnKy";
            this.btnKy.Size = new System.Drawing.Size(90, 24);
            this.btnKy.TabIndex = 4;
            this.btnKy.Text = "Ký";
            this.btnKy.Click += new System.EventHandler(this.btnKy_Click);
            // 
            // btnNop
            // 
            this.btnNop.Location = new System.Drawing.Point(200, 40);
            this.btnNop.Name = "btnNop";
            this.btnNop.Size = new System.Drawing.Size(90, 24);
            this.btnNop.TabIndex = 5;
            this.btnNop.Text = "Nộp";
            this.btnNop.Click += new System.EventHandler(this.btnNop_Click);
            // 
            // btnXemXacNhan
            // 
            this.btnXemXacNhan.Location = new System.Drawing.Point(296, 40);
            this.btnXemXacNhan.Name = "btnXemXacNhan";
            this.btnXemXacNhan.Size = new System.Drawing.Size(110, 24);
            this.btnXemXacNhan.TabIndex = 6;
            this.btnXemXacNhan.Text = "Xem xác nhận";
            this.btnXemXacNhan.Click += new System.EventHandler(this.btnXemXacNhan_Click);
            // 
            // btnXoa
            // 
            this.btnXoa.Location = new System.Drawing.Point(412, 40);
            this.btnXoa.Name = "btnXoa";
            this.btnXoa.Size = new System.Drawing.Size(90, 24);
            this.btnXoa.TabIndex = 7;
            this.btnXoa.Text = "Xóa";
            this.btnXoa.Click += new System.EventHandler(this.btnXoa_Click);
            // 
            // btnDong
            // 
            this.btnDong.Location = new System.Drawing.Point(686, 40);
            this.btnDong.Name = "btnDong";
            this.btnDong.Size = new System.Drawing.Size(90, 24);
            this.btnDong.TabIndex = 8;
            this.btnDong.Text = "Đóng";
            this.btnDong.Click += new System.EventHandler(this.btnDong_Click);
            // 
            // frmHoSo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 461);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.panel1);
            this.Name = "frmHoSo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Nộp hồ sơ, văn bản";
            this.Load += new System.EventHandler(this.frmHoSo_Load);
            this.tabMain.ResumeLayout(false);
            this.tabHoSo.ResumeLayout(false);
            this.tabVanBan.ResumeLayout(false);
            this.splitHoSo.Panel1.ResumeLayout(false);
            this.splitHoSo.Panel2.ResumeLayout(false);
            this.splitHoSo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvHoSo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDinhKem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvVanBan)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tabHoSo;
        private System.Windows.Forms.TabPage tabVanBan;
        private System.Windows.Forms.SplitContainer splitHoSo;
        public System.Windows.Forms.DataGridView dgvHoSo;
        public System.Windows.Forms.DataGridView dgvDinhKem;
        public System.Windows.Forms.DataGridView dgvVanBan;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lbTen;
        public System.Windows.Forms.TextBox txtTen;
        public System.Windows.Forms.Button btnThem;
        public System.Windows.Forms.Button btnXem;
        public System.Windows.Forms.Button btnKy;
        public System.Windows.Forms.Button btnNop;
        public System.Windows.Forms.Button btnXemXacNhan;
        public System.Windows.Forms.Button btnXoa;
        public System.Windows.Forms.Button btnDong;
    }
}
