/*
 * Holds one TVAN envelope message as flat fields and converts it between objects and XML.
 * ParseData fills the instance from an incoming Envelope string. It requires the header values and
 * reads the declaration details and signature when they are present. ToXmlString builds an
 * outgoing Envelope from the current fields plus the files in ListFile, so ListFile, MSG_FUNCTION
 * and MSG_NAME must be set before calling it. GetAttachFileFromMsg turns a Declaration body into
 * nested sorted lists keyed by position-prefixed names, and SetContentForAttachFile strips those
 * prefixes to find the file whose content it replaces.
 */
using TVAN.DataAccess.Entity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace ETASIgn
{
    public class MSG_Info : IDisposable
    {
        /// <summary>
        /// Attached files written by ToXmlString, each as one AttachedFile element. Nothing in this
        /// class creates or fills the list, so it must be assigned before ToXmlString runs or the
        /// foreach there throws NullReferenceException.
        /// </summary>
        public List<NoiDungToKhai_Info> ListFile;
        private int _mSG_TRA_VE_ID;
        public int MSG_TRA_VE_ID
        {
            get { return _mSG_TRA_VE_ID; }
            set { _mSG_TRA_VE_ID = value; }
        }
        private int _mSG_NHAN_ID;
        public int MSG_NHAN_ID
        {
            get { return _mSG_NHAN_ID; }
            set { _mSG_NHAN_ID = value; }
        }
        private int _mSG_GUI_ID;
        public int MSG_GUI_ID
        {
            get { return _mSG_GUI_ID; }
            set { _mSG_GUI_ID = value; }
        }
        private string _mSG_TYPE;
        public string MSG_TYPE
        {
            get { return _mSG_TYPE; }
            set { _mSG_TYPE = value; }
        }
        private string _mSG_FUNCTION;
        public string MSG_FUNCTION
        {
            get { return _mSG_FUNCTION; }
            set { _mSG_FUNCTION = value; }
        }
        private string _fROM_MSG;
        public string FROM_MSG
        {
            get { return _fROM_MSG; }
            set { _fROM_MSG = value; }
        }
        private string _tO_MSG;
        public string TO_MSG
        {
            get { return _tO_MSG; }
            set { _tO_MSG = value; }
        }
        private string _mSGID;
        public string MSGID
        {
            get { return _mSGID; }
            set { _mSGID = value; }
        }
        private string _rEF;
        public string REF
        {
            get { return _rEF; }
            set { _rEF = value; }
        }
        /// <summary>
        /// Set by ParseData to the inner XML of Envelope/Body/Content, so its root element is
        /// Declaration; this is the shape GetAttachFileFromMsg and SetContentForAttachFile expect
        /// for their bodyXml.
        /// </summary>
        private string _mSG_BODY;
        public string MSG_BODY
        {
            get { return _mSG_BODY; }
            set { _mSG_BODY = value; }
        }
        private string _tO_REF;
        public string TO_REF
        {
            get { return _tO_REF; }
            set { _tO_REF = value; }
        }
        private int _tRANG_THAI;
        public int TRANG_THAI
        {
            get { return _tRANG_THAI; }
            set { _tRANG_THAI = value; }
        }
        private DateTime _nGAY_KB;
        public DateTime NGAY_KB
        {
            get { return _nGAY_KB; }
            set { _nGAY_KB = value; }
        }
        private int _sO_LAN_LOI;
        public int SO_LAN_LOI
        {
            get { return _sO_LAN_LOI; }
            set { _sO_LAN_LOI = value; }
        }
        private string _dUNG_LUONG;
        public string DUNG_LUONG
        {
            get { return _dUNG_LUONG; }
            set { _dUNG_LUONG = value; }
        }
        private string _aPP_SEND;
        public string APP_SEND
        {
            get { return _aPP_SEND; }
            set { _aPP_SEND = value; }
        }
        /// <summary>
        /// Set by ParseData to the whole envelope as re-serialized after loading. XmlDocument drops
        /// insignificant whitespace by default, so this can differ in whitespace from the string
        /// that was passed in.
        /// </summary>
        private string _mSG_GOC;
        public string MSG_GOC
        {
            get { return _mSG_GOC; }
            set { _mSG_GOC = value; }
        }
        private string _fILE_CERT;
        public string FILE_CERT
        {
            get { return _fILE_CERT; }
            set { _fILE_CERT = value; }
        }
        private string _tEXT_SIGN;
        public string TEXT_SIGN
        {
            get { return _tEXT_SIGN; }
            set { _tEXT_SIGN = value; }
        }
        /// <summary>
        /// ParseData sets this to 1 when it finds Envelope/Signature/data and to 0 otherwise;
        /// TEXT_SIGN and FILE_CERT then hold the signature text and certificate, or empty strings.
        /// </summary>
        private int _iS_SIGN;
        public int IS_SIGN
        {
            get { return _iS_SIGN; }
            set { _iS_SIGN = value; }
        }
        private int _iSVALID_SIGN;
        public int ISVALID_SIGN
        {
            get { return _iSVALID_SIGN; }
            set { _iSVALID_SIGN = value; }
        }
        private int _iSEFFECT_SIGN;
        public int ISEFFECT_SIGN
        {
            get { return _iSEFFECT_SIGN; }
            set { _iSEFFECT_SIGN = value; }
        }
        private int _iSTRUST_SIGN;
        public int ISTRUST_SIGN
        {
            get { return _iSTRUST_SIGN; }
            set { _iSTRUST_SIGN = value; }
        }
        private DateTime _nGAY_XL;
        public DateTime NGAY_XL
        {
            get { return _nGAY_XL; }
            set { _nGAY_XL = value; }
        }
        private DateTime _nGAY_DONG_GOI;
        public DateTime NGAY_DONG_GOI
        {
            get { return _nGAY_DONG_GOI; }
            set { _nGAY_DONG_GOI = value; }
        }
        private string _gOI_MSG_GUI_REF;
        public string GOI_MSG_GUI_REF
        {
            get { return _gOI_MSG_GUI_REF; }
            set { _gOI_MSG_GUI_REF = value; }
        }
        private string _gOI_MSG_NHAN_REF;
        public string GOI_MSG_NHAN_REF
        {
            get { return _gOI_MSG_NHAN_REF; }
            set { _gOI_MSG_NHAN_REF = value; }
        }
        private int _gOI_MSG_GUI_ID;
        public int GOI_MSG_GUI_ID
        {
            get { return _gOI_MSG_GUI_ID; }
            set { _gOI_MSG_GUI_ID = value; }
        }
        private int _gOI_MSG_NHAN_ID;
        public int GOI_MSG_NHAN_ID
        {
            get { return _gOI_MSG_NHAN_ID; }
            set { _gOI_MSG_NHAN_ID = value; }
        }
        public MSG_Info()
        {
            // SqlDateTime.MinValue (1 January 1753) is used instead of DateTime.MinValue, so the
            // three dates stay within SQL Server's datetime range until real values are set;
            // NGAY_CONG_VAN is not set here and stays DateTime.MinValue.
            this._nGAY_KB = System.Data.SqlTypes.SqlDateTime.MinValue.Value;
            this._nGAY_XL = System.Data.SqlTypes.SqlDateTime.MinValue.Value;
            this._nGAY_DONG_GOI = System.Data.SqlTypes.SqlDateTime.MinValue.Value;
            // Empty strings instead of null let ToXmlString pass MA_TO_KHAI to XMLContentData,
            // which calls Trim, and make it write typeParent_PL as ";" when nothing else is set.
            MA_PHU_LUC = MA_TO_KHAI = LOAI_TK = "";
        }
        /// <summary>
        /// Fills this same instance and returns it, so optional values that the message lacks keep
        /// whatever an earlier parse or caller stored. The paths are relative to the document and
        /// unprefixed, so they match only when Envelope and its children are in no namespace.
        /// </summary>
        public MSG_Info ParseData(string msgXML)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(msgXML);
                // Header and Content are both required: if either is missing, the first
                // dereference below throws and the outer catch rethrows.
                XmlNode headerNode = xmlDoc.SelectSingleNode("Envelope/Header");
                XmlNode bodyNode = xmlDoc.SelectSingleNode("Envelope/Body/Content");
                this.MSG_BODY = bodyNode.InnerXml;
                // Every header value read in this block is required; the first missing element
                // throws NullReferenceException and ends the whole parse, unlike the optional
                // fields that follow.
                this.MSGID = headerNode.SelectSingleNode("Reference/messageId").InnerText;
                this.FROM_MSG = headerNode.SelectSingleNode("From/identity").InnerText;
                this.TO_MSG = headerNode.SelectSingleNode("To/identity").InnerText;
                this.MSG_TYPE = headerNode.SelectSingleNode("Subject/type").InnerText;
                this.MSG_FUNCTION = headerNode.SelectSingleNode("Subject/function").InnerText;
                this.REF = headerNode.SelectSingleNode("Subject/reference").InnerText;
                this.APP_SEND = headerNode.SelectSingleNode("SendApplication/name").InnerText;
                try
                {
                    // createMessageIssue is optional. The day-first form this class writes is read
                    // as such in any culture; other forms go through DateTime.Parse with the current
                    // culture, and a value that still cannot be read falls back to the local time now.
                    DateTime ngayKB;
                    if (headerNode.SelectSingleNode("SendApplication/createMessageIssue") != null)
                        this.NGAY_KB = DateTime.TryParseExact(headerNode.SelectSingleNode("SendApplication/createMessageIssue").InnerText, "dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out ngayKB)
                            ? ngayKB : DateTime.Parse(headerNode.SelectSingleNode("SendApplication/createMessageIssue").InnerText);
                }
                catch
                {
                    this.NGAY_KB = DateTime.Now;
                }
                // The processing time always comes from the local clock at parse time, never from
                // the message.
                this.NGAY_XL = DateTime.Now;
                try
                {
                    // Each field is read only when present, so a missing one leaves the others read.
                    if (bodyNode.SelectSingleNode("Declaration/AdditionalInformation/name") != null)
                        this.MSG_NAME = bodyNode.SelectSingleNode("Declaration/AdditionalInformation/name").InnerText;
                    // An empty or non-numeric year is skipped and MSG_YEAR keeps its previous value,
                    // which is 0 on a new instance.
                    int nam;
                    if (bodyNode.SelectSingleNode("Declaration/AdditionalInformation/year") != null)
                        if (int.TryParse(bodyNode.SelectSingleNode("Declaration/AdditionalInformation/year").InnerText, out nam))
                            this.MSG_YEAR = nam;
                    if (bodyNode.SelectSingleNode("Declaration/AdditionalInformation/period") != null)
                        this.MSG_PERIOD = bodyNode.SelectSingleNode("Declaration/AdditionalInformation/period").InnerText;
                    if (bodyNode.SelectSingleNode("Declaration/AdditionalInformation/errorCode") != null)
                        this.MSG_ERRORCODE = bodyNode.SelectSingleNode("Declaration/AdditionalInformation/errorCode").InnerText;
                    if (bodyNode.SelectSingleNode("Declaration/AdditionalInformation/errorText") != null)
                        this.MSG_ERRORTEXT = bodyNode.SelectSingleNode("Declaration/AdditionalInformation/errorText").InnerText;
                    if (bodyNode.SelectSingleNode("Declaration/AdditionalInformation/resultCode") != null)
                        this.MSG_RESULTCODE = bodyNode.SelectSingleNode("Declaration/AdditionalInformation/resultCode").InnerText;
                    if (bodyNode.SelectSingleNode("Declaration/AdditionalInformation/resultText") != null)
                        this.MSG_RESULTTEXT = bodyNode.SelectSingleNode("Declaration/AdditionalInformation/resultText").InnerText;
                }
                catch
                {
                    //Không lấy được thông tin gì
                }

                //Lấy các thông tin về chữ ký số
                if (xmlDoc.SelectSingleNode("Envelope/Signature/data") == null)
                {
                    // An envelope without Envelope/Signature/data counts as unsigned. The
                    // signature fields are reset so that values from an earlier parse into this
                    // instance do not remain.
                    this.TEXT_SIGN = "";
                    this.FILE_CERT = "";
                    this.IS_SIGN = 0;
                }
                else
                {
                    // When data exists, Envelope/Signature/fileCert must exist too, or this throws
                    // and the whole parse fails. ToXmlString puts its empty Signature under
                    // Header/SendApplication, so parsing its output gives IS_SIGN 0.
                    this.TEXT_SIGN = xmlDoc.SelectSingleNode("Envelope/Signature/data").InnerText;
                    this.FILE_CERT = xmlDoc.SelectSingleNode("Envelope/Signature/fileCert").InnerText;
                    this.IS_SIGN = 1;
                }

                this.MSG_GOC = xmlDoc.InnerXml;
                return this;
            }
            catch (Exception msgEx)
            {
                // Only the message text is carried on, so callers receive a plain Exception
                // without the inner exception's type or stack trace.
                throw new Exception(msgEx.Message);
            }
        }
        /// <summary>
        /// Hàm đặt nội dung cho các file đính kèm trong message
        /// </summary>
        /// <param name="bodyXml">Body của message</param>
        /// <param name="sequence">Sequence của file đính kèm</param>
        /// <param name="fileName">Tên của file đính kèm</param>
        /// <param name="content">Nội dung cần thay thế cho file đính kèm</param>
        private void SetContentForAttachFile(ref string bodyXml, string sequence, string fileName, string content)
        {
            try
            {
                //Xóa phần không cần thiết của objectname và Sequence
                //Vi objectName và sequence mà giống body đặt khi ký mới đc xóa
                sequence = sequence.Substring(sequence.IndexOf(":") + 1);
                // Keys from GetAttachFileFromMsg look like "0:1" and "2:form.xml". Only the text
                // up to the first colon is cut, so "2:form.xml" becomes "form.xml" and "a:b:c"
                // becomes "b:c". With no colon, IndexOf gives -1 and the whole string is kept.
                fileName = fileName.Substring(fileName.IndexOf(":") + 1);

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(bodyXml);
                XmlElement root = xmlDoc.DocumentElement;

                // The path starts at the document root, so bodyXml must have Declaration as its
                // root element, as MSG_BODY does. XPathLiteral quotes both values so that a quote
                // in a name cannot break the expression, and only the first matching content node
                // is changed.
                XmlNode nodeNeedSetContent = root.SelectSingleNode("/Declaration/AttachDocuments/AttachDocumentItem[sequence = " + XPathLiteral(sequence) + "]/AttachedFiles/AttachedFile[fileName = " + XPathLiteral(fileName) + "]/content");
                // When no file matches, no content changes, but bodyXml is still replaced below by
                // the re-serialized document.
                if (nodeNeedSetContent != null)
                {
                    nodeNeedSetContent.InnerText = content;
                }
                bodyXml = xmlDoc.InnerXml;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// Turns a string into an XPath 1.0 string literal, which cannot escape quotes. Example:
        /// abc gives 'abc'; O'Neil has no double quote, so it gives "O'Neil"; a'b"c has both, so
        /// each single quote is split out into concat('a',"'",'b"c').
        /// </summary>
        private static string XPathLiteral(string value)
        {
            if (!value.Contains("'"))
                return "'" + value + "'";
            if (!value.Contains("\""))
                return "\"" + value + "\"";
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }
        /// <summary>
        /// Maps each AttachDocumentItem under Declaration/AttachDocuments to a SortedList of its
        /// files, keyed "j:fileName" with the content text as value; the outer key is "i:sequence".
        /// Returns an empty list when AttachDocuments is absent.
        /// </summary>
        public SortedList GetAttachFileFromMsg(string bodyXml)
        {
            SortedList htretAttachFile = new SortedList();
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(bodyXml);
                XmlNode nodeAttactFiles = xmlDoc.SelectSingleNode("Declaration/AttachDocuments");
                if (nodeAttactFiles != null)
                {
                    // i counts every child node, including items skipped for an empty sequence, so
                    // the prefix is the item's position in the XML rather than a count of returned
                    // items.
                    for (int i = 0; i < nodeAttactFiles.ChildNodes.Count; i++)
                    {
                        XmlNode attactFile = nodeAttactFiles.ChildNodes[i];
                        // An item without a sequence element throws NullReferenceException here,
                        // and so does one without AttachedFiles or a file without fileName or
                        // content below; the catch then rethrows only the message.
                        if (attactFile.SelectSingleNode("sequence").InnerText.Length > 0)
                        {
                            XmlNode listFileNode = attactFile.SelectSingleNode("AttachedFiles");
                            SortedList lstSTT_Content = new SortedList();
                            for (int j = 0; j < listFileNode.ChildNodes.Count; j++)
                            {
                                XmlNode fileNode = listFileNode.ChildNodes[j];
                                //Them j: vao ten file de phong truong hop 1 file gui 2 lan
                                lstSTT_Content.Add(j.ToString() + ":" + fileNode.SelectSingleNode("fileName").InnerText, fileNode.SelectSingleNode("content").InnerText);
                            }// end for add danh sach file vao SortList
                            //Them i: vao Key de phong thuc hien sua truoc khi xoa logic.
                            htretAttachFile.Add(i.ToString() + ":" + attactFile.SelectSingleNode("sequence").InnerText, lstSTT_Content);
                        }
                    }// end for phan tu tren node attacheDocument
                }// end if
                // SortedList orders string keys as text, not as numbers: with ten or more items,
                // "10:x" sorts before "2:x", so document order is recovered only by parsing the
                // prefix.
                return htretAttachFile;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// Convert object thành xml string
        /// </summary>
        /// <returns>string</returns>
        public string ToXmlString()
        {
            // Builds the envelope by plain concatenation. Most values go through EscapeXml, which
            // writes null as an empty element, while MSG_NAME and MA_TO_KHAI go through
            // XMLContentData, which trims and throws on null.
            StringBuilder sReturn = new StringBuilder();
            sReturn.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            // Only the xsi prefix is declared, with no default namespace, so all elements stay in
            // no namespace and ParseData's unprefixed paths can read the result back.
            sReturn.Append("<Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">");
            //Tao phan reference
            sReturn.Append("<Header> ");
            sReturn.Append("<Reference> <version>1.00</version>");
            sReturn.Append("<messageId>" + EscapeXml(MSGID) + "</messageId>");
            sReturn.Append("</Reference>");

            //Khoi tao SendApplication
            sReturn.Append("<SendApplication><name>ETAXNET</name>");
            sReturn.Append("<version>1.00</version><update>09-10-2012</update><companyName>EVTARO</companyName>");
            sReturn.Append("<companyIdentity>0109999999</companyIdentity>");
            // This day-first pattern is the one ParseData tries first for createMessageIssue, so
            // the value reads back the same in any culture.
            sReturn.Append("<createMessageIssue>" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + "</createMessageIssue>");
            sReturn.Append("<Signature>");
            sReturn.Append("<data></data><fileCert></fileCert></Signature>");
            // FROM_MSG and TO_MSG fill both name and identity, and ParseData reads back only
            // identity.
            sReturn.Append("</SendApplication><From><name>" + EscapeXml(FROM_MSG) + "</name>");
            sReturn.Append("<identity>" + EscapeXml(FROM_MSG) + "</identity>");
            sReturn.Append("</From>");

            sReturn.Append("<To>");
            sReturn.Append("<name>" + EscapeXml(TO_MSG) + "</name>");
            sReturn.Append("<identity>" + EscapeXml(TO_MSG) + "</identity>");
            sReturn.Append("</To>");
            sReturn.Append("<TVAN>");
            sReturn.Append("<name>TVAN</name>");
            sReturn.Append("<identity>TVAN</identity>");
            sReturn.Append("</TVAN>");
            sReturn.Append("<Subject><type>" + EscapeXml(MSG_TYPE) + "</type><function>" + EscapeXml(MSG_FUNCTION) + "</function>");
            sReturn.Append("<reference>" + EscapeXml(REF) + "</reference>");
            sReturn.Append("<receiveApplication></receiveApplication>");
            sReturn.Append("</Subject>");
            sReturn.Append("</Header><Body>");

            sReturn.Append("<Content>");
            //Khoi tao Declaration
            sReturn.Append(" <Declaration>");
            // NGAY_KB is written with DateTime's default ToString, which follows the current
            // culture and is not escaped, unlike the fixed dd/MM/yyyy form used for issue. On a
            // new instance it is the 1753 minimum set by the constructor.
            sReturn.Append(" <issuer>" + NGAY_KB + "</issuer>");
            sReturn.Append("<reference>" + EscapeXml(REF) + "</reference>");
            sReturn.Append("<issue>" + System.DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + "</issue>");
            sReturn.Append("<function>" + EscapeXml(MSG_FUNCTION) + "</function><issueLocation></issueLocation>");
            // TRANG_THAI is written as its integer value, 0 when never set.
            sReturn.Append(" <status>" + TRANG_THAI + "</status> ");
            sReturn.Append("<declarationOffice></declarationOffice>");
            //Khoi tao Agent
            sReturn.Append("<Agent>");
            sReturn.Append(" <name></name>");
            sReturn.Append("<identity></identity><status>1: Don vi khai</status>");
            sReturn.Append("</Agent>");
            sReturn.Append("<RepresentativePerson><contactFunction>.</contactFunction>");
            sReturn.Append("<name></name>");
            sReturn.Append("</RepresentativePerson>");
            //Khoi tao AdditionalInformation
            sReturn.Append("<AdditionalInformation> ");
            sReturn.Append("<statement></statement>");
            sReturn.Append("<content></content> ");
            sReturn.Append("<name>" + XMLContentData(MSG_NAME) + "</name> ");
            // MSG_YEAR is written as a number, 0 when never set; ParseData reads it back with
            // int.TryParse.
            sReturn.Append("<year>" + MSG_YEAR + "</year> ");
            sReturn.Append("<period>" + EscapeXml(MSG_PERIOD) + "</period> ");

            // Function codes 20 and 21 get an empty typeParent_PL; any other code writes
            // MA_TO_KHAI;MA_PHU_LUC, which is ";" with the constructor's empty defaults. A null
            // MSG_FUNCTION throws here because Equals is called on it. The single | evaluates both
            // comparisons and gives the same result as ||.
            if (MSG_FUNCTION.Equals("20") | MSG_FUNCTION.Equals("21"))
                sReturn.Append("<typeParent_PL></typeParent_PL> ");
            else
                sReturn.Append("<typeParent_PL>" + XMLContentData(MA_TO_KHAI) + ";" + EscapeXml(MA_PHU_LUC) + "</typeParent_PL> ");
            sReturn.Append("<loaiTK>" + EscapeXml(LOAI_TK) + "</loaiTK> ");
            sReturn.Append("</AdditionalInformation>");
            //Khoi tao AttachDocuments
            sReturn.Append("<AttachDocuments>");
            // All files in ListFile go under one AttachDocumentItem with sequence 1, and its issue
            // date is NGAY_KB in the same culture-dependent form as issuer above.
            sReturn.Append("<AttachDocumentItem><sequence>1</sequence>");
            sReturn.Append("<issuer>TVAN</issuer><issue>" + NGAY_KB + "</issue>");
            sReturn.Append("<reference>" + EscapeXml(REF) + "</reference>");
            sReturn.Append("<description></description>");
            sReturn.Append("<AttachedFiles>");
            //Tao noi dung FILE so luc
            foreach (NoiDungToKhai_Info fileTemp in ListFile)
            {
                sReturn.Append(" <AttachedFile>");
                // Each file's MSGID becomes its fileName, which is the name GetAttachFileFromMsg
                // keys on and SetContentForAttachFile matches.
                sReturn.Append("<fileName>" + EscapeXml(fileTemp.MSGID) + "</fileName>");
                sReturn.Append("<fileType>" + EscapeXml(fileTemp.TYPE) + "</fileType>");
                // NOI_DUNG is escaped as text, so XML inside it is carried as a string, not as
                // child elements.
                sReturn.Append("<content>" + EscapeXml(fileTemp.NOI_DUNG) + "</content>");
                sReturn.Append("<isEncode>" + EscapeXml(fileTemp.ENCODE) + "</isEncode>");
                sReturn.Append("<description></description>");
                sReturn.Append("<Signature><data>" + EscapeXml(fileTemp.SIGN_DATA) + "</data><fileCert>" + EscapeXml(fileTemp.CERT) + "</fileCert> ");
                sReturn.Append("</Signature>");
                sReturn.Append("<Encode><keyEncode>" + EscapeXml(fileTemp.KEY_ENCODE) + "</keyEncode> ");
                sReturn.Append("</Encode>");
                sReturn.Append("</AttachedFile>");
            }
            sReturn.Append("</AttachedFiles>");
            sReturn.Append("</AttachDocumentItem>");
            sReturn.Append("</AttachDocuments>");
            sReturn.Append("</Declaration>");
            sReturn.Append("</Content>");
            sReturn.Append("</Body></Envelope>");
            return sReturn.ToString();
        }
        /// <summary>
        /// Converts any value with ToString and escapes the five XML special characters through
        /// SecurityElement.Escape; null becomes an empty string. It does not trim: 5 gives 5, and "
        /// a&lt;b" gives " a&amp;lt;b".
        /// </summary>
        private static string EscapeXml(object value)
        {
            if (value == null)
                return "";
            return System.Security.SecurityElement.Escape(value.ToString());
        }
        /// <summary>
        /// Mã hóa các ký tự đặc biệt của XML trong chuỗi
        /// </summary>
        /// <param name="myValue"></param>
        /// <returns></returns>
        public static string XMLContentData(string myValue)
        {
            // Trim runs first, so null input throws NullReferenceException and surrounding spaces
            // are dropped: " A<B " gives "A&lt;B".
            string result = myValue.Trim();
            // & must be replaced first. If it came later, the & inside "&lt;" would be escaped
            // again, giving "&amp;lt;".
            result = result.Replace("&", "&amp;");
            result = result.Replace(">", "&gt;");
            result = result.Replace("<", "&lt;");
            result = result.Replace("'", "&apos;");
            result = result.Replace("\"", "&quot;");
            return result;
        }
        /// <summary>
        ///ham lay file cua message  
        /// </summary>
        /// <param name="msgXML"></param>
        /// <returns></returns>
        public static string GetFileTye(string msgXML)
        {
            // Takes a full envelope string and returns the text of the first fileType in document
            // order unchanged, or "0" when there is none; malformed XML still throws from LoadXml.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(msgXML);
            XmlNode filetypenode = xmlDoc.SelectSingleNode("Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/fileType");
            if (filetypenode == null)
                return "0";
            else
                return filetypenode.InnerText;
        }
        /// <summary>
        /// Does the same lookup as GetFileTye but returns an int. Any failure returns 0: malformed
        /// XML, a missing node, or text such as abc. A returned 0 can therefore come from any of
        /// these as well as from a real value.
        /// </summary>
        public int GetFileType(string msgXML)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(msgXML);
                XmlNode filetypenode = xmlDoc.SelectSingleNode("Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/fileType");
                return int.Parse(filetypenode.InnerText);
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Backing fields for the properties below. Only MA_TO_KHAI, MA_PHU_LUC and LOAI_TK are set
        /// by the constructor, to empty strings; LOAI and REF_TCT start as null.
        /// </summary>
        private string _mA_TO_KHAI;
        private string _mA_PHU_LUC;
        private string _lOAI_TK;
        private string _lOAI;
        private string _rEF_TCT;
        /// <summary>
        /// tên giao dịch
        /// </summary>
        public string MSG_NAME { get => _mSG_NAME; set => _mSG_NAME = value; }
        /// <summary>
        /// năm kê khai
        /// </summary>
        public int MSG_YEAR { get => _mSG_YEAR; set => _mSG_YEAR = value; }
        /// <summary>
        /// kỳ kê khai
        /// </summary>
        public string MSG_PERIOD { get => _mSG_PERIOD; set => _mSG_PERIOD = value; }
        /// <summary>
        /// mã lỗi
        /// </summary>
        public string MSG_ERRORCODE { get => _mSG_ERRORCODE; set => _mSG_ERRORCODE = value; }
        /// <summary>
        /// mã kết quả
        /// </summary>
        public string MSG_RESULTCODE { get => _mSG_RESULTCODE; set => _mSG_RESULTCODE = value; }
        /// <summary>
        /// nội dung kết quả
        /// </summary>
        public string MSG_RESULTTEXT { get => _mSG_RESULTTEXT; set => _mSG_RESULTTEXT = value; }
        /// <summary>
        /// nội dung lỗi
        /// </summary>
        public string MSG_ERRORTEXT { get => _mSG_ERRORTEXT; set => _mSG_ERRORTEXT = value; }
        /// <summary>
        /// tờ khai chính áp dụng với các giao dịch kê khai bản dặm
        /// </summary>
        public string MA_TO_KHAI { get => _mA_TO_KHAI; set => _mA_TO_KHAI = value; }
        /// <summary>
        /// phụ lục áp dụng với các giao dịch kê khai bản dặm
        /// </summary>
        public string MA_PHU_LUC { get => _mA_PHU_LUC; set => _mA_PHU_LUC = value; }
        /// <summary>
        /// loại tờ khai
        /// </summary>
        public string LOAI_TK { get => _lOAI_TK; set => _lOAI_TK = value; }
        /// <summary>
        /// loại hóa đơn
        /// </summary>
        public string LOAI { get => _lOAI; set => _lOAI = value; }
        /// <summary>
        /// trường hợp trả hóa đơn số mã tham chiếu tới file tờ khai,ấn chỉ hổ trợ giao dịch tra hóa đơn
        /// </summary>
        public string REF_TCT { get => _rEF_TCT; set => _rEF_TCT = value; }
        /// <summary>
        /// nội dung tờ khai đã nén
        /// </summary>
        public byte[] MSG_CONTENT { get => _mSG_CONTENT; set => _mSG_CONTENT = value; }
        /// <summary>
        /// lần kê khai trường hợp thực hiện bản dặm
        /// </summary>
        public int LAN_KE_KHAI { get => _lAN_KE_KHAI; set => _lAN_KE_KHAI = value; }
        /// <summary>
        /// ngày công văn chấp nhận gia hạn nộp hồ sơ khai quyết toán thuế TNCN
        /// </summary>
        public DateTime NGAY_CONG_VAN { get => _nGAY_CONG_VAN; set => _nGAY_CONG_VAN = value; }
        /// <summary>
        /// email nhận thông báo
        /// </summary>
        public string EMAIL_NHAN { get => _eMAIL_NHAN; set => _eMAIL_NHAN = value; }

        /// <summary>
        /// Only blanks the four largest strings, dropping this object's references to the message
        /// text. No other resource is released, ListFile and MSG_CONTENT are left as they are, and
        /// the instance stays usable afterwards.
        /// </summary>
        public void Dispose()
        {
            MSG_BODY = "";
            MSG_GOC = "";
            FILE_CERT = "";
            TEXT_SIGN = "";
        }
        /// <summary>
        /// Backing fields for the expression-bodied properties above. The constructor sets none of
        /// them, so they start as null, 0 for MSG_YEAR and LAN_KE_KHAI, and DateTime.MinValue for
        /// NGAY_CONG_VAN.
        /// </summary>
        private string _mSG_NAME;
        private int _mSG_YEAR;
        private string _mSG_PERIOD;
        private string _mSG_ERRORCODE;
        private string _mSG_RESULTCODE;
        private string _mSG_RESULTTEXT;
        private string _mSG_ERRORTEXT;
        private byte[] _mSG_CONTENT;
        private int _lAN_KE_KHAI;
        private DateTime _nGAY_CONG_VAN;
        private string _eMAIL_NHAN;
    }
}
