namespace ETASIgn
{
    partial class frmViewPdf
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
            this.pnlTrang = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // pnlTrang
            // 
            this.pnlTrang.AutoScroll = true;
            this.pnlTrang.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pnlTrang.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTrang.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.pnlTrang.Location = new System.Drawing.Point(0, 0);
            this.pnlTrang.Name = "pnlTrang";
            this.pnlTrang.Size = new System.Drawing.Size(850, 650);
            this.pnlTrang.TabIndex = 0;
            this.pnlTrang.WrapContents = false;
            // 
            // frmViewPdf
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(850, 650);
            this.Controls.Add(this.pnlTrang);
            this.Name = "frmViewPdf";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Xem file PDF";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmViewPdf_FormClosed);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.FlowLayoutPanel pnlTrang;
    }
}
