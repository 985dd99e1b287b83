/*
 * Keeps two XML-backed lists for one MST, hồ sơ in HoSo.xml and văn bản in VanBan.xml, and lets
 * the user add, view, sign, send and delete their entries. The paths stay empty until SetMST fills
 * dataFolder, hoSoPath and vanBanPath, creates any missing XML file and binds the grids through
 * LoadData. Adding copies the chosen files into a per-record REF folder and appends a record,
 * while signing, sending and deleting each look the record up again by id. Gui builds one message
 * from the stored files, calls the service in a retry loop and saves the reply as a receipt beside
 * the record's main file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Xml;
using TSD.Util;
using TVAN.DataAccess.Entity;

namespace ETASIgn
{
    /// <summary>
    /// Hồ sơ (function 20) and văn bản (function 21) of one MST: HoSo.xml and VanBan.xml in the MST's
    /// data folder, the files copied under HoSo\REF or VanBan\REF there. Stored paths begin with "\".
    /// </summary>
    public partial class frmHoSo : Form
    {
        /// <summary>
        /// Set by the constructor and by SetMST; sent as FROM_MSG and stored as userCreate and
        /// userEdit on new records.
        /// </summary>
        private string mst = "";
        /// <summary>
        /// toCode and toName are copied into every record built by TaoBanGhi.
        /// </summary>
        private string toCode = "";
        private string toName = "";
        /// <summary>
        /// Relative to Application.StartupPath and starting with a backslash, so StartupPath +
        /// dataFolder is a full folder path; every stored filePath and DuongDan is built from it.
        /// </summary>
        public string dataFolder = "";
        public string hoSoPath = "";
        public string vanBanPath = "";
        /// <summary>
        /// Content text of the last service reply; Gui clears it first, and btnNop_Click shows it
        /// after a successful send.
        /// </summary>
        public string ketQuaGui = "";

        /// <summary>
        /// Only stores the MST details; the paths stay empty until SetMST runs.
        /// </summary>
        public frmHoSo(string mst, string toCode, string toName)
        {
            InitializeComponent();
            // Creates the shared clsMyApp if none exists yet, because frmHoSo_Load and
            // btnXoa_Click call it.
            if (frmDeclaration.myApp == null) frmDeclaration.myApp = new clsMyApp();
            this.mst = mst;
            this.toCode = toCode;
            this.toName = toName;
        }

        public void SetMST(string mst, string toCode, string toName)
        {
            this.mst = mst;
            this.toCode = toCode;
            this.toName = toName;
            // Every "MST" in the setting is replaced. If the setting were "Data\MST\db.xml" and
            // mst "0101", db is "Data\0101\db.xml" and dataFolder becomes "\Data\0101", keeping
            // only the folder.
            string db = ConfigurationManager.AppSettings["xmlDatabasePath"].Replace("MST", mst);
            dataFolder = "\\" + db.Substring(0, db.LastIndexOf('\\'));
            hoSoPath = Application.StartupPath + dataFolder + "\\HoSo.xml";
            vanBanPath = Application.StartupPath + dataFolder + "\\VanBan.xml";
            // Missing XML files are created up front, so the reads in LoadData and the later
            // appends find a file.
            if (!File.Exists(hoSoPath)) TVANClientXmlDBUtility.CreateDataHoSoXml(hoSoPath);
            if (!File.Exists(vanBanPath)) TVANClientXmlDBUtility.CreateDataVanBanXml(vanBanPath);
            this.Text = "Nộp hồ sơ, văn bản - " + mst + " - " + toName;
            LoadData();
        }

        private void frmHoSo_Load(object sender, EventArgs e)
        {
            frmDeclaration.myApp.SetTitleFont(this, true);
        }

        #region Danh sách
        /// <summary>
        /// Rebinds both grids from fresh reads with empty filters, then refreshes the attachment
        /// grid for whatever row is now current in dgvHoSo.
        /// </summary>
        public void LoadData()
        {
            dgvHoSo.DataSource = DanhSach(TVANClientXmlDBUtility.GetHoSoFromXML(hoSoPath, "", ""));
            dgvVanBan.DataSource = DanhSach(TVANClientXmlDBUtility.GetVanBanFromXML(vanBanPath, "", "", "", ""));
            LoadDinhKem();
        }

        /// <summary>
        /// Copies the SortedList values into a List in sorted key order so the grid can bind to it;
        /// a value of any other type makes the cast throw.
        /// </summary>
        private static List<TVANClientXmlDB_File> DanhSach(SortedList ar)
        {
            List<TVANClientXmlDB_File> list = new List<TVANClientXmlDB_File>();
            foreach (DictionaryEntry item in ar) list.Add((TVANClientXmlDB_File)item.Value);
            return list;
        }

        private void LoadDinhKem()
        {
            // With no current row the attachment grid is cleared by binding null.
            TVANClientXmlDB_File f = Chon(dgvHoSo);
            dgvDinhKem.DataSource = f == null ? null : TVANClientXmlDBUtility.GetFileDinhKemHoSo(hoSoPath, f.id);
        }

        private static TVANClientXmlDB_File Chon(DataGridView g)
        {
            // Returns null when no row is current or the row is not bound to a
            // TVANClientXmlDB_File.
            return g.CurrentRow == null ? null : g.CurrentRow.DataBoundItem as TVANClientXmlDB_File;
        }

        /// <summary>
        /// Decides between hồ sơ and văn bản for every button handler; any tab other than tabHoSo
        /// counts as văn bản.
        /// </summary>
        private bool isHoSo
        {
            get { return tabMain.SelectedTab == tabHoSo; }
        }
        #endregion

        #region Thêm
        /// <summary>
        /// files[0] becomes the main file and files[1..] become attachments, all copied into one
        /// REF folder. With a.pdf and b.xlsx, filePath ends in "\HoSo\&lt;REF&gt;\a.pdf" and one
        /// attachment gets LoaiFile "1". An empty array throws at files[0] before anything is
        /// written.
        /// </summary>
        public string ThemHoSo(string ten, string[] files)
        {
            TVANClientXmlDB_File f = TaoBanGhi(ten, "20");
            // The id is taken before AppendFileToDataXMLHoSo writes the record, so the id returned
            // is the one stored.
            f.id = TVANClientXmlDBUtility.GetMaxHoSoID(hoSoPath).ToString();
            // The new Guid gives each record its own folder, so files with the same name in
            // different records do not collide; XoaThuMuc later removes this folder whole.
            string folder = dataFolder + "\\HoSo\\" + f.REF;
            f.filePath = SaoChep(files[0], folder);
            f.fileType = LoaiFile(files[0]);
            List<TVANClientXmlDB_FileHoSoDinhKem> dinhKem = new List<TVANClientXmlDB_FileHoSoDinhKem>();
            for (int i = 1; i < files.Length; i++)
            {
                TVANClientXmlDB_FileHoSoDinhKem d = new TVANClientXmlDB_FileHoSoDinhKem();
                d.TenFile = Path.GetFileName(files[i]);
                d.TenGoc = files[i];
                // Size in bytes of the source file as text, read from the original before the
                // copy.
                d.DungLuong = new FileInfo(files[i]).Length.ToString();
                d.DuongDan = SaoChep(files[i], folder);
                d.IsSign = "0";
                d.LoaiFile = LoaiFile(files[i]);
                dinhKem.Add(d);
            }
            TVANClientXmlDBUtility.AppendFileToDataXMLHoSo(hoSoPath, f, dinhKem);
            return f.id;
        }

        /// <summary>
        /// A văn bản has a single file and no attachments; otherwise it follows the same steps as
        /// ThemHoSo.
        /// </summary>
        public string ThemVanBan(string ten, string file)
        {
            TVANClientXmlDB_File f = TaoBanGhi(ten, "21");
            f.id = TVANClientXmlDBUtility.GetMaxVanBanID(vanBanPath).ToString();
            f.filePath = SaoChep(file, dataFolder + "\\VanBan\\" + f.REF);
            f.fileType = LoaiFile(file);
            TVANClientXmlDBUtility.AppendFileToDataXMLVanBan(vanBanPath, f);
            return f.id;
        }

        /// <summary>
        /// Builds the shared fields of a new record that is not yet signed or sent: isSign and
        /// status start at "0", function fills both type and sendFunction, and isVanBan is "1" only
        /// for "21". Period and year come from today, so a date in March gives period "03".
        /// </summary>
        private TVANClientXmlDB_File TaoBanGhi(string ten, string function)
        {
            DateTime now = DateTime.Now;
            TVANClientXmlDB_File f = new TVANClientXmlDB_File();
            f.idParent = "";
            f.REF = Guid.NewGuid().ToString();
            f.sendType = "G10";
            f.type = function;
            f.sendFunction = function;
            f.name = ten.Trim();
            f.soCongVan = "";
            f.toCode = toCode;
            f.toName = toName;
            f.period = now.ToString("MM");
            f.year = now.Year.ToString();
            f.xmlName = f.xmlPath = f.pdfName = f.dateSign = f.ghiChu = f.loaiToKhai = "";
            f.isSign = "0";
            f.status = "0";
            f.dateCreate = f.ngayKeKhai = now;
            // The invariant culture keeps "/" as the separator in dateEdit, whatever the machine's
            // regional settings.
            f.dateEdit = now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            f.userCreate = f.userEdit = mst;
            f.isVanBan = function == "21" ? "1" : "0";
            f.lanKeKhai = "1";
            return f;
        }

        /// <summary>
        /// Creates the folder if needed, copies the file in and overwrites any file of the same
        /// name, then returns the path relative to StartupPath. Two sources with the same file name
        /// in one record therefore leave a single copy.
        /// </summary>
        private static string SaoChep(string file, string folder)
        {
            Directory.CreateDirectory(Application.StartupPath + folder);
            string rel = folder + "\\" + Path.GetFileName(file);
            File.Copy(file, Application.StartupPath + rel, true);
            return rel;
        }

        /// <summary>
        /// The extension is upper-cased, so "Report.Docx" gives "2"; an extension not listed gives
        /// "". Gui reuses this for the TYPE of each file it sends.
        /// </summary>
        private static string LoaiFile(string file)
        {
            string ext = Path.GetExtension(file).ToUpper();
            if (ext == ".PDF") return "0";
            if (ext == ".XLSX" || ext == ".XLS") return "1";
            if (ext == ".DOCX" || ext == ".DOC") return "2";
            if (ext == ".XML") return "3";
            return "";
        }
        #endregion

        #region Xem
        /// <summary>
        /// An unknown id does nothing; otherwise the stored relative path is joined to StartupPath
        /// and opened.
        /// </summary>
        public void XemHoSo(string id)
        {
            TVANClientXmlDB_File f = TVANClientXmlDBUtility.GetHoSoFromID(hoSoPath, id);
            if (f != null) TVANClientXmlDBUtility.ViewFile(Application.StartupPath + f.filePath, f.fileType);
        }

        public void XemVanBan(string id)
        {
            TVANClientXmlDB_File f = TVANClientXmlDBUtility.GetVanBanFromXMLByID(vanBanPath, id);
            if (f != null) TVANClientXmlDBUtility.ViewFile(Application.StartupPath + f.filePath, f.fileType);
        }

        public void XemDinhKem(TVANClientXmlDB_FileHoSoDinhKem d)
        {
            TVANClientXmlDBUtility.ViewFile(Application.StartupPath + d.DuongDan, d.LoaiFile);
        }

        /// <summary>
        /// An empty path means no receipt has been saved yet; a message is shown instead of the
        /// viewer.
        /// </summary>
        public void XemXacNhan(bool hoSo, string id)
        {
            string path = hoSo ? TVANClientXmlDBUtility.GetFileXacNhan(hoSoPath, id) : TVANClientXmlDBUtility.GetFileXacNhanVanBan(vanBanPath, id);
            if (path.Length == 0)
            {
                TVANClientXmlDBUtility.MsgBox("Chưa có xác nhận của TVAN");
                return;
            }
            new frmViewXml(Application.StartupPath + path).ShowDialog();
        }
        #endregion

        #region Ký
        public bool KyHoSo(string id, X509Certificate2 card)
        {
            return TVANClientXmlDBUtility.KyHoSo(hoSoPath, Application.StartupPath, card, id);
        }

        /// <summary>
        /// Looks the record up first because KyVanBan needs its status, full file path, id, REF and
        /// file type; an unknown id returns false without signing.
        /// </summary>
        public bool KyVanBan(string id, X509Certificate2 card)
        {
            TVANClientXmlDB_File f = TVANClientXmlDBUtility.GetVanBanFromXMLByID(vanBanPath, id);
            if (f == null) return false;
            return TVANClientXmlDBUtility.KyVanBan(vanBanPath, card, f._status, Application.StartupPath + f.filePath, f.id, f.REF, f.fileType);
        }
        #endregion

        #region Nộp
        /// <summary>
        /// The main file goes first in the list so that Gui sends it compressed as the file
        /// content; the attachments follow. The receipt, status "2" and ngayKeKhai are written only
        /// after Gui returns a path, so a null from Gui leaves the record unchanged.
        /// </summary>
        public bool GuiHoSo(string id)
        {
            TVANClientXmlDB_File f = TVANClientXmlDBUtility.GetHoSoFromID(hoSoPath, id);
            if (f == null) return false;
            List<string> files = new List<string>();
            files.Add(f.filePath);
            foreach (TVANClientXmlDB_FileHoSoDinhKem d in TVANClientXmlDBUtility.GetFileDinhKemHoSo(hoSoPath, id)) files.Add(d.DuongDan);
            string xacNhan = Gui(f, files);
            if (xacNhan == null) return false;
            TVANClientXmlDBUtility.DinhKemFileXacNhan(hoSoPath, id, xacNhan);
            TVANClientXmlDBUtility.UpdateStatusHoSoFromXMLByID(hoSoPath, id, "2");
            TVANClientXmlDBUtility.UpdateNodeFromHoSoXMLByRef(hoSoPath, f.REF, "ngayKeKhai", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>
        /// Same steps as GuiHoSo, using the single file of the văn bản and the VanBan.xml update
        /// methods.
        /// </summary>
        public bool GuiVanBan(string id)
        {
            TVANClientXmlDB_File f = TVANClientXmlDBUtility.GetVanBanFromXMLByID(vanBanPath, id);
            if (f == null) return false;
            string xacNhan = Gui(f, new List<string> { f.filePath });
            if (xacNhan == null) return false;
            TVANClientXmlDBUtility.DinhKemFileXacNhanVanBan(vanBanPath, id, xacNhan);
            TVANClientXmlDBUtility.UpdateStatusVanBanFromXMLByID(vanBanPath, id, "2");
            TVANClientXmlDBUtility.UpdateNgayKeKhaiVanBanFromXMLByID(vanBanPath, id, DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>
        /// Sends the record (function 20 or 21, every file in ListFile, the first one also as the
        /// compressed file content) and confirms it. Returns the stored receipt path, or null.
        /// </summary>
        private string Gui(TVANClientXmlDB_File f, List<string> files)
        {
            // Cleared first so that a failed send does not leave an earlier reply behind.
            ketQuaGui = "";
            // A record whose _isSign is not "1" is refused before any account prompt or network
            // call.
            if (f._isSign != "1")
            {
                TVANClientXmlDBUtility.MsgBox("[" + f.name + "] chưa được ký");
                return null;
            }
            // With no stored account the user is asked for one; if that prompt returns false, the
            // send ends.
            if (frmMain.TaiKhoan.Length == 0 && !TVANClientXmlDBUtility.NhapTaiKhoanGiaoDich()) return null;
            // The service URL falls back to the application setting while it is empty.
            if (frmDeclaration.TVANUrl == "")
                frmDeclaration.TVANUrl = Properties.Settings.Default.ETAXSign_TVAN_TVANService;

            MSG_Info msg = new MSG_Info();
            msg.MSG_FUNCTION = f.sendFunction;
            msg.MSG_TYPE = f.sendType;
            msg.FROM_MSG = mst;
            msg.TO_MSG = f.toCode;
            msg.MSGID = msg.REF = f.REF;
            msg.NGAY_KB = DateTime.Now;
            msg.TRANG_THAI = 1;
            msg.MSG_NAME = f.name;
            msg.MSG_YEAR = int.Parse(f.year);
            msg.MSG_PERIOD = f.period;
            msg.ListFile = new List<NoiDungToKhai_Info>();
            // fileChinh keeps the bytes of the first path only and is compressed for SendMsg;
            // every path, the first one included, is also sent as base64 in ListFile.
            byte[] fileChinh = null;
            foreach (string rel in files)
            {
                byte[] b = File.ReadAllBytes(Application.StartupPath + rel);
                if (fileChinh == null) fileChinh = b;
                NoiDungToKhai_Info noiDung = new NoiDungToKhai_Info();
                noiDung.MSGID = Path.GetFileName(rel);
                noiDung.TYPE = LoaiFile(rel);
                noiDung.NOI_DUNG = Convert.ToBase64String(b);
                noiDung.CERT = "";
                msg.ListFile.Add(noiDung);
            }

            // The loop repeats only when the reply reports an invalid login and the user enters a
            // new account; every other outcome returns from inside the loop.
            while (true)
            {
                string ketQua = "";
                // Starts at 1 so that a ConfirmMsg that throws or never runs does not count as
                // success.
                int errorCode = 1;
                try
                {
                    TVAN.TVANService ws = TVANClientXmlDBUtility.CreateTVANService(frmDeclaration.TVANUrl);
                    if (ws == null) return null;
                    ketQua = ws.SendMsg(msg.ToXmlString(), frmMain.TaiKhoan, frmMain.MatKhau, ObveDex.Compression.Compress(fileChinh), 1);
                    errorCode = ws.ConfirmMsg(msg.MSGID, frmMain.TaiKhoan, frmMain.MatKhau);
                }
                catch (Exception err)
                {
                    // If SendMsg threw, ketQua stays empty and the check below reports that the
                    // service could not be reached; if only ConfirmMsg threw, errorCode stays 1.
                    TVANClientXmlDBUtility.ErrorBox(err, "Lỗi gọi server TVAN");
                }
                if (ketQua.Length == 0)
                {
                    TVANClientXmlDBUtility.MsgBox("Không kết nối được với service của TVAN.");
                    return null;
                }
                XmlDocument doc = new XmlDocument();
                // Escaped angle brackets are turned back into markup before parsing, so an
                // envelope returned as escaped text still loads as XML.
                doc.LoadXml(ketQua.Replace("&gt;", ">").Replace("&lt;", "<"));
                ketQuaGui = doc.SelectSingleNode("Envelope/Body/Content").InnerText;
                // Success needs both the reply type ";100" and errorCode 0 from ConfirmMsg.
                if (doc.SelectSingleNode("Envelope/Header/Subject/type").InnerText == ";100" && errorCode == 0)
                {
                    // The receipt goes beside the main file. For example, "\D\HoSo\<REF>\a.pdf"
                    // gives "\D\HoSo\<REF>\XacNhan_<REF>.xml", inside the folder that XoaThuMuc
                    // removes.
                    string xacNhan = f.filePath.Substring(0, f.filePath.LastIndexOf('\\')) + "\\XacNhan_" + f.REF + ".xml";
                    doc.Save(Application.StartupPath + xacNhan);
                    return xacNhan;
                }
                TVANClientXmlDBUtility.MsgBox(ketQuaGui);
                if (!ketQuaGui.Contains("Tài khoản đăng nhập không hợp lệ") || !TVANClientXmlDBUtility.NhapTaiKhoanGiaoDich()) return null;
            }
        }
        #endregion

        #region Xóa
        /// <summary>
        /// The record is read first because its filePath locates the folder, and the folder is
        /// removed only if the XML delete reports success.
        /// </summary>
        public bool XoaHoSo(string id)
        {
            TVANClientXmlDB_File f = TVANClientXmlDBUtility.GetHoSoFromID(hoSoPath, id);
            if (f == null || !TVANClientXmlDBUtility.XoaHoSo(hoSoPath, id)) return false;
            XoaThuMuc(f.filePath);
            return true;
        }

        public bool XoaVanBan(string id)
        {
            TVANClientXmlDB_File f = TVANClientXmlDBUtility.GetVanBanFromXMLByID(vanBanPath, id);
            if (f == null || !TVANClientXmlDBUtility.XoaVanBan(vanBanPath, id)) return false;
            XoaThuMuc(f.filePath);
            return true;
        }

        /// <summary>
        /// Deletes the whole folder of the main file, together with its attachments and receipt.
        /// For example, "\D\VanBan\&lt;REF&gt;\x.pdf" removes StartupPath +
        /// "\D\VanBan\&lt;REF&gt;".
        /// </summary>
        private static void XoaThuMuc(string filePath)
        {
            string dir = Application.StartupPath + filePath.Substring(0, filePath.LastIndexOf('\\'));
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }
        #endregion

        #region Sự kiện
        /// <summary>
        /// A name is required before the file dialog opens. Hồ sơ allow several files, with the
        /// first entry of FileNames taken as the main file; văn bản allow one file.
        /// </summary>
        private void btnThem_Click(object sender, EventArgs e)
        {
            if (txtTen.Text.Trim().Length == 0)
            {
                TVANClientXmlDBUtility.MsgBox("Bạn phải nhập tên " + (isHoSo ? "hồ sơ" : "văn bản"));
                return;
            }
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Multiselect = isHoSo;
            dlg.Filter = "PDF, Excel, Word (*.pdf;*.xlsx;*.docx)|*.pdf;*.xlsx;*.docx|Tất cả (*.*)|*.*";
            if (dlg.ShowDialog() != DialogResult.OK) return;
            try
            {
                if (isHoSo) ThemHoSo(txtTen.Text, dlg.FileNames);
                else ThemVanBan(txtTen.Text, dlg.FileName);
                // The name box is cleared only after a successful add.
                txtTen.Text = "";
                LoadData();
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi thêm " + (isHoSo ? "hồ sơ" : "văn bản"));
            }
        }

        private void btnXem_Click(object sender, EventArgs e)
        {
            TVANClientXmlDB_File f = Chon(isHoSo ? dgvHoSo : dgvVanBan);
            if (f == null) return;
            if (isHoSo) XemHoSo(f.id);
            else XemVanBan(f.id);
        }

        /// <summary>
        /// RowIndex is -1 on the header, so header double-clicks are ignored. Both dgvHoSo and
        /// dgvVanBan share this handler, which follows the active tab rather than the grid that was
        /// clicked.
        /// </summary>
        private void dgv_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0) btnXem_Click(sender, e);
        }

        private void dgvDinhKem_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0) XemDinhKem(dgvDinhKem.Rows[e.RowIndex].DataBoundItem as TVANClientXmlDB_FileHoSoDinhKem);
        }

        /// <summary>
        /// Keeps the attachment grid in step with the selected hồ sơ.
        /// </summary>
        private void dgvHoSo_SelectionChanged(object sender, EventArgs e)
        {
            LoadDinhKem();
        }

        private void btnKy_Click(object sender, EventArgs e)
        {
            TVANClientXmlDB_File f = Chon(isHoSo ? dgvHoSo : dgvVanBan);
            if (f == null) return;
            // The title and prompt fall back to fixed texts when frmDeclaration leaves them null;
            // a null certificate stops the handler before signing.
            X509Certificate2 card = ESignLibrary.ESign.GetCertificate(this.Handle, frmDeclaration.title ?? "Danh sách chữ ký số", frmDeclaration.message ?? "Hãy chọn một chữ ký số");
            if (card == null) return;
            bool ok = isHoSo ? KyHoSo(f.id, card) : KyVanBan(f.id, card);
            TVANClientXmlDBUtility.MsgBox(ok ? "Ký thành công" : "Ký không thành công [" + f.name + "]");
            // Reloads so the grid shows the new isSign and dateSign values.
            LoadData();
        }

        private void btnNop_Click(object sender, EventArgs e)
        {
            TVANClientXmlDB_File f = Chon(isHoSo ? dgvHoSo : dgvVanBan);
            if (f == null) return;
            try
            {
                // ketQuaGui is shown only when the send succeeded.
                if (isHoSo ? GuiHoSo(f.id) : GuiVanBan(f.id)) TVANClientXmlDBUtility.MsgBox(ketQuaGui);
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi nộp [" + f.name + "]");
            }
            // Reloads even after an error, so any status that changed before the failure is shown.
            LoadData();
        }

        private void btnXemXacNhan_Click(object sender, EventArgs e)
        {
            TVANClientXmlDB_File f = Chon(isHoSo ? dgvHoSo : dgvVanBan);
            if (f != null) XemXacNhan(isHoSo, f.id);
        }

        private void btnXoa_Click(object sender, EventArgs e)
        {
            TVANClientXmlDB_File f = Chon(isHoSo ? dgvHoSo : dgvVanBan);
            if (f == null) return;
            frmMsgBox msg = new frmMsgBox();
            msg.StyleMessage = MSGBOX_STYLE.MsgBox_WarningYesNo;
            msg.Message = "Bạn có chắc chắn xóa [" + f.name + "] không?";
            frmDeclaration.myApp.SetTitleFont(msg, true);
            msg.ShowDialog();
            if (msg.ResultMessage != MSGBOX_RESULT.Result_Yes) return;
            // The delete result is not checked; the reload shows whether the row is gone.
            if (isHoSo) XoaHoSo(f.id);
            else XoaVanBan(f.id);
            LoadData();
        }

        private void btnDong_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
