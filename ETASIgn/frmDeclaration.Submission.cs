/*
 * Sends selected tax declarations to a TVAN web service, and opens declaration and result files
 * for viewing. MangToKhaiGui splits the checked grid rows into signed ones, whose file exists, and
 * the rest. Each entry is built by TaoMsg as [envelope XML, attachment bytes, name, message GUID].
 * GuiToKhai orders those entries with SapXepThuTuGui, then sends and confirms each one. It records
 * successes in the XML database and the log, and ends with a summary. MangToKhaiLayKetQua builds
 * request-only envelopes for fetching responses, and the remaining methods open files and lay out
 * the declaration grid.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Threading;
using System.Security;
using System.Globalization;

namespace ETASIgn
{
    public partial class frmDeclaration : Form
    {
        /// <summary>
        /// Sends each entry of mangTKGui (keyed by ID, each value an ArrayList from TaoMsg) in the
        /// order from SapXepThuTuGui. soTKHoanThanh is raised by one per success. type 1 uses the
        /// typed send and confirm calls and marks successes with status "4". Any other type uses
        /// the plain calls and status "2", and type 3 also compresses the envelope text. After each
        /// entry a modal progress dialog is shown. Some server answers end the whole run early,
        /// without the summary.
        /// </summary>
        private void GuiToKhai(SortedList mangTKGui, ref int soTKHoanThanh, int type)
        {
            //Doc file database
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlDatabasePath);

            // Error keys are "(n)name", where n is the count so far, so two declarations with the
            // same name do not collide. SortedList orders these keys as strings, so "(10)x" is
            // listed before "(2)y".
            SortedList toKhaiLoi = new SortedList();
            TVAN.TVANService wsTVan = CreateTVANService();
            // If no service object can be created, nothing is sent and no message is shown here.
            if (wsTVan == null) return;

            string tkThanhCong = "";
            frmTienTrinhGui tienTrinh = new frmTienTrinhGui();
            tienTrinh.type = type;
            tienTrinh.soTK = mangTKGui.Count;
            // Holds positions into mangTKGui, which is sorted by key, arranged in the order the
            // declarations must be sent.
            ArrayList thuTuGui = SapXepThuTuGui(mangTKGui);

            for (int i = 0; i < mangTKGui.Count; i++)
            {
                int index = int.Parse(thuTuGui[i].ToString());
                ArrayList msg = mangTKGui.GetByIndex(index) as ArrayList;
                string noiDung = msg[0] as string;
                // Only the text sent changes for type 3; msg[0] itself keeps the uncompressed
                // envelope.
                if (type == 3) noiDung = ObveDex.Compression.Compress(msg[0] as string);
                string guidMsg = msg[3] as string;
                // Starts non-zero so an entry only counts as confirmed when a confirm call
                // actually returns 0.
                int errorCode = 1;
                string ketQuaTraVe = "";

                //Gui len server TVAN
                try
                {
                    byte[] filesArray = msg[1] as byte[];
                    // TaoMsg leaves the byte array empty when no path was given or the read
                    // failed. Such an entry is recorded as an error without calling the service.
                    if (filesArray.Length == 0)
                    {
                        toKhaiLoi.Add("(" + toKhaiLoi.Count.ToString() + ")" + msg[2], "Tờ khai không có nội dung");
                        continue;
                    }
                    else if (type == 1)
                    {
                        // The attachment is compressed before sending. The confirm call then uses
                        // the GUID that TaoMsg put into the envelope's messageId.
                        ketQuaTraVe = wsTVan.SendMsgWithType(noiDung, frmMain.TaiKhoan, frmMain.MatKhau,
                            ObveDex.Compression.Compress(filesArray), 1, 1);
                        errorCode = wsTVan.ConfirmMsgWithType(guidMsg, frmMain.TaiKhoan, frmMain.MatKhau, 1);
                    }
                    else
                    {
                        ketQuaTraVe = wsTVan.SendMsg(noiDung, frmMain.TaiKhoan, frmMain.MatKhau,
                            ObveDex.Compression.Compress(filesArray), 1);
                        errorCode = wsTVan.ConfirmMsg(guidMsg, frmMain.TaiKhoan, frmMain.MatKhau);
                    }
                }
                catch (Exception err)
                {
                    // The error is shown, but the loop goes on to the empty-result check below,
                    // which ends the run.
                    TVANClientXmlDBUtility.ErrorBox(err, "Lỗi gọi server TVAN");
                }

                // ketQuaTraVe is still empty after an exception (the empty-file branch goes on to
                // the next declaration). The whole run ends here, without the summary.
                if (ketQuaTraVe.Length == 0)
                {
                    TVANClientXmlDBUtility.MsgBox("Không kết nối được với service của TVAN.");
                    tienTrinh.Dispose();
                    return;
                }

                // Only &gt; and &lt; are unescaped, so the embedded envelope can be parsed as XML;
                // other entities stay as they are.
                ketQuaTraVe = ketQuaTraVe.Replace("&gt;", ">").Replace("&lt;", "<");

                XmlDocument resultTran = new XmlDocument();
                // The response is read through plain element paths from the document root, so a
                // response with a namespace or another layout will not match them.
                resultTran.Load(new StringReader(ketQuaTraVe));
                // Kiem tra su kien tra ve 999
                if (resultTran.SelectSingleNode("Envelope/Header/Subject/type").InnerText == ";999")
                {
                    // A ";999" answer shows its content and ends the run. Declarations already
                    // sent in this run have had their database status updated by then.
                    MsgBox(resultTran.SelectSingleNode("Envelope/Body/Content").InnerText);
                    tienTrinh.Dispose();
                    return;
                }

                // Kiem tra loi tra ve
                if (resultTran.SelectSingleNode("Envelope/Header/Subject/type").InnerText == ";103" || errorCode != 0)
                {
                    // An entry fails when the response type is ";103" or the confirm code is
                    // non-zero. The server's content text is kept as the error message.
                    toKhaiLoi.Add("(" + toKhaiLoi.Count.ToString() + ")" + msg[2], resultTran.SelectSingleNode("Envelope/Body/Content").InnerText);

                    //neu sai tk giao dich
                    if (resultTran.SelectSingleNode("Envelope/Body/Content").InnerText.Contains("Tài khoản đăng nhập không hợp lệ"))
                    {
                        // After the invalid-account message, a false result from
                        // NhapTaiKhoanGiaoDich ends the run.
                        MsgBox(thongBaoTaiKhoanKoHopLe);
                        if (!NhapTaiKhoanGiaoDich())
                        {
                            tienTrinh.Dispose();
                            return;
                        }
                        // With i at -1, the progress step below is skipped and the for-increment
                        // restarts the loop at the first entry in send order. The error list is
                        // emptied so the retried entries are not reported twice.
                        i = -1;
                        toKhaiLoi.Clear();
                    }

                    //neu loi khi bao
                    if (resultTran.SelectSingleNode("Envelope/Body/Content").InnerText.Contains("Có lỗi khi thực hiện"))
                    {
                        // A server-side processing error ends the run at once, after the entry has
                        // already been added to the error list.
                        TVANClientXmlDBUtility.ErrorBox(new Exception(resultTran.SelectSingleNode("Envelope/Body/Content").InnerText), "Lỗi kết nối TVAN");
                        tienTrinh.Dispose();
                        return;
                    }
                }
                else
                {
                    // GetKey(index) pairs with the GetByIndex(index) above, so the update reaches
                    // the same declaration. The date is written as invariant "dd/MM/yyyy
                    // HH:mm:ss", for example "05/01/2024 14:03:09".
                    TVANClientXmlDBUtility.UpdateNgayKeKhaiFromXMLByID(xmlDatabasePath, mangTKGui.GetKey(index) as string, DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture), (type != 1 ? "2" : "4"));
                    tkThanhCong += Environment.NewLine + "   [" + msg[2] + "]";
                    soTKHoanThanh += 1;

                    // The record is read back after the update, and a log entry is written only if
                    // it is found.
                    TVANClientXmlDB_File file = TVANClientXmlDBUtility.GetFileFromID(xmlDatabasePath, mangTKGui.GetKey(index).ToString());

                    // Ghi nhat ky truyen nhan
                    if (file != null)
                        TVANClientXmlDBUtility.WriteLog(xmlLogPath, type == 1 ? "Trình ký tờ khai" : "Nộp tờ khai", file);
                }

                // False only on the pass where i was just reset to -1 for a retry with a new
                // account.
                if (i >= 0)
                {
                    // If the progress form has been disposed, a fresh one with the same type and
                    // total replaces it.
                    if (tienTrinh.IsDisposed)
                    {
                        tienTrinh = new frmTienTrinhGui();
                        tienTrinh.type = type;
                        tienTrinh.soTK = mangTKGui.Count;
                    }
                    tienTrinh.lbTKDangGui.Text = msg[2] as string;

                    tienTrinh.SoTKHoanThanh = soTKHoanThanh;
                    // soTKHoanThanh counts the declarations sent successfully so far, the current
                    // one included when it succeeded; failed ones are left out.
                    if (type == 1)
                        tienTrinh.lbKetQua.Text = String.Format("Đã gửi thành công: {0} / {1} tờ khai", tienTrinh.SoTKHoanThanh, tienTrinh.soTK);
                    else
                        tienTrinh.lbKetQua.Text = String.Format("Đã nộp thành công: {0} / {1} tờ khai", tienTrinh.SoTKHoanThanh, tienTrinh.soTK);
                    // ShowDialog blocks the loop until the user closes the dialog. Setting stop
                    // there ends the loop and jumps to the summary.
                    tienTrinh.ShowDialog();
                    if (tienTrinh.stop)
                        break;
                }
            }

            // The final totals are shown in one more modal dialog. Once it closes, the code waits
            // one second and then closes the form.
            if (type == 1)
                tienTrinh.lbKetQua.Text = String.Format("Đã gửi thành công: {0} / {1} tờ khai", tienTrinh.SoTKHoanThanh, tienTrinh.soTK);
            else
                tienTrinh.lbKetQua.Text = String.Format("Đã nộp thành công: {0} / {1} tờ khai", tienTrinh.SoTKHoanThanh, tienTrinh.soTK);
            tienTrinh.ShowDialog();
            Thread.Sleep(1000);
            tienTrinh.Close();

            string strToKhaiLoi = "";
            // Each failed declaration becomes a line such as "   (0)name: server message", in the
            // SortedList key order.
            if (toKhaiLoi.Count > 0)
            {
                strToKhaiLoi = toKhaiLoi.Count + (type == 1 ? " tờ khai gặp lỗi khi gửi." : " tờ khai gặp lỗi khi nộp.") + Environment.NewLine
                    + Environment.NewLine;
                int j = 0;
                while (j < toKhaiLoi.Count)
                {
                    strToKhaiLoi += "   " + toKhaiLoi.GetKey(j) + ": " + toKhaiLoi.GetByIndex(j).ToString() + Environment.NewLine;
                    j++;
                }
            }

            // The success heading is added only when at least one declaration succeeded.
            if (tkThanhCong.Length > 0)
                tkThanhCong = (type == 1 ? "Gửi trình ký thành công các tờ khai:" : "Nộp thành công các tờ khai:") + Environment.NewLine + tkThanhCong;

            // A single message box holds both parts. If there were neither successes nor errors,
            // it shows only a line break.
            MsgBox(tkThanhCong + Environment.NewLine + strToKhaiLoi);
        }

        //Sap xep thu tu gui dang ky truoc - neu khong dk: 950, 951, 952, 953, 900, 901, 902, 903, 904, 905
        private ArrayList SapXepThuTuGui(SortedList mangTKGui)
        {
            // Returns positions into mangTKGui, read in key order, and arranges them by sendType
            // and fileType. G12;200 goes first and G12;201 goes behind it. G12;203 goes before the
            // current last element, and G12;204 goes at the end. Each other entry is placed by
            // fileType, so entries with fileType "0" come ahead of the other files.
            ArrayList thuTuGui = new ArrayList();
            // count is the number of G12;200, G12;201 and ordinary entries inserted so far;
            // G12;203 and G12;204 do not raise it. indexStatus starts at 100 and is only lowered,
            // to count, by the first non-"0" file.
            int count = 0, viTriBoSung = 0, indexStatus = 100;

            for (int i = 0; i < mangTKGui.Count; i++)
            {
                TVANClientXmlDB_File item = TVANClientXmlDBUtility.GetFileFromID(xmlDatabasePath, mangTKGui.GetKey(i).ToString());
                if (item.sendType == "G12;200") //To khai dang ky nguyen tac
                {
                    // A G12;200 always goes to the front. viTriBoSung = 1 then puts later G12;201
                    // items just behind it rather than at position 0.
                    thuTuGui.Insert(0, i);
                    count++;
                    indexStatus++;
                    viTriBoSung = 1;
                    continue;
                }
                if (item.sendType == "G12;201") //To khai dang ky bo sung          
                {
                    // viTriBoSung is 0 until a G12;200 is seen, so a G12;201 found before any
                    // G12;200 is also placed at the front.
                    thuTuGui.Insert(viTriBoSung, i);
                    count++;
                    indexStatus++;
                    continue;
                }
                if (item.sendType == "G12;203") //To khai dang ky ky bao tri
                {
                    // An empty list just takes the element. With a single element already present,
                    // Insert(0) puts the G12;203 in front of it.
                    if (thuTuGui.Count > 0)
                        thuTuGui.Insert(thuTuGui.Count - 1, i);
                    else thuTuGui.Add(i);

                    continue;
                }
                if (item.sendType == "G12;204") //To khai dang ky Xac thuc du lieu
                {
                    // Appended after everything inserted so far, although later G12;203 items can
                    // still be placed in front of the last element.
                    thuTuGui.Add(i);
                    continue;
                }


                // Worked keys A(fileType 1), B(0), C(0). A: indexStatus 100 > count 0, so
                // indexStatus becomes 0 and A goes to position 0, giving [0]. B: count 1 >= 1, so
                // B goes to position 0, giving [1,0] with indexStatus 1. C: count 2 >= 2, so C
                // goes to position 1, giving [1,2,0]. The fileType "0" items keep their own order
                // and come before A.
                if (item.fileType == "0")
                {
                    // The condition holds only after a non-"0" file has pulled indexStatus down to
                    // count. Until then, "0" files are simply appended at count.
                    if (count >= indexStatus + 1) //Da va dang dang ky
                    {
                        thuTuGui.Insert(indexStatus++, i);
                        count++;
                        continue;
                    }
                    thuTuGui.Insert(count++, i);
                }
                else
                {
                    // The first non-"0" file marks where the non-"0" block starts, so later
                    // fileType "0" items are inserted at indexStatus, just in front of that block.
                    if (indexStatus > count)
                        indexStatus = count;

                    thuTuGui.Insert(count++, i);
                }
            }

            return thuTuGui;
        }

        /// <summary>
        /// Opens the first selected declaration. A declaration whose file can be rebuilt is
        /// regenerated from the database before viewing when its status text matches status "0", or
        /// status "1" and it is not signed. If regeneration fails, the method returns with the
        /// cursor reset and nothing is shown. Any exception goes to an error box, and the cursor is
        /// reset afterwards.
        /// </summary>
        private void XemTKChuaNop()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (dtgDeclaration.SelectedRows.Count > 0)
                {
                    TVANClientXmlDB_File item = TVANClientXmlDBUtility.GetFileFromGridRow(dtgDeclaration.SelectedRows[0]);
                    if (item != null)
                        if (TVANClientXmlDBUtility.isCanTaoLaiFile(item.sendFunction, item.fileType, item.type, item.isImport, item.xmlPath)
                            && (
                                dtgDeclaration.Rows[dtgDeclaration.SelectedRows[0].Index].Cells["status"].Value.ToString().Equals(TrangThaiToKhai.HashTable["0"].ToString())
                                || (dtgDeclaration.Rows[dtgDeclaration.SelectedRows[0].Index].Cells["status"].Value.ToString().Equals(TrangThaiToKhai.HashTable["1"].ToString()) && !dtgDeclaration.Rows[dtgDeclaration.SelectedRows[0].Index].Cells["isSign"].Value.ToString().Equals("Đã ký"))
                                ))
                        {
                            #region Reload file xml neu chua nop, chua ky
                            string filePath = "";
                            // Reload file XML                    
                            if (dtgDeclaration.SelectedRows[0].Cells["fileType"].Value.ToString().Equals("0"))
                            {
                                // fileType "0", "1" and "3" each use their own generator. On
                                // success, filePath is returned by ref and written back into the
                                // row, so the viewer below opens the new file.
                                if (!TVANClientXmlDBUtility.CreateFile(xmlDatabasePath, Application.StartupPath, frmMain.MSTDoanhNghiep, dtgDeclaration.SelectedRows[0].Cells["id"].Value.ToString(), ref filePath))
                                {
                                    this.Cursor = Cursors.Default;
                                    return;
                                }
                                dtgDeclaration.SelectedRows[0].Cells["filePath"].Value = filePath;
                            }
                            // Reload file excel                    
                            if (dtgDeclaration.SelectedRows[0].Cells["fileType"].Value.ToString().Equals("1"))
                            {
                                if (!TVANClientXmlDBUtility.CreateFileXlsx(xmlDatabasePath, Application.StartupPath, frmMain.MSTDoanhNghiep, dtgDeclaration.SelectedRows[0].Cells["id"].Value.ToString(), ref filePath))
                                {
                                    this.Cursor = Cursors.Default;
                                    return;
                                }
                                dtgDeclaration.SelectedRows[0].Cells["filePath"].Value = filePath;
                            }

                            // Reload file XML gốc
                            if (dtgDeclaration.SelectedRows[0].Cells["fileType"].Value.ToString().Equals("3"))
                            {
                                if (!TVANClientXmlDBUtility.CreateToKhaiXML(xmlDatabasePath, Application.StartupPath, frmMain.MSTDoanhNghiep, dtgDeclaration.SelectedRows[0].Cells["id"].Value.ToString(), ref filePath))
                                {
                                    this.Cursor = Cursors.Default;
                                    return;
                                }
                                dtgDeclaration.SelectedRows[0].Cells["filePath"].Value = filePath;
                            }

                            #endregion
                        }

                    // The path cell is appended directly to the startup folder. Only the part of
                    // sendType before ';' is passed, so "G12;200" becomes "G12".
                    TVANClientXmlDBUtility.ViewFile(Application.StartupPath + dtgDeclaration.SelectedRows[0].Cells["filePath"].Value.ToString(),
                        dtgDeclaration.SelectedRows[0].Cells["fileType"].Value.ToString(),
                        dtgDeclaration.SelectedRows[0].Cells["type"].Value.ToString(), item.sendType.Split(new char[] { ';' })[0]);

                }
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi xem tờ khai chưa nộp");
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// The body is empty, so calling it has no effect.
        /// </summary>
        public void WorkThreadFunction()
        {

        }

        /// <summary>
        /// Builds response-request envelopes for every checked row in grvDanhSachChoPhanHoi, whose
        /// first column is the checkbox. No attachment is sent and the stored reference is left
        /// unchanged. thuTuLayKetQua is replaced with the IDs in grid order, because the returned
        /// SortedList reorders them by key. A duplicate ID makes SortedList.Add throw
        /// ArgumentException.
        /// </summary>
        private SortedList MangToKhaiLayKetQua(ref ArrayList thuTuLayKetQua)
        {
            SortedList mangTKLay = new SortedList();
            thuTuLayKetQua = new ArrayList();
            int i = 0;
            while (i < grvDanhSachChoPhanHoi.Rows.Count)
            {
                if (Convert.ToBoolean(grvDanhSachChoPhanHoi.Rows[i].Cells[0].Value))
                {
                    TVANClientXmlDB_File item = GetFileFromGridRow(grvDanhSachChoPhanHoi.Rows[i]);
                    ArrayList msg = TaoMsg(grvDanhSachChoPhanHoi.Rows[i].Cells["ID"].Value.ToString(), "", true);

                    mangTKLay.Add(grvDanhSachChoPhanHoi.Rows[i].Cells["ID"].Value.ToString(), msg);
                    thuTuLayKetQua.Add(grvDanhSachChoPhanHoi.Rows[i].Cells["ID"].Value.ToString());
                }

                i += 1;
            }

            return mangTKLay;
        }
        /// <summary>
        /// Resets and recounts soTKDaChon over the checked rows. Rows marked "Đã ký" whose file
        /// exists go into the returned list, and every other checked row is added to the caller's
        /// MangToKhaiChuaKy. Both branches call TaoMsg in send mode, so each checked declaration
        /// gets a new reference GUID stored in the database.
        /// </summary>
        private SortedList MangToKhaiGui(ref SortedList MangToKhaiChuaKy)
        {
            soTKDaChon = 0;
            SortedList mangTKGui = new SortedList();
            XmlDocument docAll = new XmlDocument();
            docAll.Load(xmlDatabasePath);
            if (docAll == null)
            {
                return mangTKGui;
            }

            for (int i = 0; i < dtgDeclaration.Rows.Count; i++)
            {
                if (Convert.ToBoolean(dtgDeclaration.Rows[i].Cells[0].Value))
                {
                    soTKDaChon++;
                    ArrayList msg;
                    if (dtgDeclaration.Rows[i].Cells["isSign"].Value.ToString() == "Đã ký" & File.Exists(Application.StartupPath + dtgDeclaration.Rows[i].Cells["filePath"].Value.ToString()))
                    {
                        msg = TaoMsg(dtgDeclaration.Rows[i].Cells["ID"].Value.ToString(), Application.StartupPath + dtgDeclaration.Rows[i].Cells["filePath"].Value.ToString(), false);
                        mangTKGui.Add(dtgDeclaration.Rows[i].Cells["ID"].Value.ToString(), msg);
                    }
                    else
                    {
                        msg = TaoMsg(dtgDeclaration.Rows[i].Cells["ID"].Value.ToString(), Application.StartupPath + dtgDeclaration.Rows[i].Cells["filePath"].Value.ToString(), false);
                        MangToKhaiChuaKy.Add(dtgDeclaration.Rows[i].Cells["ID"].Value.ToString(), msg);
                    }
                }
            }
            return mangTKGui;
        }
        /// <summary>
        /// Builds the envelope for one declaration and returns [XML text, attachment bytes, name,
        /// message GUID]. With isLayPhanHoi false, it stores the new GUID as the declaration's
        /// reference and adds a full Declaration block. With it true, the existing reference is
        /// sent as requestReference. It also sets the tax office fields and, for G10;180 or
        /// G10;106, isSentToHCM. Each call writes the XML to msg.xml in the startup folder.
        /// </summary>
        private ArrayList TaoMsg(string id, string filePath, bool isLayPhanHoi)
        {
            try
            {
                string[] result = TVANClientXmlDBUtility.GetChiCucFromXML(xmlDatabasePath, id);
                // If the lookup throws, the exception is swallowed and the values from the
                // previous call stay in these fields.
                ChiCucThueCode = result[0];
                ChiCucThueName = result[1];
            }
            catch { }

            StringBuilder msgBuilder = new StringBuilder();

            //Them ma chung cua giao dich            
            string guidMsg = System.Guid.NewGuid().ToString();

            TVANClientXmlDB_File item;
            byte[] filesArray = new byte[0];

            //Lay tu database
            item = TVANClientXmlDBUtility.GetDataFromXMLByID(xmlDatabasePath, id);

            #region HEADER
            if (!isLayPhanHoi)
            {
                // The database node is found by its old reference and given the new GUID. The copy
                // in item is updated too, so every reference element below carries the new GUID.
                TVANClientXmlDBUtility.UpdateNodeFromXMLByRef(xmlDatabasePath, item.REF, "ref", guidMsg);
                item.REF = guidMsg;
            }

            #region Messafe Header #HEADER  

            msgBuilder.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            msgBuilder.Append("<Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">");
            msgBuilder.Append("<Header> ");
            msgBuilder.Append("<Reference> <version>1.00</version>");
            msgBuilder.Append("<messageId>" + guidMsg + "</messageId>");
            msgBuilder.Append("</Reference>");

            msgBuilder.Append("<SendApplication><name>ETAX_V25</name>");
            msgBuilder.Append("<version>28.0</version>" +
                               "<update>06-03-2017</update>" +
                               "<companyName>" + SecurityElement.Escape(System.Configuration.ConfigurationManager.AppSettings.Get("companyName").ToString()) + "</companyName>");
            // Under IsDaiLy the agent's tax code is used here instead of the business's.
            msgBuilder.Append("<companyIdentity>" + (IsDaiLy ? MstDaiLy : frmMain.MSTDoanhNghiep) + "</companyIdentity>");
            msgBuilder.Append("<createMessageIssue>" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", DateTimeFormatInfo.InvariantInfo) + "</createMessageIssue>");
            msgBuilder.Append("<Signature>");
            msgBuilder.Append("<data></data><fileCert></fileCert></Signature>");
            msgBuilder.Append("</SendApplication>");

            //Doanh nghiep tao va gui message
            msgBuilder.Append("<From><name>" + frmMain.TenDoanhNghiep + "</name>");
            msgBuilder.Append("<identity>" + (IsDaiLy ? MstDaiLy : frmMain.MSTDoanhNghiep) + "</identity>");
            // Types 210, 212 and 214 always send 0 here, whatever IsDaiLy is.
            if (item.type == "210" | item.type == "212" | item.type == "214")
                msgBuilder.Append("<sendByDaiLy>0</sendByDaiLy>");
            else
                msgBuilder.Append("<sendByDaiLy>" + (IsDaiLy ? "1" : "0") + "</sendByDaiLy>");
            
            msgBuilder.Append("<email>" + frmMain.Email + "</email>");
            msgBuilder.Append("</From>");

            //Noi nhan la chi cuc thue
            msgBuilder.Append("<To>");
            // The name is XML-escaped but the code is inserted as is.
            msgBuilder.Append("<name>" + SecurityElement.Escape(ChiCucThueName) + "</name>");
            msgBuilder.Append("<identity>" + ChiCucThueCode + "</identity>");
            msgBuilder.Append("</To>");

            //TVan tao dong bo thong tin doanh nghiep len server chinh
            msgBuilder.Append("<TVAN>");
            msgBuilder.Append("<name>" + SecurityElement.Escape(System.Configuration.ConfigurationManager.AppSettings.Get("TVANname").ToString()) + "</name>");
            msgBuilder.Append("<identity>" + System.Configuration.ConfigurationManager.AppSettings.Get("TVANidentity").ToString() + "</identity>");
            msgBuilder.Append("</TVAN>");

            //Thong tin giao dich, bao nay la bao gi
            string parent = TVANClientXmlDBUtility.GetParentTypeInNode(xmlDatabasePath, item.id);
            // Without a parent type the stored sendType is used; otherwise it is "parent;type", so
            // parent P and type T give "P;T".
            msgBuilder.Append("<Subject><type>" + (parent.Length == 0 ? item.sendType : parent + ";" + item.type) + "</type><function>" + item.sendFunction + "</function>");
            msgBuilder.Append("<reference>" + item.REF + "</reference>");
            msgBuilder.Append("<versionTK>" + item.version + "</versionTK>");

            //Nhan biet co la xml tu HTKK - cho bao 950,952
            msgBuilder.Append("<isImportFromHTKK>" + item.isImport + "</isImportFromHTKK>");
            msgBuilder.Append("<isImportFromHTKKXML>" + item.isImportXmlHTKK + "</isImportFromHTKKXML>");
            //Nhan biet hien tai se gui qua TMS hay BMS
            msgBuilder.Append("<receiveApplication>TVAN-TSD</receiveApplication>");

            msgBuilder.Append("</Subject>");

            msgBuilder.Append("</Header>");
            #endregion
            #endregion

            //Gui kem file tuy theo loai bao gi cung phai gui
            #region Body

            msgBuilder.Append("<Body>");

            // Nội dung loại tờ khai

            #region Content
            msgBuilder.Append("<Content>");

            // For these two send types a table read from the declaration's XML file is put ahead
            // of the request or Declaration element. The flag is set here but never cleared in
            // this method.
            if (item.sendType == "G10;180" | item.sendType == "G10;106")
            {
                isSentToHCM = true;

                msgBuilder.Append(TVANClientXmlDBUtility.GetTableToKhaiFromXml(Application.StartupPath + "\\" + item.xmlPath));
            }
            // A response request carries only the reference of the earlier submission.
            if (isLayPhanHoi)
            {
                msgBuilder.Append("<requestReference>" + item.REF + "</requestReference>");
            }
            else
            {
                msgBuilder.Append(" <Declaration>");
                msgBuilder.Append(" <issuer>" + item.userCreate + "</issuer>");

                msgBuilder.Append("<reference>" + item.REF + "</reference>");
                msgBuilder.Append("<issue>" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", DateTimeFormatInfo.InvariantInfo) + "</issue>");

                msgBuilder.Append("<function>" + item.sendFunction + "</function><issueLocation></issueLocation>");
                msgBuilder.Append(" <status>" + item.sendFunction + "</status> ");
                msgBuilder.Append("<declarationOffice></declarationOffice>");

                msgBuilder.Append("<Agent>");
                msgBuilder.Append(" <name>" + frmMain.TenDoanhNghiep + "</name>");

                msgBuilder.Append("<identity>" + frmMain.MSTDoanhNghiep + "</identity><status>1: Don vi khai</status>");
                msgBuilder.Append("</Agent>");

                msgBuilder.Append("<RepresentativePerson><contactFunction>.</contactFunction>");
                msgBuilder.Append("<name>" + SecurityElement.Escape(System.Configuration.ConfigurationManager.AppSettings.Get("Agentname").ToString()) + "</name>");

                msgBuilder.Append("</RepresentativePerson>");

                msgBuilder.Append("<AdditionalInformation> ");
                msgBuilder.Append("<statement></statement>");
                msgBuilder.Append("<content></content> ");

                msgBuilder.Append("<name>" + SecurityElement.Escape(item.name) + "</name> ");
                msgBuilder.Append("<year>" + item.year + "</year> ");
                msgBuilder.Append("<period>" + item.period + "</period> ");
                msgBuilder.Append("<lanKeKhai>" + item.lanKeKhai + "</lanKeKhai> ");
                // Unlike Subject/type, this is always "parent;type", so a declaration without a
                // parent gives ";type".
                msgBuilder.Append("<typeParent_PL>" + parent + ";" + item.type + "</typeParent_PL> ");
                msgBuilder.Append("<loaiTK>" + item.loaiToKhai + "</loaiTK> ");



                msgBuilder.Append("</AdditionalInformation>");


                msgBuilder.Append("<AttachDocuments>");
                msgBuilder.Append("<AttachDocumentItem><sequence>1</sequence>");
                msgBuilder.Append("<issuer>ETAX</issuer><issue>" + item.dateCreate + "</issue>");

                msgBuilder.Append("<reference>" + item.REF + "</reference>");

                // The barcode is read from the declaration's XML file in the startup folder.
                msgBuilder.Append("<BarCode>" + TVANClientXmlDBUtility.GetBarCodeFromXml(Application.StartupPath + "\\" + item.xmlPath) + "</BarCode>");

                msgBuilder.Append("<description></description>");
                msgBuilder.Append("<AttachedFiles>");
                msgBuilder.Append(" <AttachedFile>");
                msgBuilder.Append("<fileName>" + SecurityElement.Escape(item.name) + "</fileName>");
                msgBuilder.Append("<fileType>" + item.fileType + "</fileType>");
                // Left empty; the file bytes travel separately, as the second element of the
                // returned list.
                msgBuilder.Append("<content></content>");
                msgBuilder.Append("<description></description>");
                msgBuilder.Append("</AttachedFile></AttachedFiles>");
                msgBuilder.Append("</AttachDocumentItem>");

                msgBuilder.Append("</AttachDocuments>");
                msgBuilder.Append("</Declaration>");
            }
            msgBuilder.Append("</Content>");
            #endregion Content
            #endregion Body
            msgBuilder.Append("<Signature><data></data><fileCert></fileCert> ");
            msgBuilder.Append("</Signature> </Body></Envelope>");

            string msg = msgBuilder.ToString();
            // The file is overwritten on every call, so it only ever holds the last envelope
            // built.
            File.WriteAllText(Application.StartupPath + "\\msg.xml", msg);
            try
            {
                // An empty path, as in response requests, leaves the array empty, and a failed
                // read also leaves it empty. GuiToKhai reports such entries as having no content.
                if (filePath.Length > 0)
                    filesArray = File.ReadAllBytes(filePath);
            }
            catch { }

            //Don gian hoa bao gui, tra ve bao va tai lieu kem theo            
            return new ArrayList { msg, filesArray, item.name, guidMsg };
        }

        /// <summary>
        /// Opens the selected result file from the result folder. From the type cell it passes the
        /// part after ';', so "A;B" gives "B", along with the full value. A value without ';' makes
        /// the index lookup throw, and nothing here catches it.
        /// </summary>
        private void XemKetQua()
        {
            this.Cursor = Cursors.WaitCursor;
            if (dtgDeclarationGetData.SelectedRows.Count > 0)
            {
                TVANClientXmlDBUtility.ViewFile(xmlKetQuaDatabasePath + "\\" + dtgDeclarationGetData.SelectedRows[0].Cells["path"].Value.ToString(), ""
                    , dtgDeclarationGetData.SelectedRows[0].Cells["type"].Value.ToString().Split(new char[] { ';' })[1], dtgDeclarationGetData.SelectedRows[0].Cells["type"].Value.ToString());
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Type "03001" clears isThongBao and is handed to XemKetQuaTKHoanThanh_GNT; any other type
        /// opens the stored file. The finally block resets the cursor even when viewing fails.
        /// </summary>
        private void XemTKHoanThanh(DataGridView grv)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                if (grv.SelectedRows.Count > 0)
                {
                    if (grv.SelectedRows[0].Cells["type"].Value.ToString() == "03001")
                    {
                        isThongBao = false;
                        XemKetQuaTKHoanThanh_GNT(grv);
                    }
                    else
                    {
                        TVANClientXmlDBUtility.ViewFile(Application.StartupPath + grv.SelectedRows[0].Cells["filePath"].Value.ToString(), grv.SelectedRows[0].Cells["fileType"].Value.ToString(),
                        grv.SelectedRows[0].Cells["type"].Value.ToString(), grv.SelectedRows[0].Cells["sendType"].Value.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi khi xem nội dung file");
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        // Hieu chinh giao dien
        private void HieuChinhGiaoDienGridToKhai(DataGridView grv)
        {

            // Only the first column, the selection checkbox, stays editable; all others are
            // read-only.
            for (int i = 1; i < grv.Columns.Count; i++)
                grv.Columns[i].ReadOnly = true;

            grv.Columns[0].ReadOnly = false;


            int linkColor = 0;

            // The width used is at least 800. After 375 pixels for fixed columns, the rest is
            // split unevenly between name and toName. For example, a width of 1000 gives 625, so
            // name gets 312 + 30 = 342 and toName gets 312 - 30 = 282.
            int fixWith = grv.Width < 800 ? 800 : grv.Width;
            int extendWith = fixWith - 335 - 40 - linkColor;

            grv.Columns[0].Width = 40;
            grv.Columns[0].HeaderText = "";

            grv.Columns["STT"].HeaderText = "STT";
            grv.Columns["STT"].Width = 40;
            grv.Columns["name"].HeaderText = "Tờ khai";
            grv.Columns["name"].Width = extendWith / 2 + 30;
            grv.Columns["period"].HeaderText = "Kỳ khai";
            grv.Columns["period"].Width = 60;
            grv.Columns["year"].HeaderText = "Năm";
            grv.Columns["year"].Width = 60;

            grv.Columns["isSign"].HeaderText = "T.Thái ký";
            grv.Columns["isSign"].Width = 70;
            grv.Columns["toName"].HeaderText = "Nơi nộp";
            grv.Columns["toName"].Width = extendWith / 2 - 30;

            grv.Columns["loaiToKhai"].Width = 40;

            grv.Columns["lanKeKhai"].HeaderText = "Lần khai";
            grv.Columns["lanKeKhai"].Width = 60;

            grv.Columns["statusText"].Visible = false;
            grv.Columns["fileType"].Visible = false;
            grv.Columns["ghiChu"].Visible = false;
            grv.Columns["isVanBan"].Visible = false;
            grv.Columns["soCongVan"].Visible = false; //them cong van

            grv.Columns["sendType"].HeaderText = "Loại tờ khai";
            grv.Columns["pdfName"].HeaderText = "File PDF";
            grv.Columns["filePath"].HeaderText = "Đường dẫn";

            grv.Columns["dateSign"].Visible = false;
            grv.Columns["dateCreate"].Visible = false;
            grv.Columns["userCreate"].Visible = false;
            grv.Columns["dateEdit"].Visible = false;
            grv.Columns["userEdit"].Visible = false;
            grv.Columns["status"].HeaderText = "Trạng thái";
            grv.Columns["isSign"].HeaderText = "Đã ký";
            grv.Columns["REF"].HeaderText = "REF";
            grv.Columns["loaiToKhai"].HeaderText = "Loại";

            grv.Columns["id"].Visible = false;
            grv.Columns["xmlName"].Visible = false;
            grv.Columns["xmlPath"].Visible = false;
            grv.Columns["filePath"].Visible = false;

            grv.Columns["pdfName"].Visible = false;
            grv.Columns["REF"].Visible = false;
            grv.Columns["sendType"].Visible = false;
            grv.Columns["sendFunction"].Visible = false;
            grv.Columns["toCode"].Visible = false;
            grv.Columns["status"].Visible = false;
            grv.Columns["soPhanHoi"].Visible = false;
            grv.Columns["statusText"].Visible = false;
            grv.Columns["statusText"].Visible = false;
            grv.Columns["idParent"].Visible = false;
            grv.Columns["type"].Visible = false;
            grv.Columns["isImport"].Visible = false;
            grv.Columns["ngayKeKhai"].Visible = false;
            grv.Columns["version"].Visible = false;

            // Runs after REF was hidden above, so when IsObveDex is true REF is shown again.
            grv.Columns["REF"].Visible = IsObveDex;
            grv.Columns["isImportXmlHTKK"].Visible = IsObveDex;

            // Rows are ordered by the hidden ngayKeKhai column, ascending, before the row colours
            // are applied.
            grv.Sort(grv.Columns["ngayKeKhai"], ListSortDirection.Ascending);
            SetColorGrid(grv);
        }
    }
}
