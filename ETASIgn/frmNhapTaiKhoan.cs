using System;
using System.Windows.Forms;

namespace ETASIgn
{
    /// <summary>
    /// Asks for the TVAN account. "Đồng ý" sets frmMain.TaiKhoan, frmMain.MatKhau (the MD5 text
    /// the server expects) and taiKhoan; "Hủy" leaves taiKhoan empty.
    /// </summary>
    public partial class frmNhapTaiKhoan : Form
    {
        public string taiKhoan = string.Empty;

        public frmNhapTaiKhoan()
        {
            InitializeComponent();
            txtTaiKhoan.Text = frmMain.TaiKhoan;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (txtTaiKhoan.Text.Trim() == "" || txtMatKhau.Text == "")
            {
                TVANClientXmlDBUtility.MsgBox("Bạn phải nhập tài khoản và mật khẩu do TVAN cung cấp!");
                return;
            }
            frmMain.TaiKhoan = txtTaiKhoan.Text.Trim();
            frmMain.MatKhau = global::TVAN.Data.Encrypt.MD5(txtMatKhau.Text);
            taiKhoan = frmMain.TaiKhoan;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            taiKhoan = string.Empty;
            Close();
        }
    }
}
