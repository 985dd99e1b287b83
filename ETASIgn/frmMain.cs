/*
 * Main MDI window whose buttons open declaration, dossier and document forms for fixed tax codes,
 * and that signs a chosen XML file with a certificate picked from the Windows store. Its public
 * static fields hold strings and flags that any code in the program can read or change. Encrypt
 * and Decrypt wrap Windows DPAPI with LocalMachine scope, converting Base64 text to bytes and
 * back. The declaration form opened from the menu is kept in a static field, so later clicks reuse
 * the same instance.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Security.Cryptography;

namespace ETASIgn
{
    public partial class frmMain : Form
    {
        public static string tempXmlSubTVAN = "";
        public static string Version = "20.0";
        /// <summary>
        /// Passed as entropy to both Protect and Unprotect, so changing its contents makes every
        /// value already produced by Encrypt impossible to decrypt.
        /// </summary>
        public static byte[] keyPass = new byte[] { 0, 0, 0, 0 };
        public static string TenDoanhNghiep = "";
        public static string Email = "";
        public static string TenDaiLy = "";
        public static string MaDaiLy = "";
        public static string MSTDoanhNghiep = string.Empty;

        public static bool isCreatePDFOnServer = false;

        public static string TaiKhoan = string.Empty;
        public static string MatKhau = "";
        public static bool GhiNhoMatKhau = false;

        /// <summary>
        /// Expects Base64 text, not plain text: the input is decoded to bytes, protected for the
        /// local machine with keyPass as entropy, and re-encoded as Base64. Any failure, including
        /// input that is not valid Base64, returns an empty string instead of throwing.
        /// </summary>
        public static string Encrypt(string strPassword)
        {
            try
            {
                return Convert.ToBase64String(ProtectedData.Protect(Convert.FromBase64String(strPassword), keyPass, DataProtectionScope.LocalMachine));
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Reverses Encrypt and returns the original Base64 text; it works only on the same machine
        /// and with the same keyPass. Empty input returns empty, and so does bad Base64 or foreign
        /// data, so callers cannot tell failure from an empty value. A null argument throws at the
        /// Length check, which is outside the try.
        /// </summary>
        public static string Decrypt(string strPassword)
        {
            if (strPassword.Length == 0)
                return "";
            try
            {
                return Convert.ToBase64String(ProtectedData.Unprotect(Convert.FromBase64String(strPassword), keyPass, DataProtectionScope.LocalMachine));
            }
            catch
            {
                return "";
            }
        }
        public frmMain()
        {
            InitializeComponent();
        }

        private void mnuEsign_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Creates the declaration form on the first click and keeps it in frmDec, so later clicks
        /// show the same instance. Each click attaches it as an MDI child and cascades the children
        /// before showing it.
        /// </summary>
        private void mnuSend_Click(object sender, EventArgs e)
        {
            if(frmDec==null)
                frmDec = new frmDeclaration("11");
            frmDec.MdiParent = this;
            this.LayoutMdi(System.Windows.Forms.MdiLayout.Cascade);
            frmDec.Show();
        }

        /// <summary>
        /// Compares by the form's Name property; the first matching MDI child is maximized and
        /// focused, and true is returned.
        /// </summary>
        private bool FormIsOpened(string frmName)
        {
            foreach (Form frm in MdiChildren)
            {
                if (frm.Name == frmName)
                {
                    frm.WindowState = FormWindowState.Maximized;
                    frm.Focus();
                    return true;
                }
            }
            return false;
        }

        private void mnuManage_Click(object sender, EventArgs e)
        {
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
        }

        private void button1_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Static, so it is shared by every frmMain instance; it stays null until the first menu
        /// click.
        /// </summary>
        public static frmDeclaration frmDec=null;
        private void btNopToKhai_Click(object sender, EventArgs e)
        {
            // Shown modally; the using block disposes the dialog once it closes.
            using (frmDeclaration frm = new frmDeclaration("0100000001"))
                frm.ShowDialog();
        }

        private void btNopHS_Click(object sender, EventArgs e)
        {
            using (frmHoSo frm = new frmHoSo("0100000002-999", "70100", "Cục thue HCM"))
            {
                frm.SetMST("0100000002-999", "70100", "Cục thue HCM");
                frm.ShowDialog();
            }
        }

        private void btNopVanBan_Click(object sender, EventArgs e)
        {
            TVANClientXmlDBUtility.FormVanBan("0100000002-999", "70100", "Cục thue HCM", 1);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = System.Windows.Forms.Cursors.WaitCursor;
                X509Certificate2 certificate = null;

                // Exits early with a message when the Windows store holds no certificates; the
                // finally block resets the cursor again anyway.
                if (ESignLibrary.ESign.NumberOfWindowCertificate() == 0)
                {
                    TVANClientXmlDBUtility.MsgBox("Máy tính chưa có chữ ký số." + Environment.NewLine + "Bạn hãy cắm chữ ký số vào máy để thực hiện chức năng ký điện tử!");
                    Cursor = System.Windows.Forms.Cursors.Default;
                    return;
                }               

                bool success = true;
                if (certificate != null)
                {
                    X509Certificate2 newCertificate = ESignLibrary.ESign.FindCertificate(StoreLocation.CurrentUser, StoreName.My, X509FindType.FindBySerialNumber, certificate.SerialNumber);
                    if (newCertificate != null)
                    {
                        certificate = newCertificate;
                    }
                }

                if ((certificate == null) & success)
                {
                    // Asks the user to pick a certificate; a null result means none was chosen,
                    // and the next check exits without a message.
                    certificate = ESignLibrary.ESign.GetCertificate(Handle, "Danh sách chữ ký số", "Hãy chọn một chữ ký số");
                }
                if ((certificate == null) & success)
                {
                    Cursor = System.Windows.Forms.Cursors.Default;
                    return;
                }

                if (certificate != null)
                {
                    OpenFileDialog open = new OpenFileDialog();
                    open.Filter = "Pdf files (*.xml)|*.xml|All files (*.*)|*.*";
                    DialogResult openResult = open.ShowDialog();
                    string path = "";
                    if (openResult == System.Windows.Forms.DialogResult.OK)
                    {
                        path = open.InitialDirectory + open.FileName;
                    }
                    XmlDocument xDoc = new XmlDocument();
                    // With no resolver, Load does not fetch external DTDs or entities.
                    xDoc.XmlResolver = null;
                    if (path.Length > 0)
                    {
                        // Parsing first means a malformed file throws here and reaches the error
                        // box before any signing is tried.
                        xDoc.Load(path);
                        // A false result is turned into an exception so that it reaches the same
                        // error box as other failures.
                        if (!ESignLibrary.ESign.SignXmlDocument(path, certificate))
                            throw new Exception("Không ký được file " + path);
                        TVANClientXmlDBUtility.MsgBox("Ký thành công");
                    }
                    else
                    {
                        TVANClientXmlDBUtility.MsgBox("Bạn phải chọn file xml để ký.");
                    }
                }
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi khi ký tờ khai");
            }

            finally
            {
                // Runs on every exit path, including the early returns, so the wait cursor is
                // always cleared.
                Cursor = System.Windows.Forms.Cursors.Default;
            }
        }
    }
}
