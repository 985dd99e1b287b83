/*
 * Lets the user attach up to two appendix files, a financial-statement note (BCTC) and an account
 * balance or audit report (CDTK), to a declaration record that the caller puts in fileToKhai.
 * Choosing a file copies it beside the declaration's file under a name built from the period and
 * year. It then fills a TVANClientXmlDB_File record that points back to the parent through
 * idParent. Records are written to the XML database only by Save, from the Ghi button or from the
 * prompt when the form closes. Deleting an appendix removes its record straight away through
 * TVANClientXmlDBUtility.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace ETASIgn
{
    public partial class frmDinhKemPhuLuc : Form
    {
        public string NodeID;
        /// <summary>
        /// The parent declaration. The caller must set it before the user chooses a file, because
        /// both choose handlers read its filePath, period, year, type and id with no null check.
        /// </summary>
        public TVANClientXmlDB_File fileToKhai;
        /// <summary>
        /// Null means this declaration has no BCTC appendix. The caller may set an existing record.
        /// The choose handler creates the record when it is null, and deleting sets it back to
        /// null.
        /// </summary>
        public TVANClientXmlDB_File phuLucBCTC;
        public TVANClientXmlDB_File phuLucCDTK;
        /// <summary>
        /// Holds the highest record id in the database, read on Load. Each newly created appendix
        /// takes maxID + 1, so two appendices created in one session get consecutive ids.
        /// </summary>
        private int maxID = 0;
        /// <summary>
        /// Set when a file is chosen and cleared after a successful Ghi. It decides whether closing
        /// the form asks to save.
        /// </summary>
        private bool isChange = false;
        public frmDinhKemPhuLuc()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The labels and both attachment rows are filled from the fields the caller set before the
        /// form was shown, so those fields must be assigned before Show.
        /// </summary>
        private void frmDinhKemPhuLuc_Load(object sender, EventArgs e)
        {
            frmDeclaration.myApp.SetTitleFont(this, true);
            LoadData();
            LoadPhuLucBCTC();
            LoadPhuLucCDTK();
            maxID = TVANClientXmlDBUtility.GetMaxToKhaiID(frmDeclaration.xmlDatabasePath);
        }

        private void LoadData()
        {
            if (fileToKhai != null)
            {
                lbTenToKhai.Text = fileToKhai.name;
                // An empty period shows the year alone. Otherwise the label reads period/year, so
                // period "3" with year Y shows "3/Y".
                lbKyTinhThue.Text = fileToKhai.period.Length == 0 ? fileToKhai.year : fileToKhai.period + "/" + fileToKhai.year;
                lbLoaiTK.Text = fileToKhai.loaiToKhai;
                lbLanKhai.Text = fileToKhai.lanKeKhai;
            }
        }

        /// <summary>
        /// Makes the row match phuLucBCTC. With a record, the text box and the link show its stored
        /// path and the delete link appears. With null, all three are blanked and the links are
        /// hidden.
        /// </summary>
        private void LoadPhuLucBCTC()
        {
            if (phuLucBCTC != null)
            {
                txtTenTepBCTC.Text = phuLucBCTC.filePath;
                linkBCTC.Text = phuLucBCTC.filePath;
                linkBCTC.Visible = linkXoaBCTC.Visible = true;
            }
            else
            {
                txtTenTepBCTC.Text = "";
                linkBCTC.Text= "";
                linkBCTC.Visible = linkXoaBCTC.Visible = false;
            }
        }

        private void LoadPhuLucCDTK()
        {
            if (phuLucCDTK != null)
            {
                txtTenTepCDTK.Text = phuLucCDTK.filePath;
                linkCDTK.Text = phuLucCDTK.filePath;
                linkCDTK.Visible = linkXoaCDTK.Visible = true;
            }
            else
            {
                txtTenTepCDTK.Text = "";
                linkCDTK.Text = "";
                linkCDTK.Visible = linkXoaCDTK.Visible = false;
            }
        }

        /// <summary>
        /// Flow: pick a file, copy it next to the declaration, then create or update the BCTC
        /// record in memory. Nothing reaches the database until Save.
        /// </summary>
        private void btChonTepBCTC_Click(object sender, EventArgs e)
        {
            FileInfo f = ChonFile();
            if (f != null)
            {
                // These are set before the copy, so they stay set even when the copy is refused
                // and the row is reloaded.
                isChange = true;
                btGhi.Enabled = true;
                txtTenTepBCTC.Text = f.FullName;
                FileInfo toKhai = new FileInfo(Application.StartupPath + fileToKhai.filePath);
                // The target is the declaration's path with its file name swapped for "PL_BCTC_" +
                // period + year + the chosen extension. For example, "\d\tk.xml" with period P,
                // year Y and a chosen ".xlsx" gives "\d\PL_BCTC_PY.xlsx" under the startup folder.
                if (!ChepPhuLuc(f, Application.StartupPath + fileToKhai.filePath.Replace(toKhai.Name, "PL_BCTC_" + fileToKhai.period + fileToKhai.year + f.Extension)))
                {
                    LoadPhuLucBCTC();
                    return;
                }
                // From here on, f is the copy, not the user's original, so the stored path names
                // the copy.
                f = new FileInfo(Application.StartupPath + fileToKhai.filePath.Replace(toKhai.Name, "PL_BCTC_" + fileToKhai.period + fileToKhai.year + f.Extension));
                // A record and an id are made only the first time. Choosing again for an existing
                // appendix keeps its id and dateCreate and overwrites the remaining fields.
                if (phuLucBCTC == null)
                {
                    phuLucBCTC = new TVANClientXmlDB_File();
                    phuLucBCTC.dateCreate = DateTime.Now;
                    maxID++;
                    phuLucBCTC.id = maxID.ToString();
                }

                phuLucBCTC.dateEdit = DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                // Stored relative to the startup folder, with the leading separator kept. The link
                // handlers put the folder back in front.
                phuLucBCTC.filePath = f.FullName.Replace(Application.StartupPath, "");
                phuLucBCTC.dateSign = "";
                phuLucBCTC.lanKeKhai = fileToKhai.lanKeKhai;
                phuLucBCTC.loaiToKhai = fileToKhai.loaiToKhai;
                phuLucBCTC.version = frmMain.Version;
                phuLucBCTC.fileType = "1";
                phuLucBCTC.idParent = fileToKhai.id;
                phuLucBCTC.isImport = "1";
                phuLucBCTC.isSign = "0";
                // The parent's type code selects the appendix name and type code. A code not
                // listed here leaves name and type as they were, which is unset on a newly created
                // record.
                if (fileToKhai.type == "49")
                {
                    phuLucBCTC.name = "Thuyết minh báo cáo tài chính (QĐ 15/2006-BTC)";
                    phuLucBCTC.type = "11";
                }
                else if (fileToKhai.type == "50")
                {
                    phuLucBCTC.name = "Thuyết minh báo cáo tài chính (QĐ 48/2006-BTC)";
                    phuLucBCTC.type = "12";
                }
                else if (fileToKhai.type == "51")
                {
                    phuLucBCTC.name = "Thuyết minh báo cáo tài chính (QĐ 16/2007-NHNN)";
                    phuLucBCTC.type = "13";
                }
                else if (fileToKhai.type == "52")
                {
                    phuLucBCTC.name = "Thuyết minh báo cáo tài chính (QĐ 99/2000-BTC)";
                    phuLucBCTC.type = "14";
                }
                else if (fileToKhai.type == "402")
                {
                    phuLucBCTC.name = "Thuyết minh báo cáo tài chính (TT 200/2014-BTC)";
                    phuLucBCTC.type = "322";
                }
                else if (fileToKhai.type == "465")
                {
                    phuLucBCTC.name = "Thuyết minh báo cáo tài chính (TT 200/2014-BTC)";
                    phuLucBCTC.type = "328";
                }
                else if (fileToKhai.type == "466")
                {
                    phuLucBCTC.name = "Thuyết minh báo cáo tài chính (TT 49/2014-NHNN)";
                    phuLucBCTC.type = "573";
                }
                else if (fileToKhai.type == "467")
                {
                    phuLucBCTC.name = "Thuyết minh báo cáo tài chính (TT 49/2014-NHNN)";
                    phuLucBCTC.type = "579";
                }
                phuLucBCTC.period = fileToKhai.period;
                // Each new file choice gives the record a fresh REF, even when its id is kept.
                phuLucBCTC.REF = Guid.NewGuid().ToString();
                phuLucBCTC.sendFunction = fileToKhai.sendFunction;
                phuLucBCTC.sendType = "G6";
                phuLucBCTC.status = "1";
                phuLucBCTC.toCode = fileToKhai.toCode;
                phuLucBCTC.toName = fileToKhai.toName;
                phuLucBCTC.year = fileToKhai.year;

                linkBCTC.Text = phuLucBCTC.filePath;
                linkBCTC.Visible = linkXoaBCTC.Visible = true;
            }
        }

        /// <summary>
        /// Offers only Word and Excel files. Returns null when the dialog is cancelled, or when the
        /// chosen path does not exist, after saying so.
        /// </summary>
        private FileInfo ChonFile()
        {
            openFileDialog1.Filter = "Office file|*.docx;*.xlsx;*.doc;*.xls";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                FileInfo chosenFile = new FileInfo(openFileDialog1.FileName);
                if (!chosenFile.Exists)
                {
                    chosenFile = null;
                    TVANClientXmlDBUtility.MsgBox("File không tồn tại!");
                }
                return chosenFile;
            }
            return null;
        }

        // Copies the chosen file over the stored copy of an appendix. While the earlier copy is open in another
        // program the copy is refused: that is said, and false is returned so that the attachment stays as it was.
        private bool ChepPhuLuc(FileInfo f, string dich)
        {
            try
            {
                // Overwrite is allowed, so choosing again for the same extension replaces the
                // earlier copy. Exceptions other than IOException are not caught here and reach
                // the click handler.
                f.CopyTo(dich, true);
                return true;
            }
            catch (IOException ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Không chép được tệp phụ lục. Hãy đóng tệp phụ lục đang mở rồi chọn lại.");
                return false;
            }
        }

        /// <summary>
        /// Passes each appendix that is present, together with the current maxID, to
        /// AppendFileToDataXML. An appendix that was deleted is null by now and is skipped.
        /// </summary>
        private bool Save()
        {
            if (phuLucBCTC != null)
                TVANClientXmlDBUtility.AppendFileToDataXML(frmDeclaration.xmlDatabasePath, phuLucBCTC, maxID);
            if (phuLucCDTK != null)
                TVANClientXmlDBUtility.AppendFileToDataXML(frmDeclaration.xmlDatabasePath, phuLucCDTK, maxID);
            return true;
        }

        /// <summary>
        /// After saving, isChange is cleared so that closing the form does not ask again.
        /// </summary>
        private void btGhi_Click(object sender, EventArgs e)
        {
            if (!Save()) return;
            isChange = false;
            TVANClientXmlDBUtility.MsgBox("Ghi dữ liệu thành công");
        }

        private void btDong_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void linkBCTC_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // linkBCTC.Text holds the stored relative path, so the startup folder is put back in
            // front to open the copy.
            TVANClientXmlDBUtility.ViewFile(Application.StartupPath + "\\" + linkBCTC.Text, "1", "", "");
        }

        /// <summary>
        /// Asks for confirmation, then removes the record from the database by id at once, without
        /// waiting for Ghi. Only on success is it logged, cleared and the row reset. Otherwise a
        /// not-found message is shown.
        /// </summary>
        private void linkXoaBCTC_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TSD.Util.frmMsgBox f = new TSD.Util.frmMsgBox();
            f.StyleMessage = TSD.Util.MSGBOX_STYLE.MsgBox_WarningYesNo;
            f.Message = "Bạn có chắc chắn xóa phụ lục đính kèm ?";
            frmDeclaration.myApp.SetTitleFont(f, false);
            f.ShowDialog();
            if (f.ResultMessage == TSD.Util.MSGBOX_RESULT.Result_Yes)
            {
                if (TVANClientXmlDBUtility.XoaToKhaiImport(frmDeclaration.xmlDatabasePath, phuLucBCTC.id))
                {
                    if (phuLucBCTC != null) TVANClientXmlDBUtility.WriteLog(frmDeclaration.xmlLogPath, "Xóa tờ khai từ form nộp tờ khai", phuLucBCTC);
                    phuLucBCTC = null;
                    LoadPhuLucBCTC();
                }
                else
                {
                    TVANClientXmlDBUtility.MsgBox("Không tìm thấy phụ lục cần xóa");
                }
            }
        }

        /// <summary>
        /// Same steps as the BCTC handler, but the copy is named with the "PL_CĐTK_" prefix and the
        /// parent type maps to the balance or audit-report names and codes.
        /// </summary>
        private void btChonTepCDTK_Click(object sender, EventArgs e)
        {
            FileInfo f = ChonFile();
            if (f != null)
            {
                isChange = true;
                btGhi.Enabled = true;
                txtTenTepCDTK.Text = f.FullName;
                FileInfo toKhai = new FileInfo(Application.StartupPath + fileToKhai.filePath);
                if (!ChepPhuLuc(f, Application.StartupPath + fileToKhai.filePath.Replace(toKhai.Name, "PL_CĐTK_" + fileToKhai.period + fileToKhai.year + f.Extension)))
                {
                    LoadPhuLucCDTK();
                    return;
                }
                f = new FileInfo(Application.StartupPath + fileToKhai.filePath.Replace(toKhai.Name, "PL_CĐTK_" + fileToKhai.period + fileToKhai.year + f.Extension));
                if (phuLucCDTK == null)
                {
                    phuLucCDTK = new TVANClientXmlDB_File();
                    phuLucCDTK.dateCreate = DateTime.Now;
                    maxID++;
                    phuLucCDTK.id = maxID.ToString();
                }

                phuLucCDTK.dateEdit = DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                phuLucCDTK.filePath = f.FullName.Replace(Application.StartupPath, "");
                phuLucCDTK.dateSign = "";
                phuLucCDTK.lanKeKhai = fileToKhai.lanKeKhai;
                phuLucCDTK.loaiToKhai = fileToKhai.loaiToKhai;
                phuLucCDTK.version = frmMain.Version;
                phuLucCDTK.fileType = "1";
                phuLucCDTK.idParent = fileToKhai.id;
                phuLucCDTK.isImport = "1";
                phuLucCDTK.isSign = "0";

                if (fileToKhai.type == "49")
                {
                    phuLucCDTK.name = "Cân đối tài khoản (QĐ 15/2006-BTC)";
                    phuLucCDTK.type = "90";
                }
                else if (fileToKhai.type == "50")
                {
                    phuLucCDTK.name = "Cân đối tài khoản (QĐ 48/2006-BTC)";
                    phuLucCDTK.type = "91";
                }
                else if (fileToKhai.type == "51")
                {
                    phuLucCDTK.name = "Cân đối tài khoản (QĐ 16/2007-NHNN)";
                    phuLucCDTK.type = "92";
                }
                else if (fileToKhai.type == "52")
                {
                    phuLucCDTK.name = "Cân đối tài khoản (QĐ 99/2000-BTC)";
                    phuLucCDTK.type = "93";
                }
                else if (fileToKhai.type == "402")
                {
                    phuLucCDTK.name = "Báo cáo kiểm toán";
                    phuLucCDTK.type = "323";
                }
                else if (fileToKhai.type == "465")
                {
                    phuLucCDTK.name = "Cân đối tài khoản (TT 200/2015-BTC)";
                    phuLucCDTK.type = "327";
                }
                else if (fileToKhai.type == "466")
                {
                    phuLucCDTK.name = "Cân đối tài khoản (TT 49/2014-NHNN)";
                    phuLucCDTK.type = "572";
                }
                else if (fileToKhai.type == "467")
                {
                    phuLucCDTK.name = "Cân đối tài khoản (TT 49/2014-NHNN)";
                    phuLucCDTK.type = "578";
                }
                phuLucCDTK.period = fileToKhai.period;
                phuLucCDTK.REF = Guid.NewGuid().ToString();
                phuLucCDTK.sendFunction = fileToKhai.sendFunction;
                phuLucCDTK.sendType = "G6";
                phuLucCDTK.status = "1";
                phuLucCDTK.toCode = fileToKhai.toCode;
                phuLucCDTK.toName = fileToKhai.toName;
                phuLucCDTK.year = fileToKhai.year;

                // Unlike the BCTC row, the text box is reset to the stored relative path instead
                // of keeping the user's original path.
                txtTenTepCDTK.Text = phuLucCDTK.filePath;
                linkCDTK.Text = phuLucCDTK.filePath;
                linkCDTK.Visible = linkXoaCDTK.Visible = true;
            }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TVANClientXmlDBUtility.ViewFile(Application.StartupPath + "\\" + linkCDTK.Text, "1", "", "");
        }

        /// <summary>
        /// Same confirmation and delete-by-id steps as for BCTC, applied to phuLucCDTK.
        /// </summary>
        private void linkXoaCDTK_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TSD.Util.frmMsgBox f = new TSD.Util.frmMsgBox();
            f.StyleMessage = TSD.Util.MSGBOX_STYLE.MsgBox_WarningYesNo;
            f.Message = "Bạn có chắc chắn xóa phụ lục đính kèm ?";
            frmDeclaration.myApp.SetTitleFont(f, false);
            f.ShowDialog();
            if (f.ResultMessage == TSD.Util.MSGBOX_RESULT.Result_Yes)
            {              
                if (TVANClientXmlDBUtility.XoaToKhaiImport(frmDeclaration.xmlDatabasePath, phuLucCDTK.id))
                {
                    if (phuLucCDTK != null) TVANClientXmlDBUtility.WriteLog(frmDeclaration.xmlLogPath, "Xóa tờ khai từ form nộp tờ khai", phuLucCDTK);
                    phuLucCDTK = null;
                    LoadPhuLucCDTK();
                }
                else
                {
                    TVANClientXmlDBUtility.MsgBox("Không tìm thấy phụ lục cần xóa");
                }
            }
        }

        /// <summary>
        /// When there are unsaved choices the user is asked whether to save. Either answer lets the
        /// form close, because e.Cancel is never set.
        /// </summary>
        private void frmDinhKemPhuLuc_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (isChange)
            {
                TSD.Util.frmMsgBox f = new TSD.Util.frmMsgBox();
                f.StyleMessage = TSD.Util.MSGBOX_STYLE.MsgBox_WarningYesNo;
                f.Message = "Dữ liệu đã thay đổi. Tiến hành ghi?";
                frmDeclaration.myApp.SetTitleFont(f, false);
                f.ShowDialog();
                if (f.ResultMessage == TSD.Util.MSGBOX_RESULT.Result_Yes)
                {
                    Save();
                }
            }
        }

        private void btXemMauCDTK_Click(object sender, EventArgs e)
        {

        }

        private void btXemMauBCTC_Click(object sender, EventArgs e)
        {

        }
    }
}
