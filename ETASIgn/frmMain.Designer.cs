namespace ETASIgn
{
    partial class frmMain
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.mnuMain = new System.Windows.Forms.MenuStrip();
            this.mnuEsign = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuManage = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSend = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSupport = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.button1 = new System.Windows.Forms.Button();
            this.btNopVanBan = new System.Windows.Forms.Button();
            this.btNopHS = new System.Windows.Forms.Button();
            this.btNopToKhai = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.mnuMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnuMain
            // 
            this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEsign,
            this.mnuManage,
            this.mnuSend,
            this.mnuSupport});
            this.mnuMain.Location = new System.Drawing.Point(0, 0);
            this.mnuMain.Name = "mnuMain";
            this.mnuMain.Size = new System.Drawing.Size(997, 24);
            this.mnuMain.TabIndex = 1;
            this.mnuMain.Text = "menuStrip1";
            this.mnuMain.Visible = false;
            // 
            // mnuEsign
            // 
            this.mnuEsign.Name = "mnuEsign";
            this.mnuEsign.Size = new System.Drawing.Size(51, 20);
            this.mnuEsign.Text = "Ký file";
            this.mnuEsign.Visible = false;
            this.mnuEsign.Click += new System.EventHandler(this.mnuEsign_Click);
            // 
            // mnuManage
            // 
            this.mnuManage.Name = "mnuManage";
            this.mnuManage.Size = new System.Drawing.Size(99, 20);
            this.mnuManage.Text = "Quản lý tờ khai";
            this.mnuManage.Visible = false;
            this.mnuManage.Click += new System.EventHandler(this.mnuManage_Click);
            // 
            // mnuSend
            // 
            this.mnuSend.Name = "mnuSend";
            this.mnuSend.Size = new System.Drawing.Size(99, 20);
            this.mnuSend.Text = "Khai trực tuyến";
            this.mnuSend.Click += new System.EventHandler(this.mnuSend_Click);
            // 
            // mnuSupport
            // 
            this.mnuSupport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHelp,
            this.mnuAbout});
            this.mnuSupport.Name = "mnuSupport";
            this.mnuSupport.Size = new System.Drawing.Size(64, 20);
            this.mnuSupport.Text = "Trợ giúp";
            // 
            // mnuHelp
            // 
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Size = new System.Drawing.Size(134, 22);
            this.mnuHelp.Text = "Hướng dẫn";
            // 
            // mnuAbout
            // 
            this.mnuAbout.Name = "mnuAbout";
            this.mnuAbout.Size = new System.Drawing.Size(134, 22);
            this.mnuAbout.Text = "Giới thiệu";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(355, 1);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 3;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // btNopVanBan
            // 
            this.btNopVanBan.Location = new System.Drawing.Point(342, 85);
            this.btNopVanBan.Name = "btNopVanBan";
            this.btNopVanBan.Size = new System.Drawing.Size(96, 23);
            this.btNopVanBan.TabIndex = 7;
            this.btNopVanBan.Text = "Nop Van Ban";
            this.btNopVanBan.UseVisualStyleBackColor = true;
            this.btNopVanBan.Click += new System.EventHandler(this.btNopVanBan_Click);
            // 
            // btNopHS
            // 
            this.btNopHS.Location = new System.Drawing.Point(239, 85);
            this.btNopHS.Name = "btNopHS";
            this.btNopHS.Size = new System.Drawing.Size(75, 23);
            this.btNopHS.TabIndex = 6;
            this.btNopHS.Text = "Nop HS";
            this.btNopHS.UseVisualStyleBackColor = true;
            this.btNopHS.Click += new System.EventHandler(this.btNopHS_Click);
            // 
            // btNopToKhai
            // 
            this.btNopToKhai.Location = new System.Drawing.Point(141, 85);
            this.btNopToKhai.Name = "btNopToKhai";
            this.btNopToKhai.Size = new System.Drawing.Size(75, 23);
            this.btNopToKhai.TabIndex = 5;
            this.btNopToKhai.Text = "Nop TK";
            this.btNopToKhai.UseVisualStyleBackColor = true;
            this.btNopToKhai.Click += new System.EventHandler(this.btNopToKhai_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(526, 84);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(88, 23);
            this.button2.TabIndex = 9;
            this.button2.Text = "Ký bảo hiểm";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(892, 619);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.btNopVanBan);
            this.Controls.Add(this.btNopHS);
            this.Controls.Add(this.btNopToKhai);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.mnuMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.mnuMain;
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Nop to khai";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.mnuMain.ResumeLayout(false);
            this.mnuMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public System.Windows.Forms.MenuStrip mnuMain;
        private System.Windows.Forms.ToolStripMenuItem mnuEsign;
        private System.Windows.Forms.ToolStripMenuItem mnuSend;
        private System.Windows.Forms.ToolStripMenuItem mnuSupport;
        private System.Windows.Forms.ToolStripMenuItem mnuHelp;
        private System.Windows.Forms.ToolStripMenuItem mnuAbout;
        private System.Windows.Forms.ToolStripMenuItem mnuManage;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button btNopVanBan;
        private System.Windows.Forms.Button btNopHS;
        private System.Windows.Forms.Button btNopToKhai;
        private System.Windows.Forms.Button button2;
    }
}
