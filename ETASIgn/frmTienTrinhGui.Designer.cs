namespace ETASIgn
{
    partial class frmTienTrinhGui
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
            this.label1 = new System.Windows.Forms.Label();
            this.lbTKDangGui = new System.Windows.Forms.Label();
            this.lbKetQua = new System.Windows.Forms.Label();
            this.prBar = new System.Windows.Forms.ProgressBar();
            this.btnDung = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Đang gửi:";
            // 
            // lbTKDangGui
            // 
            this.lbTKDangGui.AutoEllipsis = true;
            this.lbTKDangGui.Location = new System.Drawing.Point(80, 15);
            this.lbTKDangGui.Name = "lbTKDangGui";
            this.lbTKDangGui.Size = new System.Drawing.Size(372, 13);
            this.lbTKDangGui.TabIndex = 1;
            // 
            // lbKetQua
            // 
            this.lbKetQua.AutoSize = true;
            this.lbKetQua.Location = new System.Drawing.Point(12, 40);
            this.lbKetQua.Name = "lbKetQua";
            this.lbKetQua.Size = new System.Drawing.Size(0, 13);
            this.lbKetQua.TabIndex = 2;
            // 
            // prBar
            // 
            this.prBar.Location = new System.Drawing.Point(12, 65);
            this.prBar.Name = "prBar";
            this.prBar.Size = new System.Drawing.Size(359, 23);
            this.prBar.TabIndex = 3;
            // 
            // btnDung
            // 
            this.btnDung.Location = new System.Drawing.Point(377, 65);
            this.btnDung.Name = "btnDung";
            this.btnDung.Size = new System.Drawing.Size(75, 23);
            this.btnDung.TabIndex = 4;
            this.btnDung.Text = "Dừng";
            this.btnDung.UseVisualStyleBackColor = true;
            this.btnDung.Click += new System.EventHandler(this.btnDung_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 700;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmTienTrinhGui
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(464, 100);
            this.Controls.Add(this.btnDung);
            this.Controls.Add(this.prBar);
            this.Controls.Add(this.lbKetQua);
            this.Controls.Add(this.lbTKDangGui);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTienTrinhGui";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Nộp tờ khai";
            this.VisibleChanged += new System.EventHandler(this.frmTienTrinhGui_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.Label lbTKDangGui;
        public System.Windows.Forms.Label lbKetQua;
        private System.Windows.Forms.ProgressBar prBar;
        private System.Windows.Forms.Button btnDung;
        private System.Windows.Forms.Timer timer1;
    }
}
