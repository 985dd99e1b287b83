/*
 * Holds one registrant's business and account details in public fields. It fills them from XML
 * envelopes, writes the account part back to the file, and turns the details into a registration
 * form as PDF bytes that can then be signed with a certificate. Business fields come from Cell
 * elements, where the number after '_' in CellID picks the field. Account fields come from the
 * Envelope/TaiKhoanTVAN element, whose twelve children CheckHeader and UpdateThongTinTaiKhoan
 * create when absent, so later reads by name find them. KyToDaiLyThue signs a PDF, stores the
 * certificate subject and serial, then rewrites the account node.
 */
using System;
using System.Collections;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using CreatePDF;
using System.Net.NetworkInformation;
using System.Text;

namespace ETASIgn
{
    //Lớp thao tác trên dialog đăng ký tài khoản
    internal class clsDangKyTaiKhoan
    {
        //Các key thông tin doanh nghiệp
        public string Key_MaDichVu;
        /// <summary>
        /// Key_MaDichVu and this field start as null, unlike the fields below. Every parse method
        /// sets this one to "0" before it reads the account node.
        /// </summary>
        public string Key_HadFile;
        public string Key_TenDN = "";
        public string Key_DiaChi = "";
        public string Key_QuanHuyen = "";
        public string Key_TinhThanh = "";
        public string Key_DienThoai = "";
        public string Key_Fax = "";
        public string Key_ChucVu = "";
        public string Key_Email = "";
        public string Key_Nghanh = "";
        public string Key_TKNH = "";
        public string Key_NamTC = "";
        public string Key_NguoiKy = "";
        public string Key_TenCuc = "";
        public string Key_MaCuc = "";
        public string Key_TenChiCuc = "";
        public string Key_MaChiCuc = "";
        public string Key_NguoiLienHe = "";
        public string Key_DienThoaiLienHe = "";
        public string Key_EmailLienHe = "";
        public string Key_TaiKhoan = "";
        public string Key_MatKhau = "";
        public string Key_GoiDichVu = "";
        public string Key_CKS = "";
        public string KEY_SerialCKS = "";
        /// <summary>
        /// Flag strings compared against "1": isRegisted treats only an exact "1" here as
        /// registered.
        /// </summary>
        public string Key_Registed = "";
        public string Key_Signed = "";
        public string Key_MST = "";
        /// <summary>
        /// Filled by decimal.TryParse and falls back to 0 on failure. It is written back with
        /// ToString(), which follows the current culture's number format.
        /// </summary>
        public decimal Key_Tien = 0;
        /// <summary>
        /// Activation mode defaults to "1", and ParseXMLHeader puts "1" back when the stored
        /// element is empty.
        /// </summary>
        public string Key_KichHoatMode = "1";

        public string HtmPath = "";
        public string XmlPath = "";
        public bool isXacThucCKS = false;

        /// <summary>
        /// Runs CheckHeader at once, so the file must exist, load as XML and have an Envelope root.
        /// Load or save errors reach the caller because CheckHeader catches nothing.
        /// </summary>
        public clsDangKyTaiKhoan(string fileName)
        {
            CheckHeader(fileName);            
        }

        /// <summary>
        /// Creates an instance without touching any file; all fields keep their initial values
        /// until a parse method or the caller sets them.
        /// </summary>
        public clsDangKyTaiKhoan()
        {
        }

