/*
 * Load reads the header into the shared dangKy object and headerPath, shows the company details,
 * and then either locks the form if the account is already registered or fills the package list.
 * The register click checks the input, copies it onto dangKy, builds the PDF, and writes the
 * header. It then sends the header and PDF, and on success writes the header a second time with
 * the registered flag. If Load fails, the register button is disabled, so the click handler never
 * runs without dangKy.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace ETASIgn
{
    /// <summary>
    /// Registers a TVAN account for the company: its data comes from Header_01.xml, the service
    /// packages from the server (GoiDichVu.xml next to the service address), and the registration
    /// PDF from the template HtmFile\DangKyTaiKhoan.htm. Header_01.xml with its TaiKhoanTVAN block
    /// and the PDF are sent by RegisteTVANAccount; a reply with "thành công" marks it registered.
    /// </summary>
    public partial class frmDangKyTaiKhoan : Form
    {
        private clsDangKyTaiKhoan dangKy;
        private string headerPath;

        public frmDangKyTaiKhoan()
        {
            InitializeComponent();
        }

        private void frmDangKyTaiKhoan_Load(object sender, EventArgs e)
        {
            try
            {
                // Header_01.xml is looked for in the same folder as the declaration database file.
                headerPath = new FileInfo(frmDeclaration.xmlDatabasePath).DirectoryName + @"\Header_01.xml";
                dangKy = new clsDangKyTaiKhoan(headerPath);
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi đọc tệp header của doanh nghiệp.");
                btnDangKy.Enabled = false;
                return;
            }
            bool daDangKy = dangKy.isRegisted(headerPath);
            dangKy.ParseXMLHeader(headerPath);
            lbThongTinDN.Text = "Mã số thuế: " + frmMain.MSTDoanhNghiep + "\nTên doanh nghiệp: " + dangKy.Key_TenDN
                + "\nĐịa chỉ: " + dangKy.Key_DiaChi + "\nNgười liên hệ: " + dangKy.Key_NguoiLienHe
                + "   Điện thoại: " + dangKy.Key_DienThoaiLienHe + "   Email: " + dangKy.Key_EmailLienHe;
            // When the header has no account name yet, the company tax code is offered as the
            // default.
            txtTaiKhoan.Text = dangKy.Key_TaiKhoan != "" ? dangKy.Key_TaiKhoan : frmMain.MSTDoanhNghiep;
            // An already registered company never gets the package list, and its register button
            // stays disabled.
            if (daDangKy)
            {
                lbTrangThai.Text = "Doanh nghiệp đã đăng ký tài khoản " + dangKy.Key_TaiKhoan + ".";
                btnDangKy.Enabled = false;
                return;
            }
            // The package list address is resolved relative to the service address, so a service
            // at ".../svc/TVANService.asmx" gives ".../svc/GoiDichVu.xml".
            foreach (GoiDichVu goi in dangKy.GoiDichVu(new Uri(new Uri(frmDeclaration.TVANUrl), "GoiDichVu.xml").AbsoluteUri))
                cmbGoiDichVu.Items.Add(goi);
            // With no packages returned, nothing is selected, and the click handler then refuses
            // with the package message.
            if (cmbGoiDichVu.Items.Count > 0)
                cmbGoiDichVu.SelectedIndex = 0;
        }

        private void btnDangKy_Click(object sender, EventArgs e)
        {
            GoiDichVu goi = cmbGoiDichVu.SelectedItem as GoiDichVu;
            // The account name is trimmed, but the password is compared exactly as typed.
            if (txtTaiKhoan.Text.Trim() == "" || txtMatKhau.Text == "")
            {
                TVANClientXmlDBUtility.MsgBox("Bạn phải nhập tài khoản và mật khẩu!");
                return;
            }
            if (txtMatKhau.Text != txtRetypePass.Text)
            {
                TVANClientXmlDBUtility.MsgBox("Nhắc lại mật khẩu không đúng!");
                return;
            }
            if (goi == null)
            {
                TVANClientXmlDBUtility.MsgBox("Bạn phải chọn gói dịch vụ!");
                return;
            }
            dangKy.Key_TaiKhoan = txtTaiKhoan.Text.Trim();
            dangKy.Key_MatKhau = global::TVAN.Data.Encrypt.MD5(txtMatKhau.Text);
            dangKy.Key_GoiDichVu = goi.ten;
            dangKy.Key_MaDichVu = goi.ma;
            dangKy.Key_Tien = goi.tien;
            dangKy.Key_MST = frmMain.MSTDoanhNghiep;
            try
            {
                // The PDF is built before the header is written, so a template error leaves the
                // header file unchanged.
                byte[] toDangKy = dangKy.CreateToDangKy(Application.StartupPath + "\\HtmFile\\DangKyTaiKhoan.htm");
                if (!dangKy.UpdateThongTinTaiKhoan(headerPath))
                    return;
                ETASIgn.TVAN.TVANService service = TVANClientXmlDBUtility.CreateTVANService(frmDeclaration.TVANUrl);
                if (service == null)
                    return;
                // The whole header file is sent as text, so it must already hold the account
                // fields written just above.
                string rs = service.RegisteTVANAccount(File.ReadAllText(headerPath), toDangKy);
                // Success is judged only by this phrase in the reply; any other reply leaves the
                // written account fields in place but not marked registered.
                if (rs.Contains("thành công"))
                {
                    dangKy.Key_Registed = "1";
                    dangKy.UpdateThongTinTaiKhoan(headerPath);
                    lbTrangThai.Text = "Doanh nghiệp đã đăng ký tài khoản " + dangKy.Key_TaiKhoan + ".";
                    btnDangKy.Enabled = false;
                }
                TVANClientXmlDBUtility.MsgBox(rs);
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi đăng ký tài khoản");
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
