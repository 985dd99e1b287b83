namespace ETASIgn
{
    partial class frmDeclaration
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.grbTKChuaNop = new System.Windows.Forms.GroupBox();
            this.dtgDeclaration = new System.Windows.Forms.DataGridView();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.lbThongBaoToKhaiCu = new System.Windows.Forms.Label();
            this.linkDangKyCKS = new System.Windows.Forms.LinkLabel();
            this.btDinhKemPhuLuc = new System.Windows.Forms.Button();
            this.btNopTrinhKy = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnView = new System.Windows.Forms.Button();
            this.btnSign = new System.Windows.Forms.Button();
            this.btnSend = new System.Windows.Forms.Button();
            this.btXoa = new System.Windows.Forms.Button();
            this.grbTKChoKQ = new System.Windows.Forms.GroupBox();
            this.grvDanhSachChoPhanHoi = new System.Windows.Forms.DataGridView();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.btHuy = new System.Windows.Forms.Button();
            this.btXemTkChoPhanHoi = new System.Windows.Forms.Button();
            this.btnLayThongBao = new System.Windows.Forms.Button();
            this.btnGet = new System.Windows.Forms.Button();
            this.btDangKyTaiKhoan = new System.Windows.Forms.Button();
            this.btVanBan = new System.Windows.Forms.Button();
            this.button7 = new System.Windows.Forms.Button();
            this.btDong = new System.Windows.Forms.Button();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.cmbLoaiTK = new System.Windows.Forms.ComboBox();
            this.cmbNam = new System.Windows.Forms.ComboBox();
            this.cmbKy = new System.Windows.Forms.ComboBox();
            this.rdbChoKQ = new System.Windows.Forms.RadioButton();
            this.rdbHoanThanh = new System.Windows.Forms.RadioButton();
            this.btLoc = new System.Windows.Forms.Button();
            this.grbToKhaiHoanThanh = new System.Windows.Forms.GroupBox();
            this.dtgDeclarationSend = new System.Windows.Forms.DataGridView();
            this.btnDetail = new System.Windows.Forms.Button();
            this.btXemKetQuaTKHoanThanh = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.cmbTypeTkRefuse = new System.Windows.Forms.ComboBox();
            this.cmbNamTkRefuse = new System.Windows.Forms.ComboBox();
            this.cmbKyTkRefuse = new System.Windows.Forms.ComboBox();
            this.btnLocTkRefuse = new System.Windows.Forms.Button();
            this.grbDanhSachTkTuChoi = new System.Windows.Forms.GroupBox();
            this.dtgDsTkTuChoi = new System.Windows.Forms.DataGridView();
            this.btnXemTkTuChoi = new System.Windows.Forms.Button();
            this.btnXemKquaTChoi = new System.Windows.Forms.Button();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.cmbLoaiThongBao = new System.Windows.Forms.ComboBox();
            this.cmbNamKQ = new System.Windows.Forms.ComboBox();
            this.cmbKyKQ = new System.Windows.Forms.ComboBox();
            this.btLocKQ = new System.Windows.Forms.Button();
            this.grbDanhSachKetQua = new System.Windows.Forms.GroupBox();
            this.dtgDeclarationGetData = new System.Windows.Forms.DataGridView();
            this.btnViewFileGet = new System.Windows.Forms.Button();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.label7 = new System.Windows.Forms.Label();
            this.txtTVANServiceUrl = new System.Windows.Forms.TextBox();
            this.btKiemTraService = new System.Windows.Forms.Button();
            this.txtTaiKhoan = new System.Windows.Forms.TextBox();
            this.txtMatKhau = new System.Windows.Forms.TextBox();
            this.chkViewPdf = new System.Windows.Forms.CheckBox();
            this.btGhi = new System.Windows.Forms.Button();
            this.btDangKyMoi = new System.Windows.Forms.Button();
            this.chkDoiMatKhau = new System.Windows.Forms.CheckBox();
            this.plDoiMatKhau = new System.Windows.Forms.Panel();
            this.txtMatKhauCu = new System.Windows.Forms.TextBox();
            this.txtMatKhauMoi = new System.Windows.Forms.TextBox();
            this.txtRetypePass = new System.Windows.Forms.TextBox();
            this.btGhiTaiKhoan = new System.Windows.Forms.Button();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.button2 = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.grbTKChuaNop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgDeclaration)).BeginInit();
            this.grbTKChoKQ.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grvDanhSachChoPhanHoi)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.grbToKhaiHoanThanh.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgDeclarationSend)).BeginInit();
            this.tabPage3.SuspendLayout();
            this.grbDanhSachTkTuChoi.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgDsTkTuChoi)).BeginInit();
            this.tabPage4.SuspendLayout();
            this.grbDanhSachKetQua.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgDeclarationGetData)).BeginInit();
            this.tabPage5.SuspendLayout();
            this.plDoiMatKhau.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1366, 620);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            this.tabControl1.ClientSizeChanged += new System.EventHandler(this.tabControl1_ClientSizeChanged);
            this.tabControl1.Enter += new System.EventHandler(this.tabControl1_Enter);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.grbTKChuaNop);
            this.tabPage1.Controls.Add(this.btDinhKemPhuLuc);
            this.tabPage1.Controls.Add(this.btNopTrinhKy);
            this.tabPage1.Controls.Add(this.btnImport);
            this.tabPage1.Controls.Add(this.btnView);
            this.tabPage1.Controls.Add(this.btnSign);
            this.tabPage1.Controls.Add(this.btnSend);
            this.tabPage1.Controls.Add(this.btXoa);
            this.tabPage1.Controls.Add(this.grbTKChoKQ);
            this.tabPage1.Controls.Add(this.btDangKyTaiKhoan);
            this.tabPage1.Controls.Add(this.btVanBan);
            this.tabPage1.Controls.Add(this.button7);
            this.tabPage1.Controls.Add(this.btDong);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(1358, 594);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Tờ khai chưa nộp / chờ kết quả";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // grbTKChuaNop
            // 
            this.grbTKChuaNop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.grbTKChuaNop.Controls.Add(this.dtgDeclaration);
            this.grbTKChuaNop.Controls.Add(this.linkLabel1);
            this.grbTKChuaNop.Controls.Add(this.lbThongBaoToKhaiCu);
            this.grbTKChuaNop.Controls.Add(this.linkDangKyCKS);
            this.grbTKChuaNop.Location = new System.Drawing.Point(3, 3);
            this.grbTKChuaNop.Name = "grbTKChuaNop";
            this.grbTKChuaNop.Size = new System.Drawing.Size(1352, 260);
            this.grbTKChuaNop.TabIndex = 0;
            this.grbTKChuaNop.TabStop = false;
            this.grbTKChuaNop.Text = "Danh sách tờ khai chưa nộp";
            // 
            // dtgDeclaration
            // 
            this.dtgDeclaration.AllowUserToAddRows = false;
            this.dtgDeclaration.AllowUserToDeleteRows = false;
            this.dtgDeclaration.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dtgDeclaration.Location = new System.Drawing.Point(6, 19);
            this.dtgDeclaration.MultiSelect = false;
            this.dtgDeclaration.Name = "dtgDeclaration";
            this.dtgDeclaration.RowHeadersVisible = false;
            this.dtgDeclaration.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtgDeclaration.Size = new System.Drawing.Size(1340, 210);
            this.dtgDeclaration.TabIndex = 0;
            this.dtgDeclaration.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dtgDeclaration_CellBeginEdit);
            this.dtgDeclaration.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgDeclaration_CellClick);
            this.dtgDeclaration.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgDeclaration_CellContentClick);
            this.dtgDeclaration.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgDeclaration_CellDoubleClick);
            this.dtgDeclaration.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgDeclaration_CellEndEdit);
            this.dtgDeclaration.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtgDeclaration_CellFormatting);
            this.dtgDeclaration.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dtgDeclaration_CellMouseClick);
            this.dtgDeclaration.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dtgDeclaration_CellPainting);
            this.dtgDeclaration.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dtgDeclaration_DataError);
            this.dtgDeclaration.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgDeclaration_RowEnter);
            this.dtgDeclaration.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.dtgDeclaration_RowPrePaint);
            this.dtgDeclaration.SelectionChanged += new System.EventHandler(this.dtgDeclaration_SelectionChanged);
            this.dtgDeclaration.Sorted += new System.EventHandler(this.dtgDeclaration_Sorted);
            this.dtgDeclaration.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dtgDeclaration_MouseClick);
            // 
            // linkLabel1
            // 
            this.linkLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(6, 236);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(62, 13);
            this.linkLabel1.TabIndex = 1;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Chọn tất cả";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // lbThongBaoToKhaiCu
            // 
            this.lbThongBaoToKhaiCu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbThongBaoToKhaiCu.AutoSize = true;
            this.lbThongBaoToKhaiCu.ForeColor = System.Drawing.Color.Firebrick;
            this.lbThongBaoToKhaiCu.Location = new System.Drawing.Point(90, 236);
            this.lbThongBaoToKhaiCu.Name = "lbThongBaoToKhaiCu";
            this.lbThongBaoToKhaiCu.Size = new System.Drawing.Size(380, 13);
            this.lbThongBaoToKhaiCu.TabIndex = 2;
            this.lbThongBaoToKhaiCu.Text = "Các tờ khai màu vàng được tạo từ phiên bản cũ, bạn cần lập lại các tờ khai này.";
            this.lbThongBaoToKhaiCu.Visible = false;
            // 
            // linkDangKyCKS
            // 
            this.linkDangKyCKS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.linkDangKyCKS.AutoSize = true;
            this.linkDangKyCKS.Location = new System.Drawing.Point(1216, 236);
            this.linkDangKyCKS.Name = "linkDangKyCKS";
            this.linkDangKyCKS.Size = new System.Drawing.Size(120, 13);
            this.linkDangKyCKS.TabIndex = 3;
            this.linkDangKyCKS.TabStop = true;
            this.linkDangKyCKS.Text = "Đăng ký mua chữ ký số";
            this.linkDangKyCKS.Visible = false;
            this.linkDangKyCKS.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkDangKyCKS_LinkClicked);
            // 
            // btDinhKemPhuLuc
            // 
            this.btDinhKemPhuLuc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btDinhKemPhuLuc.Location = new System.Drawing.Point(625, 268);
            this.btDinhKemPhuLuc.Name = "btDinhKemPhuLuc";
            this.btDinhKemPhuLuc.Size = new System.Drawing.Size(110, 25);
            this.btDinhKemPhuLuc.TabIndex = 1;
            this.btDinhKemPhuLuc.Text = "Đính kèm phụ lục";
            this.btDinhKemPhuLuc.UseVisualStyleBackColor = true;
            this.btDinhKemPhuLuc.Visible = false;
            this.btDinhKemPhuLuc.Click += new System.EventHandler(this.btDinhKemPhuLuc_Click);
            // 
            // btNopTrinhKy
            // 
            this.btNopTrinhKy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btNopTrinhKy.Location = new System.Drawing.Point(738, 268);
            this.btNopTrinhKy.Name = "btNopTrinhKy";
            this.btNopTrinhKy.Size = new System.Drawing.Size(100, 25);
            this.btNopTrinhKy.TabIndex = 2;
            this.btNopTrinhKy.Text = "Nộp trình ký";
            this.btNopTrinhKy.UseVisualStyleBackColor = true;
            this.btNopTrinhKy.Visible = false;
            this.btNopTrinhKy.Click += new System.EventHandler(this.btNopTrinhKy_Click);
            // 
            // btnImport
            // 
            this.btnImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImport.Location = new System.Drawing.Point(841, 268);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(100, 25);
            this.btnImport.TabIndex = 3;
            this.btnImport.Text = "Import";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnView
            // 
            this.btnView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnView.Location = new System.Drawing.Point(944, 268);
            this.btnView.Name = "btnView";
            this.btnView.Size = new System.Drawing.Size(100, 25);
            this.btnView.TabIndex = 4;
            this.btnView.Text = "Xem";
            this.btnView.UseVisualStyleBackColor = true;
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            // 
            // btnSign
            // 
            this.btnSign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSign.Location = new System.Drawing.Point(1047, 268);
            this.btnSign.Name = "btnSign";
            this.btnSign.Size = new System.Drawing.Size(100, 25);
            this.btnSign.TabIndex = 5;
            this.btnSign.Text = "Ký";
            this.btnSign.UseVisualStyleBackColor = true;
            this.btnSign.Click += new System.EventHandler(this.btnSign_Click);
            // 
            // btnSend
            // 
            this.btnSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSend.Location = new System.Drawing.Point(1150, 268);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(100, 25);
            this.btnSend.TabIndex = 6;
            this.btnSend.Text = "Nộp";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // btXoa
            // 
            this.btXoa.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btXoa.Location = new System.Drawing.Point(1253, 268);
            this.btXoa.Name = "btXoa";
            this.btXoa.Size = new System.Drawing.Size(100, 25);
            this.btXoa.TabIndex = 7;
            this.btXoa.Text = "Xóa";
            this.btXoa.UseVisualStyleBackColor = true;
            this.btXoa.Click += new System.EventHandler(this.button1_Click);
            // 
            // grbTKChoKQ
            // 
            this.grbTKChoKQ.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.grbTKChoKQ.Controls.Add(this.grvDanhSachChoPhanHoi);
            this.grbTKChoKQ.Controls.Add(this.linkLabel2);
            this.grbTKChoKQ.Controls.Add(this.btHuy);
            this.grbTKChoKQ.Controls.Add(this.btXemTkChoPhanHoi);
            this.grbTKChoKQ.Controls.Add(this.btnLayThongBao);
            this.grbTKChoKQ.Controls.Add(this.btnGet);
            this.grbTKChoKQ.Location = new System.Drawing.Point(3, 299);
            this.grbTKChoKQ.Name = "grbTKChoKQ";
            this.grbTKChoKQ.Size = new System.Drawing.Size(1352, 258);
            this.grbTKChoKQ.TabIndex = 8;
            this.grbTKChoKQ.TabStop = false;
            this.grbTKChoKQ.Text = "Danh sách tờ khai chờ kết quả";
            // 
            // grvDanhSachChoPhanHoi
            // 
            this.grvDanhSachChoPhanHoi.AllowUserToAddRows = false;
            this.grvDanhSachChoPhanHoi.AllowUserToDeleteRows = false;
            this.grvDanhSachChoPhanHoi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.grvDanhSachChoPhanHoi.Location = new System.Drawing.Point(6, 19);
            this.grvDanhSachChoPhanHoi.MultiSelect = false;
            this.grvDanhSachChoPhanHoi.Name = "grvDanhSachChoPhanHoi";
            this.grvDanhSachChoPhanHoi.RowHeadersVisible = false;
            this.grvDanhSachChoPhanHoi.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grvDanhSachChoPhanHoi.Size = new System.Drawing.Size(1340, 201);
            this.grvDanhSachChoPhanHoi.TabIndex = 0;
            this.grvDanhSachChoPhanHoi.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grvDanhSachChoPhanHoi_CellClick);
            this.grvDanhSachChoPhanHoi.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grvDanhSachChoPhanHoi_CellDoubleClick);
            this.grvDanhSachChoPhanHoi.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.grvDanhSachChoPhanHoi_RowPrePaint);
            this.grvDanhSachChoPhanHoi.SelectionChanged += new System.EventHandler(this.grvDanhSachChoPhanHoi_SelectionChanged);
            this.grvDanhSachChoPhanHoi.Sorted += new System.EventHandler(this.grvDanhSachChoPhanHoi_Sorted);
            // 
            // linkLabel2
            // 
            this.linkLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabel2.AutoSize = true;
            this.linkLabel2.Location = new System.Drawing.Point(6, 231);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new System.Drawing.Size(62, 13);
            this.linkLabel2.TabIndex = 1;
            this.linkLabel2.TabStop = true;
            this.linkLabel2.Text = "Chọn tất cả";
            this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
            // 
            // btHuy
            // 
            this.btHuy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btHuy.Location = new System.Drawing.Point(934, 226);
            this.btHuy.Name = "btHuy";
            this.btHuy.Size = new System.Drawing.Size(100, 25);
            this.btHuy.TabIndex = 2;
            this.btHuy.Text = "Hủy";
            this.btHuy.UseVisualStyleBackColor = true;
            this.btHuy.Visible = false;
            this.btHuy.Click += new System.EventHandler(this.btHuy_Click);
            // 
            // btXemTkChoPhanHoi
            // 
            this.btXemTkChoPhanHoi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btXemTkChoPhanHoi.Location = new System.Drawing.Point(1037, 226);
            this.btXemTkChoPhanHoi.Name = "btXemTkChoPhanHoi";
            this.btXemTkChoPhanHoi.Size = new System.Drawing.Size(100, 25);
            this.btXemTkChoPhanHoi.TabIndex = 3;
            this.btXemTkChoPhanHoi.Text = "Xem";
            this.btXemTkChoPhanHoi.UseVisualStyleBackColor = true;
            this.btXemTkChoPhanHoi.Click += new System.EventHandler(this.btXemTkChoPhanHoi_Click);
            // 
            // btnLayThongBao
            // 
            this.btnLayThongBao.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLayThongBao.Location = new System.Drawing.Point(1140, 226);
            this.btnLayThongBao.Name = "btnLayThongBao";
            this.btnLayThongBao.Size = new System.Drawing.Size(100, 25);
            this.btnLayThongBao.TabIndex = 4;
            this.btnLayThongBao.Text = "Lấy thông báo";
            this.btnLayThongBao.UseVisualStyleBackColor = true;
            this.btnLayThongBao.Click += new System.EventHandler(this.btnLayThongBao_Click);
            // 
            // btnGet
            // 
            this.btnGet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGet.Location = new System.Drawing.Point(1243, 226);
            this.btnGet.Name = "btnGet";
            this.btnGet.Size = new System.Drawing.Size(100, 25);
            this.btnGet.TabIndex = 5;
            this.btnGet.Text = "Lấy kết quả";
            this.btnGet.UseVisualStyleBackColor = true;
            this.btnGet.Click += new System.EventHandler(this.btnGet_Click);
            // 
            // btDangKyTaiKhoan
            // 
            this.btDangKyTaiKhoan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btDangKyTaiKhoan.Location = new System.Drawing.Point(3, 563);
            this.btDangKyTaiKhoan.Name = "btDangKyTaiKhoan";
            this.btDangKyTaiKhoan.Size = new System.Drawing.Size(120, 25);
            this.btDangKyTaiKhoan.TabIndex = 9;
            this.btDangKyTaiKhoan.Text = "Đăng ký tài khoản";
            this.btDangKyTaiKhoan.UseVisualStyleBackColor = true;
            this.btDangKyTaiKhoan.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // btVanBan
            // 
            this.btVanBan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btVanBan.Location = new System.Drawing.Point(126, 563);
            this.btVanBan.Name = "btVanBan";
            this.btVanBan.Size = new System.Drawing.Size(100, 25);
            this.btVanBan.TabIndex = 10;
            this.btVanBan.Text = "Văn bản";
            this.btVanBan.UseVisualStyleBackColor = true;
            this.btVanBan.Click += new System.EventHandler(this.button1_Click_2);
            // 
            // button7
            // 
            this.button7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button7.Location = new System.Drawing.Point(229, 563);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(100, 25);
            this.button7.TabIndex = 11;
            this.button7.Text = "Đổi mật khẩu";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.button7_Click);
            // 
            // btDong
            // 
            this.btDong.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btDong.Location = new System.Drawing.Point(1253, 563);
            this.btDong.Name = "btDong";
            this.btDong.Size = new System.Drawing.Size(100, 25);
            this.btDong.TabIndex = 12;
            this.btDong.Text = "Đóng";
            this.btDong.UseVisualStyleBackColor = true;
            this.btDong.Click += new System.EventHandler(this.btDong_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.cmbLoaiTK);
            this.tabPage2.Controls.Add(this.cmbNam);
            this.tabPage2.Controls.Add(this.cmbKy);
            this.tabPage2.Controls.Add(this.rdbChoKQ);
            this.tabPage2.Controls.Add(this.rdbHoanThanh);
            this.tabPage2.Controls.Add(this.btLoc);
            this.tabPage2.Controls.Add(this.grbToKhaiHoanThanh);
            this.tabPage2.Controls.Add(this.btnDetail);
            this.tabPage2.Controls.Add(this.btXemKetQuaTKHoanThanh);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(1358, 594);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Tờ khai hoàn thành";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // cmbLoaiTK
            // 
            this.cmbLoaiTK.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLoaiTK.FormattingEnabled = true;
            this.cmbLoaiTK.Location = new System.Drawing.Point(3, 6);
            this.cmbLoaiTK.Name = "cmbLoaiTK";
            this.cmbLoaiTK.Size = new System.Drawing.Size(260, 21);
            this.cmbLoaiTK.TabIndex = 0;
            this.cmbLoaiTK.SelectedIndexChanged += new System.EventHandler(this.cmbLoaiTK_SelectedIndexChanged);
            // 
            // cmbNam
            // 
            this.cmbNam.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNam.FormattingEnabled = true;
            this.cmbNam.Location = new System.Drawing.Point(269, 6);
            this.cmbNam.Name = "cmbNam";
            this.cmbNam.Size = new System.Drawing.Size(80, 21);
            this.cmbNam.TabIndex = 1;
            // 
            // cmbKy
            // 
            this.cmbKy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbKy.FormattingEnabled = true;
            this.cmbKy.Location = new System.Drawing.Point(355, 6);
            this.cmbKy.Name = "cmbKy";
            this.cmbKy.Size = new System.Drawing.Size(80, 21);
            this.cmbKy.TabIndex = 2;
            this.cmbKy.SelectedIndexChanged += new System.EventHandler(this.cmbKy_SelectedIndexChanged);
            // 
            // rdbChoKQ
            // 
            this.rdbChoKQ.AutoSize = true;
            this.rdbChoKQ.Location = new System.Drawing.Point(445, 7);
            this.rdbChoKQ.Name = "rdbChoKQ";
            this.rdbChoKQ.Size = new System.Drawing.Size(85, 17);
            this.rdbChoKQ.TabIndex = 3;
            this.rdbChoKQ.Text = "Chờ kết quả";
            this.rdbChoKQ.UseVisualStyleBackColor = true;
            // 
            // rdbHoanThanh
            // 
            this.rdbHoanThanh.AutoSize = true;
            this.rdbHoanThanh.Checked = true;
            this.rdbHoanThanh.Location = new System.Drawing.Point(540, 7);
            this.rdbHoanThanh.Name = "rdbHoanThanh";
            this.rdbHoanThanh.Size = new System.Drawing.Size(80, 17);
            this.rdbHoanThanh.TabIndex = 4;
            this.rdbHoanThanh.TabStop = true;
            this.rdbHoanThanh.Text = "Hoàn thành";
            this.rdbHoanThanh.UseVisualStyleBackColor = true;
            // 
            // btLoc
            // 
            this.btLoc.Location = new System.Drawing.Point(630, 4);
            this.btLoc.Name = "btLoc";
            this.btLoc.Size = new System.Drawing.Size(75, 25);
            this.btLoc.TabIndex = 5;
            this.btLoc.Text = "Lọc";
            this.btLoc.UseVisualStyleBackColor = true;
            this.btLoc.Click += new System.EventHandler(this.btLoc_Click);
            // 
            // grbToKhaiHoanThanh
            // 
            this.grbToKhaiHoanThanh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.grbToKhaiHoanThanh.Controls.Add(this.dtgDeclarationSend);
            this.grbToKhaiHoanThanh.Location = new System.Drawing.Point(3, 35);
            this.grbToKhaiHoanThanh.Name = "grbToKhaiHoanThanh";
            this.grbToKhaiHoanThanh.Size = new System.Drawing.Size(1352, 522);
            this.grbToKhaiHoanThanh.TabIndex = 6;
            this.grbToKhaiHoanThanh.TabStop = false;
            this.grbToKhaiHoanThanh.Text = "Danh sách tờ khai hoàn thành";
            // 
            // dtgDeclarationSend
            // 
            this.dtgDeclarationSend.AllowUserToAddRows = false;
            this.dtgDeclarationSend.AllowUserToDeleteRows = false;
            this.dtgDeclarationSend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtgDeclarationSend.MultiSelect = false;
            this.dtgDeclarationSend.Name = "dtgDeclarationSend";
            this.dtgDeclarationSend.RowHeadersVisible = false;
            this.dtgDeclarationSend.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtgDeclarationSend.TabIndex = 0;
            this.dtgDeclarationSend.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgDeclarationSend_CellDoubleClick);
            this.dtgDeclarationSend.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgDeclarationSend_RowEnter);
            this.dtgDeclarationSend.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.dtgDeclarationSend_RowPrePaint);
            this.dtgDeclarationSend.Sorted += new System.EventHandler(this.dtgDeclarationSend_Sorted);
            // 
            // btnDetail
            // 
            this.btnDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDetail.Location = new System.Drawing.Point(1150, 563);
            this.btnDetail.Name = "btnDetail";
            this.btnDetail.Size = new System.Drawing.Size(100, 25);
            this.btnDetail.TabIndex = 7;
            this.btnDetail.Text = "Xem tờ khai";
            this.btnDetail.UseVisualStyleBackColor = true;
            this.btnDetail.Click += new System.EventHandler(this.btnDetail_Click);
            // 
            // btXemKetQuaTKHoanThanh
            // 
            this.btXemKetQuaTKHoanThanh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btXemKetQuaTKHoanThanh.Location = new System.Drawing.Point(1253, 563);
            this.btXemKetQuaTKHoanThanh.Name = "btXemKetQuaTKHoanThanh";
            this.btXemKetQuaTKHoanThanh.Size = new System.Drawing.Size(100, 25);
            this.btXemKetQuaTKHoanThanh.TabIndex = 8;
            this.btXemKetQuaTKHoanThanh.Text = "Xem kết quả";
            this.btXemKetQuaTKHoanThanh.UseVisualStyleBackColor = true;
            this.btXemKetQuaTKHoanThanh.Click += new System.EventHandler(this.btXemKetQuaTKHoanThanh_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.cmbTypeTkRefuse);
            this.tabPage3.Controls.Add(this.cmbNamTkRefuse);
            this.tabPage3.Controls.Add(this.cmbKyTkRefuse);
            this.tabPage3.Controls.Add(this.btnLocTkRefuse);
            this.tabPage3.Controls.Add(this.grbDanhSachTkTuChoi);
            this.tabPage3.Controls.Add(this.btnXemTkTuChoi);
            this.tabPage3.Controls.Add(this.btnXemKquaTChoi);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(1358, 594);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Tờ khai bị từ chối";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // cmbTypeTkRefuse
            // 
            this.cmbTypeTkRefuse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTypeTkRefuse.FormattingEnabled = true;
            this.cmbTypeTkRefuse.Location = new System.Drawing.Point(3, 6);
            this.cmbTypeTkRefuse.Name = "cmbTypeTkRefuse";
            this.cmbTypeTkRefuse.Size = new System.Drawing.Size(260, 21);
            this.cmbTypeTkRefuse.TabIndex = 0;
            this.cmbTypeTkRefuse.SelectedIndexChanged += new System.EventHandler(this.cmbTypeTkRefuse_SelectedIndexChanged);
            // 
            // cmbNamTkRefuse
            // 
            this.cmbNamTkRefuse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNamTkRefuse.FormattingEnabled = true;
            this.cmbNamTkRefuse.Location = new System.Drawing.Point(269, 6);
            this.cmbNamTkRefuse.Name = "cmbNamTkRefuse";
            this.cmbNamTkRefuse.Size = new System.Drawing.Size(80, 21);
            this.cmbNamTkRefuse.TabIndex = 1;
            this.cmbNamTkRefuse.SelectedIndexChanged += new System.EventHandler(this.cmbNamTkRefuse_SelectedIndexChanged);
            // 
            // cmbKyTkRefuse
            // 
            this.cmbKyTkRefuse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbKyTkRefuse.FormattingEnabled = true;
            this.cmbKyTkRefuse.Location = new System.Drawing.Point(355, 6);
            this.cmbKyTkRefuse.Name = "cmbKyTkRefuse";
            this.cmbKyTkRefuse.Size = new System.Drawing.Size(80, 21);
            this.cmbKyTkRefuse.TabIndex = 2;
            this.cmbKyTkRefuse.SelectedIndexChanged += new System.EventHandler(this.cmbKyTkRefuse_SelectedIndexChanged);
            // 
            // btnLocTkRefuse
            // 
            this.btnLocTkRefuse.Location = new System.Drawing.Point(445, 4);
            this.btnLocTkRefuse.Name = "btnLocTkRefuse";
            this.btnLocTkRefuse.Size = new System.Drawing.Size(75, 25);
            this.btnLocTkRefuse.TabIndex = 3;
            this.btnLocTkRefuse.Text = "Lọc";
            this.btnLocTkRefuse.UseVisualStyleBackColor = true;
            this.btnLocTkRefuse.Click += new System.EventHandler(this.btnLocTkRefuse_Click);
            // 
            // grbDanhSachTkTuChoi
            // 
            this.grbDanhSachTkTuChoi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.grbDanhSachTkTuChoi.Controls.Add(this.dtgDsTkTuChoi);
            this.grbDanhSachTkTuChoi.Location = new System.Drawing.Point(3, 35);
            this.grbDanhSachTkTuChoi.Name = "grbDanhSachTkTuChoi";
            this.grbDanhSachTkTuChoi.Size = new System.Drawing.Size(1352, 522);
            this.grbDanhSachTkTuChoi.TabIndex = 4;
            this.grbDanhSachTkTuChoi.TabStop = false;
            this.grbDanhSachTkTuChoi.Text = "Danh sách tờ khai bị từ chối";
            // 
            // dtgDsTkTuChoi
            // 
            this.dtgDsTkTuChoi.AllowUserToAddRows = false;
            this.dtgDsTkTuChoi.AllowUserToDeleteRows = false;
            this.dtgDsTkTuChoi.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtgDsTkTuChoi.MultiSelect = false;
            this.dtgDsTkTuChoi.Name = "dtgDsTkTuChoi";
            this.dtgDsTkTuChoi.RowHeadersVisible = false;
            this.dtgDsTkTuChoi.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtgDsTkTuChoi.TabIndex = 0;
            this.dtgDsTkTuChoi.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgDsTkTuChoi_CellDoubleClick);
            this.dtgDsTkTuChoi.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.dtgDsTkTuChoi_RowPrePaint);
            this.dtgDsTkTuChoi.Sorted += new System.EventHandler(this.dtgDsTkTuChoi_Sorted);
            // 
            // btnXemTkTuChoi
            // 
            this.btnXemTkTuChoi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnXemTkTuChoi.Location = new System.Drawing.Point(1150, 563);
            this.btnXemTkTuChoi.Name = "btnXemTkTuChoi";
            this.btnXemTkTuChoi.Size = new System.Drawing.Size(100, 25);
            this.btnXemTkTuChoi.TabIndex = 5;
            this.btnXemTkTuChoi.Text = "Xem tờ khai";
            this.btnXemTkTuChoi.UseVisualStyleBackColor = true;
            this.btnXemTkTuChoi.Click += new System.EventHandler(this.btnXemTkTuChoi_Click);
            // 
            // btnXemKquaTChoi
            // 
            this.btnXemKquaTChoi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnXemKquaTChoi.Location = new System.Drawing.Point(1253, 563);
            this.btnXemKquaTChoi.Name = "btnXemKquaTChoi";
            this.btnXemKquaTChoi.Size = new System.Drawing.Size(100, 25);
            this.btnXemKquaTChoi.TabIndex = 6;
            this.btnXemKquaTChoi.Text = "Xem kết quả";
            this.btnXemKquaTChoi.UseVisualStyleBackColor = true;
            this.btnXemKquaTChoi.Click += new System.EventHandler(this.btnXemKquaTChoi_Click);
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.cmbLoaiThongBao);
            this.tabPage4.Controls.Add(this.cmbNamKQ);
            this.tabPage4.Controls.Add(this.cmbKyKQ);
            this.tabPage4.Controls.Add(this.btLocKQ);
            this.tabPage4.Controls.Add(this.grbDanhSachKetQua);
            this.tabPage4.Controls.Add(this.btnViewFileGet);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(1358, 594);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Kết quả";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // cmbLoaiThongBao
            // 
            this.cmbLoaiThongBao.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLoaiThongBao.FormattingEnabled = true;
            this.cmbLoaiThongBao.Location = new System.Drawing.Point(3, 6);
            this.cmbLoaiThongBao.Name = "cmbLoaiThongBao";
            this.cmbLoaiThongBao.Size = new System.Drawing.Size(260, 21);
            this.cmbLoaiThongBao.TabIndex = 0;
            // 
            // cmbNamKQ
            // 
            this.cmbNamKQ.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNamKQ.FormattingEnabled = true;
            this.cmbNamKQ.Location = new System.Drawing.Point(269, 6);
            this.cmbNamKQ.Name = "cmbNamKQ";
            this.cmbNamKQ.Size = new System.Drawing.Size(80, 21);
            this.cmbNamKQ.TabIndex = 1;
            // 
            // cmbKyKQ
            // 
            this.cmbKyKQ.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbKyKQ.FormattingEnabled = true;
            this.cmbKyKQ.Location = new System.Drawing.Point(355, 6);
            this.cmbKyKQ.Name = "cmbKyKQ";
            this.cmbKyKQ.Size = new System.Drawing.Size(80, 21);
            this.cmbKyKQ.TabIndex = 2;
            // 
            // btLocKQ
            // 
            this.btLocKQ.Location = new System.Drawing.Point(445, 4);
            this.btLocKQ.Name = "btLocKQ";
            this.btLocKQ.Size = new System.Drawing.Size(75, 25);
            this.btLocKQ.TabIndex = 3;
            this.btLocKQ.Text = "Lọc";
            this.btLocKQ.UseVisualStyleBackColor = true;
            this.btLocKQ.Click += new System.EventHandler(this.btLocKQ_Click);
            // 
            // grbDanhSachKetQua
            // 
            this.grbDanhSachKetQua.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.grbDanhSachKetQua.Controls.Add(this.dtgDeclarationGetData);
            this.grbDanhSachKetQua.Location = new System.Drawing.Point(3, 35);
            this.grbDanhSachKetQua.Name = "grbDanhSachKetQua";
            this.grbDanhSachKetQua.Size = new System.Drawing.Size(1352, 522);
            this.grbDanhSachKetQua.TabIndex = 4;
            this.grbDanhSachKetQua.TabStop = false;
            this.grbDanhSachKetQua.Text = "Danh sách kết quả";
            // 
            // dtgDeclarationGetData
            // 
            this.dtgDeclarationGetData.AllowUserToAddRows = false;
            this.dtgDeclarationGetData.AllowUserToDeleteRows = false;
            this.dtgDeclarationGetData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtgDeclarationGetData.MultiSelect = false;
            this.dtgDeclarationGetData.Name = "dtgDeclarationGetData";
            this.dtgDeclarationGetData.RowHeadersVisible = false;
            this.dtgDeclarationGetData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtgDeclarationGetData.TabIndex = 0;
            this.dtgDeclarationGetData.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgDeclarationGetData_CellDoubleClick);
            this.dtgDeclarationGetData.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgDeclarationGetData_RowEnter);
            this.dtgDeclarationGetData.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.dtgDeclarationGetData_RowPrePaint);
            this.dtgDeclarationGetData.Sorted += new System.EventHandler(this.dtgDeclarationGetData_Sorted);
            // 
            // btnViewFileGet
            // 
            this.btnViewFileGet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnViewFileGet.Location = new System.Drawing.Point(1253, 563);
            this.btnViewFileGet.Name = "btnViewFileGet";
            this.btnViewFileGet.Size = new System.Drawing.Size(100, 25);
            this.btnViewFileGet.TabIndex = 5;
            this.btnViewFileGet.Text = "Xem";
            this.btnViewFileGet.UseVisualStyleBackColor = true;
            this.btnViewFileGet.Click += new System.EventHandler(this.btnViewFileGet_Click);
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.label7);
            this.tabPage5.Controls.Add(this.txtTVANServiceUrl);
            this.tabPage5.Controls.Add(this.btKiemTraService);
            this.tabPage5.Controls.Add(this.txtTaiKhoan);
            this.tabPage5.Controls.Add(this.txtMatKhau);
            this.tabPage5.Controls.Add(this.chkViewPdf);
            this.tabPage5.Controls.Add(this.btGhi);
            this.tabPage5.Controls.Add(this.btDangKyMoi);
            this.tabPage5.Controls.Add(this.chkDoiMatKhau);
            this.tabPage5.Controls.Add(this.plDoiMatKhau);
            this.tabPage5.Controls.Add(this.textBox3);
            this.tabPage5.Controls.Add(this.button2);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(1358, 594);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "Cấu hình";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 9);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(110, 13);
            this.label7.TabIndex = 0;
            this.label7.Text = "Địa chỉ dịch vụ TVAN:";
            this.label7.Click += new System.EventHandler(this.label7_Click);
            // 
            // txtTVANServiceUrl
            // 
            this.txtTVANServiceUrl.Location = new System.Drawing.Point(140, 6);
            this.txtTVANServiceUrl.Name = "txtTVANServiceUrl";
            this.txtTVANServiceUrl.Size = new System.Drawing.Size(500, 20);
            this.txtTVANServiceUrl.TabIndex = 1;
            this.txtTVANServiceUrl.TextChanged += new System.EventHandler(this.txtTVANServiceUrl_TextChanged);
            // 
            // btKiemTraService
            // 
            this.btKiemTraService.Location = new System.Drawing.Point(646, 4);
            this.btKiemTraService.Name = "btKiemTraService";
            this.btKiemTraService.Size = new System.Drawing.Size(100, 25);
            this.btKiemTraService.TabIndex = 2;
            this.btKiemTraService.Text = "Kiểm tra";
            this.btKiemTraService.UseVisualStyleBackColor = true;
            this.btKiemTraService.Click += new System.EventHandler(this.btKiemTraService_Click);
            // 
            // txtTaiKhoan
            // 
            this.txtTaiKhoan.Location = new System.Drawing.Point(140, 32);
            this.txtTaiKhoan.Name = "txtTaiKhoan";
            this.txtTaiKhoan.Size = new System.Drawing.Size(200, 20);
            this.txtTaiKhoan.TabIndex = 3;
            this.txtTaiKhoan.TextChanged += new System.EventHandler(this.txtTaiKhoan_TextChanged);
            // 
            // txtMatKhau
            // 
            this.txtMatKhau.Location = new System.Drawing.Point(140, 58);
            this.txtMatKhau.Name = "txtMatKhau";
            this.txtMatKhau.Size = new System.Drawing.Size(200, 20);
            this.txtMatKhau.TabIndex = 4;
            this.txtMatKhau.UseSystemPasswordChar = true;
            // 
            // chkViewPdf
            // 
            this.chkViewPdf.AutoSize = true;
            this.chkViewPdf.Location = new System.Drawing.Point(140, 84);
            this.chkViewPdf.Name = "chkViewPdf";
            this.chkViewPdf.Size = new System.Drawing.Size(100, 17);
            this.chkViewPdf.TabIndex = 5;
            this.chkViewPdf.Text = "Xem PDF nhanh";
            this.chkViewPdf.UseVisualStyleBackColor = true;
            this.chkViewPdf.CheckedChanged += new System.EventHandler(this.chkViewPdf_CheckedChanged);
            // 
            // btGhi
            // 
            this.btGhi.Location = new System.Drawing.Point(140, 107);
            this.btGhi.Name = "btGhi";
            this.btGhi.Size = new System.Drawing.Size(100, 25);
            this.btGhi.TabIndex = 6;
            this.btGhi.Text = "Ghi";
            this.btGhi.UseVisualStyleBackColor = true;
            this.btGhi.Click += new System.EventHandler(this.btGhi_Click);
            // 
            // btDangKyMoi
            // 
            this.btDangKyMoi.Location = new System.Drawing.Point(243, 107);
            this.btDangKyMoi.Name = "btDangKyMoi";
            this.btDangKyMoi.Size = new System.Drawing.Size(100, 25);
            this.btDangKyMoi.TabIndex = 7;
            this.btDangKyMoi.Text = "Đăng ký mới";
            this.btDangKyMoi.UseVisualStyleBackColor = true;
            this.btDangKyMoi.Click += new System.EventHandler(this.btDangKyMoi_Click);
            // 
            // chkDoiMatKhau
            // 
            this.chkDoiMatKhau.AutoSize = true;
            this.chkDoiMatKhau.Location = new System.Drawing.Point(140, 140);
            this.chkDoiMatKhau.Name = "chkDoiMatKhau";
            this.chkDoiMatKhau.Size = new System.Drawing.Size(90, 17);
            this.chkDoiMatKhau.TabIndex = 8;
            this.chkDoiMatKhau.Text = "Đổi mật khẩu";
            this.chkDoiMatKhau.UseVisualStyleBackColor = true;
            this.chkDoiMatKhau.CheckedChanged += new System.EventHandler(this.chkDoiMatKhau_CheckedChanged);
            // 
            // plDoiMatKhau
            // 
            this.plDoiMatKhau.Controls.Add(this.txtMatKhauCu);
            this.plDoiMatKhau.Controls.Add(this.txtMatKhauMoi);
            this.plDoiMatKhau.Controls.Add(this.txtRetypePass);
            this.plDoiMatKhau.Controls.Add(this.btGhiTaiKhoan);
            this.plDoiMatKhau.Location = new System.Drawing.Point(140, 163);
            this.plDoiMatKhau.Name = "plDoiMatKhau";
            this.plDoiMatKhau.Size = new System.Drawing.Size(310, 110);
            this.plDoiMatKhau.TabIndex = 9;
            this.plDoiMatKhau.Visible = false;
            // 
            // txtMatKhauCu
            // 
            this.txtMatKhauCu.Location = new System.Drawing.Point(3, 3);
            this.txtMatKhauCu.Name = "txtMatKhauCu";
            this.txtMatKhauCu.Size = new System.Drawing.Size(200, 20);
            this.txtMatKhauCu.TabIndex = 0;
            this.txtMatKhauCu.UseSystemPasswordChar = true;
            // 
            // txtMatKhauMoi
            // 
            this.txtMatKhauMoi.Location = new System.Drawing.Point(3, 29);
            this.txtMatKhauMoi.Name = "txtMatKhauMoi";
            this.txtMatKhauMoi.Size = new System.Drawing.Size(200, 20);
            this.txtMatKhauMoi.TabIndex = 1;
            this.txtMatKhauMoi.UseSystemPasswordChar = true;
            // 
            // txtRetypePass
            // 
            this.txtRetypePass.Location = new System.Drawing.Point(3, 55);
            this.txtRetypePass.Name = "txtRetypePass";
            this.txtRetypePass.Size = new System.Drawing.Size(200, 20);
            this.txtRetypePass.TabIndex = 2;
            this.txtRetypePass.UseSystemPasswordChar = true;
            // 
            // btGhiTaiKhoan
            // 
            this.btGhiTaiKhoan.Location = new System.Drawing.Point(3, 81);
            this.btGhiTaiKhoan.Name = "btGhiTaiKhoan";
            this.btGhiTaiKhoan.Size = new System.Drawing.Size(100, 25);
            this.btGhiTaiKhoan.TabIndex = 3;
            this.btGhiTaiKhoan.Text = "Ghi mật khẩu";
            this.btGhiTaiKhoan.UseVisualStyleBackColor = true;
            this.btGhiTaiKhoan.Click += new System.EventHandler(this.btGhiTaiKhoan_Click);
            // 
            // textBox3
            // 
            this.textBox3.Location = new System.Drawing.Point(140, 283);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new System.Drawing.Size(200, 20);
            this.textBox3.TabIndex = 10;
            this.textBox3.TextChanged += new System.EventHandler(this.textBox3_TextChanged);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(346, 281);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(100, 25);
            this.button2.TabIndex = 11;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // frmDeclaration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1366, 620);
            this.Controls.Add(this.tabControl1);
            this.KeyPreview = true;
            this.Name = "frmDeclaration";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Nộp tờ khai";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDeclaration_FormClosing);
            this.Load += new System.EventHandler(this.frmDeclaration_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmDeclaration_KeyUp);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.grbTKChuaNop.ResumeLayout(false);
            this.grbTKChuaNop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgDeclaration)).EndInit();
            this.grbTKChoKQ.ResumeLayout(false);
            this.grbTKChoKQ.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grvDanhSachChoPhanHoi)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.grbToKhaiHoanThanh.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtgDeclarationSend)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.grbDanhSachTkTuChoi.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtgDsTkTuChoi)).EndInit();
            this.tabPage4.ResumeLayout(false);
            this.grbDanhSachKetQua.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtgDeclarationGetData)).EndInit();
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.plDoiMatKhau.ResumeLayout(false);
            this.plDoiMatKhau.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox grbTKChuaNop;
        private System.Windows.Forms.DataGridView dtgDeclaration;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Label lbThongBaoToKhaiCu;
        private System.Windows.Forms.LinkLabel linkDangKyCKS;
        private System.Windows.Forms.Button btDinhKemPhuLuc;
        private System.Windows.Forms.Button btNopTrinhKy;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnView;
        private System.Windows.Forms.Button btnSign;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.Button btXoa;
        private System.Windows.Forms.GroupBox grbTKChoKQ;
        private System.Windows.Forms.DataGridView grvDanhSachChoPhanHoi;
        private System.Windows.Forms.LinkLabel linkLabel2;
        private System.Windows.Forms.Button btHuy;
        private System.Windows.Forms.Button btXemTkChoPhanHoi;
        private System.Windows.Forms.Button btnLayThongBao;
        private System.Windows.Forms.Button btnGet;
        private System.Windows.Forms.Button btDangKyTaiKhoan;
        private System.Windows.Forms.Button btVanBan;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Button btDong;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ComboBox cmbLoaiTK;
        private System.Windows.Forms.ComboBox cmbNam;
        private System.Windows.Forms.ComboBox cmbKy;
        private System.Windows.Forms.RadioButton rdbChoKQ;
        private System.Windows.Forms.RadioButton rdbHoanThanh;
        private System.Windows.Forms.Button btLoc;
        private System.Windows.Forms.GroupBox grbToKhaiHoanThanh;
        private System.Windows.Forms.DataGridView dtgDeclarationSend;
        private System.Windows.Forms.Button btnDetail;
        private System.Windows.Forms.Button btXemKetQuaTKHoanThanh;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.ComboBox cmbTypeTkRefuse;
        private System.Windows.Forms.ComboBox cmbNamTkRefuse;
        private System.Windows.Forms.ComboBox cmbKyTkRefuse;
        private System.Windows.Forms.Button btnLocTkRefuse;
        private System.Windows.Forms.GroupBox grbDanhSachTkTuChoi;
        private System.Windows.Forms.DataGridView dtgDsTkTuChoi;
        private System.Windows.Forms.Button btnXemTkTuChoi;
        private System.Windows.Forms.Button btnXemKquaTChoi;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.ComboBox cmbLoaiThongBao;
        private System.Windows.Forms.ComboBox cmbNamKQ;
        private System.Windows.Forms.ComboBox cmbKyKQ;
        private System.Windows.Forms.Button btLocKQ;
        private System.Windows.Forms.GroupBox grbDanhSachKetQua;
        private System.Windows.Forms.DataGridView dtgDeclarationGetData;
        private System.Windows.Forms.Button btnViewFileGet;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtTVANServiceUrl;
        private System.Windows.Forms.Button btKiemTraService;
        private System.Windows.Forms.TextBox txtTaiKhoan;
        private System.Windows.Forms.TextBox txtMatKhau;
        private System.Windows.Forms.CheckBox chkViewPdf;
        private System.Windows.Forms.Button btGhi;
        private System.Windows.Forms.Button btDangKyMoi;
        private System.Windows.Forms.CheckBox chkDoiMatKhau;
        private System.Windows.Forms.Panel plDoiMatKhau;
        private System.Windows.Forms.TextBox txtMatKhauCu;
        private System.Windows.Forms.TextBox txtMatKhauMoi;
        private System.Windows.Forms.TextBox txtRetypePass;
        private System.Windows.Forms.Button btGhiTaiKhoan;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.Button button2;
    }
}
