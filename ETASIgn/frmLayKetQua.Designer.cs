namespace ETASIgn
{
    partial class frmLayKetQua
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
            this.lvKetQua = new System.Windows.Forms.ListView();
            this.colTenToKhai = new System.Windows.Forms.ColumnHeader();
            this.colKetQua = new System.Windows.Forms.ColumnHeader();
            this.lbTienTrinh = new System.Windows.Forms.Label();
            this.prBar = new System.Windows.Forms.ProgressBar();
            this.btnDong = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lvKetQua
            // 
            this.lvKetQua.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colTenToKhai,
            this.colKetQua});
            this.lvKetQua.FullRowSelect = true;
            this.lvKetQua.HideSelection = false;
            this.lvKetQua.Location = new System.Drawing.Point(12, 12);
            this.lvKetQua.MultiSelect = false;
            this.lvKetQua.Name = "lvKetQua";
            this.lvKetQua.Size = new System.Drawing.Size(560, 200);
            this.lvKetQua.TabIndex = 0;
            this.lvKetQua.UseCompatibleStateImageBehavior = false;
            this.lvKetQua.View = System.Windows.Forms.View.Details;
            this.lvKetQua.DoubleClick += new System.EventHandler(this.lvKetQua_DoubleClick);
            // 
            // colTenToKhai
            // 
            this.colTenToKhai.Text = "Tờ khai";
            this.colTenToKhai.Width = 220;
            // 
            // colKetQua
            // 
            this.colKetQua.Text = "Kết quả";
            this.colKetQua.Width = 330;
            // 
            // lbTienTrinh
            // 
            this.lbTienTrinh.AutoSize = true;
            this.lbTienTrinh.Location = new System.Drawing.Point(12, 222);
            this.lbTienTrinh.Name = "lbTienTrinh";
            this.lbTienTrinh.Size = new System.Drawing.Size(100, 13);
            this.lbTienTrinh.TabIndex = 1;
            // 
            // prBar
            // 
            this.prBar.Location = new System.Drawing.Point(12, 242);
            this.prBar.Name = "prBar";
            this.prBar.Size = new System.Drawing.Size(470, 23);
            this.prBar.TabIndex = 2;
            // 
            // btnDong
            // 
            this.btnDong.Location = new System.Drawing.Point(497, 242);
            this.btnDong.Name = "btnDong";
            this.btnDong.Size = new System.Drawing.Size(75, 23);
            this.btnDong.TabIndex = 3;
            this.btnDong.Text = "Đóng";
            this.btnDong.UseVisualStyleBackColor = true;
            this.btnDong.Click += new System.EventHandler(this.btnDong_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 700;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmLayKetQua
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 277);
            this.Controls.Add(this.btnDong);
            this.Controls.Add(this.prBar);
            this.Controls.Add(this.lbTienTrinh);
            this.Controls.Add(this.lvKetQua);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLayKetQua";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Lấy kết quả";
            this.VisibleChanged += new System.EventHandler(this.frmLayKetQua_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ListView lvKetQua;
        private System.Windows.Forms.ColumnHeader colTenToKhai;
        private System.Windows.Forms.ColumnHeader colKetQua;
        private System.Windows.Forms.Label lbTienTrinh;
        public System.Windows.Forms.ProgressBar prBar;
        private System.Windows.Forms.Button btnDong;
        public System.Windows.Forms.Timer timer1;
    }
}