        #region Hàm thông tin
        /// <summary>
        /// Returns true only when Envelope/TaiKhoanTVAN exists and its registed child's text is
        /// exactly "1". A load failure or a missing registed child throws inside the try and yields
        /// false.
        /// </summary>
        public bool isRegisted(string fileName)
        {
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(fileName);
                XmlNode node = xmldoc.SelectSingleNode("Envelope/TaiKhoanTVAN");

                // The three flags are reset first, so a file without the account node leaves them
                // at "0". Only Key_Registed is then refreshed; Key_Signed and Key_HadFile stay
                // "0".
                Key_Registed = Key_Signed = Key_HadFile = "0";
                if (node != null)
                {
                    Key_Registed = node.SelectSingleNode("registed").InnerText;
                    return Key_Registed == "1";
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Fills the business fields from Envelope/Cells/Cell and the account fields from
        /// TaiKhoanTVAN. Errors are reported through ErrorBox and not rethrown, so fields assigned
        /// before the failure keep their new values.
        /// </summary>
        public void ParseXMLHeader(string fileName)
        {
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(fileName);
                XmlNodeList nodeList = xmldoc.SelectNodes("Envelope/Cells/Cell");
                string cellID, value;
                string[] cellIdParts;
                foreach (XmlElement node in nodeList)
                {
                    // Each Cell needs both CellID and Value attributes; a missing one throws and
                    // ends the whole parse at this cell.
                    cellID = node.Attributes["CellID"].Value;
                    value = node.Attributes["Value"].Value;
                    // CellID is split on '_' and its second part parsed as an int. For example
                    // "D_26" gives ["D","26"], so case 26 with prefix "D" sets Key_TenCuc. A
                    // CellID without '_' or with a non-numeric part throws.
                    cellIdParts = cellID.Split('_');
                    // Only the even numbers listed are mapped; any other number falls to default
                    // and is ignored.
                    switch (int.Parse(cellIdParts[1]))
                    {
                        case 4: //Ten Doanh Nghiep
                            this.Key_TenDN = value;
                            break;
                        case 6: //Dia Chi:
                            this.Key_DiaChi = value;
                            break;
                        case 8: //Quan Huyen
                            this.Key_QuanHuyen = value;
                            break;
                        case 10: //Tinh Thanh
                            this.Key_TinhThanh = value;
                            break;
                        case 12: //Dien Thoai
                            this.Key_DienThoai = value;
                            break;
                        case 14: //Fax
                            this.Key_Fax = value;
                            break;
                        case 16: //Email
                            this.Key_Email = value;
                            break;
                        case 18: //Nghanh
                            this.Key_Nghanh = value;
                            break;
                        case 20: //TKNH
                            this.Key_TKNH = value;
                            break;
                        case 22: //Năm TC
                            // Slashes become hyphens, so "a/b" is stored as "a-b".
                            this.Key_NamTC = value.Replace("/", "-");
                            break;
                        case 24: //Nguoi ky
                            this.Key_NguoiKy = value;
                            break;
                        case 26: //Ten, ten cuc:
                            // For numbers 26 and 28 the prefix chooses between the name ("D") and
                            // the code ("R"). Any other prefix leaves both fields unchanged.
                            if (cellIdParts[0].Trim() == "D")
                            {
                                this.Key_TenCuc = value;
                            }
                            else if (cellIdParts[0].Trim() == "R")
                            {
                                this.Key_MaCuc = value;
                            }                            
                            break;
                        case 28: //Ten, ten chi cuc:
                            if (cellIdParts[0].Trim() == "D")
                            {
                                Key_TenChiCuc = value;
                            }
                            else if (cellIdParts[0].Trim() == "R")
                            {
                                Key_MaChiCuc = value;
                            }                            
                            break;
                        case 34: //Nguoi lien he
                            this.Key_NguoiLienHe = value;
                            break;
                        case 36: //Dien thoai lien he
                            this.Key_DienThoaiLienHe = value;
                            break;
                        case 38: //Email lien he
                            this.Key_EmailLienHe = value;
                            break;
                        default:
                            break;
                    }
                }
                XmlNode nodeTaiKhoan = xmldoc.SelectSingleNode("Envelope/TaiKhoanTVAN");
                // Flags are reset before the lookup, so a file without the account node reports
                // them as "0".
                Key_Registed = Key_Signed = Key_HadFile = "0";
                if (nodeTaiKhoan != null)
                {
                    // All twelve children must exist here. A missing one throws a
                    // NullReferenceException, which goes to the catch and stops the remaining
                    // reads. CheckHeader creating them beforehand keeps this from happening.
                    Key_TaiKhoan = nodeTaiKhoan.SelectSingleNode("taiKhoan").InnerText;
                    Key_MatKhau = nodeTaiKhoan.SelectSingleNode("matKhau").InnerText;
                    Key_GoiDichVu = nodeTaiKhoan.SelectSingleNode("goiDichVu").InnerText;
                    Key_MaDichVu = nodeTaiKhoan.SelectSingleNode("maDichVu").InnerText;
                    // A failed TryParse already writes 0 to its out argument; the explicit
                    // assignment makes the fallback visible.
                    if (!decimal.TryParse(nodeTaiKhoan.SelectSingleNode("tienDichVu").InnerText, out Key_Tien))
                        Key_Tien = 0;
                    Key_CKS = nodeTaiKhoan.SelectSingleNode("chuKySo").InnerText;
                    KEY_SerialCKS = nodeTaiKhoan.SelectSingleNode("serialCKS").InnerText;
                    Key_HadFile = nodeTaiKhoan.SelectSingleNode("hadFile").InnerText;
                    Key_Signed = nodeTaiKhoan.SelectSingleNode("signed").InnerText;
                    Key_Registed = nodeTaiKhoan.SelectSingleNode("registed").InnerText;
                    Key_MST = nodeTaiKhoan.SelectSingleNode("mst").InnerText;
                    Key_KichHoatMode = nodeTaiKhoan.SelectSingleNode("kichHoatMode").InnerText;
                    // An empty activation mode is treated as the default "1".
                    if (Key_KichHoatMode == "") Key_KichHoatMode = "1";

                }                
            }
            catch (Exception e)
            {
                // The exception is reported and swallowed; callers get no signal of failure beyond
                // partly filled fields.
                TVANClientXmlDBUtility.ErrorBox(e, "Lỗi đọc tệp header của doanh nghiệp.");
            }            
        }

        /// <summary>
        /// Same cell scheme, but it reads XML text instead of a file, from Envelope/DailyInfo/Cell.
        /// The numbering is shifted by two: 4 is the tax code and 26 is the signer. There are no
        /// D/R branches and kichHoatMode is not read.
        /// </summary>
        public void ParseXMLDaiLyThue(string xmlContent)
        {
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(xmlContent);
                XmlNodeList nodeList = xmldoc.SelectNodes("Envelope/DailyInfo/Cell");
                string cellID, value;
                string[] cellIdParts;
                foreach (XmlElement node in nodeList)
                {
                    cellID = node.Attributes["CellID"].Value;
                    value = node.Attributes["Value"].Value;
                    cellIdParts = cellID.Split('_');
                    // Mapping example: "X_14" sets Key_DienThoai here, while in ParseXMLHeader 14
                    // means fax.
                    switch (int.Parse(cellIdParts[1]))
                    {
                        case 4: //Ma số thuế Doanh Nghiep
                            this.Key_MST = value;
                            break;
                        case 6: //Ten Doanh Nghiep
                            this.Key_TenDN = value;
                            break;
                        case 8: //Dia Chi:
                            this.Key_DiaChi = value;
                            break;
                        case 10: //Quan Huyen
                            this.Key_QuanHuyen = value;
                            break;
                        case 12: //Tinh Thanh
                            this.Key_TinhThanh = value;
                            break;
                        case 14: //Dien Thoai
                            this.Key_DienThoai = value;
                            break;
                        case 16: //Fax
                            this.Key_Fax = value;
                            break;
                        case 18: //Email
                            this.Key_Email = value;
                            break;
                        case 20: //Nghanh
                            this.Key_Nghanh = value;
                            break;
                        case 22: //TKNH
                            this.Key_TKNH = value;
                            break;
                        case 24: //Năm TC
                            this.Key_NamTC = value.Replace("/", "-");
                            break;
                        case 26: //Nguoi ky
                            this.Key_NguoiKy = value;
                            break;                        
                        case 34: //Nguoi lien he
                            this.Key_NguoiLienHe = value;
                            break;
                        case 36: //Dien thoai lien he
                            this.Key_DienThoaiLienHe = value;
                            break;
                        case 38: //Email lien he
                            this.Key_EmailLienHe = value;
                            break;
                        default:
                            break;
                    }
                }
                XmlNode nodeTaiKhoan = xmldoc.SelectSingleNode("Envelope/TaiKhoanTVAN");
                // Flags are reset before the optional reads; each one stays "0" when its element
                // is missing.
                Key_Registed = Key_Signed = Key_HadFile = "0";
                if (nodeTaiKhoan != null)
                {
                    // Each account child is optional here. A missing element leaves the field with
                    // its earlier value, and only the flags and Key_Tien are reset.
                    if (nodeTaiKhoan.SelectSingleNode("taiKhoan") != null)
                        Key_TaiKhoan = nodeTaiKhoan.SelectSingleNode("taiKhoan").InnerText;
                    if (nodeTaiKhoan.SelectSingleNode("matKhau") != null)
                        Key_MatKhau = nodeTaiKhoan.SelectSingleNode("matKhau").InnerText;
                    if (nodeTaiKhoan.SelectSingleNode("goiDichVu") != null)
                        Key_GoiDichVu = nodeTaiKhoan.SelectSingleNode("goiDichVu").InnerText;
                    if (nodeTaiKhoan.SelectSingleNode("maDichVu") != null)
                        Key_MaDichVu = nodeTaiKhoan.SelectSingleNode("maDichVu").InnerText;
                    // The || short-circuits, so TryParse runs only when tienDichVu exists. A
                    // missing or unparsable value gives 0.
                    if (nodeTaiKhoan.SelectSingleNode("tienDichVu") == null
                        || !decimal.TryParse(nodeTaiKhoan.SelectSingleNode("tienDichVu").InnerText, out Key_Tien))
                    {
                        Key_Tien = 0;
                    }
                    if (nodeTaiKhoan.SelectSingleNode("chuKySo") != null)
                        Key_CKS = nodeTaiKhoan.SelectSingleNode("chuKySo").InnerText;
                    if (nodeTaiKhoan.SelectSingleNode("serialCKS") != null)
                        KEY_SerialCKS = nodeTaiKhoan.SelectSingleNode("serialCKS").InnerText;
                    if (nodeTaiKhoan.SelectSingleNode("hadFile") != null)
                        Key_HadFile = nodeTaiKhoan.SelectSingleNode("hadFile").InnerText;
                    if (nodeTaiKhoan.SelectSingleNode("signed") != null)
                        Key_Signed = nodeTaiKhoan.SelectSingleNode("signed").InnerText;
                    if (nodeTaiKhoan.SelectSingleNode("registed") != null)
                        Key_Registed = nodeTaiKhoan.SelectSingleNode("registed").InnerText;
                    // An empty or blank mst element does not overwrite the tax code already taken
                    // from cell 4. A non-blank value replaces it after trimming.
                    if (nodeTaiKhoan.SelectSingleNode("mst") != null)
                        if (nodeTaiKhoan.SelectSingleNode("mst").InnerText.Trim() != "")
                            Key_MST = nodeTaiKhoan.SelectSingleNode("mst").InnerText.Trim();
                }

            }
            catch (Exception ex)
            {
                // Rethrows, so callers must catch. The new exception carries the message and the
                // caught exception's own InnerException, not the caught exception itself.
                throw new Exception(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// Reads package choices from a document whose root is GoiDichVu. Each child gives the name
        /// as its text, the code from attribute "ma" and the price from attribute "tien".
        /// XmlDocument.Load also accepts a URI, so fileName can be a web address.
        /// </summary>
        public ArrayList GoiDichVu(string fileName)
        {
            ArrayList lstGoiDichVu = new ArrayList();
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(fileName);
                XmlNode node = xmldoc.SelectSingleNode("GoiDichVu");
                GoiDichVu goi;
                // Every child node must carry "ma" and "tien". A child without them, or a missing
                // root, throws and ends the loop, and the catch returns the packages collected so
                // far.
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    goi = new GoiDichVu();
                    goi.ten = childNode.InnerText;
                    goi.ma = childNode.Attributes["ma"].Value;
                    // An unparsable price becomes 0 instead of dropping the package.
                    if (!decimal.TryParse(childNode.Attributes["tien"].Value, out goi.tien))
                        goi.tien = 0;
                    lstGoiDichVu.Add(goi);
                }
                return lstGoiDichVu;
            }
            catch (Exception e)
            {
                // On failure the user is shown a connection message and the partial, possibly
                // empty, list is still returned.
                TVANClientXmlDBUtility.ErrorBox(e, "Không kết nối được với máy chủ của JalviRen. Hãy kiểm tra để chắc chắn máy bạn vào được internet!");
                return lstGoiDichVu;
            }
        }

        /// <summary>
        /// Writes all twelve account fields from this instance into the file's TaiKhoanTVAN node,
        /// creating the node and children as needed, then saves over the same file. Returns false,
        /// after reporting, when loading, a missing Envelope root or saving throws.
        /// </summary>
        public bool UpdateThongTinTaiKhoan(string fileName)
        {
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(fileName);
                XmlNode nodeTK = xmldoc.SelectSingleNode("Envelope/TaiKhoanTVAN");
                if (nodeTK == null)
                {
                    // The node is appended under the Envelope root; a file with a different root
                    // throws a NullReferenceException here, which the catch turns into false.
                    nodeTK = xmldoc.SelectSingleNode("Envelope").
                        AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "TaiKhoanTVAN", null));
                }

