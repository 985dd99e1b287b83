/*
 * Fetches the replies for the declarations the user has selected, one at a time, and records each
 * one locally. btnGet_Click collects the selection and hands it to LayKetQua. LayKetQua makes sure
 * an account is set and asks TVANService for each declaration's reply. It then decompresses and
 * parses the reply and branches on its header type. Attachments are written through
 * DuongDanKetQua, and the per-reference result XML and the declaration database are updated before
 * receipt is confirmed. Across passes the form shares isFirstRun, the database paths and frmMain's
 * credentials. A reply that does not set tiepnhantoikhai makes the loop ask for the same
 * declaration again, and an invalid-login reply restarts the whole batch.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace ETASIgn
{
    public partial class frmDeclaration : Form
    {
        #region Events
        private void frmDeclaration_Load(object sender, EventArgs e)
        {
            // The update stamp is appended to whatever title the designer set, before LoadData
            // fills the form.
            this.Text += " Update: " + NgayUpdate;
            LoadData();
        }

        private void btnView_Click(object sender, EventArgs e)
        {
            XemTKChuaNop();
        }

        private void btnGet_Click(object sender, EventArgs e)
        {
            try
            {
                // MangToKhaiLayKetQua fills this list with the selected IDs in the order they are
                // fetched. LayKetQua indexes it from 0 to mangTK.Count - 1, so it must hold at
                // least that many entries.
                ArrayList thuTuLayKQ = new ArrayList();
                SortedList mangTK = MangToKhaiLayKetQua(ref thuTuLayKQ);

                // An empty selection stops here with a message, before any login prompt or service
                // call.
                if (mangTK.Count == 0)
                {
                    TVANClientXmlDBUtility.MsgBox("Bạn phải chọn các tờ khai muốn lấy kết quả.");
                    return;
                }

                // Exceptions that LayKetQua does not catch itself end up in the catch below. These
                // include a missing XML node, bad Base64, a rejected file name and file I/O
                // errors.
                LayKetQua(thuTuLayKQ, mangTK);
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi khi lấy kết quả.");
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        #endregion

        #region Methods
        private void LayKetQua(ArrayList thuTuLayKQ, SortedList mangTK)
        {
            // The prompt appears on the first fetch and again after a reply reports an invalid
            // login, because both leave isFirstRun true.
            if (frmMain.TaiKhoan == "" || isFirstRun)
            {
                if (!TVANClientXmlDBUtility.NhapTaiKhoanGiaoDich())
                {
                    // If the prompt is cancelled, isFirstRun stays true so the next click asks
                    // again, and nothing is fetched.
                    isFirstRun = true;
                    return;
                }
                isFirstRun = false;
            }


            // A null service ends the method quietly; CreateTVANService is expected to have
            // informed the user.
            ETASIgn.TVAN.TVANService service = CreateTVANService();
            if (service == null)
            {
                return;
            }
            // The progress dialog is told the total up front. Rows are added to it one per
            // declaration, so row index i matches the loop index passed to UpdateBanGhi.
            frmLayKetQua frm = new frmLayKetQua();
            frm.soTK = mangTK.Count;
            // count is the 1-based position of the declaration being fetched. It is rolled back
            // when a declaration is asked for again, and reset when the batch restarts.
            int count = 0;
            // daThem is true while the current declaration already has a row, so a repeated pass
            // over the same i does not add a second row.
            bool daThem = false;

            for (int i = 0; i < mangTK.Count; i++)
            {
                // The record is loaded again on every pass, repeats included, and its status
                // decides below which request and confirm calls are used.
                string id = (thuTuLayKQ[i]).ToString();
                TVANClientXmlDB_File objFile = TVANClientXmlDBUtility.GetDataFromXMLByID(xmlDatabasePath, id);
                // If the dialog was disposed between passes, a new one is created with the same
                // total so progress can still be shown.
                if (frm.IsDisposed)
                {
                    frm = new frmLayKetQua();
                    frm.soTK = mangTK.Count;
                }

                if (!daThem)
                {
                    frm.ThemBanGhi(objFile.name, "Đang lấy kết quả", "", objFile.sendType, objFile.fileType);
                    daThem = true;
                }
                count++;
                frm.SoTKHoanThanh = count;
                // ShowDialog is modal, so the request below only runs once the dialog has closed.
                frm.ShowDialog();

                string nguon = "";
                try
                {
                    // Records whose status equals entry "4" of TrangThaiToKhai use the typed
                    // request. The same test at the end picks the matching typed confirm, so the
                    // two calls must stay paired.
                    if (objFile.status == TrangThaiToKhai.HashTable["4"].ToString())
                    {
                        nguon = service.RequestMsgWithType(objFile.REF, frmMain.TaiKhoan, frmMain.MatKhau, 1, 1);
                    }
                    else
                    {
                        nguon = service.RequestMsg(objFile.REF, frmMain.TaiKhoan, frmMain.MatKhau, 1);
                    }
                }
                catch (Exception ex)
                {
                    TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi gọi server TVAN");
                    frm.Dispose();
                    return;
                }

                // An empty reply aborts the whole batch. This return and the others below skip the
                // list refresh at the end of the method.
                if (nguon.Length == 0)
                {
                    TVANClientXmlDBUtility.MsgBox("Không kết nối được với service của TVAN.");
                    frm.Dispose();
                    return;
                }

                //Giai nen chuoi nguon
                nguon = ObveDex.Compression.DeCompress(nguon);
                // Entities are turned back into markup before parsing because the message body
                // arrives escaped. Any literal "&lt;" or "&gt;" in the text content is unescaped
                // too.
                nguon = nguon.Replace("&gt;", ">").Replace("&lt;", "<");
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while the reply is
                // loaded.
                doc.XmlResolver = null;

                doc.Load(new StringReader(nguon));
                // SelectSingleNode returns null when the path is missing, and InnerText then
                // throws. That exception reaches btnGet_Click's error box.
                if (doc.SelectSingleNode("Envelope/Body/Content").InnerText.Contains("Tài khoản đăng nhập không hợp lệ"))
                {
                    isFirstRun = true;
                    count = 0;
                    frm.XoaHetBanGhiDaThem();
                    MsgBox(thongBaoTaiKhoanKoHopLe);
                    if (!NhapTaiKhoanGiaoDich())
                    {
                        frm.Dispose();
                        return;
                    }
                    // After the loop's i++, i becomes 0, so every declaration is fetched again
                    // under the new account, starting with the first.
                    i = -1;
                }


                // i is -1 here only after the reset above, because the decrement near the end of
                // the loop runs after this check.
                if (i == -1)
                {
                    daThem = false;
                    continue;
                }

                // A server-side failure text ends the batch and leaves declarations not yet
                // reached untouched.
                if (doc.SelectSingleNode("Envelope/Body/Content").InnerText.Contains("Có lỗi khi thực hiện"))
                {
                    TVANClientXmlDBUtility.ErrorBox(new Exception(doc.SelectSingleNode("Envelope/Body/Content").InnerText), "Lỗi kết nối TVAN");
                    frm.Dispose();
                    return;
                }

                MSG_Info msgInfo = new MSG_Info();
                msgInfo = msgInfo.ParseData(nguon);

                XmlDocument docDB = new XmlDocument();
                docDB.Load(xmlDatabasePath);

                // The result folder is made on demand. Its path is joined to file names with plain
                // concatenation, so it has to end with a separator.
                if (!Directory.Exists(xmlKetQuaDatabasePath))
                    Directory.CreateDirectory(xmlKetQuaDatabasePath);

                XmlDocument docKQ = new XmlDocument();
                // The per-reference result file is named by REF. For example, a REF of "ABC" gives
                // xmlKetQuaDatabasePath + "ABC.xml".
                string refKQ = xmlKetQuaDatabasePath + objFile.REF + ".xml";
                StringBuilder str;
                // An existing result file is reused so each reply adds one more content entry. A
                // new one is built from the record and the parsed message and saved at once.
                if (File.Exists(refKQ))
                {
                    docKQ.Load(refKQ);
                }
                else
                {

                    str = TVANClientXmlDBUtility.CreateKetQuaDatabase(objFile, msgInfo);
                    docKQ.LoadXml(str.ToString());
                    docKQ.Save(refKQ);
                }

                bool co_Loi = false;

                string file_PDF = string.Empty;
                string thongbao = string.Empty;
                // The names cross over: resultCode and resultText hold the error fields, and the
                // "ra" pair holds the result fields. The content entries below map them back to
                // matching tags.
                string resultCode = msgInfo.MSG_ERRORCODE;
                string resultText = msgInfo.MSG_ERRORTEXT;
                string resultCodera = msgInfo.MSG_RESULTCODE;
                string resultTextra = msgInfo.MSG_RESULTTEXT;
                string save = string.Empty;
                bool tiepnhantoikhai = false;
                // The type keeps its leading semicolon, for example ";101", and is compared as an
                // exact string.
                string fileType = doc.SelectSingleNode("Envelope/Header/Subject/type").InnerText;
                // fileTypes stays "0" unless an attachment reports its own type, so recorded paths
                // end in ".pdf" by default.
                string fileTypes = "0";
                // Replies of these four types never reach the confirm calls further down. Only
                // ";777" writes a content entry for them.
                if (fileType == ";102" || fileType == ";999" || fileType == ";888" || fileType == ";777")
                {
                    if (objFile.status == TrangThaiToKhai.HashTable["4"].ToString())
                    {
                        // InnerXml is used, so any markup inside content is shown as raw text.
                        string textRPLDV = doc.SelectSingleNode("Envelope/Body/Content/Declaration/AdditionalInformation/content").InnerXml;
                        // Signing replies: "-1" means not yet received by the approver, "2" means
                        // refused and the status goes back to "1", and "0" means not yet signed.
                        // Any other value is shown as it stands, and the batch moves on.
                        if (textRPLDV == "-1")
                        {
                            thongbao = "Lãnh đạo chưa tiếp nhận tờ khai trình ký";
                            file_PDF = "";
                            tiepnhantoikhai = true;
                        }
                        else if (textRPLDV == "2")
                        {
                            co_Loi = true;
                            thongbao = "Lãnh đạo từ chối ký";
                            file_PDF = "";
                            TVANClientXmlDBUtility.UpdateStatusDataFromXMLByRef(xmlDatabasePath, objFile.REF, "1");
                            tiepnhantoikhai = true;
                        }
                        else if (textRPLDV == "0")
                        {
                            thongbao = "Lãnh đạo chưa ký";
                            file_PDF = "";
                            tiepnhantoikhai = true;
                        }
                        else
                        {
                            thongbao = textRPLDV;
                            tiepnhantoikhai = true;
                        }
                    }
                    else
                    {
                        //lỗi xử lý
                        if (fileType == ";999")
                        {
                            string textlxl = doc.SelectSingleNode("Envelope/Body/Content/Declaration/AdditionalInformation/content").InnerXml;
                            thongbao = textlxl;
                        }
                        else if (fileType == ";888")
                        {
                            string textlxl = doc.SelectSingleNode("Envelope/Body/Content/Declaration/AdditionalInformation/content").InnerXml;
                            thongbao = textlxl;
                            // Besides showing the text, a ";888" reply puts the database status
                            // back to "1".
                            TVANClientXmlDBUtility.UpdateStatusDataFromXMLByRef(xmlDatabasePath, objFile.REF, "1");
                        }
                        else if (fileType == ";777")
                        {
                            string textrsfile = doc.SelectSingleNode("Envelope/Body/Content/Declaration/AdditionalInformation/content").InnerXml;
                            thongbao = textrsfile;
                            co_Loi = true;
                            // The status is set to "-3" in both the result file and the database,
                            // and the declaration is then passed to SaoLuuToKhai.
                            docKQ.SelectSingleNode("DeclarationGets/status").InnerText = "-3";
                            XmlNode contentss = docKQ.CreateNode(XmlNodeType.Element, "content", null);
                            // file_PDF is still empty at this point, so Root is written empty and
                            // path always ends in ".pdf".
                            contentss.InnerXml = contentss.InnerXml + "<Root>" + TVANClientXmlDBUtility.XMLValueData(file_PDF) + "</Root>";
                            contentss.InnerXml = contentss.InnerXml + "<path>" + msgInfo.MSGID + ".pdf</path>";
                            contentss.InnerXml = contentss.InnerXml + "<resultCode>" + TVANClientXmlDBUtility.XMLValueData(resultCodera) + "</resultCode>";
                            contentss.InnerXml = contentss.InnerXml + "<resultText>" + TVANClientXmlDBUtility.XMLValueData(thongbao) + "</resultText>";
                            contentss.InnerXml = contentss.InnerXml + "<errorCode>" + TVANClientXmlDBUtility.XMLValueData(resultCode) + "</errorCode>";
                            contentss.InnerXml = contentss.InnerXml + "<errorText>" + TVANClientXmlDBUtility.XMLValueData(resultText) + "</errorText>";
                            contentss.InnerXml = contentss.InnerXml + "<ngaynhan>" + TVANClientXmlDBUtility.XMLValueData(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss")) + "</ngaynhan>";
                            contentss.InnerXml = contentss.InnerXml + "<loai>" + TVANClientXmlDBUtility.XMLValueData(fileType) + "</loai>";
                            docKQ.SelectSingleNode("DeclarationGets/Contents").AppendChild(contentss);
                            docKQ.SelectSingleNode("DeclarationGets/resultCode").InnerText = msgInfo.MSG_RESULTCODE == null ? "" : TVANClientXmlDBUtility.XMLValueData(msgInfo.MSG_RESULTCODE);
                            docKQ.SelectSingleNode("DeclarationGets/resultText").InnerText = msgInfo.MSG_RESULTTEXT == null ? "" : TVANClientXmlDBUtility.XMLValueData(msgInfo.MSG_RESULTTEXT);
                            docKQ.SelectSingleNode("DeclarationGets/errorCode").InnerText = msgInfo.MSG_ERRORCODE == null ? "" : TVANClientXmlDBUtility.XMLValueData(msgInfo.MSG_ERRORCODE);
                            docKQ.SelectSingleNode("DeclarationGets/errorText").InnerText = msgInfo.MSG_ERRORTEXT == null ? "" : TVANClientXmlDBUtility.XMLValueData(msgInfo.MSG_ERRORTEXT);
                            // The status text goes to the database before the result file is
                            // saved, and the status code after that.
                            TVANClientXmlDBUtility.UpdateStatusTextDataFromXMLByRef(xmlDatabasePath, objFile.REF, thongbao);
                            docKQ.Save(refKQ);
                            TVANClientXmlDBUtility.UpdateStatusDataFromXMLByRef(xmlDatabasePath, objFile.REF, "-3");
                            TVANClientXmlDBUtility.SaoLuuToKhai(xmlDatabasePath, objFile.REF);
                        }
                        else
                        {
                            // The record's status may hold either the code "5" or the matching
                            // text, and both count here.
                            if (objFile.status == "5" || objFile.status == "TCT xử lý xong, chờ phản hồi từ Ngân hàng")
                            {
                                thongbao = "TVAN-Thái Sơn thông báo:  TCT xử lí xong, chờ phản hồi từ Ngân hàng";
                            }
                            else
                            {
                                thongbao = "TVAN-Thái Sơn thông báo:  Đang xử lý, chờ gửi TCT";
                            }
                        }
                        // Every reply in this group counts as received, so the batch moves on to
                        // the next declaration.
                        file_PDF = "";
                        tiepnhantoikhai = true;
                    }
                }
                else
                {

                    if (fileType == ";101")
                    {
                        tiepnhantoikhai = true;
                        // file_PDF holds the attachment's file name and becomes Root in the
                        // content entry. When the description is empty, the shown text falls back
                        // to that name.
                        file_PDF = doc.SelectSingleNode("Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/fileName").InnerText;
                        thongbao = doc.SelectSingleNode("Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/description").InnerText;
                        fileTypes = doc.SelectSingleNode("Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/fileType").InnerText;
                        if (thongbao.Length == 0)
                            thongbao = file_PDF;

                        if (!Directory.Exists(xmlKetQuaDatabasePath))
                            Directory.CreateDirectory(xmlKetQuaDatabasePath);

                        // Malformed Base64 throws FormatException, which leaves the loop and
                        // reaches btnGet_Click.
                        byte[] contentsk2 = Convert.FromBase64String(doc.SelectSingleNode("Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/content").InnerText);
                        // For example, MSGID "123" with fileTypes "3" gives "123.xml" and any
                        // other type gives "123.pdf". DuongDanKetQua throws if the name would
                        // leave the result folder.
                        save = DuongDanKetQua(msgInfo.MSGID + (fileTypes == "3" ? ".xml" : ".pdf"));
                        File.WriteAllBytes(save, contentsk2);
                        XmlDocument docDinhKem = new XmlDocument();
                        docDinhKem.XmlResolver = null;
                        // Only an XML attachment is parsed; a PDF is kept as it came.
                        if (fileTypes == "3")
                            docDinhKem.Load(save);

                        // For a PDF the document is still empty, so none of these tag lookups
                        // match and the file is left as written.
                        XmlNodeList listThongBao = docDinhKem.GetElementsByTagName("THONGBAO");
                        if (listThongBao.Count > 0)
                        {
                            // With PreserveWhitespace true, Save writes the parsed document
                            // without adding indentation. More than one matching tag means the
                            // same content is saved again.
                            docDinhKem.PreserveWhitespace = true;
                            docDinhKem.Save(save);
                        }
                        XmlNodeList listTBaoTKhoanNH = docDinhKem.GetElementsByTagName("TBAO_TKHOAN_NH");
                        if (listTBaoTKhoanNH.Count > 0)
                        {
                            docDinhKem.PreserveWhitespace = true;
                            docDinhKem.Save(save);
                        }

                        XmlNodeList listTBaoNgungNT = docDinhKem.GetElementsByTagName("TBAO_NGUNG_NT");
                        if (listTBaoNgungNT.Count > 0)
                        {
                            docDinhKem.PreserveWhitespace = true;
                            docDinhKem.Save(save);
                        }
                        XmlNodeList listTBaoTKhoanNT = docDinhKem.GetElementsByTagName("TBAO_TKHOAN_NT");
                        if (listTBaoTKhoanNT.Count > 0)
                        {
                            docDinhKem.PreserveWhitespace = true;
                            docDinhKem.Save(save);
                        }

                        // "10" is written to both the result file and the database first, and an
                        // error code below overrides it with "-3".
                        docKQ.SelectSingleNode("DeclarationGets/status").InnerText = "10";
                        TVANClientXmlDBUtility.UpdateStatusDataFromXMLByRef(xmlDatabasePath, objFile.REF, "10");
                        // The shown text is replaced by the result text from the parsed message,
                        // so the attachment description is not what ends up in the row or the
                        // database.
                        thongbao = "Trả lời từ cục thuế: " + msgInfo.MSG_RESULTTEXT;
                        // With no error code, only an XML attachment is passed on with the result
                        // document to createDataNTDTAndUpdateXML.
                        if (!string.IsNullOrEmpty(msgInfo.MSG_ERRORCODE))
                        {
                            if ((msgInfo.MSG_ERRORCODE).Length > 0)
                            {
                                co_Loi = true;
                                // Every non-empty error code leads to status "-3".
                                bool doutin = false;

                                if (!doutin)
                                {
                                    docKQ.SelectSingleNode("DeclarationGets/status").InnerText = "-3";
                                    TVANClientXmlDBUtility.UpdateStatusDataFromXMLByRef(xmlDatabasePath, objFile.REF, "-3");
                                    TVANClientXmlDBUtility.SaoLuuToKhai(xmlDatabasePath, objFile.REF);
                                }
                            }
                        }
                        else if (fileTypes == "3")
                        { createDataNTDTAndUpdateXML(save, docKQ); }
                    }
                    else if (fileType == ";100")
                    {
                        // For records in status "4", the returned content overwrites the
                        // declaration file under the application folder. The status then becomes
                        // "1" and isSign becomes "1".
                        if (objFile.status == TrangThaiToKhai.HashTable["4"].ToString())
                        {
                            tiepnhantoikhai = true;
                            // The content text serves both as the message and as Root. The
                            // attachment node is required on this path and throws if absent.
                            thongbao = file_PDF = doc.SelectSingleNode("Envelope/Body/Content/Declaration/AdditionalInformation/content").InnerText;

                            //Ghi file
                            string base64string = doc.SelectSingleNode("Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/content").InnerText;

                            // An empty or zero-length attachment leaves the declaration file as it
                            // was, but the status and isSign updates below still happen.
                            if (base64string.Length > 0)
                            {
                                byte[] content = Convert.FromBase64String(base64string);
                                if (content.Length > 0)
                                    File.WriteAllBytes(Application.StartupPath + objFile.filePath, content);
                            }

                            TVANClientXmlDBUtility.UpdateStatusDataFromXMLByRef(xmlDatabasePath, objFile.REF, "1");
                            TVANClientXmlDBUtility.UpdateNodeFromXMLByRef(xmlDatabasePath, objFile.REF, "isSign", "1");
                        }
                        else
                        {
                            // Root keeps the content text, while the shown message is replaced by
                            // a fixed notice.
                            file_PDF = thongbao = doc.SelectSingleNode("Envelope/Body/Content/Declaration/AdditionalInformation/content").InnerText;
                            thongbao = "TVAN-Thái Sơn đã tiếp nhận, chờ gửi TCT";
                            // In this branch the attachment is optional and is saved only when it
                            // decodes to at least one byte.
                            if (doc.SelectSingleNode("Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/content") != null)
                            {
                                //Ghi file
                                string base64string = doc.SelectSingleNode("Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/content").InnerText;

                                if (base64string.Length > 0)
                                {
                                    byte[] content = Convert.FromBase64String(base64string);
                                    if (content.Length > 0)
                                    {
                                        save = DuongDanKetQua(msgInfo.MSGID + ".pdf");
                                        File.WriteAllBytes(save, content);
                                    }

                                }
                            }
                            // This branch sets status "3" but leaves tiepnhantoikhai false, so the
                            // loop asks for the same declaration again.
                            TVANClientXmlDBUtility.UpdateStatusDataFromXMLByRef(xmlDatabasePath, objFile.REF, "3");
                        }
                    }
                    else if (fileType == ";104")
                    {
                        // A ";104" reply is marked as an error and set to status "3", with no file
                        // saved. The content entry still records a path.
                        co_Loi = true;
                        thongbao = file_PDF = doc.SelectSingleNode("Envelope/Body/Content/Declaration/AdditionalInformation/content").InnerText;
                        TVANClientXmlDBUtility.UpdateStatusDataFromXMLByRef(xmlDatabasePath, objFile.REF, "3");
                        tiepnhantoikhai = true;
                    }
                    else if (fileType == ";103")
                    {
                        // A ";103" reply is marked as an error, and the database status goes back
                        // to "1".
                        co_Loi = true;
                        tiepnhantoikhai = true;
                        file_PDF = doc.SelectSingleNode("Envelope/Body/Content/Declaration/AdditionalInformation/content").InnerText;
                        thongbao = "Trả lời từ TVAN-Thái Sơn: " + file_PDF;
                        TVANClientXmlDBUtility.UpdateStatusDataFromXMLByRef(xmlDatabasePath, objFile.REF, "1");
                    }
                    else if (fileType == ";105")
                    {
                        file_PDF = doc.SelectSingleNode("Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/fileName").InnerText;
                        thongbao = doc.SelectSingleNode("Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/description").InnerText;
                        fileTypes = doc.SelectSingleNode("Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/fileType").InnerText;
                        if (thongbao.Length == 0)
                            thongbao = file_PDF;

                        if (!Directory.Exists(xmlKetQuaDatabasePath))
                            Directory.CreateDirectory(xmlKetQuaDatabasePath);

                        // As for ";101", a missing node or bad Base64 throws out of the loop.
                        byte[] content = Convert.FromBase64String(doc.SelectSingleNode("Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/content").InnerText);

                        // As for ;101, fileTypes decides both the saved extension and the <path>
                        // recorded below, and only an XML attachment is parsed.
                        save = DuongDanKetQua(msgInfo.MSGID + (fileTypes == "3" ? ".xml" : ".pdf"));
                        File.WriteAllBytes(save, content);
                        XmlDocument docDinhKem = new XmlDocument();
                        docDinhKem.XmlResolver = null;
                        if (fileTypes == "3")
                            docDinhKem.Load(save);

                        XmlNodeList listThongBao = docDinhKem.GetElementsByTagName("THONGBAO");
                        if (listThongBao.Count > 0)
                        {
                            docDinhKem.PreserveWhitespace = true;
                            docDinhKem.Save(save);
                        }
                        XmlNodeList listTBaoTKhoanNH = docDinhKem.GetElementsByTagName("TBAO_TKHOAN_NH");
                        if (listTBaoTKhoanNH.Count > 0)
                        {
                            docDinhKem.PreserveWhitespace = true;
                            docDinhKem.Save(save);
                        }

                        XmlNodeList listTBaoNgungNT = docDinhKem.GetElementsByTagName("TBAO_NGUNG_NT");
                        if (listTBaoNgungNT.Count > 0)
                        {
                            docDinhKem.PreserveWhitespace = true;
                            docDinhKem.Save(save);
                        }
                        XmlNodeList listTBaoTKhoanNT = docDinhKem.GetElementsByTagName("TBAO_TKHOAN_NT");
                        if (listTBaoTKhoanNT.Count > 0)
                        {
                            docDinhKem.PreserveWhitespace = true;
                            docDinhKem.Save(save);
                        }

                        // The prefix here differs from the one used for ";101", which is how the
                        // two show up differently in the row and the database.
                        thongbao = "Trả lời từ TCT: " + msgInfo.MSG_RESULTTEXT;
                        // A null and an empty error code both end with status "5". In that case
                        // tiepnhantoikhai stays false and the declaration is fetched again.
                        if (msgInfo.MSG_ERRORCODE != null)
                        {
                            if ((msgInfo.MSG_ERRORCODE).Length > 0)
                            {
                                co_Loi = true;
                                tiepnhantoikhai = true;
                                bool doutin = false;
                                if (!doutin)
                                {
                                    docKQ.SelectSingleNode("DeclarationGets/status").InnerText = "-3";
                                    TVANClientXmlDBUtility.UpdateStatusDataFromXMLByRef(xmlDatabasePath, objFile.REF, "-3");
                                    TVANClientXmlDBUtility.SaoLuuToKhai(xmlDatabasePath, objFile.REF);
                                }
                            }
                            else
                            {
                                docKQ.SelectSingleNode("DeclarationGets/status").InnerText = "5";
                                TVANClientXmlDBUtility.UpdateStatusDataFromXMLByRef(xmlDatabasePath, objFile.REF, "5");
                            }
                        }
                        else
                        {
                            docKQ.SelectSingleNode("DeclarationGets/status").InnerText = "5";
                            TVANClientXmlDBUtility.UpdateStatusDataFromXMLByRef(xmlDatabasePath, objFile.REF, "5");
                        }

                    }
                    // Every reply in this group appends exactly one content entry. Its path
                    // follows the same extension rule as the saved attachment, even when no file
                    // was written.
                    XmlNode contents = docKQ.CreateNode(XmlNodeType.Element, "content", null);
                    contents.InnerXml = contents.InnerXml + "<Root>" + TVANClientXmlDBUtility.XMLValueData(file_PDF) + "</Root>";
                    contents.InnerXml = contents.InnerXml + "<path>" + msgInfo.MSGID + (fileTypes == "3" ? ".xml" : ".pdf") + "</path>";
                    contents.InnerXml = contents.InnerXml + "<resultCode>" + TVANClientXmlDBUtility.XMLValueData(resultCodera) + "</resultCode>";
                    contents.InnerXml = contents.InnerXml + "<resultText>" + TVANClientXmlDBUtility.XMLValueData(thongbao) + "</resultText>";
                    contents.InnerXml = contents.InnerXml + "<errorCode>" + TVANClientXmlDBUtility.XMLValueData(resultCode) + "</errorCode>";
                    contents.InnerXml = contents.InnerXml + "<errorText>" + TVANClientXmlDBUtility.XMLValueData(resultText) + "</errorText>";
                    contents.InnerXml = contents.InnerXml + "<ngaynhan>" + TVANClientXmlDBUtility.XMLValueData(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss")) + "</ngaynhan>";
                    contents.InnerXml = contents.InnerXml + "<loai>" + TVANClientXmlDBUtility.XMLValueData(fileType) + "</loai>";
                    docKQ.SelectSingleNode("DeclarationGets/Contents").AppendChild(contents);
                    // Null fields of the parsed message are stored as empty text in the summary
                    // nodes.
                    docKQ.SelectSingleNode("DeclarationGets/resultCode").InnerText = msgInfo.MSG_RESULTCODE == null ? "" : TVANClientXmlDBUtility.XMLValueData(msgInfo.MSG_RESULTCODE);
                    docKQ.SelectSingleNode("DeclarationGets/resultText").InnerText = msgInfo.MSG_RESULTTEXT == null ? "" : TVANClientXmlDBUtility.XMLValueData(msgInfo.MSG_RESULTTEXT);
                    docKQ.SelectSingleNode("DeclarationGets/errorCode").InnerText = msgInfo.MSG_ERRORCODE == null ? "" : TVANClientXmlDBUtility.XMLValueData(msgInfo.MSG_ERRORCODE);
                    docKQ.SelectSingleNode("DeclarationGets/errorText").InnerText = msgInfo.MSG_ERRORTEXT == null ? "" : TVANClientXmlDBUtility.XMLValueData(msgInfo.MSG_ERRORTEXT);
                    // The database status text is updated before the result file is saved, so a
                    // failed save leaves the database ahead of the file.
                    TVANClientXmlDBUtility.UpdateStatusTextDataFromXMLByRef(xmlDatabasePath, objFile.REF, thongbao);
                    docKQ.Save(refKQ);

                    // Receipt is confirmed only after the result file is saved. If an exception
                    // occurs earlier, the reply has not been confirmed.
                    if (objFile.status == TrangThaiToKhai.HashTable["4"].ToString())
                    {
                        service.ConfirmGotMsgByRefWithType(objFile.REF, frmMain.TaiKhoan, frmMain.MatKhau, 1);
                    }
                    else
                    {
                        service.ConfirmGotMsgByRef(objFile.REF, frmMain.TaiKhoan, frmMain.MatKhau);
                    }

                }

                // The row is addressed by loop index i and given the saved file path. That path is
                // empty when no attachment was written.
                frm.UpdateBanGhi(i, thongbao, save, co_Loi, docKQ.SelectSingleNode("DeclarationGets/type").InnerText, fileTypes);
                if (objFile != null)
                    TVANClientXmlDBUtility.WriteLog(xmlLogPath, "Lấy phản hồi tờ khai", objFile);

                // If the reply was not one that counts as received, i and count step back. The
                // same declaration is then requested on the next pass, reusing its existing row.
                if (!(tiepnhantoikhai == true))
                {
                    i = i - 1;
                    count = count - 1;
                    daThem = true;
                }
                else
                {
                    // Clearing daThem lets the next declaration add its own row.
                    daThem = false;
                }
            }

            // After a full batch, count equals the number of declarations, so the final value is
            // one more. For example, 3 selected gives 4.
            count += 1;
            frm.SoTKHoanThanh = count;
            // The timer and progress bar are stopped so the last modal display shows the finished
            // list instead of ongoing progress.
            frm.timer1.Enabled = false;
            frm.prBar.Visible = false;
            frm.ShowDialog();
            frm.Dispose();

            // The lists are refreshed only when the loop finishes, not on any early return.
            Declarationdata();
            DeclarationWaitData();

            // The cursor is reset here as well as in btnGet_Click, so it is restored on this path
            // whichever way the caller ends.
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Builds a path for a returned file under xmlKetQuaDatabasePath and throws
        /// InvalidDataException unless the resolved path sits directly in that folder. The name
        /// comes from the server (a MSGID or a reference), so a name with separators or ".." is
        /// rejected instead of being written elsewhere. An empty folder path is checked against the
        /// current directory.
        /// </summary>
        private string DuongDanKetQua(string tenFile)
        {
            string duongDan = xmlKetQuaDatabasePath + tenFile;
            // The folder is made absolute. An empty folder path resolves to the current directory,
            // and a trailing separator is added so the prefix test below cannot match a sibling
            // folder with a longer name.
            string thuMuc = Path.GetFullPath(string.IsNullOrEmpty(xmlKetQuaDatabasePath) ? "." : xmlKetQuaDatabasePath);
            if (!thuMuc.EndsWith(Path.DirectorySeparatorChar.ToString()))
                thuMuc += Path.DirectorySeparatorChar;
            // ".." and separators in the name are resolved here. For example, a folder "C:\KQ\"
            // with the name "..\x.pdf" becomes "C:\x.pdf".
            string day = Path.GetFullPath(duongDan);
            // Both tests must pass: the full path starts with the folder, and its directory is
            // exactly that folder. So "C:\KQ\sub\a.pdf" is rejected. A folder path given without a
            // trailing separator also fails, because "C:\KQ" + "a.pdf" gives "C:\KQa.pdf".
            if (!day.StartsWith(thuMuc, StringComparison.OrdinalIgnoreCase)
                || !string.Equals(Path.GetDirectoryName(day) + Path.DirectorySeparatorChar, thuMuc, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException("Tên tệp kết quả không hợp lệ: " + tenFile);
            // The unresolved path is returned, so callers write to the same location the check
            // approved.
            return duongDan;
        }
        #endregion
    }
}
