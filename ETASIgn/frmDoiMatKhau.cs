using System;
using System.Windows.Forms;
using ETASIgn.TVAN;

namespace ETASIgn
{
    /// <summary>
    /// Changes the TVAN password of an account on the server. On success isPassChanged is set and
    /// newPass holds the MD5 text of the new password for the caller to keep.
    /// </summary>
    public partial class frmDoiMatKhau : Form
    {
        public bool isPassChanged = false;
        public string newPass = "";
        private string taiKhoan;

        public frmDoiMatKhau(string taiKhoan)
        {
            InitializeComponent();
            // Before any login the session has no account yet: the program's default account name is the MST.
            this.taiKhoan = string.IsNullOrEmpty(taiKhoan) ? frmMain.MSTDoanhNghiep : taiKhoan;
            lbTaiKhoan.Text = this.taiKhoan;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (txtMatKhauMoi.Text != txtRetypePass.Text)
            {
                TVANClientXmlDBUtility.MsgBox("Nhắc lại mật khẩu không đúng!");
                return;
            }
            string rs;
            try
            {
                TVANService tvansrv = new TVANService();
                rs = tvansrv.ChangePassword(taiKhoan, global::TVAN.Data.Encrypt.MD5(txtMatKhauCu.Text), global::TVAN.Data.Encrypt.MD5(txtMatKhauMoi.Text));
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi gọi server TVAN");
                return;
            }
            if (rs.Contains("thành công"))
            {
                isPassChanged = true;
                newPass = global::TVAN.Data.Encrypt.MD5(txtMatKhauMoi.Text);
            }
            TVANClientXmlDBUtility.MsgBox(rs);
            if (isPassChanged)
                Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
