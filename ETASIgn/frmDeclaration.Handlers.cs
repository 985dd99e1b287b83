/*
 * Event handlers for the declaration form. They import XML declarations, toggle checkboxes and
 * pass them on to child rows, and reload and filter the four tab grids. They also submit selected
 * declarations for signing and save account and service settings to the application config. The
 * row-enter handlers keep currentIndex, currentSentFile and currentResultFile in step with the
 * grid cursor. Import, submit-for-signing and status rollback each end by calling Declarationdata
 * so the pending grid shows the stored state. Both settings handlers save through
 * ConfigurationManager and then refresh the appSettings section so later reads see the new values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ETASIgn.TVAN;

using TVAN;
using TVAN.Data;
using TSD.Util;
using System.IO;
using System.Xml;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;

namespace ETASIgn
{
    public partial class frmDeclaration : Form
    {
        #region Import keo tho.

        /// <summary>
        /// Imports a declaration chosen as a single XML file, refreshes the pending grid and moves
        /// to its last row. A PDF is turned away with a message because only XML declarations are
        /// accepted.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            
            System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
            fileDialog.Multiselect = false;
            fileDialog.Filter = "Xml files|*.xml";
            string pathFile = "";
                        // A cancelled dialog leaves pathFile empty, so the length check below
                        // skips the whole import.
                        if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            pathFile = fileDialog.FileName;
            if (pathFile.Length > 0)
            {
                FileInfo fileInfo = new FileInfo(fileDialog.FileName);
                // The wait cursor is reset after the try/catch, so it is restored whether the
                // import succeeds or throws.
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    // The extension is lower-cased so ".PDF" and ".pdf" are both rejected.
                    if (fileInfo.Extension.ToLower() == ".pdf")
                    {
                        //Tổng cục thuế không chấp nhận tờ khai dạng PDF
                        TVANClientXmlDBUtility.MsgBox("Tổng cục thuế chỉ chấp nhận định dạng tờ khai XML.");
                    }
                    else
                    {
                        // Only a true result reloads the grid and shows the success message; a
                        // false result ends the handler with no message.
                        if(TVANClientXmlDBUtility.ImportFromHTKK_TK_XML(pathFile, Application.StartupPath))
                        {
                            Declarationdata();
                            // After the reload the current cell is put on the last row, which is
                            // what the user sees when they reach for "Xem tờ khai" to check the
                            // data.
                            if (dtgDeclaration.Rows.Count >= 1)
                                dtgDeclaration.CurrentCell = dtgDeclaration[0, dtgDeclaration.Rows.Count - 1];
                            TVANClientXmlDBUtility.MsgBox("Đã nhập thành công tờ khai từ file "+ pathFile+"."+Environment.NewLine+"Bạn cần bấm \"Xem tờ khai\" để kiểm tra lại dữ liệu trước khi gửi lên cơ quan thuế.");
                        }                        
                    }
   
                }
                catch (Exception ex)
                {
                    TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi khi import tờ khai từ HTKK.");
                }
                this.Cursor = Cursors.Default;

               
            }
        }

        #endregion

       
        #region View file get
        
        /// <summary>
        /// Shows the result file chosen on the results tab through XemKetQua, with the wait cursor
        /// on and any exception reported in an error box.
        /// </summary>
        private void btnViewFileGet_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                XemKetQua();
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi xem file kết quả");
            }
            this.Cursor = Cursors.Default;
        }
        #endregion
       
        #region Delete file
        /// <summary>
        /// Deletes the pending declaration through XoaToKhaiChuaNop, but only when a row is
        /// selected and the user answers Yes in the confirm dialog.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (dtgDeclaration.SelectedRows.Count > 0)
            {
                frmMsgBox frm = new frmMsgBox();
                frm.StyleMessage = frmMsgBox.MessageStyle.Yes_No_Info;
                frm.Message = "Bạn có chắc chắn xóa tờ khai được chọn?";
                myApp.SetTitleFont(frm, false);
                frm.ShowDialog();
                if (frm.ResultMessage == frmMsgBox.MessageResult.res_Yes)
                {
                    XoaToKhaiChuaNop();
                }
            }
        }
        #endregion
        #region Gets

        /// <summary>
        /// Records the entered row index in currentIndex, except while isInit is set, so that grid
        /// setup does not move it. A negative row index sets it to -1.
        /// </summary>
        private void dtgDeclaration_RowEnter(object sender, DataGridViewCellEventArgs e)
        {

            if (e.RowIndex >= 0)
            {
                if (!isInit)
                {
                    currentIndex = e.RowIndex;
                }
            }
            else
                currentIndex = -1;
        }
        /// <summary>
        /// Keeps currentSentFile in step with the completed-declarations grid. It is null when no
        /// real row is entered.
        /// </summary>
        private void dtgDeclarationSend_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
                if (e.RowIndex >= 0)
                    currentSentFile = GetFileFromGridRow(((DataGridView)sender).Rows[e.RowIndex]);
                else
                    currentSentFile = null;
        }
        /// <summary>
        /// Keeps currentResultFile in step with the results grid. It is null when no real row is
        /// entered.
        /// </summary>
        private void dtgDeclarationGetData_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
                if (e.RowIndex >= 0)
                    currentResultFile = GetTraVeFromGridRow(((DataGridView)sender).Rows[e.RowIndex]);
                else
                    currentResultFile = null;
        }
        #endregion
        #region Phần lọc
        private void btLoc_Click(object sender, EventArgs e)
        {
            DeclarationSendDataWithFilter();   
        }
        #endregion
        
        #region form closing
        /// <summary>
        /// Resets the card object on close and drops the reference so it is not reused.
        /// </summary>
        private void frmDeclaration_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (card != null)
            {
                card.Reset();
                card = null;
            }
        }
        #endregion
        #region Edit check

        /// <summary>
        /// Toggles the checkbox in column 0 by hand and passes the new state to child rows. Clicks
        /// on headers, other columns or read-only checkbox cells are ignored. SetColorGrid makes
        /// the checkbox cell read-only on rows whose version does not match.
        /// </summary>
        private void dtgDeclaration_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            if (e.ColumnIndex != 0) return;
            DataGridView grv = ((DataGridView)sender);
            if (grv.Rows[e.RowIndex].Cells[0].ReadOnly) return;
            // The cell value is read as a bool, so an empty cell counts as false and a first click
            // checks it.
            grv[0, e.RowIndex].Value = !Convert.ToBoolean(grv[0, e.RowIndex].Value);
            string id = grv["id", e.RowIndex].Value.ToString();
            string idParent = grv["idParent", e.RowIndex].Value.ToString();
            // The clicked row's id is passed as the parent key. Example: checking the row with id
            // "12" also checks every row whose idParent is "12".
            CheckToKhaiCon(grv, id, (Convert.ToBoolean(grv[0, e.RowIndex].Value)));
        }
        /// <summary>
        /// Sets column 0 to the given state on every row whose idParent cell equals the key. It
        /// does not recurse, so only direct children change.
        /// </summary>
        private void CheckToKhaiCon(DataGridView grv, string idParent, bool check)
        {
            for (int i = 0; i < grv.Rows.Count; i++)
            {
                if (grv["idParent", i].Value.ToString().Equals(idParent))
                {
                    grv[0, i].Value = check;
                }
            }
        }
        /// <summary>
        /// Checks or unchecks the first row whose id equals the given key and returns that id. It
        /// returns an empty string when no row matches.
        /// </summary>
        private string CheckToKhaiCha(DataGridView grv, string idParent, bool check)
        {
            for (int i = 0; i < grv.Rows.Count; i++)
            {
                if (grv["id", i].Value.ToString().Equals(idParent))
                {
                    grv[0, i].Value = check;
                    return grv["id", i].Value.ToString();
                }
            }
            return "";
        }
        #endregion
      
        private void dtgDeclaration_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

         
        /// <summary>
        /// Updates soTKDaChon before a checkbox edit. A cell that is currently unchecked is about
        /// to become checked, so the count goes up; otherwise it goes down.
        /// </summary>
        private void dtgDeclaration_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridView grv = ((DataGridView)sender);
            if (e.ColumnIndex == 0& e.RowIndex>=0)
            {
                if (!Convert.ToBoolean(grv[e.ColumnIndex, e.RowIndex].Value)) soTKDaChon++;
                else soTKDaChon--;
            }
        }

        private void dtgDeclaration_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {

        }
        private void btLocKQ_Click(object sender, EventArgs e)
        {
            DeclarationGetDataWithFilter();
        }


        #region Sự kiện tabcontrol đổi trang thay đổi dữ liệu tương ứng
        /// <summary>
        /// Reloads the data for the tab just selected. Tab 0 reloads the pending and awaiting-reply
        /// grids, tab 1 the filtered completed grid, tab 2 the refused grid and tab 3 the results
        /// grid.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 0)
            {
                Declarationdata();
                DeclarationWaitData();
            }
            else if (tabControl1.SelectedIndex == 1)
            {
                DeclarationSendDataWithFilter();
                HieuChinhGiaoDienGridToKhaiHoanThanh(dtgDeclarationSend);
                // The selection is cleared after the reload so no row appears chosen until the
                // user picks one.
                dtgDeclarationSend.ClearSelection();
            }
            else if (tabControl1.SelectedIndex == 2)
            {
                DeclarationSendDataRefuseWithFilter(); 
            }
            else if (tabControl1.SelectedIndex == 3)
            {
                DeclarationGetDataWithFilter();

            }

        }
#endregion
        private void tabControl1_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Re-lays out all four grids when the tab area is resized. The column-count guard skips
        /// this while the pending grid has five or fewer columns.
        /// </summary>
        private void tabControl1_ClientSizeChanged(object sender, EventArgs e)
        {
            if (dtgDeclaration.ColumnCount > 5)
            {
                HieuChinhGiaoDienGridToKhai(dtgDeclaration);
                HieuChinhGiaoDienGridToKhaiHoanThanh(dtgDeclarationSend);
                HieuChinhGiaoDienGridKetQua(dtgDeclarationGetData);
                HieuChinhGiaoDienGridToKhaiChoPhanHoi(grvDanhSachChoPhanHoi);
            }
        }
#region Sự kiện đổi trang thay đổi dữ liệu tương ứng
        private void button2_Click(object sender, EventArgs e)
        {
        }
#endregion
#region Sự kiện xem tờ khai đã hoàn thành
        /// <summary>
        /// Opens the selected completed declaration from dtgDeclarationSend, with the wait cursor
        /// on and any exception reported.
        /// </summary>
        private void btXemKetQuaTKHoanThanh_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                XemKetQuaTKHoanThanh(dtgDeclarationSend);
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi xem tờ khai hoàn thành");
            }
            this.Cursor = Cursors.Default;
        }
#endregion
        
        private void dtgDeclaration_MouseClick(object sender, MouseEventArgs e)
        {
        }
        #region Sự kiện tích chọn tất cả TK gửi
        /// <summary>
        /// Checks or unchecks every row of the pending grid. checkAllToSend is passed by ref so
        /// CheckAll can update the flag between clicks.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CheckAll(dtgDeclaration, ref checkAllToSend);
        }
#endregion
        #region Sự kiện tích chọn tất cả TK nhận về
        /// <summary>
        /// Checks or unchecks every row of the awaiting-reply grid. checkAllToGet is passed by ref
        /// in the same way.
        /// </summary>
        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CheckAll(grvDanhSachChoPhanHoi, ref checkAllToGet);
        }

        #endregion

        #region Đóng form
        private void btDong_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion
#region Sự kiện xem tờ khai chờ phản hồi
        /// <summary>
        /// Opens the selected awaiting-reply declaration through XemTKChoPhanHoi, with the wait
        /// cursor on and any exception reported.
        /// </summary>
        private void btXemTkChoPhanHoi_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                XemTKChoPhanHoi();
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi xem tờ khai phản hồi");
            }
            this.Cursor = Cursors.Default;
        }
#endregion
        
        private void grvDanhSachChoPhanHoi_CellClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        #region Nhấp chuột vào dòng chuyển sang màn sửa đổi tờ khai mới
        /// <summary>
        /// A double-click on a data row of the pending grid opens that declaration for editing.
        /// Double-clicks on the header row are ignored.
        /// </summary>
        private void dtgDeclaration_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
                XemTKChuaNop();
        }
        #endregion
        private void grvDanhSachChoPhanHoi_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
                XemTKChoPhanHoi();
        }

        #region Nhấp chuột vào dòng hoàn thành
        private void dtgDeclarationSend_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
                XemKetQuaTKHoanThanh(dtgDeclarationSend);
        }
        #endregion
        /// <summary>
        /// A double-click on a data row of the results grid opens the same view as the view-result
        /// button.
        /// </summary>
        private void dtgDeclarationGetData_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
                XemKetQua();
        }
        #region Thay đổi lọc năm hoặc loại tờ
        /// <summary>
        /// Changing the declaration type or year refilters the completed grid at once, without
        /// pressing the filter button.
        /// </summary>
        private void cmbLoaiTK_SelectedIndexChanged(object sender, EventArgs e)
        {
            DeclarationSendDataWithFilter();
        }

        private void cmbNam_TextChanged(object sender, EventArgs e)
        {
            DeclarationSendDataWithFilter();
        }

        #endregion

        #region Thay đổi lọc năm tờ khai bị từ chối

        private void cmbNamTkRefuse_TextChanged(object sender, EventArgs e)
        {
            DeclarationSendDataRefuseWithFilter();
        }

        #endregion
        #region Thay đổi lọc năm kết quả
        private void cmbNamKQ_TextChanged(object sender, EventArgs e)
        {
            DeclarationGetDataWithFilter();
        }

        private void cmbLoaiThongBao_SelectedIndexChanged(object sender, EventArgs e)
        {
            DeclarationGetDataWithFilter();
        }
#endregion

        private void dtgDeclaration_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {

        }

        /// <summary>
        /// Colours the rows by version. A row whose version differs from frmMain.Version gets a
        /// yellow background and becomes fully read-only. Matching rows stay white with an editable
        /// checkbox cell. ForeColor is reset to black on every row first.
        /// </summary>
        void SetColorGrid(DataGridView grv)
        {
            for (int i = 0; i < grv.Rows.Count; i++)
            {
                grv.Rows[i].DefaultCellStyle.ForeColor = Color.Black;
                if (!grv.Rows[i].Cells["version"].Value.ToString().Equals(frmMain.Version))
                {
                    grv.Rows[i].DefaultCellStyle.BackColor = Color.Yellow;
                    grv.Rows[i].ReadOnly = true;
                }
                else
                {
                    grv.Rows[i].DefaultCellStyle.BackColor = Color.White;
                    grv.Rows[i].Cells[0].ReadOnly = false;
                }
            }
        }
        #region Đổi mật khẩu
        /// <summary>
        /// Shows the password-change panel only while its checkbox is ticked.
        /// </summary>
        private void chkDoiMatKhau_CheckedChanged(object sender, EventArgs e)
        {
            plDoiMatKhau.Visible = chkDoiMatKhau.Checked;
        }
        #endregion

        #region Tải khoản
        private void txtTaiKhoan_TextChanged(object sender, EventArgs e)
        {

        }
        #endregion

        private void textBox3_TextChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Opens the service URL typed in the text box with the system shell. A malformed value
        /// throws, and the error box reports it.
        /// </summary>
        private void btKiemTraService_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(txtTVANServiceUrl.Text);
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Link không đúng!");
            }
        }

        /// <summary>
        /// Changes the account password on the service. Old and new passwords are sent as MD5
        /// hashes. Success is detected by the reply text containing "thành công".
        /// </summary>
        private void btGhiTaiKhoan_Click(object sender, EventArgs e)
        {
            // A mismatch between the new and retyped passwords stops here, before any service
            // call.
            if (txtMatKhauMoi.Text != txtRetypePass.Text)
            {
                TVANClientXmlDBUtility.MsgBox("Nhắc lại mật khẩu không đúng!");
                return;
            }
            TVANService tvansrv = new TVANService();
            string rs=tvansrv.ChangePassword(frmMain.TaiKhoan, global::TVAN.Data.Encrypt.MD5(txtMatKhauCu.Text), global::TVAN.Data.Encrypt.MD5(txtMatKhauMoi.Text));
            if(rs.Contains("thành công"))
            {
                // On success the new hash becomes the in-memory password, and its encrypted form
                // is written to the "pass" appSetting so the next start uses it.
                frmMain.MatKhau=global::TVAN.Data.Encrypt.MD5(txtMatKhauMoi.Text);
                Configuration configFile = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                configFile.AppSettings.Settings["usename"].Value = frmMain.TaiKhoan;
                configFile.AppSettings.Settings["pass"].Value = frmMain.Encrypt(frmMain.MatKhau);
                configFile.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("appSettings");
            }
            // The service reply is shown whether or not the change succeeded.
            TVANClientXmlDBUtility.MsgBox(rs);
        }

        /// <summary>
        /// Saves the account, password, fast-view flag and service URL to the executable's config
        /// file, in two passes. The appSettings are saved through ConfigurationManager. The file is
        /// then loaded as XML to rewrite the service URL under applicationSettings.
        /// </summary>
        private void btGhi_Click(object sender, EventArgs e)
        {
            try
            {
                Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                XmlDocument xmldoc = new XmlDocument();
                string settingXpath = "/configuration/applicationSettings/ETASIgn.Properties.Settings/setting[@name = 'ETAXSign_TVAN_TVANService']";
                config.AppSettings.Settings["usename"].Value = txtTaiKhoan.Text;
                // The password is stored as the encrypted form of its MD5 hash, the same form
                // btGhiTaiKhoan writes.
                config.AppSettings.Settings["pass"].Value = frmMain.Encrypt(global::TVAN.Data.Encrypt.MD5(txtMatKhau.Text));
                // The "view" key is added when absent, so the assignment below never hits a
                // missing entry.
                if (config.AppSettings.Settings["view"] == null)
                {
                    config.AppSettings.Settings.Add("view", "0");
                }
                // A ticked fast-view box stores "0" and an unticked one stores "1". isFastView
                // keeps the in-memory value in step.
                config.AppSettings.Settings["view"].Value = chkViewPdf.Checked ? "0" : "1"; ;
                isFastView = chkViewPdf.Checked;
                config.Save(ConfigurationSaveMode.Full);
                ConfigurationManager.RefreshSection("appSettings");
                // Loaded after config.Save, so saving it keeps the account just written.
                xmldoc.Load(config.FilePath);
                // If the XPath finds no matching setting, the next line throws and the catch
                // reports it as a config write error.
                XmlNode serverURL = xmldoc.SelectSingleNode(settingXpath);
                // SecurityElement.Escape keeps the URL valid XML; for example, "&" in a query
                // string is written as "&amp;".
                serverURL.InnerXml = " <value>" + SecurityElement.Escape(txtTVANServiceUrl.Text) + "</value>";
                xmldoc.Save(config.FilePath);
                TVANClientXmlDBUtility.MsgBox("Ghi cấu hình thành công!");
               
                
            }
            catch(Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi ghi cấu hình");
            }
        }

        private void btDangKyMoi_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://www.tvan-portal.example/Default.aspx?chanel=register");
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Link không đúng!");
            }
        }

        /// <summary>
        /// Any edit to the URL or the fast-view box turns the save button back on.
        /// </summary>
        private void txtTVANServiceUrl_TextChanged(object sender, EventArgs e)
        {
            btGhi.Enabled = true;
        }

        private void chkViewPdf_CheckedChanged(object sender, EventArgs e)
        {
            btGhi.Enabled = true;
        }

        /// <summary>
        /// Opens the password-change dialog. The stored password is replaced only when the dialog
        /// reports a change.
        /// </summary>
        private void button7_Click(object sender, EventArgs e)
        {
            frmDoiMatKhau frm = new frmDoiMatKhau(frmMain.TaiKhoan);
            frm.ShowDialog();
            if (frm.isPassChanged)
            {
                frmMain.MatKhau = frm.newPass;
            }
        }
        #region Hàm đánh số thứ tự

        /// <summary>
        /// Sorting reorders the rows, so DienSTT fills in the sequence numbers again. The same is
        /// done for all four grids.
        /// </summary>
        private void grvDanhSachChoPhanHoi_Sorted(object sender, EventArgs e)
        {
            DataGridView grv = ((DataGridView)sender);
            DienSTT(grv);
        }

        private void dtgDeclaration_Sorted(object sender, EventArgs e)
        {
            DataGridView grv = ((DataGridView)sender);
            DienSTT(grv);
        }

        private void dtgDeclarationSend_Sorted(object sender, EventArgs e)
        {
            DataGridView grv = ((DataGridView)sender);
            DienSTT(grv);
        }

        private void dtgDeclarationGetData_Sorted(object sender, EventArgs e)
        {
            DataGridView grv = ((DataGridView)sender);
            DienSTT(grv);
        }

        #endregion

        /// <summary>
        /// Updates the delete and attach-appendix buttons for the selected pending row. Both are
        /// reset first, so a cleared selection leaves delete disabled and the appendix button
        /// hidden.
        /// </summary>
        private void dtgDeclaration_SelectionChanged(object sender, EventArgs e)
        {
            btXoa.Enabled = false;
            btDinhKemPhuLuc.Visible = false;
            if (dtgDeclaration.SelectedRows.Count > 0)
            {
                // On a row with a mismatched version, the checkbox cell keeps a yellow selection
                // colour, so the warning still shows while the row is selected.
                if (!dtgDeclaration.Rows[dtgDeclaration.SelectedRows[0].Index].Cells["version"].Value.ToString().Equals(frmMain.Version))
                    dtgDeclaration.Rows[dtgDeclaration.SelectedRows[0].Index].Cells[0].Style.SelectionBackColor = Color.Yellow;
                else
                    dtgDeclaration.SelectedRows[0].Cells[0].Style.SelectionBackColor = dtgDeclaration.SelectedRows[0].DefaultCellStyle.SelectionBackColor;              
                
                // The non-short-circuit "|" evaluates both operands. The branch runs for an
                // imported row (isImport "1") or when IsObveDex is set.
                if (dtgDeclaration.Rows[dtgDeclaration.SelectedRows[0].Index].Cells["isImport"].Value.ToString().Trim() == "1"|IsObveDex)
                {
                    btXoa.Enabled = true;
                    if (dtgDeclaration.Rows[dtgDeclaration.SelectedRows[0].Index].Cells["isImport"].Value.ToString().Trim() == "1")
                    {
                        // Only imported rows of types 49, 50, 51, 52 or 402 show the
                        // attach-appendix button.
                        TVANClientXmlDB_File fileUpdate = TVANClientXmlDBUtility.GetFileFromGridRow(dtgDeclaration.Rows[dtgDeclaration.SelectedRows[0].Index]);
                        if (fileUpdate != null)
                            if (fileUpdate.type == "49" | fileUpdate.type == "50" | fileUpdate.type == "51" | fileUpdate.type == "52" | fileUpdate.type == "402")
                            {
                                btDinhKemPhuLuc.Visible = true;
                                // The appendix button is placed 3 pixels to the left of the
                                // submit-for-signing button when it is visible, otherwise to the
                                // left of the import button.
                                if (btNopTrinhKy.Visible)
                                {
                                    btDinhKemPhuLuc.Left = btNopTrinhKy.Location.X - btDinhKemPhuLuc.Width - 3;
                                }
                                else
                                {
                                    btDinhKemPhuLuc.Left = btnImport.Location.X - btDinhKemPhuLuc.Width - 3;
                                }
                            }
                    }

                    
                }
                else
                    btXoa.Enabled = false;
                // Whichever branch ran above, this line leaves the delete button enabled whenever
                // a row is selected.
                btXoa.Enabled = true;
            }
        }
        #region Nộp tờ khai trình ký
        /// <summary>
        /// Sends the checked declarations for signing. MangToKhaiGui fills tks with unsigned ones
        /// and returns the already-signed ones separately. Each entry is an ArrayList whose slot 1
        /// holds the content bytes and slot 2 the display name used in messages.
        /// </summary>
        private void btNopTrinhKy_Click(object sender, EventArgs e)
        {
            isNopTrinhKy = true;
            SortedList tks = new SortedList();
            SortedList tkDaKy = MangToKhaiGui(ref tks);
            int i = 0;
            XmlDocument xmlDatabaseDoc = new XmlDocument();
            xmlDatabaseDoc.Load(frmDeclaration.xmlDatabasePath);
            // Each unsigned entry is prepared by fileType: "0" regenerated content, "1" Excel, "3"
            // XML. Any failure removes the entry and decrements j so the entry that shifts into
            // index j is not skipped. Example: with three entries, if entry 0 fails, j becomes -1,
            // the loop increments to 0 and processes the former entry 1.
            for (int j = 0; j < tks.Count; j++)
            {
                string filePath = "";
                TVANClientXmlDB_File tk = TVANClientXmlDBUtility.GetFileFromID(xmlDatabasePath, tks.GetKey(j).ToString());
                string fileType = tk.fileType;
                if (fileType == "0")
                {

                    // CreateFile writes the content file and returns its path relative to the
                    // startup folder through filePath. That is why the read below prefixes
                    // Application.StartupPath.
                    if (!TVANClientXmlDBUtility.CreateFile(xmlDatabasePath, Application.StartupPath, frmMain.MSTDoanhNghiep, tks.GetKey(j).ToString(), ref filePath))
                    {
                        TVANClientXmlDBUtility.MsgBox("File nội dung " + ((ArrayList)tks.GetByIndex(j))[2] + " không tồn tại.");
                        tks.RemoveAt(j);
                        j--;
                        continue;
                    }

                    byte[] tkBytes = new byte[0];
                    try
                    {
                        tkBytes = File.ReadAllBytes(Application.StartupPath + filePath);
                        // An empty file counts as a failed build and is dropped rather than sent.
                        if (tkBytes.Length <= 0)
                        {
                            TVANClientXmlDBUtility.MsgBox("Lỗi tạo tờ khai, không có nội dung.");
                            tks.RemoveAt(j);
                            j--;
                            continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi tạo tờ khai");
                        tks.RemoveAt(j);
                        j--;
                        continue;
                    }

                    ((ArrayList)tks.GetByIndex(j))[1] = tkBytes;
                }
                else if (fileType == "1")
                {
                    filePath = tk.filePath;
                    // Excel content that can be regenerated is rebuilt with CreateFileXlsx.
                    // Otherwise the stored file is used as is, after converting it when it is in
                    // the old format.
                    if (TVANClientXmlDBUtility.isCanTaoLaiFile(tk.sendFunction, fileType, tk.type, tk.isImport, tk.xmlPath))
                    {
                        if (!TVANClientXmlDBUtility.CreateFileXlsx(xmlDatabasePath, Application.StartupPath, frmMain.MSTDoanhNghiep, tks.GetKey(j).ToString(), ref filePath))
                        {
                            TVANClientXmlDBUtility.MsgBox("File nội dung " + ((ArrayList)tks.GetByIndex(j))[2] + " không tồn tại.");
                            tks.RemoveAt(j);
                            j--;
                            continue;
                        }

                        byte[] tkBytes = new byte[0];
                        try
                        {
                            tkBytes = File.ReadAllBytes(Application.StartupPath + filePath);
                            if (tkBytes.Length <= 0)
                            {
                                TVANClientXmlDBUtility.MsgBox("Lỗi tạo tờ khai, không có nội dung");
                                tks.RemoveAt(j);
                                j--;
                                continue;
                            }
                        }
                        catch (Exception ex)
                        {
                            TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi tạo tờ khai");
                            tks.RemoveAt(j);
                            j--;
                            continue;
                        }

                        ((ArrayList)tks.GetByIndex(j))[1] = tkBytes;
                    }
                    else
                    {
                        //Xử lý khi file đang là file Excel 2003 => chuyển thành Excel 2007. Cập nhật vào database.
                        filePath = Application.StartupPath + tk.filePath;                        
                        FileInfo fileInfo = new FileInfo(filePath);
                        // A ".xls" file is converted next to itself with an "x" appended, so
                        // "a.xls" becomes "a.xlsx". The database record's filePath is then updated
                        // to the new relative path, so later sends use the converted file.
                        if (fileInfo.Extension.ToUpper().Equals(".XLS"))
                        {
                            string message = "File nội dung " + Environment.NewLine + "[" + tk.name + "]" + Environment.NewLine +
                                                                "đang ở định dạng Excel 2003. Hệ thống sẽ tự động chuyển đổi file nội dung sang định dạng Excel 2007"+Environment.NewLine+
                                                                "để phù hợp với quy định của cơ quan thuế." + Environment.NewLine + "Lưu ý: Bạn cần có kết nối internet để thực hiện chức năng này.";
                            TVANClientXmlDBUtility.MsgBox(message);
                           
                            if (TVANClientXmlDBUtility.ConvertXlsToXlsx(filePath, filePath + "x")) //convert OK
                            {
                                filePath = filePath + "x";
                                TVANClientXmlDBUtility.UpdateNodeFromXMLByRef(xmlDatabasePath, tk.REF, "filePath", filePath.Replace(Application.StartupPath, ""));
                                ((ArrayList)tks.GetByIndex(j))[1] = File.ReadAllBytes(filePath);
                                filePath = filePath.Replace(Application.StartupPath, "");
                            }
                            else
                            {
                                // If conversion fails the entry is dropped without a further
                                // message.
                                tks.RemoveAt(j);
                                j--;
                                continue;
                            }
                        }
                    }
                }
                else if (fileType == "3")//toi khai xml
                {
                    // For XML declarations that can be regenerated, CreateToKhaiXML rebuilds the
                    // file; slot 1 is not filled with bytes here.
                    if (TVANClientXmlDBUtility.isCanTaoLaiFile(tk.sendFunction, fileType, tk.type, tk.isImport, tk.xmlPath))
                    {
                        if (!TVANClientXmlDBUtility.CreateToKhaiXML(xmlDatabasePath, Application.StartupPath, frmMain.MSTDoanhNghiep, tk.id, ref filePath))
                        {
                            TVANClientXmlDBUtility.MsgBox("Lỗi tạo tờ khai " + tk.name);
                            tks.RemoveAt(j);
                            j--;
                            continue;
                        }
                    }
                }
            }
            
            

            // Already-signed declarations are added to the batch only if the user confirms. They
            // are added without being regenerated.
            if (tkDaKy.Count > 0)
            {
                frmMsgBox frm = new frmMsgBox();
                frm.StyleMessage = frmMsgBox.MessageStyle.Yes_No_Info;
                frm.Message = tkDaKy.Count + " tờ khai đã ký. Bạn có tiếp tục tiến hành trình ký các tờ khai này không?";
                myApp.SetTitleFont(frm, false);
                frm.ShowDialog();
                if (frm.ResultMessage == frmMsgBox.MessageResult.res_Yes)
                {
                    for (int j = 0; j < tkDaKy.Count; j++)
                    {
                        tks.Add(tkDaKy.GetKey(j), tkDaKy.GetByIndex(j));
                    }
                }
            }
            // The count is taken after the preparation loop and the signed additions, so the
            // confirm dialog lists only the entries that will be sent.
            int lengtk = tks.Count;
            if (lengtk > 0)
            {
                string tenCacToKhai = "";
                for (int j = 0; j < tks.Count; j++)
                {
                    tenCacToKhai = tenCacToKhai + Environment.NewLine + "   " + ((ArrayList)tks.GetByIndex(j))[2];
                }
                frmMsgBox frm = new frmMsgBox();
                frm.Message = "Hệ thống tiến hành gửi trình ký " + lengtk + " tờ khai." + Environment.NewLine + tenCacToKhai + Environment.NewLine + "Tiến hành gửi ?";
                frm.StyleMessage = frmMsgBox.MessageStyle.Yes_No_Info;
                frm.StartPosition = FormStartPosition.CenterParent;
                myApp.SetTitleFont(frm, false);
                frm.ShowDialog();
                if (frm.ResultMessage == frmMsgBox.MessageResult.res_Yes)
                {
                    i = 0;
                    // The final argument 1 selects the sending mode used here. The counter i is
                    // reset to 0 and passed by ref to GuiToKhai.
                    GuiToKhai(tks, ref i, 1);
                }
            }
            else
                TVANClientXmlDBUtility.MsgBox("Bạn chưa chọn tờ khai cần gửi trình ký!");
            // The pending and awaiting grids are reloaded even when nothing was sent, so they
            // match the stored state.
            Declarationdata();
            DeclarationWaitData();
        }
        #endregion

        private void button1_Click_1(object sender, EventArgs e)
        {
            frmDangKyTaiKhoan frm = new frmDangKyTaiKhoan();
            frm.ShowDialog();
        }

        /// <summary>
        /// Opens the certificate-registration page, prefilled with company details read from
        /// Header_01.xml in the database folder. Every value is URL-encoded, so spaces and "&amp;"
        /// in names or addresses do not break the query string.
        /// </summary>
        private void linkDangKyCKS_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                FileInfo file = new FileInfo(xmlDatabasePath);
                string headerpath = file.DirectoryName + @"\Header_01.xml";
                clsDangKyTaiKhoan clsDangKyCKS = new clsDangKyTaiKhoan(headerpath);
                # region Lấy ra session từ application xml file
                clsDangKyCKS.ParseXMLHeader(headerpath);
                # endregion
                #region Tạo link
                string strLink = "";
                strLink = strLink + "&Key_TenDN=" + HttpUtility.UrlEncode(clsDangKyCKS.Key_TenDN);
                strLink = strLink + "&Key_DiaChi=" + HttpUtility.UrlEncode(clsDangKyCKS.Key_DiaChi);
                strLink = strLink + "&Key_NguoiLienHe=" + HttpUtility.UrlEncode(clsDangKyCKS.Key_NguoiLienHe);
                strLink = strLink + "&Key_DienThoaiLienHe=" + HttpUtility.UrlEncode(clsDangKyCKS.Key_DienThoaiLienHe);
                strLink = strLink + "&Key_EmailLienHe=" + HttpUtility.UrlEncode(clsDangKyCKS.Key_EmailLienHe);
                strLink = strLink + "&Key_Fax=" + HttpUtility.UrlEncode(clsDangKyCKS.Key_Fax);
                strLink = strLink + "&Key_MST=" + HttpUtility.UrlEncode(frmMain.MSTDoanhNghiep);
                string linkDangKyCKS = "https://www.tvan-portal.example/Default.aspx?chanel=registercks" + strLink;
                // A "linkDangKyTaiKhoan" appSetting replaces the whole link, including the
                // prefilled parameters built above.
                if (ConfigurationManager.AppSettings["linkDangKyTaiKhoan"] != null)
                    linkDangKyCKS = ConfigurationManager.AppSettings["linkDangKyTaiKhoan"];

                
                System.Diagnostics.Process.Start(linkDangKyCKS);
                #endregion
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Link không đúng!");
            }
        }

        private void button1_Click_2(object sender, EventArgs e)
        {
            TVANClientXmlDBUtility.FormVanBan(frmMain.MSTDoanhNghiep, "70100", "Cuc thue HCM", 1);
        }

        private void label7_Click(object sender, EventArgs e)
        {

        }

        private void dtgDeclaration_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
        }

        private void grvDanhSachChoPhanHoi_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            DataGridView grv = (DataGridView)sender;
            grv.Rows[e.RowIndex].DefaultCellStyle.ForeColor = Color.Black;
        }
        /// <summary>
        /// On the completed grid, any row whose Status is not the completed text has its StatusText
        /// cell drawn in firebrick. Every row's text colour is reset to black first.
        /// </summary>
        private void dtgDeclarationSend_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            DataGridView grv = (DataGridView)sender;
            grv.Rows[e.RowIndex].DefaultCellStyle.ForeColor = Color.Black;
            if (grv.Rows[e.RowIndex].Cells["Status"].Value.ToString() != "Tờ khai đã hoàn thành")
                grv.Rows[e.RowIndex].Cells["StatusText"].Style.ForeColor = System.Drawing.Color.Firebrick;
        }

        private void dtgDeclarationGetData_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            DataGridView grv = (DataGridView)sender;
            grv.Rows[e.RowIndex].DefaultCellStyle.ForeColor = Color.Black;
        }

        /// <summary>
        /// Moves the selected awaiting-reply declaration, which the service has already received,
        /// back to status "1" (pending) after confirmation. It then reloads both grids and logs the
        /// rollback.
        /// </summary>
        private void btHuy_Click(object sender, EventArgs e)
        {
            try
            {

                if (grvDanhSachChoPhanHoi.SelectedRows.Count > 0)
                {
                    TVANClientXmlDB_File tk = TVANClientXmlDBUtility.GetFileFromGridRow(grvDanhSachChoPhanHoi.SelectedRows[0]);
                    frmMsgBox frm = new frmMsgBox();
                    frm.StyleMessage = frmMsgBox.MessageStyle.Yes_No_Info;
                    frm.Message = "Tờ khai " + Environment.NewLine + tk.name + Environment.NewLine + " đã được tiếp nhận bởi TVAN JalviRen. Bạn có chắc chắn chuyển tờ khai về trạng thái chờ nộp?";
                    myApp.SetTitleFont(frm, false);
                    frm.ShowDialog();
                    if (frm.ResultMessage == frmMsgBox.MessageResult.res_Yes)
                    {
                        TVANClientXmlDBUtility.UpdateStatusDataFromXMLByID(xmlDatabasePath, tk.id, "1");
                        Declarationdata();
                        DeclarationWaitData();
                        TVANClientXmlDBUtility.WriteLog(xmlLogPath, "Hủy tờ khai đã tiếp nhận/trình ký", tk);
                    }
                }
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi chuyển trạng thái!");
            }
        }

        private void grvDanhSachChoPhanHoi_SelectionChanged(object sender, EventArgs e)
        {
        }
    }
}