                // Missing children are created empty first, so each SelectSingleNode below finds
                // its element.
                if (nodeTK.SelectSingleNode("taiKhoan") == null)
                    nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "taiKhoan", null));
                if (nodeTK.SelectSingleNode("matKhau") == null)
                    nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "matKhau", null));
                if (nodeTK.SelectSingleNode("goiDichVu") == null)
                    nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "goiDichVu", null));
                if (nodeTK.SelectSingleNode("maDichVu") == null)
                    nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "maDichVu", null));
                if (nodeTK.SelectSingleNode("tienDichVu") == null)
                    nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "tienDichVu", null));
                if (nodeTK.SelectSingleNode("chuKySo") == null)
                    nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "chuKySo", null));
                if (nodeTK.SelectSingleNode("serialCKS") == null)
                    nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "serialCKS", null));
                if (nodeTK.SelectSingleNode("registed") == null)
                    nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "registed", null));
                if (nodeTK.SelectSingleNode("hadFile") == null)
                    nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "hadFile", null));
                if (nodeTK.SelectSingleNode("signed") == null)
                    nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "signed", null));
                if (nodeTK.SelectSingleNode("mst") == null)
                    nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "mst", null));
                if (nodeTK.SelectSingleNode("kichHoatMode") == null)
                    nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "kichHoatMode", null));

                if (nodeTK != null)
                {
                    nodeTK.SelectSingleNode("taiKhoan").InnerText = Key_TaiKhoan;
                    nodeTK.SelectSingleNode("matKhau").InnerText = Key_MatKhau;
                    nodeTK.SelectSingleNode("goiDichVu").InnerText = Key_GoiDichVu;
                    nodeTK.SelectSingleNode("maDichVu").InnerText = Key_MaDichVu;
                    // The amount is stored with the current culture's formatting, which TryParse
                    // in the parse methods reads back under the same culture.
                    nodeTK.SelectSingleNode("tienDichVu").InnerText = Key_Tien.ToString();
                    nodeTK.SelectSingleNode("chuKySo").InnerText = Key_CKS;
                    nodeTK.SelectSingleNode("serialCKS").InnerText = KEY_SerialCKS;
                    nodeTK.SelectSingleNode("registed").InnerText = Key_Registed;
                    nodeTK.SelectSingleNode("hadFile").InnerText = Key_HadFile;
                    nodeTK.SelectSingleNode("signed").InnerText = Key_Signed;
                    nodeTK.SelectSingleNode("mst").InnerText = Key_MST;
                    nodeTK.SelectSingleNode("kichHoatMode").InnerText = Key_KichHoatMode;
                }
                // Saving rewrites the whole document, including the business cells, in place.
                xmldoc.Save(fileName);
                return true;
            }
            catch (Exception e)
            {
                TVANClientXmlDBUtility.ErrorBox(e, "Lỗi ghi thông tin tài khoản.");
                return false;
            }
        }

        /// <summary>
        /// Ensures the TaiKhoanTVAN node and its twelve children exist without changing any
        /// existing text; new elements are empty. The file is saved every time, even when nothing
        /// was added. No exception is caught here.
        /// </summary>
        public void CheckHeader(string fileName)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(fileName);
            XmlNode nodeTK = xmldoc.SelectSingleNode("Envelope/TaiKhoanTVAN");
            if (nodeTK == null)
            {
                nodeTK = xmldoc.SelectSingleNode("Envelope").
                    AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "TaiKhoanTVAN", null));
            }

            if (nodeTK.SelectSingleNode("taiKhoan") == null)
                nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "taiKhoan", null));
            if (nodeTK.SelectSingleNode("matKhau") == null)
                nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "matKhau", null));
            if (nodeTK.SelectSingleNode("goiDichVu") == null)
                nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "goiDichVu", null));
            if (nodeTK.SelectSingleNode("maDichVu") == null)
                nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "maDichVu", null));
            if (nodeTK.SelectSingleNode("tienDichVu") == null)
                nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "tienDichVu", null));
            if (nodeTK.SelectSingleNode("chuKySo") == null)
                nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "chuKySo", null));
            if (nodeTK.SelectSingleNode("serialCKS") == null)
                nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "serialCKS", null));
            if (nodeTK.SelectSingleNode("registed") == null)
                nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "registed", null));
            if (nodeTK.SelectSingleNode("hadFile") == null)
                nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "hadFile", null));
            if (nodeTK.SelectSingleNode("signed") == null)
                nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "signed", null));
            if (nodeTK.SelectSingleNode("mst") == null)
                nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "mst", null));
            if (nodeTK.SelectSingleNode("kichHoatMode") == null)
                nodeTK.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, "kichHoatMode", null));

            xmldoc.Save(fileName);
        }
        #endregion

        #region Hàm xử lý thông tin
        //Tạo tờ khai đăng ký
        public byte[] CreateToDangKy(string htmFile)
        {

            // The template is read as text and placeholders such as "$name$" are replaced by plain
            // string substitution, not by HTML parsing.
            string contents = System.IO.File.ReadAllText(htmFile);
            // Twelve placeholders matched by position to the twelve values below: $person$ gets
            // the signer, $city$ the province and $tax_manager$ the sub-department name.
            string schemas = "$MST$|$name$|$address$|$phone_number$|$fax$|$person$|$city$|$tax_manager$|" +
                "$contact_person$|$phone_contact$|$email_contact$|$package$";
            // The tax code comes from frmMain.MSTDoanhNghiep, not from Key_MST. Null fields
            // concatenate as empty text.
            string data = frmMain.MSTDoanhNghiep + "|" + Key_TenDN + "|" + Key_DiaChi + "|" + Key_DienThoai + "|"
                + Key_Fax + "|" + Key_NguoiKy + "|" + Key_TinhThanh + "|" + Key_TenChiCuc + "|" + Key_NguoiLienHe
                + "|" + Key_DienThoaiLienHe + "|" + Key_EmailLienHe + "|" + Key_GoiDichVu;

            string[] scName = schemas.Split('|');
            // No value may contain '|'. One that did would split into extra pieces and shift every
            // later value onto the wrong placeholder.
            string[] values = data.Split('|');
            for (int i = 0; i < scName.Length; i++)
            {
                // Replace swaps every occurrence, so a placeholder used twice in the template is
                // filled twice. For example "$phone_number$" becomes Key_DienThoai.
                contents = contents.Replace(scName[i], values[i]);
            }

            return HtmToPdf(contents);
        }
        //Tạo tờ khai đăng ký đại lý thuế
        public byte[] CreateToDangKyDaiLyThue(string htmFile,string xmlFilePath)
        {
            // The template is read through clsCreatePDF, and the PDF is built from it together
            // with the XML file by HtmToPdf_DLT.
            clsCreatePDF cr = new clsCreatePDF();
            string contents = cr.getContentFileHTML(htmFile);
            return HtmToPdf_DLT(xmlFilePath,contents);
        }

        //chuyển từ html sang file pdf
        public byte[] HtmToPdf(string htmlDisplayText)
        {
            // Builds the PDF in memory with iTextSharp using the default page size. HtmlWorker
            // renders the HTML into the document between Open and Close.
            iTextSharp.text.Document doc = new iTextSharp.text.Document();
            MemoryStream memoryStream = new MemoryStream();
            iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, memoryStream);
            StringReader htmlReader = new StringReader(htmlDisplayText);
            iTextSharp.text.html.simpleparser.HtmlWorker htmlWorker = new iTextSharp.text.html.simpleparser.HtmlWorker(doc);
            doc.Open();

            htmlWorker.Parse(htmlReader);
            // Close finishes writing the PDF into the stream. The bytes are taken only after it,
            // and MemoryStream.ToArray still works on a closed stream.
            doc.Close();

            byte[] pdfFile = memoryStream.ToArray();

            memoryStream.Close();

            return pdfFile;
        }

        //chuyển từ html sang file pdf
        public byte[] HtmToPdf_DLT(string strXmlPath, string strContentsHTML)
        {
            clsCreatePDF cPDF = new clsCreatePDF();

            // Builds the agent form PDF in memory; clsCreatePDF.AddFielDocPDF supplies the content
            // from the XML path and HTML text.
            iTextSharp.text.Document doc = new iTextSharp.text.Document();
            MemoryStream memoryStream = new MemoryStream();
            iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, memoryStream);

            // The page size must be set before Open to apply to the first page; here it is A4
            // turned to landscape.
            doc.SetPageSize(iTextSharp.text.PageSize.A4.Rotate());

            doc.Open();

            cPDF.AddFielDocPDF(doc, writer, strXmlPath, strContentsHTML);
                      
            doc.Close();

            byte[] pdfFile = memoryStream.ToArray();

            // An empty folder name defaults to "Data", and the default is stored back in the
            // static frmDeclaration field for later callers.
            if (frmDeclaration.DataFolderName == "")
                frmDeclaration.DataFolderName = "Data";

            //Tạo thư mục nếu chưa tồn tại
            if (!System.IO.Directory.Exists(Application.StartupPath + "\\" + frmDeclaration.DataFolderName))
                System.IO.Directory.CreateDirectory(Application.StartupPath + "\\" + frmDeclaration.DataFolderName);

            // A copy is written under the application's startup folder as DangKyThongTinDaiLy.pdf,
            // replacing any earlier file. The same bytes are also returned.
            File.WriteAllBytes(Application.StartupPath + "\\" + frmDeclaration.DataFolderName + "\\DangKyThongTinDaiLy.pdf", pdfFile);

            memoryStream.Close();

            return pdfFile;
        }

        /// <summary>
        /// Sends one ICMP echo with a 32-byte payload and returns true only when the reply status
        /// is Success. Timeouts, unreachable hosts and exceptions such as an unresolvable name all
        /// give false.
        /// </summary>
        public static bool Ping(string host)
        {
            try
            {
                Ping pingSender = new Ping();

                // Create a buffer of 32 bytes of data to be transmitted.
                string data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
                byte[] buffer = Encoding.ASCII.GetBytes(data);

                // Wait 120 milliseconds for a reply.
                int timeout = 120;

                // Set options for transmission:
                // The data can go through 64 gateways or routers
                // before it is destroyed, and the data packet
                // cannot be fragmented.
                PingOptions options = new PingOptions();
                // DontFragment asks that the packet not be split on its way.
                options.DontFragment = true;

                // The 120 ms timeout is short, so a slow but reachable host can still return
                // false.
                PingReply reply = pingSender.Send(host, timeout, buffer, options);
                if (reply.Status == IPStatus.Success)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region Hàm xử lý ký
        /// <summary>
        /// Asks the user to pick a certificate, checks it belongs to the business, and signs the
        /// PDF in toDangKy. On success it replaces toDangKy through ref and records the certificate
        /// subject and serial. The finally block calls UpdateThongTinTaiKhoan(htmFile) on every
        /// path, so that file must be an XML envelope for the account write to succeed.
        /// </summary>
        public bool KyToDaiLyThue(string htmFile, ref byte[] toDangKy, Int64 hWnd)
        {
            try
            {
                // The window handle is passed so the selection dialog uses the caller's window;
                // the dialog title and message come from static fields of frmDeclaration.
                System.Security.Cryptography.X509Certificates.X509Certificate2 cert = ESignLibrary.ESign.GetCertificate(new IntPtr(hWnd), frmDeclaration.title,frmDeclaration.message);
                if (cert != null)
                { //Trong truong hop khach hang chi dua vao token so ( khong dua vao File)
                    // One fixed tax code skips the owner check; for every other code the subject
                    // must contain Key_MST as a substring.
                    if (Key_MST != "0101300842-999")
                    {
                        // This is a plain substring test: Key_MST "123" would also match a subject
                        // containing "1234".
                        if (!cert.Subject.Contains(Key_MST))
                        {
                            TVANClientXmlDBUtility.MsgBox("Chữ ký số không phải của doanh nghiệp:" + Key_MST);
                            return false;
                        }
                    }
                    
                    // Signing goes through files in the current working directory. temp.pdf is the
                    // input and tempS.pdf the signed output, and both overwrite earlier files of
                    // those names.
                    File.WriteAllBytes("temp.pdf", toDangKy);
                    bool oke = ESignLibrary.ESign.ETAXSign(cert, "temp.pdf", "tempS.pdf");
                    if (oke)
                    {
                        // The signed bytes replace the caller's array only when signing reports
                        // success; on failure the caller keeps the unsigned PDF.
                        toDangKy = File.ReadAllBytes("tempS.pdf");
                        Key_CKS = cert.Subject;
                        KEY_SerialCKS = cert.SerialNumber;
                        return true;
                    }
                    else
                    {
                        TVANClientXmlDBUtility.MsgBox("Gặp lỗi trong quá trình xác thực chữ ký số");
                        return false;
                    }
                }
                else
                {
                    TVANClientXmlDBUtility.MsgBox("Bạn cần chỉ định chữ ký số để ký tờ khai đăng ký");
                    return false;
                }
            }
            catch (Exception e)
            {
                // Any exception, including failed file writes, is reported and turned into false;
                // the finally block still runs afterwards.
                TVANClientXmlDBUtility.ErrorBox(e, "Gặp lỗi trong quá trình ký tờ khai");
                return false;
            }
            finally
            {
                // Runs after every return, so the account node is written even on failure,
                // carrying the certificate subject and serial only when signing succeeded.
                UpdateThongTinTaiKhoan(htmFile);
            }
        }
        #endregion
    }
}
