/*
 * Loads a taxpayer's declaration records from an XML database, one file per tax code, and binds
 * them into several sortable grids: unsent, waiting for a result, refused, completed, and returned
 * results. LoadData builds the database, result and log paths from app settings by putting the tax
 * code in place of the "MST" token, reads header details, and fills the filter combo boxes through
 * KhoiTaoDanhMuc. It then fills the grids through KhoiTaoDanhSachToKhai, and only after that
 * attaches the combo TextChanged handlers. Each grid loader clears the grid's rows, queries
 * TVANClientXmlDBUtility with a status filter, numbers the records through STT, and writes a count
 * into a group-box caption. Fields such as currentIndex, isInit, arrToKhaiKhacPhienBan and the
 * check-all flags are shared state that the loaders reset.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using ESignLibrary;
using System.Collections;
using System.Configuration;
using System.Security.Cryptography.X509Certificates;
using TSD.Util;

namespace ETASIgn
{
    public partial class frmDeclaration : Form
    {
        private System.ComponentModel.IContainer components = null;
        private string NgayUpdate = "01/08/2016";
        /// <summary>
        /// Compared by exact, case-sensitive string equality against the text typed in the F8
        /// dialog.
        /// </summary>
        public string secCode = "123321";

        /// <summary>
        /// Các id tờ khai được tạo ra từ phiên bản khác - dùng để thông báo cho user phải thực hiện khai thay thế
        /// </summary>
        ArrayList arrToKhaiKhacPhienBan = new ArrayList();

        /// <summary>
        /// Thông báo tài khoản không hợp lệ
        /// </summary>
        public string thongBaoTaiKhoanKoHopLe = "Tài khoản không hợp lệ." + Environment.NewLine +
                                                "Nếu bạn đã đăng ký tài khoản TVAN Thái Sơn, hãy kiểm tra email " + Environment.NewLine +
                                                "để nhận thông tin tài khoản.";

        /// <summary>
        /// Danh sách các file html tờ khai đã ký
        /// </summary>
        ArrayList arrSignedPDF = new ArrayList();

        public bool isNopTrinhKy = false;
        private bool isSentToHCM = false;
        string strSignKey = @"SOFTWARE\TSD\ETAX\ETAXVAR";
        string strValue = "PathPrint";
        /// <summary>
        /// InitializeComponent runs before MST is stored. LoadData later copies MST into
        /// frmMain.MSTDoanhNghiep and shuts the application down if it is empty.
        /// </summary>
        public frmDeclaration(string mst)
        {
            InitializeComponent();
            this.MST = mst;
        }
        private void frmDeclaration_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F8)
            {
                // F8 toggles support mode, but only when the typed code equals secCode. On a
                // match, the delete button's enabled state and IsObveDex both follow the new
                // visibility of btHuy, so all three always stay in step.
                SimpleInputDialog f = new SimpleInputDialog("Nhập mã bảo mật để mở/đóng chế độ hỗ trợ");
                f.ShowDialog();
                // Only an exact match toggles the mode. Any other input, including an empty one,
                // shows the error message and changes nothing.
                if (f.inputMessage.Equals(secCode))
                {
                    btHuy.Visible = !btHuy.Visible;
                    IsObveDex = btHuy.Visible;
                    btXoa.Enabled = IsObveDex;
                }
                else
                {
                    frmDeclaration.MsgBox("Mã bảo mật không đúng");
                }
            }
            // This runs on every key release, not just F8, so the REF column on all four grids is
            // kept in line with IsObveDex. Each grid is checked first because its column only
            // exists once data has been bound.
            if (dtgDeclaration.Columns.Contains("REF"))
                dtgDeclaration.Columns["REF"].Visible = IsObveDex;
            if (dtgDeclarationGetData.Columns.Contains("REF"))
                dtgDeclarationGetData.Columns["REF"].Visible = IsObveDex;
            if (dtgDsTkTuChoi.Columns.Contains("REF"))
                dtgDsTkTuChoi.Columns["REF"].Visible = IsObveDex;
            if (grvDanhSachChoPhanHoi.Columns.Contains("REF"))
                grvDanhSachChoPhanHoi.Columns["REF"].Visible = IsObveDex;
        }

        private void dtgDeclaration_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
        }

        /// <summary>
        /// Type and year changes both re-run the refused-list filter. The period combo's
        /// SelectedIndexChanged handler below does nothing; period changes reach the filter only
        /// through the TextChanged handler that LoadData attaches.
        /// </summary>
        private void cmbTypeTkRefuse_SelectedIndexChanged(object sender, EventArgs e)
        {
            DeclarationSendDataRefuseWithFilter();
        }

        private void cmbNamTkRefuse_SelectedIndexChanged(object sender, EventArgs e)
        {
            DeclarationSendDataRefuseWithFilter();
        }

        private void cmbKyTkRefuse_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void btnLocTkRefuse_Click(object sender, EventArgs e)
        {
            DeclarationSendDataRefuseWithFilter();
        }

        private void cmbKy_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void btnXemTkTuChoi_Click(object sender, EventArgs e)
        {
            // The cursor is reset after the try/catch, so it also returns to default when an
            // exception is reported through ErrorBox.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                XemTKHoanThanh(dtgDsTkTuChoi);
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi xem tờ khai hoàn thành");
            }
            this.Cursor = Cursors.Default;
        }

        private void btnXemKquaTChoi_Click(object sender, EventArgs e)
        {
            // Same cursor handling as the view button, but opens the result of the selected
            // refused declaration.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                XemKetQuaTKHoanThanh(dtgDsTkTuChoi);
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi xem tờ khai hoàn thành");
            }
            this.Cursor = Cursors.Default;
        }

        private void dtgDsTkTuChoi_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            // Every row is painted with black text each time, which overrides any row colour set
            // elsewhere for this grid.
            DataGridView grid = (DataGridView)sender;
            grid.Rows[e.RowIndex].DefaultCellStyle.ForeColor = Color.Black;
        }

        private void dtgDsTkTuChoi_Sorted(object sender, EventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            // Sorting moves rows, so DienSTT is applied again to the grid after each sort.
            DienSTT(grid);
        }

        private void dtgDsTkTuChoi_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 on the header row, so double-clicking a header opens nothing.
            if (e.RowIndex >= 0)
                XemKetQuaTKHoanThanh(dtgDsTkTuChoi);
        }

        private void btDinhKemPhuLuc_Click(object sender, EventArgs e)
        {
            try
            {
                frmDinhKemPhuLuc frm = new frmDinhKemPhuLuc();
                // Uses the first selected row. With no row selected, SelectedRows[0] throws, and
                // the catch below reports it.
                TVANClientXmlDB_File fileToKhai = TVANClientXmlDBUtility.GetFileFromGridRow(dtgDeclaration.Rows[dtgDeclaration.SelectedRows[0].Index]);
                if (fileToKhai != null)
                {
                    frm.fileToKhai = fileToKhai;
                    // Attachments are the files whose parent id equals the declaration's id.
                    SortedList listPhuLuc = TVANClientXmlDBUtility.GetFileFromParentID(xmlDatabasePath, fileToKhai.id);
                    for (int i = 0; i < listPhuLuc.Count; i++)
                    {
                        TVANClientXmlDB_File phuLuc = listPhuLuc.GetByIndex(i) as TVANClientXmlDB_File;
                        // Each child's type code puts it into one of two slots on the dialog. If
                        // several children fall into the same group, the last one in list order
                        // wins. Types not listed are ignored.
                        switch (phuLuc.type)
                        {
                            case "11":
                            case "12":
                            case "13":
                            case "14":
                            case "322":
                            case "328":
                            case "573":
                            case "579":
                                frm.phuLucBCTC = phuLuc;
                                break;
                            case "90":
                            case "91":
                            case "92":
                            case "93":
                            case "323":
                            case "327":
                            case "572":
                            case "578":
                                frm.phuLucCDTK = phuLuc;
                                break;
                        }
                    }
                    // ShowDialog blocks until the dialog closes, and only then is the unsent list
                    // reloaded.
                    frm.ShowDialog();
                    Declarationdata();
                }
                else
                {
                    TVANClientXmlDBUtility.MsgBox("Không tìm thấy tờ khai trong CSDL XML");
                }
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Khoi tao form dinh kem phu luc");
            }
        }

        private void dtgDeclaration_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        private void btnLayThongBao_Click(object sender, EventArgs e)
        {
            LayThongBao();
        }

        private void dtgDeclaration_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Backed by _mst; LoadData reads it once to set the company tax code.
        /// </summary>
        public string MST
        {
            get { return _mst; }
            set { _mst = value; }
        }

        #region Tờ khai gửi
        /// <summary>
        /// Thin wrappers that hand row-to-object mapping to TVANClientXmlDBUtility.
        /// </summary>
        private TVANClientXmlDB_File GetFileFromGridRow(DataGridViewRow r)
        {
            return TVANClientXmlDBUtility.GetFileFromGridRow(r);
        }

        #endregion

        #region Tờ khai nhận thông báo
        private TVANClientXmlDB_KetQua GetTraVeFromGridRow(DataGridViewRow r)
        {
            return TVANClientXmlDBUtility.GetTraVeFromGridRow(r);
        }
        #endregion

        private TVANClientXmlDB_File currentSentFile = null;
        private TVANClientXmlDB_KetQua currentResultFile = null;
        /// <summary>
        /// Row index to reselect after Declarationdata rebinds its grid. -1 means nothing is
        /// reselected.
        /// </summary>
        private int currentIndex = -1;
        /// <summary>
        /// Set to true for the whole rebuild in Declarationdata and cleared at its end.
        /// </summary>
        private bool isInit = true;
        X509Certificate2 card = null;
        int soTKDaChon = 0;
        String ChiCucThueName = "";
        String ChiCucThueCode = "";
        bool checkAllToSend = true;
        bool checkAllToGet = true;
        SortedList mangToKhaiGui = new SortedList();
        bool isFirstRun = true;
        private string thongBaoGui = "";

        private void Declarationdata()
        {
            // The flag is raised first and cleared last. An exception partway through leaves it
            // true.
            this.isInit = true;
            this.arrToKhaiKhacPhienBan = new ArrayList();
            this.checkAllToSend = true;
            // The count is taken before the loop, and row 0 is removed each time because the
            // collection shrinks after every removal.
            int soRc = this.dtgDeclaration.Rows.Count;
            for (int i = 0; i < soRc; i++)
                this.dtgDeclaration.Rows.RemoveAt(0);
            // The status argument is a condition fragment passed to GetDataFromXML. Here it keeps
            // values below '2' except '-3' and '-10'.
            SortedList listDeclaration = TVANClientXmlDBUtility.GetDataFromXML(frmDeclaration.xmlDatabasePath, "", "", "", "<'2' and status != '-3' and status != '-10'", "");
            MySortableBindingList<TVANClientXmlDB_File> valueToAdd = new MySortableBindingList<TVANClientXmlDB_File>();
            for (int i = 0; i < listDeclaration.Count; i++)
            {
                TVANClientXmlDB_File f = (TVANClientXmlDB_File)listDeclaration.GetByIndex(i);
                // Any record whose version differs from frmMain.Version has its id stored once.
                // LoadData warns the user when this list is non-empty.
                if (!f.version.Equals(frmMain.Version))
                    if (!this.arrToKhaiKhacPhienBan.Contains(f.id))
                        this.arrToKhaiKhacPhienBan.Add(f.id);
                // STT follows list order starting at 1, so the third record gets 3.
                f.STT = i + 1;

                // Records of type "200" or "201" start out checked.
                if ((f.type == "200") || (f.type == "201"))
                    f.Check = true;
                valueToAdd.Add(f);
            }
            this.dtgDeclaration.DataSource = valueToAdd;
            HieuChinhGiaoDienGridToKhai(this.dtgDeclaration);
            // Reselection example: if currentIndex is still in range, that row is used. If it
            // equals RowCount (5 rows before, the last removed, index 5, count 5), the new last
            // row, index 4, is chosen. Otherwise nothing is reselected.
            if (currentIndex >= 0 && currentIndex < dtgDeclaration.RowCount)
            {
                dtgDeclaration.Rows[currentIndex].Selected = true;
            }
            else if (dtgDeclaration.RowCount > 0 && currentIndex == dtgDeclaration.RowCount)
            {
                dtgDeclaration.Rows[currentIndex - 1].Selected = true;
            }
            // The caption uses the query count, which equals the number of rows bound.
            grbTKChuaNop.Text = string.Format("Danh sách tờ khai chưa nộp ({0})", listDeclaration.Count);
            isInit = false;
        }

        private void DeclarationWaitData()
        {
            this.checkAllToGet = true;
            int soRc = grvDanhSachChoPhanHoi.Rows.Count;
            for (int i = 0; i < soRc; i++)
                this.grvDanhSachChoPhanHoi.Rows.RemoveAt(0);
            // The status fragment here keeps records above 1 and below 10.
            SortedList listDeclaration = TVANClientXmlDBUtility.GetDataFromXML(frmDeclaration.xmlDatabasePath, "", "", "", ">1 and status <10", "");
            MySortableBindingList<TVANClientXmlDB_File> valueToAdd = new MySortableBindingList<TVANClientXmlDB_File>();
            for (int i = 0; i < listDeclaration.Count; i++)
            {
                TVANClientXmlDB_File f = (TVANClientXmlDB_File)listDeclaration.GetByIndex(i);
                f.STT = i + 1;
                // Each record costs one extra database lookup to count its responses.
                f.soPhanHoi = TVANClientXmlDBUtility.GetSoPhanHoi(frmDeclaration.xmlDatabasePath, f);
                valueToAdd.Add(f);
            }
            this.grvDanhSachChoPhanHoi.DataSource = valueToAdd;
            // After binding, column 0 of every row is set to true, so every waiting declaration
            // starts ticked, matching checkAllToGet being reset above.
            for (int i = 0; i < grvDanhSachChoPhanHoi.Rows.Count; i++)
            {
                this.grvDanhSachChoPhanHoi.Rows[i].Cells[0].Value = true;
            }
            HieuChinhGiaoDienGridToKhaiChoPhanHoi(this.grvDanhSachChoPhanHoi);
            grbTKChoKQ.Text = string.Format("Danh sách tờ khai chờ kết quả ({0})", listDeclaration.Count);
        }

        private void DeclarationSendData()
        {
            DeclarationSendDataWithFilter();
        }

        /// <summary>
        /// All five filter strings go to GetDataFromXML unchanged; an empty string is passed where
        /// no filter is wanted, as the callers here do.
        /// </summary>
        private void DeclarationSendData(string year, string period, string type, string status, string function)
        {
            int soRc = this.dtgDeclarationSend.Rows.Count;
            for (int i = 0; i < soRc; i++)
                this.dtgDeclarationSend.Rows.RemoveAt(0);
            SortedList listToKhaiHoanThanh = TVANClientXmlDBUtility.GetDataFromXML(frmDeclaration.xmlDatabasePath, year, period, type, status, function);
            MySortableBindingList<TVANClientXmlDB_File> valueToAdd = new MySortableBindingList<TVANClientXmlDB_File>();
            for (int i = 0; i < listToKhaiHoanThanh.Count; i++)
            {
                TVANClientXmlDB_File f = (TVANClientXmlDB_File)listToKhaiHoanThanh.GetByIndex(i);
                f.STT = i + 1;
                f.soPhanHoi = TVANClientXmlDBUtility.GetSoPhanHoi(frmDeclaration.xmlDatabasePath, f);
                // _status keeps the raw code, and status is overwritten with display text. '10'
                // shows as completed; any other code, such as '5', shows as waiting.
                if (f._status != "10")
                    f.status = "Tờ khai chờ kết quả";
                else
                    f.status = "Tờ khai đã hoàn thành";
                valueToAdd.Add(f);
            }

            this.dtgDeclarationSend.DataSource = valueToAdd;
            HieuChinhGiaoDienGridToKhaiHoanThanh(this.dtgDeclarationSend);
            grbToKhaiHoanThanh.Text = string.Format("Danh sách tờ khai hoàn thành ({0})", valueToAdd.Count);
        }

        /// <summary>
        /// Same steps as the completed-list loader, but bound to the refused grid and its caption.
        /// </summary>
        private void DeclarationSendDataRefuse(string year, string period, string type, string status, string function)
        {
            int soRc = this.dtgDsTkTuChoi.Rows.Count;
            for (int i = 0; i < soRc; i++)
                this.dtgDsTkTuChoi.Rows.RemoveAt(0);
            SortedList listToKhaiTuChoi = TVANClientXmlDBUtility.GetDataFromXML(frmDeclaration.xmlDatabasePath, year, period, type, status, function);
            MySortableBindingList<TVANClientXmlDB_File> valueToAdd = new MySortableBindingList<TVANClientXmlDB_File>();
            for (int i = 0; i < listToKhaiTuChoi.Count; i++)
            {
                TVANClientXmlDB_File f = (TVANClientXmlDB_File)listToKhaiTuChoi.GetByIndex(i);
                f.STT = i + 1;
                f.soPhanHoi = TVANClientXmlDBUtility.GetSoPhanHoi(frmDeclaration.xmlDatabasePath, f);
                if (f._status != "10")
                    f.status = "Tờ khai chờ kết quả";
                else
                    f.status = "Tờ khai đã hoàn thành";
                valueToAdd.Add(f);
            }

            this.dtgDsTkTuChoi.DataSource = valueToAdd;

            HieuChinhGiaoDienGridToKhaiHoanThanh(this.dtgDsTkTuChoi);
            grbDanhSachTkTuChoi.Text = string.Format("Danh sách tờ khai bị từ chối ({0})", valueToAdd.Count);
        }

        private void DeclarationGetData(string filePath, string year, string period, string type, string status, string function, string resultCode)
        {
            int soRc = dtgDeclarationGetData.Rows.Count;
            for (int i = 0; i < soRc; i++)
                dtgDeclarationGetData.Rows.RemoveAt(0);
            // Results are read from the filePath given by the caller, not always from
            // xmlDatabasePath.
            SortedList listDeclarationGetData = TVANClientXmlDBUtility.GetDataTraVeFromXML(filePath, year, period, type, status, function, resultCode);
            MySortableBindingList<TVANClientXmlDB_KetQua> valueToAdd = new MySortableBindingList<TVANClientXmlDB_KetQua>();
            for (int i = 0; i < listDeclarationGetData.Count; i++)
            {
                TVANClientXmlDB_KetQua f = (TVANClientXmlDB_KetQua)listDeclarationGetData.GetByIndex(i);
                f.STT = i + 1;
                // Adds the "v/v " prefix to sendFunction on each result object before binding.
                f.sendFunction = "v/v " + f.sendFunction;
                valueToAdd.Add(f);
            }
            this.dtgDeclarationGetData.DataSource = valueToAdd;
            HieuChinhGiaoDienGridKetQua(dtgDeclarationGetData);
            grbDanhSachKetQua.Text = string.Format("Danh sách kết quả ({0})", valueToAdd.Count);
        }

        private void DeclarationGetData()
        {
            // Default load: the result database path, no year, period, type, function or
            // result-code filter, and status above '2'.
            DeclarationGetData(frmDeclaration.xmlDatabasePath, "", "", "", ">'2'", "", "");
        }

        private void KhoiTaoDanhMuc()
        {
            ComboboxItem c = new ComboboxItem();
            c.Value = "G0";
            c.Text = "Tất cả";

            // Probes keys "G0" through "G(Count+4)" and adds only the keys found in
            // LoaiToKhai.HashTable. With 10 entries it checks G0 to G14, so keys outside that
            // range never appear. The same item object goes into both combos.
            for (int i = 0; i < LoaiToKhai.HashTable.Count + 5; i++)
            {
                c = new ComboboxItem();
                c.Value = "G" + i.ToString();
                if (LoaiToKhai.HashTable.ContainsKey(c.Value))
                {
                    c.Text = LoaiToKhai.HashTable[c.Value].ToString();
                    cmbTypeTkRefuse.Items.Add(c);
                    cmbLoaiTK.Items.Add(c);
                }
            }
            // Setting index 0 needs at least one matched key. With no matches, this line throws
            // and LoadData's catch handles it.
            cmbLoaiTK.SelectedIndex = 0;
            cmbTypeTkRefuse.SelectedIndex = 0;
            c = new ComboboxItem();
            c.Value = "0000";
            c.Text = "Tất cả";
            cmbLoaiThongBao.Items.Add(c);
            // Hashtable keys come out in hash order, so notice types after the "all" entry are not
            // sorted.
            foreach (object key in LoaiFunction.HashTable.Keys)
            {
                c = new ComboboxItem();
                c.Value = key;
                c.Text = LoaiFunction.HashTable[key].ToString();
                cmbLoaiThongBao.Items.Add(c);
            }
            cmbLoaiThongBao.SelectedIndex = 0;

            int year = DateTime.Now.Year;
            cmbNam.Items.Add("Tất cả");
            cmbNamTkRefuse.Items.Add("Tất cả");
            // Adds years from the current year downward and stops before 2010. The -500 bound only
            // caps the loop. The current year ends up at index 1, after "Tất cả".
            for (int i = 0; i > -500; i--)
            {
                if (year + i >= 2010)
                {
                    cmbNam.Items.Add(year + i);
                    cmbNamTkRefuse.Items.Add(year + i);
                }
                else
                {
                    break;
                }
            }
            cmbKy.Items.Add("Tất cả");
            cmbKy.Items.Add("Q1");
            cmbKy.Items.Add("Q2");
            cmbKy.Items.Add("Q3");
            cmbKy.Items.Add("Q4");
            cmbKyTkRefuse.Items.Add("Tất cả");
            cmbKyTkRefuse.Items.Add("Q1");
            cmbKyTkRefuse.Items.Add("Q2");
            cmbKyTkRefuse.Items.Add("Q3");
            cmbKyTkRefuse.Items.Add("Q4");
            // Months 1 to 9 are added as zero-padded strings and 10 to 12 as ints, so the list
            // mixes item types but always shows "01" to "12".
            for (int i = 1; i <= 12; i++)
            {
                if (i < 10)
                {
                    cmbKy.Items.Add("0" + i);
                    cmbKyTkRefuse.Items.Add("0" + i);
                }
                else
                {
                    cmbKy.Items.Add(i);
                    cmbKyTkRefuse.Items.Add(i);
                }
            }
            // Index 1 is the current year, so the year filters default to it and the period
            // filters default to "all".
            cmbNam.SelectedIndex = 1;
            cmbKy.SelectedIndex = 0;
            cmbNamTkRefuse.SelectedIndex = 1;
            cmbKyTkRefuse.SelectedIndex = 0;
            cmbNamKQ.Items.Add("Tất cả");

            for (int i = 0; i > -500; i--)
            {
                if (year + i >= 2010)
                    cmbNamKQ.Items.Add(year + i);
                else
                {
                    break;
                }
            }
            cmbKyKQ.Items.Add("Tất cả");
            cmbKyKQ.Items.Add("Q1");
            cmbKyKQ.Items.Add("Q2");
            cmbKyKQ.Items.Add("Q3");
            cmbKyKQ.Items.Add("Q4");
            for (int i = 1; i <= 12; i++)
            {
                if (i < 10)
                    cmbKyKQ.Items.Add("0" + i);
                else
                    cmbKyKQ.Items.Add(i);
            }
            // The results tab gets the same default: current year, all periods.
            cmbNamKQ.SelectedIndex = 1;
            cmbKyKQ.SelectedIndex = 0;
        }

        private void LoadData()
        {
            this.Cursor = Cursors.WaitCursor;
            // myApp and the registry base are set before the try, so the font steps after the
            // finally always have an object to use.
            frmDeclaration.myApp = new clsMyApp();
            frmDeclaration.reg.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            xmlLogPath = Application.StartupPath + @"\UserLog.xml";
            try
            {
                // The configured database path is relative and must contain "MST". DataFolderName
                // is everything before that token; for example, "Data\MST\db.xml" gives "Data\".
                // Without the token, IndexOf returns -1, Substring throws, and the catch reports
                // it.
                xmlDatabasePath = ConfigurationManager.AppSettings["xmlDatabasePath"];
                xmlKetQuaDatabasePath = Application.StartupPath + @"\" + ConfigurationManager.AppSettings["xmlKetQuaDatabasePath"];
                frmMain.MSTDoanhNghiep = this.MST;
                DataFolderName = xmlDatabasePath.Substring(0, xmlDatabasePath.IndexOf("MST"));
                xmlDatabasePath = Application.StartupPath + @"\" + xmlDatabasePath;
                // Application.Exit does not return from this method, so the return ends it here.
                if (frmMain.MSTDoanhNghiep.Length == 0)
                {
                    TVANClientXmlDBUtility.MsgBox("Chua truyen vao ma so thue");
                    Application.Exit();
                    return;
                }
                // Every "MST" in the path becomes the tax code.
                xmlDatabasePath = xmlDatabasePath.Replace("MST", frmMain.MSTDoanhNghiep);
                if (!File.Exists(xmlDatabasePath))
                {
                    // A missing database file is created. If creation fails, the method returns
                    // early and skips the rest of setup, including the font and title steps after
                    // finally.
                    bool isCreate = TVANClientXmlDBUtility.CreateDataXml(xmlDatabasePath);
                    if (!isCreate)
                    {
                        TVANClientXmlDBUtility.MsgBox("Không tìm thấy file dữ liệu " + xmlDatabasePath + "!");
                        return;
                    }
                }
                // Moves the log path next to the database, replacing the startup-folder default
                // set above.
                xmlLogPath = new FileInfo(xmlDatabasePath).DirectoryName + @"\UserLog.xml";
                xmlKetQuaDatabasePath = xmlKetQuaDatabasePath.Replace("MST", frmMain.MSTDoanhNghiep);

                FileInfo fileInfo = new FileInfo(xmlDatabasePath);
                // Company name, email and agent details come from Header_01.xml in the database
                // folder. Email, TenDaiLy and MaDaiLy are filled through ref.
                frmMain.TenDoanhNghiep = TVANClientXmlDBUtility.GetTenDoanhNghiep(fileInfo.Directory.FullName + "\\Header_01.xml",ref frmMain.Email);            
                TVANClientXmlDBUtility.GetThongTinDaiLy(fileInfo.Directory.FullName + "\\Header_01.xml", ref frmMain.TenDaiLy, ref frmMain.MaDaiLy);
                // The subkey uses the agent code in agent mode and the tax code otherwise. It is
                // set before LoadConfig runs.
                reg.SubKey = "SOFTWARE\\" + Application.ProductName.ToUpper() + "\\" + (IsDaiLy ? frmMain.MaDaiLy : frmMain.MSTDoanhNghiep);
                LoadConfig();
                this.KhoiTaoDanhMuc();

                // The grids load only after every filter combo has been filled and given its
                // selected index.
                this.KhoiTaoDanhSachToKhai();

                // These handlers are attached only after the combos are filled and selected, so
                // setting the initial indexes does not fire them. Year and period combos on each
                // tab share one handler.
                this.cmbLoaiThongBao.SelectedIndexChanged += new System.EventHandler(this.cmbLoaiThongBao_SelectedIndexChanged);
                this.cmbKyKQ.TextChanged += new EventHandler(this.cmbNamKQ_TextChanged);
                this.cmbNamKQ.TextChanged += new EventHandler(this.cmbNamKQ_TextChanged);
                this.cmbNam.TextChanged += new EventHandler(this.cmbNam_TextChanged);
                this.cmbKy.TextChanged += new EventHandler(this.cmbNam_TextChanged);
                this.cmbNamTkRefuse.TextChanged += new EventHandler(this.cmbNamTkRefuse_TextChanged);
                this.cmbKyTkRefuse.TextChanged += new EventHandler(this.cmbNamTkRefuse_TextChanged);
                // With no stored account name, the change-password option is disabled.
                if (frmMain.TaiKhoan.Length == 0)
                {
                    chkDoiMatKhau.Enabled = false;
                }
                this.btGhi.Enabled = false;
                // Declarationdata, called through KhoiTaoDanhSachToKhai, has filled this list by
                // now.
                if (this.arrToKhaiKhacPhienBan.Count > 0)
                {
                    TVANClientXmlDBUtility.MsgBox("Một số tờ khai của bạn được tạo từ phiên bản cũ (màu vàng)," + Environment.NewLine +
                            "bạn cần lập lại tờ khai để phù hợp với mẫu tờ khai " + Environment.NewLine +
                            "hiện hành của cơ quan thuế.");
                    this.lbThongBaoToKhaiCu.Visible = true;
                }
                // chuaCoChuKySo is true when Windows holds no certificates. The non-short-circuit &
                // still calls isHasFileSigned either way.
                bool chuaCoChuKySo = ESign.NumberOfWindowCertificate() == 0;
                if (chuaCoChuKySo & !TVANClientXmlDBUtility.isHasFileSigned(xmlDatabasePath))
                    this.linkDangKyCKS.Visible = true;
            }
            catch(Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi khi khởi tạo form nộp tờ khai."); 
                this.Close(); 
            }
            finally { this.Cursor = Cursors.Default; }
            // This step is reached after the catch path too, but not after the early returns above.
            frmDeclaration.myApp.checkFont();
            frmDeclaration.myApp.SetTitleFont(this, false);
            // This Form is used only to build caption text and run it through SetTitleFont. Its
            // Text is then copied into the static title and message used by the certificate
            // picker.
            Form f = new Form();
            f.Text = "Danh sách chữ ký số" + (isTest ? " - Chế độ khai thử" : "");
            frmDeclaration.myApp.SetTitleFont(f, false);
            frmDeclaration.title = f.Text;

            f.Text = "Hãy chọn một chữ ký số" + (isTest ? " (chữ ký trong chế độ khai thử không có giá trị pháp lý):" : ":");
            frmDeclaration.message = f.Text;
        }

        private void KhoiTaoDanhSachToKhai()
        {
            this.Declarationdata();
            DeclarationSendDataRefuseWithFilter();
            this.DeclarationWaitData();
        }

        private bool Ky(string status, string filePath, string id, string Ref, string fileType, string tenTK)
        {
            return TVANClientXmlDBUtility.Ky(xmlDatabasePath, card, status, filePath, id, Ref, fileType, tenTK);
        }

        private bool NhapTaiKhoanGiaoDich()
        {
            return TVANClientXmlDBUtility.NhapTaiKhoanGiaoDich();
        }
        private int isGuiToDangKy(SortedList ar)
        {
            int ct = 0;
            for (int i = 0; i < ar.Count; i++)
            {
                TVANClientXmlDB_File f = TVANClientXmlDBUtility.GetFileFromID(xmlDatabasePath, ar.GetKey(i).ToString());
                if (f.sendType == "G12;200")
                    if (ct == 2)
                        ct = 3;
                    else ct = 1;
                if (f.sendType == "G12;201")
                    if (ct == 1)
                        ct = 3;
                    else ct = 2;
                if (ct == 3)
                    return ct;
            }
            return ct;
        }
        private int isGuiToDangKy_DLT(SortedList ar)
        {
            int ct = 0;
            for (int i = 0; i < ar.Count; i++)
            {
                TVANClientXmlDB_File f = TVANClientXmlDBUtility.GetFileFromID(xmlDatabasePath, ar.GetKey(i).ToString());
                if (f.sendType == "G12;210")
                    ct = 1;
            }
            return ct;
        }

        #region Tạo TVANService
        private TVAN.TVANService CreateTVANService()
        {
            return TVANClientXmlDBUtility.CreateTVANService(TVANUrl);
        }
        #endregion

        #region GỬI TỜ KHAI THƯỜNG
        private void GuiToKhai(SortedList mangTKGui, ref int soTKHoanThanh)
        {
            GuiToKhai(mangTKGui, ref soTKHoanThanh, 0);
        }
        #endregion

    }
}
