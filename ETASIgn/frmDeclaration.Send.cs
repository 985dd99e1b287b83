/*
 * Signs and sends the declarations selected in the grid. It splits the selection into signed and
 * unsigned sets, signs each unsigned file with a certificate or through Excel interop, and records
 * every outcome in the XML database at xmlDatabasePath. For non-agent users it may then generate
 * and sign registration form 01, asks for confirmation and passes the signed set to GuiToKhai. The
 * steps share form state: card keeps the chosen certificate, ESign.currentDateTime is set at most
 * once per click, and mangTKDaKy grows as each item is signed. Signing must finish before the
 * registration check reads mangTKDaKy, and sending happens only after confirmation and a true
 * result from NhapTaiKhoanGiaoDich.
 */
using ESignLibrary;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using TSD.Util;
using System.IO;
namespace ETASIgn
{
    public partial class frmDeclaration : Form
    {
        /// <summary>
        /// Click handler for sending. It signs any selected declarations that are still unsigned,
        /// makes sure the registration forms exist (creating and signing them if the user agrees),
        /// asks for confirmation and then submits everything in mangTKDaKy. Every early
        /// exit resets the cursor, and the finally block resets it again as well.
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
        {
            // Becomes true only when a signed declaration's sendType contains "G14;" or "G15;". It
            // then skips the registration check and makes the final confirmation name commercial
            // banks instead of ChiCucThueName.
            bool checkBank = false;
            // Reset to false at the start of every click; this handler does not read it again.
            isNopTrinhKy = false;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // CreateDirectory runs only when the data folder under StartupPath is absent, so
                // repeated clicks leave an existing folder alone.
                if (!Directory.Exists(Application.StartupPath + "\\data")) Directory.CreateDirectory(Application.StartupPath + "\\data");

                // Filled through the ref argument of MangToKhaiGui. Both lists are keyed by
                // declaration id, and each value is an ArrayList whose element 2 is the display
                // name used in every message below.
                SortedList mangTKChuaKy = new SortedList();
                SortedList mangTKDaKy = MangToKhaiGui(ref mangTKChuaKy);
                // soTKDaChon is read right after MangToKhaiGui. With nothing selected, the handler
                // stops before anything is loaded, signed or written.
                if (soTKDaChon == 0)
                {
                    TVANClientXmlDBUtility.MsgBox("Bạn phải chọn các tờ khai cần nộp.");
                    this.Cursor = Cursors.Default;
                    return;
                }// end if

                // Stays true unless the test-mode certificate dialog is accepted. After that, card
                // stays null and every later item counts as signed without a signature.
                bool isBlank = true;
                // Set after the first successful time lookup or after the user accepts the local
                // clock, so the service is asked at most once per click, including for form 01
                // later.
                bool checkTime = false;
                // Makes the subject and expiry warnings appear once per certificate. It is set
                // after the first warning check and reset to false whenever GetCertificate picks a
                // new certificate.
                bool isBlankPass = false;
                // Chosen again for each file from the UseInterop and InteropList settings, and it
                // decides between the interop path and the certificate path.
                bool isUseInterop = false;

                // soTKDaChon counts every selected declaration, and mangTKDaKy holds only
                // those already signed. A positive difference means some still need signing.
                // Example: 5 selected and 3 signed gives a prompt about 2.
                if (soTKDaChon - mangTKDaKy.Count > 0)
                {
                    frmMsgBox msg = new frmMsgBox();
                    msg.StyleMessage = frmMsgBox.MessageStyle.Yes_No_Info;
                    msg.Message = (soTKDaChon - mangTKDaKy.Count) + " tờ khai chưa ký. Bạn có ký để tiếp tục tiến hành nộp các tờ khai này không?";
                    myApp.SetTitleFont(msg, true);
                    msg.ShowDialog();
                    // Any answer other than Yes aborts the send.
                    if (msg.ResultMessage == frmMsgBox.MessageResult.res_Yes) // user select Yes 
                    {
                        // This document is loaded once here and reloaded before each record
                        // update, so changes that helper calls write to the same file in between
                        // are not overwritten by a stale copy.
                        XmlDocument xml = new XmlDocument();
                        xml.Load(xmlDatabasePath);
                        for (int i = 0; i < mangTKChuaKy.Count; i++)
                        {
                            string xmlPath = "";
                            // The stored record supplies fileType, which picks how the content is
                            // prepared. "0" is regenerated with CreateFile, "1" is an Excel file
                            // that may be converted, and "3" is an XML declaration regenerated
                            // with CreateToKhaiXML.
                            TVANClientXmlDB_File _file = TVANClientXmlDBUtility.GetFileFromID(xmlDatabasePath, mangTKChuaKy.GetKey(i).ToString());
                            string fileType = _file.fileType;
                            if (fileType == "0")
                            {
                                // When isCanTaoLaiFile allows it, the content is rebuilt and
                                // xmlPath is set through ref. Otherwise the stored filePath is
                                // used. A failed rebuild is reported by name and only this item is
                                // skipped, with its record left as it was.
                                if (TVANClientXmlDBUtility.isCanTaoLaiFile(_file.sendFunction, fileType, _file.type, _file.isImport, _file.xmlPath))
                                {
                                    if (!TVANClientXmlDBUtility.CreateFile(xmlDatabasePath, Application.StartupPath, frmMain.MSTDoanhNghiep, mangTKChuaKy.GetKey(i).ToString(), ref xmlPath))
                                    {
                                        TVANClientXmlDBUtility.MsgBox("File nội dung " + (mangTKChuaKy.GetByIndex(i) as ArrayList)[2].ToString() + " không tồn tại.");
                                        continue;
                                    }// enf if
                                }
                                else
                                {
                                    xmlPath = _file.filePath;
                                }
                                // end if
                            }
                            else if (fileType == "1" )//excel
                            {
                                // xmlPath starts as the stored relative filePath, and
                                // CreateFileXlsx may replace it through ref when rebuilding is
                                // allowed.
                                xmlPath = _file.filePath;
                                if (TVANClientXmlDBUtility.isCanTaoLaiFile(_file.sendFunction, fileType, _file.type, _file.isImport, _file.xmlPath))
                                {
                                    if (!TVANClientXmlDBUtility.CreateFileXlsx(xmlDatabasePath, Application.StartupPath, frmMain.MSTDoanhNghiep, mangTKChuaKy.GetKey(i).ToString(), ref xmlPath))
                                    {
                                        TVANClientXmlDBUtility.MsgBox("File nội dung " + (mangTKChuaKy.GetByIndex(i) as ArrayList)[2].ToString() + " không tồn tại.");
                                        continue;
                                    }// enf if
                                }
                                else
                                {
                                    // The extension check is case-insensitive through ToUpper, and
                                    // both .XLS and .DOC files go through ConvertXlsToXlsx. Other
                                    // extensions, such as .xlsx, keep the stored path unchanged.
                                    FileInfo _fileInfo = new FileInfo(Application.StartupPath + "\\" + xmlPath);
                                    if (_fileInfo.Extension.ToUpper().Equals(".XLS") | _fileInfo.Extension.ToUpper().Equals(".DOC"))
                                    {
                                        xmlPath = Application.StartupPath + "\\" + xmlPath;
                                        string mess = "File nội dung " + Environment.NewLine + "[" + (mangTKChuaKy.GetByIndex(i) as ArrayList)[2].ToString() + "]" + Environment.NewLine +
                                            "đang ở định dạng Office 2003. Hệ thống sẽ tự động chuyển đổi file nội dung sang định dạng Office 2007" + Environment.NewLine +
                                               "để phù hợp với quy định của cơ quan thuế." + Environment.NewLine + "Lưu ý: Bạn cần có kết nối internet để thực hiện chức năng này.";
                                        TVANClientXmlDBUtility.MsgBox(mess);
                                        // The new name is the old full path with "x" appended. For
                                        // example, a file ending in report.xls becomes
                                        // report.xlsx, and one ending in letter.doc becomes
                                        // letter.docx.
                                        if (TVANClientXmlDBUtility.ConvertXlsToXlsx(xmlPath, xmlPath + "x"))
                                        {
                                            xmlPath = xmlPath + "x";
                                            // StartupPath is stripped so filePath is stored
                                            // relative to it again, and this item's path is
                                            // rebuilt the same way further down. A failed
                                            // conversion skips the item without updating its
                                            // record.
                                            xmlPath = xmlPath.Replace(Application.StartupPath, "");
                                            //update lại filePath
                                            TVANClientXmlDBUtility.UpdateNodeFromXMLByID(xmlDatabasePath, mangTKChuaKy.GetKey(i).ToString(), "filePath", xmlPath);
                                        }
                                        else
                                        {
                                            TVANClientXmlDBUtility.MsgBox("File nội dung " + (mangTKChuaKy.GetByIndex(i) as ArrayList)[2].ToString() + " không chuyển đổi sang định dạng Excel 2007.");
                                            continue;
                                        }// enf if
                                    }
                                }

                                // end if
                            }
                            else if (fileType == "3") // tờ khai xml
                            {
                                // A failed CreateToKhaiXML skips this item silently here, and its
                                // record stays unchanged.
                                xmlPath = _file.filePath;
                                if (TVANClientXmlDBUtility.isCanTaoLaiFile(_file.sendFunction, fileType, _file.type, _file.isImport, _file.xmlPath))
                                {
                                    if (!TVANClientXmlDBUtility.CreateToKhaiXML(xmlDatabasePath, Application.StartupPath, frmMain.MSTDoanhNghiep, _file.id, ref xmlPath))
                                    {
                                        continue;
                                    }// enf if
                                }
                            }
                            // The stored paths are relative to StartupPath and carry their own
                            // leading separator, so they are joined directly. A file that does not
                            // exist on disk is reported by name and skipped.
                            xmlPath = Application.StartupPath + xmlPath;
                            if (!File.Exists(xmlPath))
                            {
                                TVANClientXmlDBUtility.MsgBox("File nội dung " + (mangTKChuaKy.GetByIndex(i) as ArrayList)[2].ToString() + " không tồn tại.");
                                continue;
                            }// end if
                            // Outside test mode, the signing time comes from the TVAN service on
                            // the first item that reaches this point. If the call throws, the user
                            // may accept DateTime.Now instead. Declining returns at once; items
                            // signed earlier in this loop keep their updated records, but nothing
                            // is sent.
                            if (!isTest && !checkTime)
                            {
                                try
                                {
                                    TVAN.TVANService ws = CreateTVANService();
                                    ESignLibrary.ESign.currentDateTime = ws.GetCurrentDateTime();
                                    checkTime = true;
                                }
                                catch
                                {
                                    frmMsgBox msgGettime = new frmMsgBox();
                                    msgGettime.StyleMessage = frmMsgBox.MessageStyle.Yes_No_Info;
                                    msgGettime.Message = "Không kết nối được với TVAN để lấy giờ ký." + Environment.NewLine + "Bạn có tiếp tục ký các tờ khai đã chọn với giờ hiện tại của máy không?";
                                    myApp.SetTitleFont(msgGettime);
                                    msgGettime.ShowDialog();
                                    if (msgGettime.ResultMessage == frmMsgBox.MessageResult.res_Yes) // user select Yes 
                                    {
                                        ESignLibrary.ESign.currentDateTime = DateTime.Now;
                                        checkTime = true;
                                    }
                                    else
                                    {
                                        this.Cursor = Cursors.Default;
                                        return;
                                    }//end if
                                }//end try
                            }

                            // The interop path takes an Excel file (fileType "1") whose type is in
                            // InteropList, read from this mangTKChuaKy entry's own record.
                            if (System.Configuration.ConfigurationManager.AppSettings["UseInterop"] == "1")
                                if (System.Configuration.ConfigurationManager.AppSettings["InteropList"].Contains(_file.type) == true && _file.fileType == "1")
                                    isUseInterop = true;
                                else isUseInterop = false;
                            // Stays false when no branch below signs the file, for example when
                            // card is null on the certificate path. The item is then reported as
                            // not signed and marked isSign "0".
                            bool kq = false;
                            // The interop path signs without a certificate, so certificate
                            // selection and the subject and expiry checks run only when
                            // isUseInterop is false.
                            if (!isUseInterop)
                            {
                                if (card != null)
                                {
                                    // The cached certificate is looked up again by serial number
                                    // in the CurrentUser My store. A match replaces card; when
                                    // none is found, the existing card object is kept.
                                    X509Certificate2 card2 = ESign.FindCertificate(StoreLocation.CurrentUser, StoreName.My, X509FindType.FindBySerialNumber, card.SerialNumber);
                                    if (card2 != null)
                                    {
                                        card = card2;
                                    }// end if
                                }// end if 
                                // In test mode with no Windows certificates, frmChonChuKySo is
                                // offered. Accepting turns on the bypass, and cancelling breaks
                                // out of the loop, so the remaining unsigned items are skipped but
                                // the send step still runs for what is already signed. Otherwise
                                // GetCertificate prompts for a certificate.
                                if (card == null && isBlank)
                                {
                                    // ky thu de kiem tra
                                    if (isTest && ESign.NumberOfWindowCertificate() == 0)
                                    {
                                        frmChonChuKySo view = new frmChonChuKySo();
                                        view.ShowDialog();
                                        if (view.OK)
                                        {
                                            card = null;
                                            isBlank = false;
                                        }
                                        else
                                        {
                                            this.Cursor = Cursors.Default;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        card = ESignLibrary.ESign.GetCertificate(this.Handle, title, message);
                                        isBlankPass = false;
                                    }
                                }// end if
                                // If the user picks no certificate, the loop ends the same way as
                                // a cancelled test dialog: the rest are skipped and the flow
                                // continues to the send step.
                                if (card == null && isBlank)
                                {
                                    TVANClientXmlDBUtility.MsgBox("Bạn phải chọn chữ ký số để ký.");
                                    break;
                                }// end if
                                if (card != null)
                                {
                                    // _MA is the company tax code, or MstDaiLy in agent mode. The
                                    // subject matches when it contains _MA either as written or
                                    // with hyphens removed; for example, a code "0101234567-001"
                                    // also matches a subject holding "0101234567001".
                                    string _MA = frmMain.MSTDoanhNghiep;
                                    if (IsDaiLy)
                                        _MA = MstDaiLy;
                                    // Inside the parentheses, && binds tighter than ||. The
                                    // warning block runs when the subject matches neither form of
                                    // _MA or when NotAfter is less than 30 days after
                                    // ESign.currentDateTime, and it runs only while isBlankPass is
                                    // false.
                                    if (!isBlankPass && (card.Subject.Contains(_MA) == false && card.Subject.Contains(_MA.Replace("-", "")) == false || card.NotAfter < ESignLibrary.ESign.currentDateTime.AddDays(30)))
                                    {
                                        isBlankPass = true;
                                        if (card.Subject.Contains(_MA) == false && card.Subject.Contains(_MA.Replace("-", "")) == false)
                                        {
                                            frmMsgBox msgCard = new frmMsgBox();
                                            msgCard.StyleMessage = frmMsgBox.MessageStyle.Yes_No_Info;
                                            // The myApp.SetTitleFont(msgCard) call at the end of
                                            // the else line is a separate statement, so it runs
                                            // for both the company and the agent message.
                                            if (!IsDaiLy)
                                                msgCard.Message = "Chữ ký số không phải của doanh nghiệp: " + frmMain.MSTDoanhNghiep + Environment.NewLine + "Bạn có tiếp tục ký các tờ khai đã chọn với chữ ký số này không?";
                                            else
                                                msgCard.Message = "Chữ ký số không phải của đại lý: " + frmMain.MaDaiLy + Environment.NewLine + "Bạn có tiếp tục ký các tờ khai đã chọn với chữ ký số này không?"; myApp.SetTitleFont(msgCard);
                                            msgCard.ShowDialog();
                                            // Yes keeps the certificate and signing continues. Any
                                            // other answer returns, leaving earlier items signed
                                            // in the database and sending nothing.
                                            if (msgCard.ResultMessage == frmMsgBox.MessageResult.res_Yes) // user select Yes 
                                            {

                                            }
                                            else
                                            {
                                                this.Cursor = Cursors.Default;
                                                return;
                                            }// end if
                                        }// end if
                                        if (card.NotAfter < ESignLibrary.ESign.currentDateTime.AddDays(30))
                                        {
                                            isBlankPass = true;
                                            // TimeSpan.Days truncates toward zero, so the expired
                                            // message appears only after a full day past NotAfter.
                                            // For example, a certificate that expired 12 hours
                                            // before currentDateTime gives Days 0 and the "days
                                            // left" message with 0, while 10 days remaining gives
                                            // 10.
                                            if ((card.NotAfter - ESignLibrary.ESign.currentDateTime).Days < 0)
                                            {
                                                TVANClientXmlDBUtility.MsgBox("Lưu ý:" + Environment.NewLine + String.Format("Chữ ký số của bạn đã hết hạn sử dụng từ ngày {0} tháng {1} năm {2}",
                                                card.NotAfter.Day, card.NotAfter.Month, card.NotAfter.Year) + Environment.NewLine + "Bạn hãy liên hệ với Công ty JalviRen để gia hạn chữ ký số.");
                                            }
                                            else
                                            {
                                                TVANClientXmlDBUtility.MsgBox("Lưu ý:" + Environment.NewLine + "Hạn sử dụng chữ ký số của bạn chỉ còn " + (card.NotAfter - ESignLibrary.ESign.currentDateTime).Days + " ngày." + Environment.NewLine + "Bạn hãy liên hệ với Công ty JalviRen để gia hạn chữ ký số.");
                                            }//enf if
                                        } //end if
                                    }// end if
                                }// end if
                            }// end if
                            if (isUseInterop)
                            {
                                // Interop signs the file in place from its path alone. On the
                                // certificate path, every branch needs a non-null card: "0" signs
                                // with ETAXSign using the same file as input and output, and "1"
                                // and "2" go through SignOfficeDocument.
                                kq = TSDUtilC.clsExcelInterop.AddDigitalSignature(xmlPath);
                            }
                            else
                            {
                                // xls signxls
                                if (fileType == "0" && card != null)
                                    kq = ESignLibrary.ESign.ETAXSign(card, xmlPath, xmlPath);
                                else if (fileType == "1" && card != null) // sign office document
                                    kq = ESignLibrary.ESign.SignOfficeDocument(xmlPath, card);
                                else if (fileType == "2" && card != null) // sign office document
                                    kq = ESignLibrary.ESign.SignOfficeDocument(xmlPath, card);
                                else if (fileType == "3" && card != null) // to khai xml sign
                                {
                                    // Files with sendFunction "30" are signed as raw bytes.
                                    // _file.type picks the row and title node names passed to
                                    // SignXmlDocument_NTDT, and an unlisted type passes empty
                                    // strings. The signed bytes come back through encodedBytes and
                                    // overwrite the file only when kq is true.
                                    if (_file.sendFunction == "30")
                                    {
                                        string _nodeRow = "";
                                        string _nodeTitle = "";
                                        switch (_file.type)
                                        {
                                            case "06005":
                                                _nodeRow = "DKY_NTHUE_NH";
                                                _nodeTitle = "DKY_NTHUE";
                                                break;
                                            case "03001":
                                                _nodeRow = "CHUNGTU";
                                                _nodeTitle = "NDUNG_CTU";
                                                break;
                                            case "06009":
                                                _nodeRow = "TDOI_TKHOAN";
                                                _nodeTitle = "TDOI_TKHOAN_NT";
                                                break;
                                            case "06015":
                                                _nodeRow = "TBAO_NGUNG";
                                                _nodeTitle = "TBAO_NGUNG_NT";
                                                break;
                                            default:
                                                break;
                                        }

                                        byte[] encodedBytes = new byte[0];
                                        kq = ESignLibrary.ESign.SignXmlDocument_NTDT(File.ReadAllBytes(xmlPath), card, ref encodedBytes, _nodeRow, _nodeTitle, true);
                                        if (kq) File.WriteAllBytes(xmlPath, encodedBytes);
                                    }
                                    else
                                    {
                                        // Only the first ';'-separated segment of sendType is
                                        // compared. For example, "G12;xyz" gives "G12", which goes
                                        // to SignXmlDocumentDKTvan with that code; any other
                                        // segment uses SignXmlDocument.
                                        if (_file.sendType.Split(';')[0] == "G12" || _file.sendType.Split(';')[0] == "G13")
                                            kq = ESignLibrary.ESign.SignXmlDocumentDKTvan(xmlPath, card, _file.sendType.Split(';')[0]);
                                        else
                                            kq = ESignLibrary.ESign.SignXmlDocument(xmlPath, card);
                                    }
                                }
                            }


                            // In bypass mode, set when the test dialog is accepted, the item
                            // counts as signed whatever the signing branch returned.
                            if (!isBlank) kq = true;

                            if (kq)
                            {
                                // The record is found by id under Envelope/Database/Years/File,
                                // and the update expects the isSign, status, filePath and dateSign
                                // children to exist. dateSign uses the local clock in dd/MM/yyyy
                                // HH:mm:ss with invariant culture, not ESign.currentDateTime.
                                string fileXPath = "Envelope/Database/Years/File[id='" + mangTKChuaKy.GetKey(i).ToString() + "']";
                                xml.Load(xmlDatabasePath);
                                XmlNode node = xml.SelectSingleNode(fileXPath);
                                node.SelectSingleNode("isSign").InnerText = "1";
                                node.SelectSingleNode("status").InnerText = "1";
                                node.SelectSingleNode("filePath").InnerText = xmlPath.Replace(Application.StartupPath, "");

                                node.SelectSingleNode("dateSign").InnerText = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                                xml.Save(xmlDatabasePath);
                                // TaoMsg builds the send entry from the absolute signed path.
                                // Adding it to mangTKDaKy puts the item into the send set, and a
                                // log line is written only when the record can be read back.
                                ArrayList list = TaoMsg(mangTKChuaKy.GetKey(i).ToString(), xmlPath, false);
                                // SortedList.Add throws on a duplicate key. This relies on ids in
                                // mangTKChuaKy never already being in the signed list.
                                mangTKDaKy.Add(mangTKChuaKy.GetKey(i).ToString(), list);
                                TVANClientXmlDB_File __file = TVANClientXmlDBUtility.GetFileFromID(xmlDatabasePath, mangTKChuaKy.GetKey(i).ToString());
                                if (__file != null) TVANClientXmlDBUtility.WriteLog(xmlLogPath, "Ký điện tử", __file);
                            }
                            else
                            {
                                // A failed signature sets only isSign to "0". status and filePath
                                // stay as they were, and the item never enters mangTKDaKy, so it
                                // is not sent.
                                TVANClientXmlDBUtility.MsgBox("Không ký được tờ khai " + (mangTKChuaKy.GetByIndex(i) as ArrayList)[2].ToString());
                                string fileXPath = "Envelope/Database/Years/File[id='" + mangTKChuaKy.GetKey(i).ToString() + "']";
                                xml.Load(xmlDatabasePath);
                                XmlNode node = xml.SelectSingleNode(fileXPath);
                                node.SelectSingleNode("isSign").InnerText = "0";
                                xml.Save(xmlDatabasePath);
                            }//end if
                        }//for i
                    }
                    else
                    {
                        this.Cursor = Cursors.Default;
                        return;
                    }// end if
                }// end if
                // After Declarationdata runs, every grid row whose ID cell is a key of mangTKDaKy
                // gets its first cell set to true, so the signed set shows as checked.
                Declarationdata();

                for (int i = 0; i < dtgDeclaration.Rows.Count; i++)
                {
                    if (mangTKDaKy.ContainsKey(dtgDeclaration.Rows[i].Cells["ID"].Value.ToString()))
                    {
                        dtgDeclaration.Rows[i].Cells[0].Value = true;
                    }// end if
                }// end for
                // With nothing signed, the handler returns here without any confirmation; the
                // finally block restores the cursor.
                if (mangTKDaKy.Count == 0) return;
                // The registration check runs only when IsDaiLy is false, and even then it is
                // skipped when isSentToHCM was set.
                if (IsDaiLy)
                {
                    //tiếp tục thực hiện
                }
                else
                {
                    // check ACK g01
                    if (isSentToHCM)
                    {
                        // The flag is used up here, so the skip applies to this click only and the
                        // next click runs the check again.
                        isSentToHCM = false;
                    }
                    else
                    {
                        TVANClientXmlDB_File _file = TVANClientXmlDBUtility.GetFileFromID(xmlDatabasePath, mangTKDaKy.GetKey(0).ToString());
                        for (int i = 0; i < mangTKDaKy.Count; i++)
                        {
                            _file = TVANClientXmlDBUtility.GetFileFromID(xmlDatabasePath, mangTKDaKy.GetKey(i).ToString());
                            // The match needs the trailing semicolon. For example, "G14;..." sets
                            // checkBank, and one match is enough to skip the whole registration
                            // check.
                            if (_file.sendType.Contains("G14;") || _file.sendType.Contains("G15;"))// g01 q01 thua ke ho so
                            {
                                checkBank = true;
                                break;
                            }
                        }
                        if (!checkBank)
                        {
                            // Every line added to __stringError also sets hasTK01 or hasGuiToKhai,
                            // so the prompt below appears exactly when this text is not empty.
                            string __stringError = "";
                            _file = TVANClientXmlDBUtility.GetFileFromID(xmlDatabasePath, mangTKDaKy.GetKey(0).ToString());
                            int ret = 0;
                            // ret, ret2 and _da01 are status codes from the database helpers. The
                            // form-01 warning fires only when ret is not 1, neither ret2 nor _da01
                            // is 1 or 3 and, outside agent mode, DaCoToKhaiThanhCong is false.
                            if (IsDaiLy)
                                ret = TVANClientXmlDBUtility.DaDangKySuDungDichVuTVAN_DLT();
                            else
                                ret = TVANClientXmlDBUtility.DaDangKySuDungDichVuTVAN();
                            int ret2 = 0;
                            if (IsDaiLy)
                                ret2 = isGuiToDangKy_DLT(mangTKDaKy);
                            else
                                ret2 = isGuiToDangKy(mangTKDaKy);
                            bool hasTK01 = false;
                            bool hasGuiToKhai = false;
                            if (IsDaiLy)
                            {
                                int _da01 = TVANClientXmlDBUtility.DangChoDangKySuDungDichVuTVAN_DLT();
                                if (ret != 1 && ret2 != 1 && ret2 != 3 && _da01 != 1 && _da01 != 3)
                                {
                                    hasTK01 = true;
                                    __stringError += "Bạn chưa đăng ký sử dụng dịch vụ Đại lý thuế của TVAN với cơ quan thuế" + Environment.NewLine;
                                }
                            }
                            else
                            {
                                int _da01 = TVANClientXmlDBUtility.DangChoDangKySuDungDichVuTVAN();
                                if (ret != 1 && ret2 != 1 && ret2 != 3 && _da01 != 1 && _da01 != 3 && !TVANClientXmlDBUtility.DaCoToKhaiThanhCong())
                                {
                                    hasTK01 = true;
                                    __stringError += "Bạn chưa đăng ký sử dụng dịch vụ TVAN với cơ quan thuế" + Environment.NewLine;
                                }
                            }
                            List<TVANClientXmlDB_File> _listFile_ChuaDangKyTKTVAN = new List<TVANClientXmlDB_File>();
                            if (!IsDaiLy)
                            {
                                // Declarations whose sendType contains G12;, G14; or G15; are not
                                // checked. For the rest, a DaDuocPhepNopToKhai result of 0 or 3
                                // adds a named line to the message; ret is reused here and no
                                // longer holds the registration status.
                                for (int i = 0; i < mangTKDaKy.Count; i++)
                                {
                                    _file = TVANClientXmlDBUtility.GetFileFromID(xmlDatabasePath, mangTKDaKy.GetKey(i).ToString());
                                    if (!_file.sendType.Contains("G12;") && !_file.sendType.Contains("G14;") && !_file.sendType.Contains("G15;"))
                                    {
                                        ret = TVANClientXmlDBUtility.DaDuocPhepNopToKhai(_file);

                                        if (ret == 0)
                                        {
                                            _listFile_ChuaDangKyTKTVAN.Add(_file);
                                            hasGuiToKhai = true;
                                            __stringError += _file.name + " chưa đăng ký nộp TVAN" + Environment.NewLine;
                                        }
                                        if (ret == 3)
                                        {
                                            _listFile_ChuaDangKyTKTVAN.Add(_file);
                                            hasGuiToKhai = true;
                                            __stringError += _file.name + " đã đăng ký ngừng nộp qua TVAN" + Environment.NewLine;
                                        }
                                    }
                                }
                            }
                            // The closing question is added only when at least one problem was
                            // listed.
                            if (__stringError.Length > 0 )
                                __stringError += Environment.NewLine + "Hệ thống sẽ tự động kê khai các tờ khai đăng ký cần thiết với cơ quan thuế"+Environment.NewLine+
                                    "để đủ điều kiện kê khai thuế qua TVAN." + Environment.NewLine + "Tiến hành sinh tự động ?";
                            if (__stringError.Length > 0 && (hasTK01 || hasGuiToKhai))
                            {
                                frmMsgBox msg = new frmMsgBox();
                                msg.Message = __stringError;
                                msg.StyleMessage = frmMsgBox.MessageStyle.Yes_No_Info;
                                msg.StartPosition = FormStartPosition.CenterParent;
                                myApp.SetTitleFont(msg);
                                msg.ShowDialog();
                                // A result equal to 7 does not stop the handler. Only the cursor
                                // is reset, and the flow goes on to the final confirmation with
                                // the current signed set.
                                if (msg.ResultMessage == 7) // user select no 
                                {
                                    this.Cursor = Cursors.Default;
                                }
                                else
                                // tiến hành tạo và ký 01
                                {
                                    msg.Dispose();
                                    // The creator is given the company tax code, StartupPath,
                                    // frmMain.Version and the database path before any form is
                                    // generated.
                                    CreateHosoTVAN.clsCreateHosoTVAN _c = new CreateHosoTVAN.clsCreateHosoTVAN();
                                    _c.Key_MADN = frmMain.MSTDoanhNghiep;
                                    _c.StartupPath = Application.StartupPath;
                                    _c.sVersion = frmMain.Version;
                                    _c.sPathDatabase = xmlDatabasePath;
                                    // Only hasTK01 leads to generating form 01. When only
                                    // hasGuiToKhai is set, accepting the prompt creates nothing
                                    // here.
                                    if (hasTK01)
                                    {
                                        bool kq = false;
                                        // An existing unsent form 01 is reused. If its _isSign is
                                        // "1", kq starts true, so certificate selection,
                                        // regeneration and signing are skipped and the form is
                                        // only queued.
                                        _file = IsDaiLy ? TVANClientXmlDBUtility.LayTo01_DLT_ChuaNop() : TVANClientXmlDBUtility.LayTo01ChuaNop();
                                        if (_file != null)
                                        {
                                            if (_file._isSign == "1")
                                                kq = true;
                                        }
                                        // This repeats the certificate selection from the loop for
                                        // the form. Here a cancelled test dialog or a missing
                                        // certificate returns at once instead of breaking, so
                                        // nothing is sent.
                                        if (!kq)
                                        {
                                            if (card != null)
                                            {
                                                X509Certificate2 card2 = ESign.FindCertificate(StoreLocation.CurrentUser, StoreName.My, X509FindType.FindBySerialNumber, card.SerialNumber);
                                                if (card2 != null)
                                                {
                                                    card = card2;
                                                }// end if
                                            }// end if 
                                            if (card == null && isBlank)
                                            {
                                                // ky thu de kiem tra
                                                if (isTest && ESign.NumberOfWindowCertificate() == 0)
                                                {
                                                    frmChonChuKySo view = new frmChonChuKySo();
                                                    view.ShowDialog();
                                                    if (view.OK)
                                                    {
                                                        card = null;
                                                        isBlank = false;
                                                    }
                                                    else
                                                    {
                                                        this.Cursor = Cursors.Default;
                                                        return;
                                                    }
                                                }
                                                else
                                                {
                                                    card = ESignLibrary.ESign.GetCertificate(this.Handle, title, message);
                                                    isBlankPass = false;
                                                }
                                            }// end if
                                            if (card == null && isBlank)
                                            {
                                                TVANClientXmlDBUtility.MsgBox("Bạn phải chọn chữ ký số để ký.");
                                                return;
                                            }// end if
                                            if (card != null)
                                            {
                                                string _MA = frmMain.MSTDoanhNghiep;
                                                if (IsDaiLy)
                                                    _MA = MstDaiLy;
                                                if (!isBlankPass && (card.Subject.Contains(_MA) == false && card.Subject.Contains(_MA.Replace("-", "")) == false || card.NotAfter < ESignLibrary.ESign.currentDateTime.AddDays(30)))
                                                {
                                                    isBlankPass = true;
                                                    if (card.Subject.Contains(_MA) == false && card.Subject.Contains(_MA.Replace("-", "")) == false)
                                                    {
                                                        frmMsgBox msgCard = new frmMsgBox();
                                                        msgCard.StyleMessage = frmMsgBox.MessageStyle.Yes_No_Info;
                                                        if (!IsDaiLy)
                                                            msgCard.Message = "Chữ ký số không phải của doanh nghiệp: " + frmMain.MSTDoanhNghiep + Environment.NewLine + "Bạn có tiếp tục ký các tờ khai đã chọn với chữ ký số này không?";
                                                        else
                                                            msgCard.Message = "Chữ ký số không phải của đại lý: " + frmMain.MaDaiLy + Environment.NewLine + "Bạn có tiếp tục ký các tờ khai đã chọn với chữ ký số này không?"; myApp.SetTitleFont(msgCard);
                                                        msgCard.ShowDialog();
                                                        if (msgCard.ResultMessage == frmMsgBox.MessageResult.res_Yes) // user select Yes 
                                                        {

                                                        }
                                                        else
                                                        {
                                                            this.Cursor = Cursors.Default;
                                                            return;
                                                        }// end if
                                                    }// end if
                                                    if (card.NotAfter < ESignLibrary.ESign.currentDateTime.AddDays(30))
                                                    {
                                                        isBlankPass = true;
                                                        if ((card.NotAfter - ESignLibrary.ESign.currentDateTime).Days < 0)
                                                        {
                                                            TVANClientXmlDBUtility.MsgBox("Lưu ý:" + Environment.NewLine + String.Format("Chữ ký số của bạn đã hết hạn sử dụng từ ngày {0} tháng {1} năm {2}",
                                                            card.NotAfter.Day, card.NotAfter.Month, card.NotAfter.Year) + Environment.NewLine + "Bạn hãy liên hệ với Công ty JalviRen để gia hạn chữ ký số.");
                                                        }
                                                        else
                                                        {
                                                            TVANClientXmlDBUtility.MsgBox("Lưu ý:" + Environment.NewLine + "Hạn sử dụng chữ ký số của bạn chỉ còn " + (card.NotAfter - ESignLibrary.ESign.currentDateTime).Days + " ngày." + Environment.NewLine + "Bạn hãy liên hệ với Công ty JalviRen để gia hạn chữ ký số.");
                                                        }//enf if
                                                    } //end if
                                                }// end if
                                            }// end if
                                        }// end if
                                        // tao 01
                                        string xmlPath = "";
                                        // When no form 01 record exists, a new one is created with
                                        // card passed as objCertificate, and its id becomes
                                        // _idCreate. Otherwise the existing record's id is used.
                                        string _idCreate = "";
                                        if (_file == null)
                                        {
                                            _c.objCertificate = card;
                                            _idCreate = IsDaiLy ? _c.create01_DK_T_VAN_DLT() : _c.create01_DK_T_VAN();
                                        }
                                        else _idCreate = _file.id;
                                        // An unsigned form is regenerated first. In agent mode it
                                        // is built against ManageDatabase.xml under DataFolderName
                                        // and MaDaiLy, and then _file is read again so fileType
                                        // and filePath describe the new content.
                                        if (!kq)
                                        {
                                            bool isCreated = false;

                                            if (IsDaiLy)
                                            {
                                                isCreated = TVANClientXmlDBUtility.CreateToKhaiXML(Application.StartupPath + "\\" + DataFolderName + "\\ManageDatabase.xml", Application.StartupPath, frmMain.MaDaiLy, _idCreate, ref xmlPath);
                                            }
                                            else
                                            {
                                                isCreated = TVANClientXmlDBUtility.CreateToKhaiXML(xmlDatabasePath, Application.StartupPath, frmMain.MSTDoanhNghiep, _idCreate, ref xmlPath);
                                            }
                                            if (!isCreated)
                                            {
                                                TVANClientXmlDBUtility.MsgBox("File nội dung" + Environment.NewLine + "[Tờ khai đăng khai thuế qua dịch vụ TVAN]" + Environment.NewLine + "không tồn tại.");
                                                return;
                                            }// enf if
                                            if (IsDaiLy)
                                                _file = TVANClientXmlDBUtility.GetFileFromID(Application.StartupPath + "\\" + DataFolderName + "\\ManageDatabase.xml", _idCreate);
                                            else _file = TVANClientXmlDBUtility.GetFileFromID(xmlDatabasePath, _idCreate);
                                        }
                                        string fileType = _file.fileType;
                                        // Like the declaration paths above, the stored filePath is
                                        // relative to StartupPath and is joined without an extra
                                        // separator.
                                        xmlPath = Application.StartupPath + _file.filePath;
                                        if (!kq)
                                        {
                                            // When checkTime was already set during the loop, the
                                            // service is not called again and the same
                                            // ESign.currentDateTime is used for the form.
                                            if (!isTest && !checkTime)
                                            {
                                                try
                                                {
                                                    TVAN.TVANService ws = CreateTVANService();
                                                    ESignLibrary.ESign.currentDateTime = ws.GetCurrentDateTime();
                                                    checkTime = true;
                                                }
                                                catch
                                                {
                                                    frmMsgBox msgGettime = new frmMsgBox();
                                                    msgGettime.StyleMessage = frmMsgBox.MessageStyle.Yes_No_Info;
                                                    msgGettime.Message = "Không kết nối được với TVAN để lấy giờ ký." + Environment.NewLine + "Bạn có tiếp tục ký các tờ khai đã chọn với giờ hiện tại của máy không?";
                                                    myApp.SetTitleFont(msgGettime);
                                                    msgGettime.ShowDialog();
                                                    if (msgGettime.ResultMessage == frmMsgBox.MessageResult.res_Yes) // user select Yes 
                                                    {
                                                        ESignLibrary.ESign.currentDateTime = DateTime.Now;
                                                        checkTime = true;
                                                    }
                                                    else
                                                    {
                                                        this.Cursor = Cursors.Default;
                                                        return;
                                                    }//end if
                                                }//end try
                                            }


                                            // xls signxls
                                            if (fileType == "0" && card != null)
                                                kq = ESignLibrary.ESign.ETAXSign(card, xmlPath, xmlPath);
                                            else if (fileType == "1" && card != null) // sign office document
                                                kq = ESignLibrary.ESign.SignOfficeDocument(xmlPath, card);
                                            else if (fileType == "3" && card != null) // to khai xml sign
                                            {

                                                // An XML form is always signed as a "G12" document,
                                                // whatever its sendType holds. Without a card no
                                                // branch runs and kq stays false unless the bypass
                                                // is on.
                                                kq = ESignLibrary.ESign.SignXmlDocumentDKTvan(xmlPath, card, "G12");
                                            }

                                            if (!isBlank) kq = true;
                                            XmlDocument xml = new XmlDocument();
                                            xml.Load(xmlDatabasePath);
                                            if (kq)
                                            {
                                                // The form's record is looked up in xmlDatabasePath
                                                // by _idCreate, and is updated the same way as a
                                                // signed declaration.
                                                string fileXPath = "Envelope/Database/Years/File[id='" + _idCreate + "']";
                                                xml.Load(xmlDatabasePath);
                                                XmlNode node = xml.SelectSingleNode(fileXPath);
                                                node.SelectSingleNode("isSign").InnerText = "1";
                                                node.SelectSingleNode("status").InnerText = "1";
                                                node.SelectSingleNode("filePath").InnerText = xmlPath.Replace(Application.StartupPath, "");

                                                node.SelectSingleNode("dateSign").InnerText = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                                                xml.Save(xmlDatabasePath);
                                                ArrayList __list = TaoMsg(_idCreate, xmlPath, false);
                                                // The form 01 entry is added to mangTKDaKy, so it is
                                                // sent together with the declarations.
                                                mangTKDaKy.Add(_idCreate, __list);
                                            }
                                            else
                                            {
                                                TVANClientXmlDBUtility.MsgBox("Không ký được tờ khai 01");
                                                string fileXPath = "Envelope/Database/Years/File[id='" + _idCreate + "']";
                                                xml.Load(xmlDatabasePath);
                                                XmlNode node = xml.SelectSingleNode(fileXPath);
                                                node.SelectSingleNode("isSign").InnerText = "0";
                                                xml.Save(xmlDatabasePath);
                                            }//end if
                                        }
                                        else
                                        {
                                            // A form that was already signed is queued using the
                                            // path from its record without being signed again.
                                            ArrayList __list = TaoMsg(_idCreate, xmlPath, false);
                                            mangTKDaKy.Add(_idCreate, __list);
                                        }
                                    }
                                }
                            }// end if
                        }
                    }// end if
                }
                // Each entry's display name becomes an indented bracketed line. For example, two
                // signed items give a count of 2 and two lines "   [name]" in the question.
                if (mangTKDaKy.Count > 0)
                {
                    string _nameToKhai = "";
                    for (int i = 0; i < mangTKDaKy.Count; i++)
                    {
                        _nameToKhai += Environment.NewLine + "   [" + (mangTKDaKy.GetByIndex(i) as ArrayList)[2] + "]" + "";
                    }//end for
                    frmMsgBox msg = new frmMsgBox();
                    // checkBank picks the recipient named in the question, so the same list is
                    // described as going either to commercial banks or to ChiCucThueName.
                    if (checkBank)
                        msg.Message = "Hệ thống tiến hành nộp " + mangTKDaKy.Count + " tờ khai sau tới ngân hàng thương mại: " + _nameToKhai + Environment.NewLine + "Bạn có chắc chắn thực hiện không ?";
                    else
                        msg.Message = "Hệ thống tiến hành nộp " + mangTKDaKy.Count + " tờ khai sau tới " + ChiCucThueName + ": " + _nameToKhai + Environment.NewLine + "Bạn có chắc chắn thực hiện không ?";
                    msg.StyleMessage = frmMsgBox.MessageStyle.Yes_No_Info;
                    msg.StartPosition = FormStartPosition.CenterParent;
                    myApp.SetTitleFont(msg);
                    msg.ShowDialog();
                    // A result equal to 7 cancels the send after refreshing the grid. Signatures
                    // and record updates already saved stay in the database.
                    if (msg.ResultMessage == 7) // user select no 
                    {
                        Declarationdata();
                        this.Cursor = Cursors.Default;
                        return;
                    }// end if
                    msg.Dispose();
                    // Sending goes ahead only when NhapTaiKhoanGiaoDich returns true.
                    if (!NhapTaiKhoanGiaoDich())
                    {
                        this.Cursor = Cursors.Default;
                        return;
                    }// end if
                }
                else
                {
                    return;
                }// end if

                // The form field mangToKhaiGui keeps the set being sent, so it is still available
                // after this handler returns.
                mangToKhaiGui = mangTKDaKy;
                int soTK = 0;

                // GuiToKhai reports a count through soTK. The grids are reloaded after the send,
                // and a positive count clears isFirstRun and calls btnGet_Click directly with null
                // arguments.
                GuiToKhai(mangTKDaKy, ref soTK);
                Declarationdata();
                DeclarationWaitData();
                if (soTK > 0)
                {
                    isFirstRun = false;
                    btnGet_Click(null, null);
                }
                this.Cursor = Cursors.Default;
                return;
            }
            catch (Exception ex)
            {
                // Any exception ends the click with ErrorBox, including the record updates when a
                // node is not found. Files and records already changed before the exception are
                // not rolled back.
                this.Cursor = Cursors.Default;
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi khi nộp tờ khai.");
                return;
            }
            finally
            {
                // This runs after every return path inside the try, including the ones that do not
                // reset the cursor themselves.
                this.Cursor = Cursors.Default;
            }// end try
        }// end func

    }
}
