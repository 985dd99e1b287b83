namespace ETASIgn
{
    partial class frmThongBaoCaiDatITaxViewer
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
            this.lbThongBao = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbThongBao
            // 
            this.lbThongBao.Location = new System.Drawing.Point(12, 12);
            this.lbThongBao.Name = "lbThongBao";
            this.lbThongBao.Size = new System.Drawing.Size(360, 60);
            this.lbThongBao.TabIndex = 0;
            this.lbThongBao.Text = "Máy tính của bạn chưa cài đặt phần mềm iTaxViewer để xem tờ khai và thông báo dạng XML. Hãy cài đặt iTaxViewer rồi xem lại.";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(297, 80);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "Đóng";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // frmThongBaoCaiDatITaxViewer
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(384, 115);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lbThongBao);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmThongBaoCaiDatITaxViewer";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Thông báo";
            this.ResumeLayout(false);

        }

        protected System.Windows.Forms.Label lbThongBao;
        private System.Windows.Forms.Button btnOK;
    }
}
