/*
 * Fetches result messages for the user's declarations from the TVAN service, and signs ticked
 * declarations with a Windows certificate; both are handlers of the declaration form. LayThongBao
 * requests one message per pass and decompresses and parses it. It matches the message to a local
 * record by reference, saves any attachment, updates the local XML database and the per-reference
 * result file, and adds a row to a progress dialog, until a message type stops the loop or an
 * error ends it. btnSign_Click gets the signing time once, picks and checks a certificate, calls
 * Ky for each ticked row and reloads the grid. Both use the credentials held by frmMain.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using TSD.Util;
using ETASIgn.TVAN;
using ESignLibrary;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Text;
namespace ETASIgn
{
    public partial class frmDeclaration : Form
    {
        /// <summary>
        /// Fetches messages one at a time until a pass sets dungLayThongBao or an error returns. It
        /// relies on xmlDatabasePath and xmlKetQuaDatabasePath. When login is cancelled or rejected
        /// it sets isFirstRun to true, so the next call asks for credentials again.
        /// </summary>
        void LayThongBao()
        {
            #region kết nối tvan
            // Credentials are requested when no account is stored or when isFirstRun is set. A
            // cancelled prompt leaves isFirstRun true, so nothing is fetched and the prompt
            // repeats on the next call.
            if (frmMain.TaiKhoan == "" | isFirstRun)
            {
                if (!TVANClientXmlDBUtility.NhapTaiKhoanGiaoDich())
                {
                    isFirstRun = true;
                    return;
                }
                else
                {
                    isFirstRun = false;
                }
            }
            #endregion

            // CreateTVANService is also used by btnSign_Click; a null result ends the fetch before
            // any dialog is shown.
            TVANService service = CreateTVANService();
            #region gọi server tvan

            if (service == null)
            {
                return;
            }

            // The progress dialog starts with both counters at 1. ShowDialog is modal, so
            // execution continues only after the dialog has been closed.
            frmLayKetQua frmLayKetQua = new frmLayKetQua();
            frmLayKetQua.soTK = 1;
            frmLayKetQua.SoTKHoanThanh = 1;
            frmLayKetQua.StartPosition = FormStartPosition.CenterScreen;
            frmLayKetQua.ShowDialog();
            // daThem records whether the progress row for the current pass has already been added,
            // and i numbers the passes; both carry over when a pass is retried.
            bool daThem = false;
            int i = 1;
            #endregion

            #region Lay thong bao

            while (true)
            {
                #region khai báo, khởi tạo
                // A form closed after ShowDialog is hidden, not disposed, so the same instance is
                // normally reopened; a new one is built only if it was disposed explicitly.
                if (frmLayKetQua.IsDisposed)
                {
                    frmLayKetQua = new frmLayKetQua();
                    frmLayKetQua.soTK = i;
                }
                // After an invalid-login retry (continue), daThem is still true, so the retried
                // pass reuses the row it already added instead of adding a second one.
                if (!daThem)
                {
                    frmLayKetQua.ThemBanGhi("Đang lấy thông báo", "Lấy thông báo", "", "", "");
                    daThem = true;
                }
                frmLayKetQua.soTK = i;
                frmLayKetQua.ShowDialog();
                               
                string str_XML = "";
                #endregion

                #region LayThongBao

                try
                {
                    // Asks the service for one message for the company's tax code with the stored
                    // credentials. An exception or an empty reply ends the whole fetch, not only
                    // this pass.
                    str_XML = service.RequestMsgWithType(frmMain.MSTDoanhNghiep, frmMain.TaiKhoan, frmMain.MatKhau, 1, 4);
                }
                catch (Exception ex)
                {
                    TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi gọi server TVAN");
                    return;
                }

                if (str_XML.Length == 0)
                {
                    TVANClientXmlDBUtility.MsgBox("Không kết nối được với service của TVAN.");
                    return;
                }

                // The reply is compressed and must be decompressed before it can be parsed as XML.
                str_XML = ObveDex.Compression.DeCompress(str_XML);
                #endregion

                #region loadxml, check tai khoan
                // replace cac ky tu
                str_XML = str_XML.Replace("&gt;", ">").Replace("&lt;", "<");
          
                // Angle brackets arrive escaped and were just unescaped, so the nested content now
                // parses as elements. A copy of the decoded reply goes to ret.xml in the startup
                // folder and is overwritten on every pass.
                File.WriteAllText(Application.StartupPath + "\\ret.xml",str_XML);
                XmlDocument xdoc = new XmlDocument();
                // With XmlResolver set to null, the loader fetches no external DTD or entity that
                // the reply refers to.
                xdoc.XmlResolver = null;
                xdoc.Load(new StringReader(str_XML));

                // The XPath starts at the Envelope root element and uses no namespaces, so the
                // reply must use unprefixed Envelope/Body/Content elements. The content text is
                // checked for two fixed server phrases before anything else is read.
                string noiDung = xdoc.SelectSingleNode(@"Envelope/Body/Content").InnerText;
                if (noiDung.Contains("Tài khoản đăng nhập không hợp lệ"))
                {
                    // For a rejected login, the form's own NhapTaiKhoanGiaoDich prompts again. On
                    // success, continue repeats the request with the new credentials; on cancel,
                    // the progress dialog is disposed and the fetch ends.
                    isFirstRun = true;
                    MsgBox(thongBaoTaiKhoanKoHopLe);
                    if (!NhapTaiKhoanGiaoDich())
                    {
                        frmLayKetQua.Dispose();
                        return;
                    }
                    continue;
                }
                if (noiDung.Contains("Có lỗi khi thực hiện"))
                {
                    // A server-side processing error is shown and ends the fetch before any
                    // database or result file is touched.
                    TVANClientXmlDBUtility.ErrorBox(new Exception(noiDung), "Lỗi kết nối TVAN");
                    return;
                }

                // The subject reference links the message to a local declaration record. An empty
                // reference gives an in-memory record with an empty REF. A reference missing from
                // the local database makes GetDataFromXML return null; the message is then handled
                // as a standalone notice (isThongBao) with a new record whose status is "10".
                string tvanref = xdoc.SelectSingleNode(@"Envelope/Header/Subject/reference").InnerText;

                bool isThongBao = false;
                TVANClientXmlDB_File objFile = new TVANClientXmlDB_File();
                if (tvanref != "")
                    objFile = TVANClientXmlDBUtility.GetDataFromXML(xmlDatabasePath, tvanref);
                else
                {
                    objFile.REF = "";
                    objFile.name = "Lấy thông báo";
                }
                if (objFile == null)
                {
                    isThongBao = true;
                    objFile = new TVANClientXmlDB_File();
                    objFile.REF = tvanref;
                    objFile.name = "Thông báo từ ngân hàng";
                    objFile.status = "10";//hoàn thành
                }

                MSG_Info info = new MSG_Info();
                // ParseData returns the parsed object, which replaces the empty instance; its
                // codes and texts feed every result entry written below.
                info = info.ParseData(str_XML);

                XmlDocument docKQ = new XmlDocument();
                // kqDatabase stays empty unless the record has a reference, and every later save
                // of docKQ is skipped while it is empty. Messages without a reference therefore
                // exist only in memory.
                string kqDatabase = "";
                if (objFile != null)
                {
                    if (objFile.REF != "")
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(xmlDatabasePath);

                        // Each reference has its own result file, REF.xml, in the result folder.
                        // An existing file is loaded so new entries append to its history;
                        // otherwise a new one is built from the record and the message and saved
                        // at once.
                        if (!Directory.Exists(xmlKetQuaDatabasePath))
                            Directory.CreateDirectory(xmlKetQuaDatabasePath);
                        kqDatabase = DuongDanKetQua(objFile.REF + ".xml");
                        if (File.Exists(kqDatabase))
                        {
                            docKQ.Load(kqDatabase);
                        }
                        else
                        {
                            StringBuilder newXml = TVANClientXmlDBUtility.CreateKetQuaDatabase(objFile, info);
                            
                            docKQ.LoadXml(newXml.ToString());
                            docKQ.Save(kqDatabase);
                        }
                    }
                    else
                        docKQ.LoadXml(TVANClientXmlDBUtility.CreateKetQuaDatabase(objFile, info).ToString());
                }
                #endregion

                #region gán dữ liệu hiển thị, xử lý message

                bool loi = false;
                string path_infom = string.Empty;
                string _infom = string.Empty;
                // The four codes and texts are copied from the parsed message before branching;
                // later branches may overwrite _infom but never these values.
                string _errorCode = info.MSG_ERRORCODE;
                string _errorText = info.MSG_ERRORTEXT;
                string _resultCode = info.MSG_RESULTCODE;
                string _resultText = info.MSG_RESULTTEXT;
                string kqTKThongBaoFolder = string.Empty;
                // dungLayThongBao decides after the pass whether the loop stops; a branch that
                // leaves it false causes another message to be requested.
                bool dungLayThongBao = false;
                // Message types are compared as strings that include a leading semicolon, for
                // example ";101".
                string type = xdoc.SelectSingleNode(@"Envelope/Header/Subject/type").InnerText;
                // filetype "3" selects an .xml extension for saved attachments and result paths;
                // the default "0", and any other value, selects .pdf.
                string filetype = "0";

                #region chuyen doi message
                //Nếu là chuyển đổi(102) ,khai thuế trực tuyến (999, 888, 777)
                if (type == ";102" || type == ";999" || type == ";888" || type == ";777")
                {
                    //Lấy trực tiếp thông báo không qua
                    if (isThongBao)
                    {
                        // For a standalone notice the content is shown directly. SoTKHoanThanh
                        // starts at 1 and grows by one per finished pass, so the first pass (value
                        // 1) shows the server text and any later pass (2 or more) shows "Hết thông
                        // báo" instead. Either way the loop stops.
                        _infom = xdoc.SelectSingleNode(@"Envelope/Body/Content/Declaration/AdditionalInformation/content").InnerXml;
                        kqTKThongBaoFolder = "Lấy thông báo";
                        if (frmLayKetQua.SoTKHoanThanh > 1)
                        {
                            _infom = "Hết thông báo";
                            MsgBox(_infom);
                        }
                        else MsgBox(_infom);
                        dungLayThongBao = true;
                    }
                    else
                    {
                        /*************************** cks ***************/
                        //Nếu là cks
                        if (objFile.status == TrangThaiToKhai.HashTable["4"].ToString())
                        {
                            // Handles records whose status equals the value stored under key "4"
                            // in TrangThaiToKhai.HashTable. Content "-1", "0" or "2" becomes a
                            // fixed message; only "2" flags an error and resets the local status
                            // to "1". Any other value is shown as received, and every case stops
                            // the loop.
                            string infom = xdoc.SelectSingleNode(@"Envelope/Body/Content/Declaration/AdditionalInformation/content").InnerXml;
                            if (infom == "-1")
                            {
                                _infom = "Lãnh đạo chưa tiếp nhận tờ khai trình ký";
                                path_infom = "";
                                dungLayThongBao = true;

                            }
                            else if (infom == "2")
                            {
                                loi = true;
                                _infom = "Lãnh đạo từ chối ký";
                                path_infom = "";
                                TVANClientXmlDBUtility.UpdateStatusDataFromXMLByRef(xmlDatabasePath, objFile.REF, "1");
                                dungLayThongBao = true;
                            }
                            else if (infom == "0")
                            {
                                _infom = "Lãnh đạo chưa ký";
                                path_infom = "";
                                dungLayThongBao = true;
                            }
                            else
                            {
                                _infom = infom;
                                dungLayThongBao = true;
                            }
                        }
                        else
                        {
                            //nếu là compress
                            if (type == ";999")
                            {
                                // For ";999" only the content text is taken; the local status is
                                // left as it was.
                                _infom = xdoc.SelectSingleNode(@"Envelope/Body/Content/Declaration/AdditionalInformation/content").InnerXml;
                            }
                            else if (type == ";888")
                            {
                                // For ";888" the content is taken and the local record's status is
                                // set back to "1".
                                _infom = xdoc.SelectSingleNode(@"Envelope/Body/Content/Declaration/AdditionalInformation/content").InnerXml;
                                TVANClientXmlDBUtility.UpdateStatusDataFromXMLByRef(xmlDatabasePath, objFile.REF, "1");
                            }
                            else
                                if (type == ";777")
                                {
                                    // ";777" builds its result entry here, because this type group
                                    // skips the shared block below. The result file gets status
                                    // "-3", a content entry and the message codes, and is saved if
                                    // it has a path; only then is the local status set to "-3" and
                                    // the declaration backed up.
                                    _infom = xdoc.SelectSingleNode(@"Envelope/Body/Content/Declaration/AdditionalInformation/content").InnerXml;
                                    loi = true;
                                    docKQ.SelectSingleNode("DeclarationGets/status").InnerText = "-3";
                                    XmlNode xnconten = docKQ.CreateNode(XmlNodeType.Element, "content", null);
                                    // kqTKThongBaoFolder is still empty on this path, so Root is
                                    // written empty; the path names a PDF after the message ID.
                                    xnconten.InnerXml = xnconten.InnerXml + "<Root>" + TVANClientXmlDBUtility.XMLValueData(kqTKThongBaoFolder) + "</Root>";
                                    xnconten.InnerXml = xnconten.InnerXml + "<path>" + info.MSGID + ".pdf" + "</path>";
                                    xnconten.InnerXml = xnconten.InnerXml + "<resultCode>" + TVANClientXmlDBUtility.XMLValueData(_resultCode) + "</resultCode>";
                                    xnconten.InnerXml = xnconten.InnerXml + "<resultText>" + TVANClientXmlDBUtility.XMLValueData(_infom) + "</resultText>";
                                    xnconten.InnerXml = xnconten.InnerXml + "<errorCode>" + TVANClientXmlDBUtility.XMLValueData(_errorCode) + "</errorCode>";
                                    xnconten.InnerXml = xnconten.InnerXml + "<errorText>" + TVANClientXmlDBUtility.XMLValueData(_errorText) + "</errorText>";
                                    // The received time is the local clock in day/month/year order
                                    // with a 24-hour time.
                                    xnconten.InnerXml = xnconten.InnerXml + "<ngaynhan>" + TVANClientXmlDBUtility.XMLValueData(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss")) + "</ngaynhan>";
                                    xnconten.InnerXml = xnconten.InnerXml + "<loai>" + TVANClientXmlDBUtility.XMLValueData(type) + "</loai>";
                                    docKQ.SelectSingleNode("DeclarationGets/Contents").AppendChild(xnconten);


                                    // The top-level codes hold only the latest message; a null
                                    // field in the parsed message becomes an empty string.
                                    docKQ.SelectSingleNode("DeclarationGets/resultCode").InnerText = info.MSG_RESULTCODE == null ? "" : TVANClientXmlDBUtility.XMLValueData(info.MSG_RESULTCODE);
                                    docKQ.SelectSingleNode("DeclarationGets/resultText").InnerText = info.MSG_RESULTTEXT == null ? "" : TVANClientXmlDBUtility.XMLValueData(info.MSG_RESULTTEXT);
                                    docKQ.SelectSingleNode("DeclarationGets/errorCode").InnerText = info.MSG_ERRORCODE == null ? "" : TVANClientXmlDBUtility.XMLValueData(info.MSG_ERRORCODE);
                                    docKQ.SelectSingleNode("DeclarationGets/errorText").InnerText = info.MSG_ERRORTEXT == null ? "" : TVANClientXmlDBUtility.XMLValueData(info.MSG_ERRORTEXT);

                                    TVANClientXmlDBUtility.UpdateStatusTextDataFromXMLByRef(xmlDatabasePath, objFile.REF, _infom);

                                    if (kqDatabase != "")
                                        docKQ.Save(kqDatabase);
                                    //Cập nhật sau cùng vì nếu cập nhật lúc đầu, thì khi lấy lên,
                                    //nó sẽ tìm trong file kq nếu không thấy thì tạo file mới sẽ lưu đè lên các dữ liệu cũ
                                    TVANClientXmlDBUtility.UpdateStatusDataFromXMLByRef(xmlDatabasePath, objFile.REF, "-3");

                                    // SaoLuuToKhai runs after the status change, so it sees the
                                    // record already marked "-3".
                                    TVANClientXmlDBUtility.SaoLuuToKhai(xmlDatabasePath, objFile.REF);
                                }
                                else//Nếu là unknown
                                    if (objFile.status == "5" || objFile.status == "TCT xử lý xong, chờ phản hồi từ Ngân hàng")
                                    {
                                        _infom = "TVAN-Thái Sơn thông báo:  TCT xử lí xong, chờ phản hồi từ Ngân hàng";
                                    }
                                    else
                                    {
                                        _infom = "TVAN-Thái Sơn thông báo:  Đang xử lý, chờ gửi TCT";
                                    }
                            // Every non-notice type in this group clears the attachment path and
                            // stops the loop after this pass.
                            path_infom = "";
                            dungLayThongBao = true;
                        }
                    }
                }
                else
                {

                #endregion

                    #region check status message
                //Nếu là ngân hàng(101)
                    if (type == ";101")
                    {
                        // For ";101" the file name, description and file type come from the first
                        // AttachedFile. An empty description falls back to the file name, which
                        // also becomes the Root text of the result entry.
                        kqTKThongBaoFolder = xdoc.SelectSingleNode(@"Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/fileName").InnerText;
                        _infom = xdoc.SelectSingleNode(@"Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/description").InnerText;
                        filetype = xdoc.SelectSingleNode(@"Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/fileType").InnerText;
                        if (_infom.Length == 0) _infom = kqTKThongBaoFolder;
                        if (!Directory.Exists(xmlKetQuaDatabasePath))
                            Directory.CreateDirectory(xmlKetQuaDatabasePath);
                        // The base64 content is decoded and written as MSGID.xml for file type
                        // "3", or MSGID.pdf otherwise, replacing any earlier file of that name.
                        // Invalid base64 throws and ends the method.
                        Byte[] resultbyte = Convert.FromBase64String(xdoc.SelectSingleNode(@"Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/content").InnerText);
                        path_infom = DuongDanKetQua(info.MSGID + (filetype == "3" ? ".xml" : ".pdf"));
                        File.WriteAllBytes(path_infom, resultbyte);

                        XmlDocument docDinhKem = new XmlDocument();
                        docDinhKem.XmlResolver = null;
                        // Only XML attachments are loaded. For a PDF the document stays empty, so
                        // the tag searches below find nothing and the written bytes are left
                        // untouched.
                        if (filetype == "3")
                            docDinhKem.Load(path_infom);


                        // If the XML contains any of the four notice tags, it is saved again from
                        // the parsed tree. Setting PreserveWhitespace before Save keeps the output
                        // from being re-indented. It was false during Load, so insignificant
                        // whitespace from the original is already gone. A document with several of
                        // these tags is saved once per tag, each time with the same content.
                        XmlNodeList listThongBao = docDinhKem.GetElementsByTagName("THONGBAO");
                        if (listThongBao.Count > 0)
                        {
                            docDinhKem.PreserveWhitespace = true;
                            docDinhKem.Save(path_infom);
                        }


                        XmlNodeList listTBaoTKhoanNH = docDinhKem.GetElementsByTagName("TBAO_TKHOAN_NH");
                        if (listTBaoTKhoanNH.Count > 0)
                        {
                            docDinhKem.PreserveWhitespace = true;
                            docDinhKem.Save(path_infom);
                        }

                        XmlNodeList listTBaoNgungNT = docDinhKem.GetElementsByTagName("TBAO_NGUNG_NT");
                        if (listTBaoNgungNT.Count > 0)
                        {
                            docDinhKem.PreserveWhitespace = true;
                            docDinhKem.Save(path_infom);
                        }
                        XmlNodeList listTBaoTKhoanNT = docDinhKem.GetElementsByTagName("TBAO_TKHOAN_NT");
                        if (listTBaoTKhoanNT.Count > 0)
                        {
                            docDinhKem.PreserveWhitespace = true;
                            docDinhKem.Save(path_infom);
                        }


                        // A received ";101" marks the result file "10". The local database is
                        // updated as well, unless the message had no local record.
                        docKQ.SelectSingleNode("DeclarationGets/status").InnerText = "10";

                        if (!isThongBao)
                            TVANClientXmlDBUtility.UpdateStatusDataFromXMLByRef(xmlDatabasePath, objFile.REF, "10");


                        // The displayed text switches from the attachment description to the
                        // result text. A non-empty error code turns the result into an error:
                        // status "-3" in both stores and a backup of the declaration. With no
                        // error, an XML attachment is passed with docKQ to
                        // createDataNTDTAndUpdateXML.
                        _infom = info.MSG_RESULTTEXT;
                        if (!string.IsNullOrEmpty(info.MSG_ERRORCODE))
                        {
                            if (info.MSG_ERRORCODE.Length > 0)
                            {
                                loi = true;
                                bool banthongbao = false;

                                //vẫn ghi thông báo lỗi ra file xml
                                if (!banthongbao)
                                {
                                    docKQ.SelectSingleNode("DeclarationGets/status").InnerText = "-3";

                                    if (objFile != null)
                                    {
                                        TVANClientXmlDBUtility.UpdateStatusDataFromXMLByRef(xmlDatabasePath, objFile.REF, "-3");

                                        TVANClientXmlDBUtility.SaoLuuToKhai(xmlDatabasePath, objFile.REF);
                                    }
                                }
                            }
                        }
                        else if (filetype == "3")
                            createDataNTDTAndUpdateXML(path_infom, docKQ);
                    }
                    else
                        //thông báo ở tình trạng treo  
                        if (type == ";100")
                    {
                        // For ";100" on a record in the key "4" status, the attached bytes replace
                        // the declaration file at the startup folder plus filePath. The status
                        // then returns to "1", isSign is set to "1", and the loop stops.
                        if (objFile != null)
                        {
                            if (objFile.status == TrangThaiToKhai.HashTable["4"].ToString())
                            {
                                // ky cks nhung khong tiep nhan
                                dungLayThongBao = true;
                                _infom = kqTKThongBaoFolder = xdoc.SelectSingleNode(@"Envelope/Body/Content/Declaration/AdditionalInformation/content").InnerText;

                                #region lui lại kquả s
                                string infom_filebase64 = xdoc.SelectSingleNode(@"Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/content").InnerText;
                                if (infom_filebase64.Length > 0)
                                {
                                    Byte[] resultbyte = Convert.FromBase64String(infom_filebase64);
                                    if (resultbyte.Length > 0)
                                        File.WriteAllBytes(Application.StartupPath + objFile.filePath, resultbyte);
                                }
                                #endregion
                                TVANClientXmlDBUtility.UpdateStatusDataFromXMLByRef(xmlDatabasePath, objFile.REF, "1");

                                TVANClientXmlDBUtility.UpdateNodeFromXMLByRef(xmlDatabasePath, objFile.REF, "isSign", "1");
                            }
                            else
                            {
                                // Otherwise the content becomes the message and, prefixed with
                                // "TVAN thông báo", the Root text. An attachment, if present and
                                // non-empty, is saved as MSGID.pdf, the status becomes "3", and
                                // fetching continues.
                                _infom = kqTKThongBaoFolder = xdoc.SelectSingleNode(@"Envelope/Body/Content/Declaration/AdditionalInformation/content").InnerText;
                                kqTKThongBaoFolder = "TVAN thông báo " + _infom;
                                if (xdoc.SelectSingleNode(@"Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/content") != null)
                                {
                                    string infom_filebase64 = xdoc.SelectSingleNode(@"Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/content").InnerText;
                                    if (infom_filebase64.Length > 0)
                                    {
                                        Byte[] resultbyte = Convert.FromBase64String(infom_filebase64);
                                        if (resultbyte.Length > 0)
                                        {
                                            path_infom = DuongDanKetQua(info.MSGID + ".pdf");
                                            File.WriteAllBytes(path_infom, resultbyte);
                                        }
                                    }
                                }
                                TVANClientXmlDBUtility.UpdateStatusDataFromXMLByRef(xmlDatabasePath, objFile.REF, "3");
                            }

                        }
                    }
                        else
                            //Nếu là xuất trình ký
                            if (type == ";104")
                            {
                                // ";104" is recorded as an error, sets the status to "3" and ends
                                // the loop.
                                loi = true;
                                _infom = kqTKThongBaoFolder = xdoc.SelectSingleNode(@"Envelope/Body/Content/Declaration/AdditionalInformation/content").InnerText;
                                if (objFile != null)
                                    TVANClientXmlDBUtility.UpdateStatusDataFromXMLByRef(xmlDatabasePath, objFile.REF, "3");
                                dungLayThongBao = true;
                            }
                            else
                                //Nếu là xuất trình ký
                                if (type == ";103")
                                {
                                    // ";103" is recorded as an error with a prefixed reply text,
                                    // resets the status to "1" and ends the loop.
                                    loi = true;
                                    dungLayThongBao = true;

                                    _infom = kqTKThongBaoFolder = xdoc.SelectSingleNode(@"Envelope/Body/Content/Declaration/AdditionalInformation/content").InnerText;
                                    _infom = "Trả lời từ TVAN-Thái Sơn: " + _infom;

                                    if (objFile != null)
                                        TVANClientXmlDBUtility.UpdateStatusDataFromXMLByRef(xmlDatabasePath, objFile.REF, "1");
                                }
                                else
                                    //Nếu là hoàn thành chuyển đổi
                                    if (type == ";105")
                                    {
                                        // ";105" saves its attachment exactly as ";101" does,
                                        // including the second save of XML files that contain
                                        // notice tags.
                                        kqTKThongBaoFolder = xdoc.SelectSingleNode(@"Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/fileName").InnerText;
                                        _infom = xdoc.SelectSingleNode(@"Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/description").InnerText;
                                        filetype = xdoc.SelectSingleNode(@"Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/fileType").InnerText;
                                        if (_infom.Length == 0)
                                            _infom = kqTKThongBaoFolder;


                                        if (!Directory.Exists(xmlKetQuaDatabasePath))
                                            Directory.CreateDirectory(xmlKetQuaDatabasePath);
                                        Byte[] resultbyte = Convert.FromBase64String(xdoc.SelectSingleNode(@"Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/content").InnerText);
                                        path_infom = DuongDanKetQua(info.MSGID + (filetype == "3" ? ".xml" : ".pdf"));
                                        File.WriteAllBytes(path_infom, resultbyte);
                                        XmlDocument docDinhKem = new XmlDocument();
                                        docDinhKem.XmlResolver = null;
                                        if (filetype == "3")
                                            docDinhKem.Load(path_infom);

                                        XmlNodeList listThongBao = docDinhKem.GetElementsByTagName("THONGBAO");
                                        if (listThongBao.Count > 0)
                                        {
                                            docDinhKem.PreserveWhitespace = true;
                                            docDinhKem.Save(path_infom);
                                        }


                                        XmlNodeList listTBaoTKhoanNH = docDinhKem.GetElementsByTagName("TBAO_TKHOAN_NH");
                                        if (listTBaoTKhoanNH.Count > 0)
                                        {
                                            docDinhKem.PreserveWhitespace = true;
                                            docDinhKem.Save(path_infom);
                                        }

                                        XmlNodeList listTBaoNgungNT = docDinhKem.GetElementsByTagName("TBAO_NGUNG_NT");
                                        if (listTBaoNgungNT.Count > 0)
                                        {
                                            docDinhKem.PreserveWhitespace = true;
                                            docDinhKem.Save(path_infom);
                                        }

                                        XmlNodeList listTBaoTKhoanNT = docDinhKem.GetElementsByTagName("TBAO_TKHOAN_NT");
                                        if (listTBaoTKhoanNT.Count > 0)
                                        {
                                            docDinhKem.PreserveWhitespace = true;
                                            docDinhKem.Save(path_infom);
                                        }

                                        // The message text is built from the result text. A
                                        // non-empty error code sets "-3" in both stores, backs up
                                        // the declaration and ends the loop. A null or empty code
                                        // sets "5" in both stores, and fetching continues.
                                        _infom = "Trả lời từ TCT: " + info.MSG_RESULTTEXT;

                                        if (info.MSG_ERRORCODE != null)
                                        {
                                            if (info.MSG_ERRORCODE.Length > 0)
                                            {
                                                loi = true;
                                                dungLayThongBao = true;

                                                bool banthongbao = false;

                                                //vẫn ghi thông báo lỗi ra file xml
                                                if (!banthongbao)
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

                        #region gán giá trị lưu xml
                        // Runs for every type outside the first group, unknown types included.
                        // Each line reparses InnerXml with one more child appended, giving Root,
                        // path, resultCode, resultText, errorCode, errorText, ngaynhan and loai in
                        // that order. The extension in path follows filetype, as for the saved
                        // attachment.
                        XmlNode xnconten = docKQ.CreateNode(XmlNodeType.Element, "content", null);
                        xnconten.InnerXml = xnconten.InnerXml + "<Root>" + TVANClientXmlDBUtility.XMLValueData(kqTKThongBaoFolder) + "</Root>";
                        xnconten.InnerXml = xnconten.InnerXml + "<path>" + info.MSGID + (filetype == "3" ? ".xml" : ".pdf") + "</path>";
                        xnconten.InnerXml = xnconten.InnerXml + "<resultCode>" + TVANClientXmlDBUtility.XMLValueData(_resultCode) + "</resultCode>";
                        xnconten.InnerXml = xnconten.InnerXml + "<resultText>" + TVANClientXmlDBUtility.XMLValueData(_infom) + "</resultText>";
                        xnconten.InnerXml = xnconten.InnerXml + "<errorCode>" + TVANClientXmlDBUtility.XMLValueData(_errorCode) + "</errorCode>";
                        xnconten.InnerXml = xnconten.InnerXml + "<errorText>" + TVANClientXmlDBUtility.XMLValueData(_errorText) + "</errorText>";
                        xnconten.InnerXml = xnconten.InnerXml + "<ngaynhan>" + TVANClientXmlDBUtility.XMLValueData(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss")) + "</ngaynhan>";
                        xnconten.InnerXml = xnconten.InnerXml + "<loai>" + TVANClientXmlDBUtility.XMLValueData(type) + "</loai>";
                        docKQ.SelectSingleNode("DeclarationGets/Contents").AppendChild(xnconten);

                        // The top-level fields are overwritten with the latest message's values.
                        docKQ.SelectSingleNode("DeclarationGets/resultCode").InnerText = info.MSG_RESULTCODE == null ? "" : TVANClientXmlDBUtility.XMLValueData(info.MSG_RESULTCODE);
                        docKQ.SelectSingleNode("DeclarationGets/resultText").InnerText = info.MSG_RESULTTEXT == null ? "" : TVANClientXmlDBUtility.XMLValueData(info.MSG_RESULTTEXT);
                        docKQ.SelectSingleNode("DeclarationGets/errorCode").InnerText = info.MSG_ERRORCODE == null ? "" : TVANClientXmlDBUtility.XMLValueData(info.MSG_ERRORCODE);
                        docKQ.SelectSingleNode("DeclarationGets/errorText").InnerText = info.MSG_ERRORTEXT == null ? "" : TVANClientXmlDBUtility.XMLValueData(info.MSG_ERRORTEXT);

                        // The record's status text in the local database becomes the final
                        // displayed message.
                        if (objFile != null)
                            TVANClientXmlDBUtility.UpdateStatusTextDataFromXMLByRef(xmlDatabasePath, objFile.REF, _infom);

                        // Saved only when the record has a reference; see kqDatabase above.
                        if (kqDatabase != "")
                            docKQ.Save(kqDatabase);

                        #endregion

                        #region confirm message
                        // Acknowledges the message to the service by reference. Records in the key
                        // "4" status use the typed confirmation; all others use the plain one.
                        if (objFile != null)
                        {
                            if (objFile.status == TrangThaiToKhai.HashTable["4"].ToString())
                            {
                                // ky cks nhung khong tiep nhan
                                service.ConfirmGotMsgByRefWithType(objFile.REF, frmMain.TaiKhoan, frmMain.MatKhau, 1);

                            }
                            else
                            {
                                // tu ky
                                service.ConfirmGotMsgByRef(objFile.REF, frmMain.TaiKhoan, frmMain.MatKhau);
                            }
                        }

                        #endregion
                    }
                #endregion

                #region ghì kq lên frm
                // The row added for this pass sits at index SoTKHoanThanh - 1, so the first pass
                // updates row 0. The error flag, the result document's type node and the file type
                // go with it.
                if (objFile != null)
                    frmLayKetQua.UpdateBanGhi(frmLayKetQua.SoTKHoanThanh - 1, kqTKThongBaoFolder, _infom, path_infom, loi, docKQ.SelectSingleNode("DeclarationGets/type").InnerText, filetype);
                #endregion

                // Both counters advance once per finished pass; a pass retried after a rejected
                // login does not reach here.
                frmLayKetQua.SoTKHoanThanh++;
                i++;

                // Each pass with a record is logged under a fixed action text.
                if (objFile != null)
                    TVANClientXmlDBUtility.WriteLog(xmlLogPath, "Lấy phản hồi tờ khai", objFile);
                #endregion
                // Stopping leaves the loop; otherwise daThem is cleared so the next pass adds its
                // own progress row.
                if (dungLayThongBao)
                {
                    break;
                }
                else
                {
                    daThem = false;
                }
            }

            // After the loop, the dialog is shown one last time with its timer stopped and its
            // progress bar hidden.
            frmLayKetQua.SoTKHoanThanh++;
            frmLayKetQua.timer1.Enabled = false;
            frmLayKetQua.prBar.Visible = false;
            frmLayKetQua.ShowDialog();


            Cursor = Cursors.Default;
            #endregion
        }

        /// <summary>
        /// Signs each ticked declaration in dtgDeclaration and reports how many succeeded. The
        /// signing time is fetched once, a chosen certificate is kept for later rows, and the
        /// tax-code and expiry warnings appear at most once per click. Exceptions are shown in an
        /// error box.
        /// </summary>
        void btnSign_Click(object sender, System.EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                int ckcount = 0;
                int kycount = 0;                
                // card is a form field; clearing it means a certificate is chosen again on every
                // click instead of reusing one from an earlier click.
                card = null;
                //Một số lưu giá trị để dò lại sau khi mua chữ ký, dù chưa thay hết chữ ký
                SortedList docheck = new SortedList();

                #region kiểm tra và lấy chứng thư số

                // With no certificate in the Windows store, signing is refused unless the form
                // runs in test mode.
                if (ESign.NumberOfWindowCertificate() == 0 && !isTest)
                {
                    TVANClientXmlDBUtility.MsgBox("Máy tính chưa có chữ ký số." + Environment.NewLine + "Bạn hãy cắm chữ ký số vào máy để thực hiện chức năng ký điện tử!");
                    Cursor = Cursors.Default;
                    return;
                }

                // timchuky stays true unless the test-mode chooser clears it, in which case no
                // certificate prompt appears. hethan limits the certificate warnings to one round,
                // and hethantext holds the expiry message.
                bool timchuky = true;//tìm chữ ký 1 lần thôi.
                bool hethan = false;
                bool isUseInterop = false;
                string hethantext = "";
                #endregion

                for (int i = 0; i < dtgDeclaration.Rows.Count; i++)
                {
                    if (Convert.ToBoolean(dtgDeclaration.Rows[i].Cells[0].Value))
                    {
                        //lấy giờ 
                        if (ckcount == 0 & !isTest)
                        {
                            // Only the first ticked row fetches the time, while ckcount is still
                            // 0. The value goes into ESign.currentDateTime and is used for all
                            // later rows and for the expiry check. If the service cannot be
                            // reached, the user can continue with the local clock or cancel the
                            // whole click.
                            try
                            {
                                TVANService service = CreateTVANService();
                                ESign.currentDateTime = service.GetCurrentDateTime();
                            }
                            catch
                            {
                                frmMsgBox msc = new frmMsgBox();
                                msc.StyleMessage = frmMsgBox.MessageStyle.Yes_No_Info;
                                msc.Message = "Không kết nối được với TVAN để lấy giờ ký." + Environment.NewLine + "Bạn có tiếp tục ký các tờ khai đã chọn với giờ hiện tại của máy không?";

                                myApp.SetTitleFont(msc, false);
                                msc.ShowDialog();
                                if (msc.ResultMessage == frmMsgBox.MessageResult.res_Yes)
                                {
                                    ESign.currentDateTime = DateTime.Now;
                                }
                                else
                                {
                                    Cursor = Cursors.Default;
                                    return;
                                }
                            }
                        }
                        //tính

                        ckcount++;

                        #region tìm chữ ký 
                        // A row takes the interop path when UseInterop is "1", the row's type
                        // occurs in the InteropList setting and its filetype is "1". Contains is a
                        // substring test on the whole setting string. Interop rows skip
                        // certificate selection and the checks below.
                        if (System.Configuration.ConfigurationManager.AppSettings["UseInterop"] == "1" && System.Configuration.ConfigurationManager.AppSettings["InteropList"].Contains(dtgDeclaration.Rows[i].Cells["type"].Value.ToString()) && dtgDeclaration.Rows[i].Cells["filetype"].Value.ToString() == "1")
                            isUseInterop = true;
                        else isUseInterop = false;
                        if (!isUseInterop)
                        {

                            if (ckcount == 0 && isTest && ESign.NumberOfWindowCertificate() == 0)
                            {
                                frmChonChuKySo frm = new frmChonChuKySo();
                                frm.ShowDialog();
                                if (frm.OK)
                                {
                                    card = null;
                                    timchuky = false;
                                }
                                else
                                {
                                    Cursor = Cursors.Default;
                                    return;
                                }
                            }
                            else
                            {
                                // The certificate chosen for an earlier row is looked up again by
                                // serial number in the current user's personal store, so a fresh
                                // instance is used; if it is not found, the earlier object is
                                // kept.
                                if (card != null)
                                {
                                    X509Certificate2 card2 = ESign.FindCertificate(StoreLocation.CurrentUser, StoreName.My,
                                                            X509FindType.FindBySerialNumber, card.SerialNumber);
                                    if (card2 != null)
                                    {
                                        card = card2;
                                    }
                                }

                                // Without a certificate the user is prompted. Cancelling ends the
                                // click: the rows after this one stay unsigned and no summary is
                                // shown.
                                if (card == null && timchuky)
                                {
                                    //chọn chữ ký
                                    card = ESign.GetCertificate(this.Handle, title, message);

                                }
                                if (card == null && timchuky)
                                {
                                    Cursor = Cursors.Default;
                                    return;//trường hợp ko tìm được CKS
                                }
                            }

                            // Row indices that went through certificate handling are recorded so
                            // their ticks can be restored after the grid reloads; interop rows are
                            // not recorded.
                            docheck.Add(i, true); //thêm vào 1 dòng cần check lại
                            if (card != null)
                            {
                                // An agent signs with its own tax code, so the subject is checked
                                // against MstDaiLy instead of the company code.
                                string masothue = frmMain.MSTDoanhNghiep;
                                if (IsDaiLy) masothue = MstDaiLy;
                                #region Kiểm tra chứng thư số
                                //Kiểm tra ngày hết hạn
                                if (!hethan && (!card.Subject.Contains(masothue) && !card.Subject.Contains(masothue.Replace("-", "")) || card.NotAfter < ESign.currentDateTime.AddDays(30)))
                                {
                                    // Runs once per click. It fires when the subject contains the
                                    // tax code neither as written nor with hyphens removed
                                    // ("0123456789-001" is also tried as "0123456789001"), or when
                                    // the certificate expires less than 30 days after the signing
                                    // time.
                                    hethan = true;

                                    // A subject mismatch asks whether to continue; any answer
                                    // other than Yes ends the click.
                                    if (!card.Subject.Contains(masothue) && !card.Subject.Contains(masothue.Replace("-", "")))
                                    {
                                        frmMsgBox msg = new frmMsgBox();
                                        msg.StyleMessage = frmMsgBox.MessageStyle.Yes_No_Info;
                                        if (!IsDaiLy) msg.Message = "Chữ ký số không phải của doanh nghiệp: " + frmMain.MSTDoanhNghiep + Environment.NewLine + "Bạn có tiếp tục ký các tờ khai đã chọn với chữ ký số này không?";
                                        else msg.Message = "Chữ ký số không phải của đại lý: " + frmMain.MaDaiLy + Environment.NewLine + "Bạn có tiếp tục ký các tờ khai đã chọn với chữ ký số này không?";

                                        myApp.SetTitleFont(msg, false);
                                        msg.ShowDialog();
                                        if (msg.ResultMessage == frmMsgBox.MessageResult.res_Yes)
                                        {
                                        }
                                        else
                                        {
                                            Cursor = Cursors.Default;
                                            return;
                                        }
                                    }
                                    // Expiry is measured against the signing time, and
                                    // TimeSpan.Days truncates toward zero. An expiry 10.5 days
                                    // ahead therefore shows 10 days, and only a certificate
                                    // expired by at least one full day gets the expired wording.
                                    // One that expired a few hours ago reports 0 days left.
                                    if (card.NotAfter < ESign.currentDateTime.AddDays(30))
                                    {
                                        hethan = true;
                                        if ((card.NotAfter - ESign.currentDateTime).Days < 0)
                                        {
                                            hethantext = "Lưu ý:" + Environment.NewLine +

                                                                    string.Format("Chữ ký số của bạn đã hết hạn sử dụng từ ngày {0} tháng {1} năm {2}",
                                                                    card.NotAfter.Day, card.NotAfter.Month, card.NotAfter.Year) + Environment.NewLine
                                                                    + "Bạn có đăng ký với Công ty Thái Sơn để gia hạn chữ ký số không ?";

                                        }
                                        else
                                        {
                                            hethantext = "Lưu ý:" + Environment.NewLine +
                                                                "Hạn sử dụng chữ ký số của bạn chỉ còn " + (card.NotAfter - ESign.currentDateTime).Days + " ngày." + Environment.NewLine
                                                                + "Bạn có đăng ký với Công ty Thái Sơn để gia hạn chữ ký số không ?";
                                        }
                                        frmMsgBox msg = new frmMsgBox();
                                        msg.StyleMessage = frmMsgBox.MessageStyle.Yes_No_Info;
                                        msg.Message = hethantext;
                                        myApp.SetTitleFont(msg, false);
                                        msg.ShowDialog();
                                        // Answering Yes opens the registration link through its
                                        // click handler. The link is made visible whatever the
                                        // answer, and signing goes on in both cases.
                                        if (msg.ResultMessage == frmMsgBox.MessageResult.res_Yes)
                                        {
                                            linkDangKyCKS_LinkClicked(null, null);
                                        }
                                        else Cursor = Cursors.Default;
                                        linkDangKyCKS.Visible = true;
                                    }
                                }
                                #endregion
                            }
                        }
                        #endregion

                        // A row is signed when a certificate was found, in test mode, or on the
                        // interop path. Ky receives the row's status, its full file path under the
                        // startup folder, id, REF, file type and name, and returns whether signing
                        // succeeded. Only successes are counted and logged.
                        if (card != null | isTest | isUseInterop)
                            if (Ky(dtgDeclaration.Rows[i].Cells["status"].Value.ToString(), Application.StartupPath + dtgDeclaration.Rows[i].Cells["filePath"].Value.ToString(),
                                dtgDeclaration.Rows[i].Cells["id"].Value.ToString(), dtgDeclaration.Rows[i].Cells["REF"].Value.ToString(),
                                dtgDeclaration.Rows[i].Cells["fileType"].Value.ToString(), dtgDeclaration.Rows[i].Cells["name"].Value.ToString()))
                            {
                                kycount++;

                                TVANClientXmlDB_File objFile = TVANClientXmlDBUtility.GetFileFromGridRow(dtgDeclaration.Rows[i]);
                                if (objFile != null)
                                    TVANClientXmlDBUtility.WriteLog(xmlLogPath, "Ký điện tử", objFile);
                            }
                    }
                }

                // The summary compares ticked rows with successful signatures: 5 ticked and 3
                // signed reports 3 successes and 2 failures. With nothing ticked, it asks the user
                // to select a declaration.
                string ketQuaKy = "";
                if (ckcount == 0)
                    ketQuaKy = "Bạn phải chọn tờ khai để thực hiện ký";
                else
                {
                    ketQuaKy = "Đã ký thành công " + kycount + " tờ khai." + Environment.NewLine;
                    if (ckcount - kycount > 0)
                        ketQuaKy +=
                               (ckcount - kycount).ToString() + " tờ khai gặp lỗi khi ký.";

                }

                if (ketQuaKy.Length > 0)
                {
                    TVANClientXmlDBUtility.MsgBox(ketQuaKy);
                }

                // Declarationdata reloads the grid; the recorded row indices are then ticked again
                // by position.
                Declarationdata();
                for (int i = 0; i < docheck.Count; i++)
                {
                    dtgDeclaration.Rows[int.Parse(docheck.GetKey(i).ToString())].Cells[0].Value = true;
                }

                Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi khi ký tờ khai");
            }
            finally
            {
                // finally resets the cursor on every exit, including the early returns inside try
                // and after a caught exception.
                Cursor = Cursors.Default;
            }
        }


        /// <summary>
        /// Opens completed declarations from dtgDeclarationSend through XemTKHoanThanh under a wait
        /// cursor. Any exception is shown in an error box, and the cursor is reset in either case.
        /// </summary>
        void btnDetail_Click(object sender, System.EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                XemTKHoanThanh(dtgDeclarationSend);
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi xem tờ khai hoàn thành");
            }
            Cursor = Cursors.Default;
        }
    }
}
