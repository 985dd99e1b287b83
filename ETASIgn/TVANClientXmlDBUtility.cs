/*
 * Keeps the filing records in local XML files and runs their life cycle: building the PDF, Excel
 * or XML content, signing it, sending it to the TVAN web services and showing the replies.
 * Declarations live under Envelope/Database/Years/File, documents under Envelope/VanBan/File and
 * dossiers under Envelope/HoSo/File. Each read or update loads the whole file, changes one node
 * and saves it back, so no state is cached between calls. Three factory methods build the service
 * clients and share one proxy rule read from appSettings. Some operations pass their inputs and
 * results to worker callbacks through static fields, so they must run one at a time. Registration
 * checks combine the stored records with reply files kept per reference in a separate result
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Text.RegularExpressions;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Globalization;
using TSD.Util;
using System.Configuration;
using System.Collections;
using System.Net;
using Microsoft.Xml.XMLGen;
using System.Data;
using System.Data.OleDb;
using WaitDialog;
using TVAN.DataAccess.Entity;

namespace ETASIgn
{
    /// <summary>
    /// Every member except setHeaderFileXML is static. The static fields declared further down are
    /// shared between the public entry points and the worker callbacks they start. Nothing here is
    /// safe to call from two threads at once, because each call may rewrite the same database file.
    /// </summary>
    public class TVANClientXmlDBUtility
    {
        #region Convert, Nhận dữ liệu, Số Thuế, ...
        /// <summary>
        /// Returns the inner markup of the ToKhai element under DataToPDF/Fields. It returns an
        /// empty string in three cases: the file is missing, the element is absent, or the file
        /// cannot be loaded. Callers cannot tell these cases apart, and none of them is reported to
        /// the user.
        /// </summary>
        public static string GetTableToKhaiFromXml(string xmlPath)
        {
            try
            {
                if (File.Exists(xmlPath))
                {
                    XmlDocument DataFile = new XmlDocument();
                    DataFile.Load(xmlPath);
                    XmlNode nodeDataToPDF = DataFile.SelectSingleNode("/Envelope/DataToPDF/Fields/ToKhai");
                    if (nodeDataToPDF != null)
                    {
                        // InnerXml keeps the child tags, so the caller receives markup rather than
                        // the text content of the element.
                        return nodeDataToPDF.InnerXml;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Decides whether Ky may regenerate a record's content file from stored data before
        /// signing. The checks run in a fixed order. Imported records come first. Next, type-1
        /// files of declaration types 01 and 02 are rejected when they have no XML path. Last, the
        /// file-type rule is applied. A false result makes Ky sign the existing file as it is.
        /// </summary>
        public static bool isCanTaoLaiFile(string sendFunction, string fileType, string type, string isImport, string xmlPath)
        {
            // Imported declarations are never regenerated, so the imported file is kept as is.
            if (isImport.Equals("1")) return false;
            // The single & and | operators evaluate both sides. That is harmless here, because
            // each side is a plain string comparison. For example, fileType "1" with type "02" and
            // a blank xmlPath returns false before the list below is consulted.
            if (fileType == "1" & (type == "01" | type == "02"))
            {
                // Không có đường dẫn đến file XML !!
                if (xmlPath.Trim() == "") return false;
            }
            // Each code is wrapped in commas so Contains matches whole codes only. Without them,
            // "1" would match inside "11".
            string sTypeCheckAlways = ",11,12,13,14,109,110,120,122,90,91,92,93,105,106,107,108,127,123,124,129,130,131,132,133,134,135,136,137,138,126,97,98,150,151,152,285,289,295,322,323,324,327,328,329,572,573,583,584,578,579,";
            // File types "0" and "3" can always be rebuilt. Type "1" can be rebuilt only when its
            // code is not in the list above.
            if (fileType == "0" | fileType == "3" | (fileType == "1" & !sTypeCheckAlways.Contains("," + type + ","))) return true;

            // File type "2" and any other unlisted file type end here with false. So does type "1"
            // with a listed code. For example, fileType "1" with type "11" matches ",11," in the
            // list and cannot be regenerated.
            return false;
        }
        /// <summary>
        /// Sends a legacy .xls or .doc file to the utility service and writes the converted bytes
        /// to fileOutPath. Any other extension returns false without calling the service. Service
        /// errors and network failures are shown to the user and reported as false, so the caller
        /// only has to check the result.
        /// </summary>
        public static bool ConvertXlsToXlsx(string fileInPath, string fileOutPath)
        {
            // The utility client takes its address from the config file. This URL therefore only
            // feeds the system proxy detection inside CreateTVANUtilityService.
            string url = frmDeclaration.TVANUrl;
            string userName = "Root";
            string password = "YOUR_TVAN_PASSWORD";
            try
            {
                // When the explicit proxy settings cannot be read, the factory returns null. The
                // conversion call below then throws, and the catch reports it as a failed
                // conversion.
                ETASIgn.TVANUtilityWS.TVANUtilityService mySv = TVANClientXmlDBUtility.CreateTVANUtilityService(url);
                FileInfo fileInfo = new FileInfo(fileInPath);
                string result = "";
                // ToUpper makes the extension test case-insensitive, so "A.XLS" and "a.xls" take
                // the same branch. The whole file is read into memory and sent in one call.
                if (fileInfo.Extension.ToUpper().Equals(".XLS")) result = mySv.ConvertXlsToXlsx(userName, password, System.IO.File.ReadAllBytes(fileInPath));
                else if (fileInfo.Extension.ToUpper().Equals(".DOC")) result = mySv.ConvertDocToDocx(userName, password, System.IO.File.ReadAllBytes(fileInPath));
                else return false;
                // The service returns either base64 file content or an error text. Only these two
                // error markers are detected, and any other text makes the base64 decode below
                // throw.
                if (result.Contains("Tài khoản không hợp lệ") | result.Contains("System Exception: "))
                {
                    TVANClientXmlDBUtility.MsgBox(result);
                    return false;
                }
                // The output path is given by the caller. Ky passes the input path plus "x", so
                // "a.xls" becomes "a.xlsx".
                System.IO.File.WriteAllBytes(fileOutPath, Convert.FromBase64String(result));
                return true;
            }
            catch (Exception ex)
            {
                ErrorBox(ex, "Lỗi convert file");
                return false;
            }
        }
        /// <summary>
        /// Shows the dossier form modally for the given tax code and authority. The three values
        /// are passed to the constructor and again through SetMST before the form is displayed.
        /// </summary>
        public static void FormVanBan(String mst, String toCode, String toName, int isShow)
        {
            frmHoSo frm = new frmHoSo(mst, toCode, toName);
            frm.SetMST(mst, toCode, toName);
            frm.ShowDialog();
        }
        /// <summary>
        /// Has the same body as FormVanBan, so both entry points open the same dossier form with
        /// the same values.
        /// </summary>
        public static void FormHoSo(String mst, String toCode, String toName, int isShow)
        {
            frmHoSo frm = new frmHoSo(mst, toCode, toName);
            frm.SetMST(mst, toCode, toName);
            frm.ShowDialog();
        }

        /// <summary>
        /// Builds the main filing service client for the given URL and applies the proxy mode read
        /// from appSettings. The URL is both the service address and the target used for system
        /// proxy detection. Callers must handle a null return, which happens only when explicit
        /// proxy settings fail.
        /// </summary>
        public static ETASIgn.TVAN.TVANService CreateTVANService(string TVANUrl)
        {
            // The sections are refreshed so that proxy settings saved by SetUsingIEProxy during
            // this run take effect.
            ConfigurationManager.RefreshSection("appSettings");
            ConfigurationManager.RefreshSection("applicationSettings");
            // These defaults matter only for mode "1". In that mode each value is replaced from
            // the settings before the proxy is built, so port 80 is never used on its own.
            bool UseProxy = false;
            String IP = "";
            String UserName = "";
            String Pass = "";
            int Port = 80;
            String Domain = "";
            ETASIgn.TVAN.TVANService mySv = new ETASIgn.TVAN.TVANService();
            mySv.Url = TVANUrl;

            try
            {
                bool isAutoFromIE = false;
                if (ConfigurationManager.AppSettings["UseProxy"] != null)
                {
                    // UseProxy "1" means an explicit proxy, "2" means the system default proxy,
                    // and any other value or a missing key means detect the proxy and ask the
                    // user.
                    UseProxy = ConfigurationManager.AppSettings["UseProxy"] == "1";
                    if (UseProxy)
                    {
                        // A missing ProxyUseName setting leaves UserName null, and the Length
                        // check below then throws. Because UseProxy is already true at that point,
                        // the catch shows the proxy error and returns null.
                        IP = ConfigurationManager.AppSettings["ProxyIp"];
                        UserName = ConfigurationManager.AppSettings["ProxyUseName"];
                        Pass = ConfigurationManager.AppSettings["ProxyPass"];
                        Domain = ConfigurationManager.AppSettings["ProxyDomain"];
                        // A missing or non-numeric ProxyPort throws here. Only in mode "1" does
                        // the catch below then return null instead of the service.
                        Port = int.Parse(ConfigurationManager.AppSettings["ProxyPort"]);

                        // A WebProxy built from a host and a port sends every request from this
                        // client through that proxy. A NetworkCredential is attached only when a
                        // user name is configured, and the password and domain are then sent with
                        // it.
                        WebProxy myProxy = new WebProxy(IP, Port);
                        if (UserName.Length > 0)
                        {
                            NetworkCredential myNetworkCredential = new NetworkCredential(UserName, Pass, Domain);
                            myProxy.Credentials = myNetworkCredential;
                        }
                        mySv.Proxy = myProxy;
                    }
                    else if (ConfigurationManager.AppSettings["UseProxy"] == "2")
                    {
                        // Mode "2" hands the client the process-wide default proxy.
                        // SetUsingIEProxy saves this mode after the user accepts the detected
                        // system proxy.
                        mySv.Proxy = WebRequest.DefaultWebProxy;
                    }
                    else
                    {
                        isAutoFromIE = true;
                    }
                }
                else
                {
                    isAutoFromIE = true;
                }

                if (isAutoFromIE)
                {
                    // Detection may show a yes/no dialog and save mode "2" to the config file. A
                    // null result leaves the client on its own default proxy setting.
                    IWebProxy px = SetUsingIEProxy(TVANUrl);
                    if (px != null)
                        mySv.Proxy = px;
                }
            }
            catch (Exception ex)
            {
                // Failures outside mode "1" are ignored, and the service is returned without a
                // proxy.
                if (UseProxy)
                {
                    ErrorBox(ex, "Lỗi cấu hình proxy");
                    return null;
                }
            }
            // This gives a five-minute timeout for the main filing service. The utility and XML
            // services use one minute.
            mySv.Timeout = (5 * 60 * 1000);
            return mySv;
        }

        /// <summary>
        /// Makes sure the shared TVAN URL is set, creates the filing service and returns its reply
        /// for the given tax code. Errors are first shown to the user and then rethrown, so callers
        /// must still catch them. Only the tax code is sent to the service.
        /// </summary>
        public static string GetSoThue(string mst, string maCQuanThu)
        {
            try
            {
                string password = "YOUR_TVAN_PASSWORD";
                // The cached URL is loaded from the config file only when it is still empty. If
                // the setting node is missing, this throws.
                if (frmDeclaration.TVANUrl == "")
                {
                    // OpenExeConfiguration supplies only the path of the executable's config file.
                    // That file is then read as plain XML to get the generated service URL
                    // setting.
                    Configuration configFile = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    ConfigurationManager.RefreshSection("appSettings");
                    ConfigurationManager.RefreshSection("applicationSettings");
                    XmlDocument xmlFile = new XmlDocument();
                    xmlFile.Load(configFile.FilePath);
                    string nodeAnsiFile = "/configuration/applicationSettings/ETASIgn.Properties.Settings/setting[@name = 'ETAXSign_TVAN_TVANService']";
                    XmlNode xmlNode = xmlFile.SelectSingleNode(nodeAnsiFile);
                    frmDeclaration.TVANUrl = xmlNode.InnerText;
                }
                // A setting node with empty text reaches this line, and the built-in address is
                // used instead of an empty URL.
                if (frmDeclaration.TVANUrl == "")
                    frmDeclaration.TVANUrl = "http://tvan.example/service/tvanservice.asmx";
                ETASIgn.TVAN.TVANService tvanService = TVANClientXmlDBUtility.CreateTVANService(frmDeclaration.TVANUrl);
                return tvanService.GetTTSoThue(password, mst);
            }
            catch (Exception ex)
            {
                ErrorBox(ex, "GetSoThue " + mst);
                throw;
            }
        }
        /// <summary>
        /// Checks whether the system proxy applies to the service URL and, if it does, asks the
        /// user whether TVAN traffic should go through it. A yes saves mode "2" and returns the
        /// system proxy. A no, a bypassed host or a missing proxy returns null. The question is
        /// then asked again the next time a client is created, because nothing is saved in those
        /// cases.
        /// </summary>
        public static IWebProxy SetUsingIEProxy(string TVANUrl)
        {

            // An empty URL would make the Uri constructor throw, so no proxy is returned.
            if (TVANUrl == "") return null;
            Uri targetURI = new Uri(TVANUrl);
            IWebProxy webProxy = WebRequest.GetSystemWebProxy();
            // IsBypassed is true for hosts that the system proxy settings exclude. For those hosts
            // GetProxy is never called and proxyUri stays null.
            bool bypassProxyOnLocal = webProxy.IsBypassed(targetURI);

            Uri proxyUri = null;
            if (!bypassProxyOnLocal)
            {
                proxyUri = webProxy.GetProxy(targetURI);
            }
            if (proxyUri != null)
            {
                if (proxyUri.AbsoluteUri != String.Empty)
                {

                    // The dialog is modal, so client creation waits until the user answers. The
                    // message shows the proxy address that was detected.
                    TSD.Util.frmMsgBox frmMsg = new TSD.Util.frmMsgBox();
                    frmMsg.StyleMessage = (long)TSD.Util.EnumDefine.TypeMessage.YesNo;
                    frmMsg.Message = "Bạn đang kết nối internet qua proxy " + proxyUri.AbsoluteUri
                        + Environment.NewLine + "Bạn có muốn thiết lập kết nối TVAN qua proxy này không?";
                    frmDeclaration.myApp.SetTitleFont(frmMsg, true);
                    frmMsg.ShowDialog();
                    if (frmMsg.ResultMessage == (long)TSD.Util.EnumDefine.KindClickButton.Yes)
                    {
                        Configuration configFile = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                        // When the user agrees, mode "2" is saved to the config file so later
                        // calls use the default proxy without asking again.
                        if (configFile.AppSettings.Settings["UseProxy"] == null)
                            configFile.AppSettings.Settings.Add("UseProxy", "2");
                        else configFile.AppSettings.Settings["UseProxy"].Value = "2";
                        // Save writes only the modified sections back to the executable's config
                        // file, so other settings in the file are left as they are.
                        configFile.Save(ConfigurationSaveMode.Modified);
                        ConfigurationManager.RefreshSection("appSettings");
                        // The in-memory setting is also changed, because RefreshSection alone does
                        // not update the collection already read in this process.
                        ConfigurationManager.AppSettings["UseProxy"] = "2";
                        // The system proxy object found above is returned. The caller sets it on
                        // the client it is building.
                        return webProxy;
                    }

                }
            }
            return null;

        }
        /// <summary>
        /// Builds the client for the conversion and upload service. The proxy rules are the same as
        /// in CreateTVANService. Unlike there, the address comes from the config file when the
        /// setting exists, and the timeout is one minute instead of five.
        /// </summary>
        public static ETASIgn.TVANUtilityWS.TVANUtilityService CreateTVANUtilityService(string TVANUrl)
        {
            ConfigurationManager.RefreshSection("appSettings");
            ConfigurationManager.RefreshSection("applicationSettings");
            bool UseProxy = false;
            String IP = "";
            String UserName = "";
            String Pass = "";
            int Port = 80;
            String Domain = "";


            ETASIgn.TVANUtilityWS.TVANUtilityService mySv = new ETASIgn.TVANUtilityWS.TVANUtilityService();
            // The address is read from the config file like the other service URLs; without the
            // setting the proxy's default is kept.
            XmlDocument xmlFile = new XmlDocument(); xmlFile.Load(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath);
            XmlNode xmlNode = xmlFile.SelectSingleNode("/configuration/applicationSettings/ETASIgn.Properties.Settings/setting[@name = 'ETAXSign_TVANUtilityWS_TVANUtilityService']");
            if (xmlNode != null) mySv.Url = xmlNode.InnerText;
            try
            {
                bool isAutoFromIE = false;

                if (ConfigurationManager.AppSettings["UseProxy"] != null)
                {
                    UseProxy = ConfigurationManager.AppSettings["UseProxy"] == "1";

                    if (UseProxy)
                    {
                        IP = ConfigurationManager.AppSettings["ProxyIp"];
                        UserName = ConfigurationManager.AppSettings["ProxyUseName"];
                        Pass = ConfigurationManager.AppSettings["ProxyPass"];
                        Domain = ConfigurationManager.AppSettings["ProxyDomain"];
                        Port = int.Parse(ConfigurationManager.AppSettings["ProxyPort"]);

                        WebProxy myProxy = new WebProxy(IP, Port);
                        if (UserName.Length > 0)
                        {
                            NetworkCredential myNetworkCredential = new NetworkCredential(UserName, Pass, Domain);
                            myProxy.Credentials = myNetworkCredential;
                        }
                        mySv.Proxy = myProxy;
                    }
                    else if (ConfigurationManager.AppSettings["UseProxy"] == "2")
                    {
                        mySv.Proxy = WebRequest.DefaultWebProxy;
                    }
                    else
                    {
                        isAutoFromIE = true;
                    }
                }
                else
                {
                    isAutoFromIE = true;
                }

                if (isAutoFromIE)
                {
                    IWebProxy px = SetUsingIEProxy(TVANUrl);
                    if (px != null)
                        mySv.Proxy = px;
                }
            }
            catch (Exception ex)
            {
                if (UseProxy)
                {
                    ErrorBox(ex, "Lỗi cấu hình proxy");
                    return null;
                }
            }
            // One minute bounds each call on this client. That includes the file uploads and the
            // server-side PDF creation made by CreatePDFOnServer.
            mySv.Timeout = (1 * 60 * 1000);
            return mySv;
        }
        /// <summary>
        /// Builds the client for the XML message service used by SendToKhaiXml and ConfirmSendXml.
        /// The proxy rules are the same as the other factories and the timeout is one minute. The
        /// TVANUrl argument is used only for proxy detection.
        /// </summary>
        public static ETASIgn.TVANXml.TVANService CreateTVANXmlService(string TVANUrl)
        {
            ConfigurationManager.RefreshSection("appSettings");
            ConfigurationManager.RefreshSection("applicationSettings");
            bool UseProxy = false;
            String IP = "";
            String UserName = "";
            String Pass = "";
            int Port = 80;
            String Domain = "";
            ETASIgn.TVANXml.TVANService mySv = new ETASIgn.TVANXml.TVANService();
            //////////////////////////////////////////////
            // Dinh nghia TVAN Web Service             ///
            //////////////////////////////////////////////
            // Đọc URL của TVAN Ansi tu file config
            Configuration configFile = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            XmlDocument xmlFile = new XmlDocument();
            xmlFile.Load(configFile.FilePath);
            string nodeAnsiFile = "/configuration/applicationSettings/ETASIgn.Properties.Settings/setting[@name = 'ETAXSign_TVANXml_TVANService']";
            // If the config file has no setting, the address generated into the proxy class is
            // kept.
            XmlNode xmlNode = xmlFile.SelectSingleNode(nodeAnsiFile);
            // Đặt lại TVAN
            if (xmlNode != null)
            {
                mySv.Url = xmlNode.InnerText;
            }
            try
            {
                bool isAutoFromIE = false;

                if (ConfigurationManager.AppSettings["UseProxy"] != null)
                {
                    UseProxy = ConfigurationManager.AppSettings["UseProxy"] == "1";

                    if (UseProxy)
                    {
                        IP = ConfigurationManager.AppSettings["ProxyIp"];
                        UserName = ConfigurationManager.AppSettings["ProxyUseName"];
                        Pass = ConfigurationManager.AppSettings["ProxyPass"];
                        Domain = ConfigurationManager.AppSettings["ProxyDomain"];
                        Port = int.Parse(ConfigurationManager.AppSettings["ProxyPort"]);

                        WebProxy myProxy = new WebProxy(IP, Port);
                        if (UserName.Length > 0)
                        {
                            NetworkCredential myNetworkCredential = new NetworkCredential(UserName, Pass, Domain);
                            myProxy.Credentials = myNetworkCredential;
                        }
                        mySv.Proxy = myProxy;
                    }
                    else if (ConfigurationManager.AppSettings["UseProxy"] == "2")
                    {
                        mySv.Proxy = WebRequest.DefaultWebProxy;
                    }
                    else
                    {
                        isAutoFromIE = true;
                    }
                }
                else
                {
                    isAutoFromIE = true;
                }

                if (isAutoFromIE)
                {
                    IWebProxy px = SetUsingIEProxy(TVANUrl);
                    if (px != null)
                        mySv.Proxy = px;
                }
            }
            catch (Exception ex)
            {
                if (UseProxy)
                {
                    ErrorBox(ex, "Lỗi cấu hình proxy");
                    return null;
                }
            }
            mySv.Timeout = (1 * 60 * 1000);
            return mySv;
        }
        #endregion

        #region Khai thác thông tin ở XML
        /// <summary>
        /// Wraps an XML message as a function-50 message with one base64 content entry, sends it
        /// through the XML service and returns the reply's Content text on success. msgID is
        /// assigned before the send, so the caller gets the new ID even when the send fails. Every
        /// failure returns an empty string, so an empty result cannot be told apart from an empty
        /// reply.
        /// </summary>
        public static string SendToKhaiXml(string fromMSG, string toMSG, string msgName, string msgXml, string userName, string pass, ref string msgID)
        {
            try
            {
                MSG_Info mymsg = new MSG_Info();
                mymsg.MSG_FUNCTION = "50";
                mymsg.FROM_MSG = fromMSG;
                mymsg.TO_MSG = toMSG;
                mymsg.MSG_TYPE = "";
                // NGAY_KB records the local time at which the message is built.
                mymsg.NGAY_KB = DateTime.Now;
                // The same new GUID serves as both message ID and reference. It is returned
                // through msgID so the caller can confirm the message later.
                mymsg.MSGID = mymsg.REF = Guid.NewGuid().ToString();
                msgID = mymsg.MSGID;
                mymsg.TRANG_THAI = 1;
                mymsg.MSG_NAME = msgName;
                NoiDungToKhai_Info noiDung = new NoiDungToKhai_Info();
                noiDung.MSGID = mymsg.MSGID;
                // The XML is encoded as UTF-16 bytes and then as base64.
                noiDung.NOI_DUNG = System.Convert.ToBase64String(Encoding.Unicode.GetBytes(msgXml));
                noiDung.CERT = "";
                List<NoiDungToKhai_Info> listFile = new List<NoiDungToKhai_Info>();
                listFile.Add(noiDung);
                mymsg.ListFile = listFile;

                // If the explicit proxy settings fail, the client is null. SendMsg then throws and
                // the catch returns an empty string.
                ETASIgn.TVANXml.TVANService TVANSVXml = CreateTVANXmlService(frmDeclaration.TVANUrl);

                String resultSendXml = TVANSVXml.SendMsg(mymsg.ToXmlString(), userName, pass, null, 0);

                XmlDocument docSendMsgPhanHoi = new XmlDocument();
                // The reply is parsed from the returned string. A reply that is not XML throws
                // here and ends in the catch.
                docSendMsgPhanHoi.Load(new System.IO.StringReader(resultSendXml));
                // A reply without the Header/Subject/type node also throws here, because InnerText
                // is read from a null node.
                string typeThongBao = docSendMsgPhanHoi.SelectSingleNode("Envelope/Header/Subject/type").InnerText;
                // Only a reply whose type is ";100" counts as success. Any other reply is shown to
                // the user, and "" is returned.
                if (typeThongBao != ";100")
                {
                    MsgBox(docSendMsgPhanHoi.SelectSingleNode("Envelope/Body/Content").InnerText);
                    return "";
                }
                return docSendMsgPhanHoi.SelectSingleNode("Envelope/Body/Content").InnerText;
            }
            catch (Exception ex)
            {
                ErrorBox(ex, "Loi gui to khai xml");
                return "";
            }
        }

        /// <summary>
        /// Builds the tax agent registration document from the HTML and XML files, optionally signs
        /// the message and the document, and submits both to the filing service. It returns the
        /// service reply on success. It returns "1|" when the document cannot be built or signed,
        /// and "2|" when an exception occurs. A modal progress dialog is shown after the reply has
        /// arrived.
        /// </summary>
        public static string SendToKhaiDangKyDLT(string MST, string HtmlFilePath, string XmlFilePath,
            string msg, bool isXacThucCKS, long hWnd)
        {
            try
            {
                Configuration configFile = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                ConfigurationManager.RefreshSection("appSettings");
                ConfigurationManager.RefreshSection("applicationSettings");
                // The shared app object and the TVAN URL are reset here, so this method can run
                // without the main form having initialised them.
                frmDeclaration.myApp = new clsMyApp();
                XmlDocument xmlFile = new XmlDocument();
                xmlFile.Load(configFile.FilePath);
                string nodeAnsiFile = "/configuration/applicationSettings/ETASIgn.Properties.Settings/setting[@name = 'ETAXSign_TVAN_TVANService']";
                XmlNode xmlNode = xmlFile.SelectSingleNode(nodeAnsiFile);
                // A missing service URL setting throws here, and the method returns "2|" through
                // the catch.
                frmDeclaration.TVANUrl = xmlNode.InnerText;

                frmDeclaration.myApp.checkFont();
                // The form is never shown. It only carries the styled title through SetTitleFont,
                // and its texts are copied into frmDeclaration.title and frmDeclaration.message
                // for later dialogs.
                Form frm = new Form();
                frm.Text = "Danh sách chữ ký số";
                frmDeclaration.myApp.SetTitleFont(frm, false);
                frmDeclaration.title = frm.Text;

                frm.Text = "Hãy chọn một chữ ký số";
                frmDeclaration.message = frm.Text;

                clsDangKyTaiKhoan kyThongTin = new clsDangKyTaiKhoan();
                kyThongTin.Key_MST = MST;
                kyThongTin.isXacThucCKS = isXacThucCKS;
                // arByte holds the built registration document. An empty array means it could not
                // be built, and no service call is made.
                byte[] arByte = kyThongTin.CreateToDangKyDaiLyThue(HtmlFilePath, XmlFilePath);
                if (arByte.Length == 0)
                {
                    MsgBox("Không tạo được file đăng ký");
                    // The returned string begins with a code. "1|" means the registration could
                    // not be built or signed, and "2|" means an exception occurred.
                    return "1|";
                }

                if (isXacThucCKS)
                {
                    System.Xml.XmlDocument xd = new System.Xml.XmlDocument();
                    // When isXacThucCKS is true, msg must be well-formed XML. Otherwise LoadXml
                    // throws and "2|" is returned.
                    xd.LoadXml(msg);//ky
                    // The message is written to temp.xml in the startup folder so the signer can
                    // sign the file in place. The signed file is then read back.
                    xd.Save(Application.StartupPath + "\\temp.xml");

                    // arByte is passed by reference. On success it holds the signed registration,
                    // which is then saved into the data folder.
                    if (kyThongTin.KyToDaiLyThue(Application.StartupPath + "\\temp.xml", ref arByte, hWnd))
                    {
                        xd.Load(Application.StartupPath + "\\temp.xml");
                        msg = xd.InnerXml;

                        // The signed copy is written under a fixed file name in the data folder,
                        // so each registration overwrites the previous copy.
                        System.IO.File.WriteAllBytes(Application.StartupPath + "\\" + frmDeclaration.DataFolderName + "\\DangKyThongTinDaiLy.pdf", arByte);
                    }
                    else
                    {
                        return "1|";
                    }
                }

                #region Gửi dữ liệu lên server
                // These are kept in statics for ProgressSendDataToServerMethod, which repeats the
                // registration call on a worker thread.
                _msgDangKyDLT = msg;
                _NoiDungToDangKyDLT = arByte;
                ETASIgn.TVAN.TVANService mySv2 = CreateTVANService(frmDeclaration.TVANUrl);
                // The registration is sent once here, synchronously, before the progress dialog
                // opens. The reply from this call is the value returned to the caller.
                string strReturn = mySv2.RegisteDaiLyThue("YOUR_TVAN_PASSWORD", msg, arByte, 0);
                frmTienTrinhGui tienTrinh = new frmTienTrinhGui();
                tienTrinh.TopMost = true;
                tienTrinh.type = 3;
                tienTrinh.SoTKHoanThanh = 0;
                tienTrinh.soTK = 1;
                tienTrinh.lbTKDangGui.Text = "Đăng ký thông tin đại lý với TVAN JalviRen";
                tienTrinh.SoTKHoanThanh += 1;
                // The completed count was raised to 1 just above, and the label formats
                // SoTKHoanThanh - 1. It therefore reads 0 of 1 when the dialog opens.
                tienTrinh.lbKetQua.Text = string.Format("Đã gửi thành công: {0} / {1} tờ khai", tienTrinh.SoTKHoanThanh - 1, tienTrinh.soTK);
                if (tienTrinh.IsDisposed)
                {
                    tienTrinh = new frmTienTrinhGui();
                    tienTrinh.type = 3;
                    tienTrinh.soTK = 1;
                }

                // ShowDialog blocks until the progress form is closed, so the caller does not get
                // the reply until then.
                tienTrinh.ShowDialog();
                if (tienTrinh.stop) tienTrinh.Close();
                #endregion

                return strReturn;
            }
            catch (Exception ex)
            {
                ErrorBox(ex, "Lỗi đăng ký thông tin đại lý");
                return "2|";
            }
        }

        /// <summary>
        /// Confirms receipt of a message sent by SendToKhaiXml, using the msgID that method
        /// returned. Any failure, including a null client or a network error, is shown to the user
        /// and reported as false.
        /// </summary>
        public static bool ConfirmSendXml(string msgID, string userName, string pass)
        {
            try
            {
                ETASIgn.TVANXml.TVANService TVANSVXml = CreateTVANXmlService(frmDeclaration.TVANUrl);

                int confirmSendXml = TVANSVXml.ConfirmMsg(msgID, userName, pass);
                // The service confirms by returning 0.
                return confirmSendXml == 0;
            }
            catch (Exception ex)
            {
                ErrorBox(ex, "Loi confirm gui to khai xml");
                return false;
            }
        }
        #endregion

        #region Import Tờ khai
        /// <summary>
        /// Loads the lookup catalogues from the Config folder under startPath and hands them to the
        /// PDF importer together with the company tax code and data folder. It returns the
        /// importer's result. Any exception is rethrown as a plain exception.
        /// </summary>
        public static bool ImportFromHTKK(string fileName, string startPath)
        {
            try
            {
                ImportPDF.clsImportPDF importTK = new ImportPDF.clsImportPDF();
                // Each XML catalogue loader returns the list it has built so far when a parse
                // error occurs. A damaged catalogue therefore gives a partial list instead of
                // stopping the import. The spreadsheet loader returns null when its file is
                // missing.
                importTK.DanhMucGhiChuHoaDon = TVANClientXmlDBUtility.GetDanhMucGhiChuHoaDon(startPath + "\\Config\\GhiChuHoaDon.xml");
                importTK.DanhMucCoQuanThue = TVANClientXmlDBUtility.GetDanhMucCoQuanThue(startPath + "\\Config\\DanhMucCoQuanThue.xml");
                importTK.DanhMucHangHoaTTDB = TVANClientXmlDBUtility.GetDanhMucHangHoaTTDB(startPath + "\\Config\\BieuThueTTDB.xml");
                importTK.DanhMucKhoangSan = TVANClientXmlDBUtility.GetDanhMucKhoangSanExcell(startPath + "\\Config\\danhmuc.xls");
                importTK.DanhMucNhom_NNKD = TVANClientXmlDBUtility.GetDanhMucNhom_NNKD(startPath + "\\Config\\Catalogue_DM_nhom_NNKD.xml");
                // The environment fee catalogue is read with the NNKD loader. That loader maps
                // field 0 to field 1 of each Section/Item entry.
                importTK.DanhMucThue_BVMT = TVANClientXmlDBUtility.GetDanhMucNhom_NNKD(startPath + "\\Config\\Catalogue_DM_thue_BVMT.xml");
                importTK.DanhMucKhoangSanTAIN = TVANClientXmlDBUtility.GetDanhMucKhoangSanXml(startPath + "\\Config\\Catalogue_QT_TaiNguyen.xml");
                // The same spreadsheet is loaded a second time. The two properties receive two
                // separate list objects with the same content.
                importTK.DanhMucKhoangSanTAIN1 = TVANClientXmlDBUtility.GetDanhMucKhoangSanExcell(startPath + "\\Config\\danhmuc.xls");
                // This reasons list is built in code. SortedList orders it by key, so it is
                // enumerated as 02, 04, 05 whatever order it was added in.
                importTK.DanhMucLyDoChayHongHD = new SortedList();
                importTK.DanhMucLyDoChayHongHD.Add("05", "Mất, cháy, hỏng hóa đơn đầu vào");
                importTK.DanhMucLyDoChayHongHD.Add("02", "Mất, cháy, hỏng hóa đơn chưa BC sử dụng");
                importTK.DanhMucLyDoChayHongHD.Add("04", "Mất, cháy, hỏng hóa đơn đã BC sử dụng");
                importTK.Key_MADN = frmMain.MSTDoanhNghiep;
                importTK.DataFolderName = frmDeclaration.DataFolderName;
                importTK.StartupPath = startPath;
                return importTK.ImportPDFHTKK(fileName);
            }
            catch (Exception ex)
            {
                // Only the message is kept. The original exception type and stack trace are lost.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Imports an XML declaration file. Unlike ImportFromHTKK, it loads no catalogues and
        /// passes only the company tax code, the data folder and the startup path. Exceptions are
        /// rethrown with their message only.
        /// </summary>
        public static bool ImportFromHTKK_TK_XML(string fileName, string startPath)
        {
            try
            {
                ImportPDF.clsImportPDF importTK = new ImportPDF.clsImportPDF();
                importTK.Key_MADN = frmMain.MSTDoanhNghiep;
                importTK.DataFolderName = frmDeclaration.DataFolderName;
                importTK.StartupPath = startPath;
                return importTK.ImportXMLHTKK(fileName);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region Tạo tờ khai

        /// <summary>
        /// Holds the result of the Interop worker. CreateFileXlsx reads it after the wait dialog
        /// returns, and ProgressWorkerMethod resets it to false before each conversion.
        /// </summary>
        static bool _ResultCreateFileXlsx = false;
        /// <summary>
        /// Receives the reply from ProgressSendDataToServerMethod, including the "0|" text that is
        /// built when no client could be created.
        /// </summary>
        static string _ResultCallService = string.Empty;
        static string _msgDangKyDLT = string.Empty;
        static byte[] _NoiDungToDangKyDLT;
        /// <summary>
        /// Generates the PDF for a declaration, either locally through the PDF builder or on the
        /// server. An empty result string from the builder means success. Any other text is shown
        /// to the user and false is returned. Ky prefixes the startup folder to the filePath
        /// returned here.
        /// </summary>
        public static bool CreateFile(string xmlDatabasePath, string startUpPath, string mstDN, string id, ref string filePath)
        {
            // When server-side PDF creation is enabled, local generation is skipped entirely.
            if (frmMain.isCreatePDFOnServer)
                return CreateFileOnServer(xmlDatabasePath, startUpPath, mstDN, id, ref filePath);
            try
            {
                CreatePDF.clsCreatePDF createList = new CreatePDF.clsCreatePDF();
                // KhaiThu follows the test mode flag. The same flag selects the DataDemo folder
                // instead of Data wherever this class builds output paths.
                createList.KhaiThu = frmDeclaration.isTest;
                createList.sPathDatabase = xmlDatabasePath;
                createList.StartupPath = startUpPath;
                createList.sKey_MADN = mstDN;
                string result = createList.CreateFilePDF(id, ref filePath);
                if (result.Length > 0) { TVANClientXmlDBUtility.MsgBox(result); }
                return result.Length == 0;
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi tạo tờ khai dạng PDF");
                return false;
            }
        }
        /// <summary>
        /// Produces the XML declaration file for a record. For sendFunction "30" it unwraps the
        /// stored envelope into the data folder. For any other function it calls the sample
        /// generator, which uses a registration-specific builder for the G12 send group. It returns
        /// true only when a file path was produced and stored.
        /// </summary>
        public static bool CreateToKhaiXML(string xmlDatabasePath, string startUpPath, string mstDN, string id, ref string filePath)
        {
            try
            {
                XmlSampleGenerator createList = new XmlSampleGenerator();
                createList.KhaiThu = frmDeclaration.isTest;
                createList.sPathDatabase = xmlDatabasePath;
                createList.StartupPath = startUpPath;
                createList.sKey_MADN = mstDN;

                // An unknown id makes f null, and the next line throws. The catch then shows an
                // error and returns false.
                TVANClientXmlDB_File f = TVANClientXmlDBUtility.GetFileFromID(xmlDatabasePath, id);

                // For sendFunction "30", the stored envelope is unwrapped rather than generated.
                // The DATA element is written as the declaration, and the CHUNGTU part is also
                // saved as a _View.xml copy.
                if (f.sendFunction == "30")
                {
                    XmlDocument docToKhaiView = new XmlDocument();
                    // xmlPath is stored relative to the startup folder, so the folder is prefixed
                    // here to load the stored envelope.
                    docToKhaiView.Load(startUpPath + f.xmlPath);
                    XmlNode root = docToKhaiView.SelectSingleNode("Envelope/DATA");
                    XmlNode nGD = docToKhaiView.SelectSingleNode("Envelope/DATA/BODY/ROW/GIAODICH/CHUNGTU");
                    XmlNode nChungTu = docToKhaiView.SelectSingleNode("Envelope/DATA/BODY/ROW/GIAODICH/CHUNGTU/NDUNG_CTU_NH/NDUNG_CTU/CHUNGTU_HDR");
                    XmlNode nDCTinh = docToKhaiView.SelectSingleNode("Envelope/DATA/BODY/ROW/GIAODICH/CHUNGTU/NDUNG_CTU_NH/NDUNG_CTU/CHUNGTU_HDR/DCTINHNNT");
                    XmlNode nDCHuyen = docToKhaiView.SelectSingleNode("Envelope/DATA/BODY/ROW/GIAODICH/CHUNGTU/NDUNG_CTU_NH/NDUNG_CTU/CHUNGTU_HDR/DCHUYENNNT");
                    // The view copy is written only when the GIAODICH/CHUNGTU node and the header
                    // with both address nodes are all present. Otherwise the branch below saves
                    // the DATA element unchanged.
                    if (root != null)
                    {
                        if (nGD != null && nChungTu != null && nDCTinh != null && nDCHuyen != null)
                        {
                            // Output goes to Data or DataDemo depending on test mode, then the tax
                            // code, FilePDF and the record's year, for example
                            // Data\<mst>\FilePDF\<year>. The folder is created when it is missing.
                            if (!Directory.Exists(startUpPath + (frmDeclaration.isTest ? "\\DataDemo\\" : "\\Data\\") + mstDN + "\\FilePDF\\" + f.year))
                                Directory.CreateDirectory(startUpPath + (frmDeclaration.isTest ? "\\DataDemo\\" : "\\Data\\") + mstDN + "\\FilePDF\\" + f.year);

                            // The view file name is made by replacing ".xml" with "_View.xml".
                            // ViewFileXml later looks for this exact name next to the declaration
                            // and opens it when present.
                            string ToKhaiXml_View = startUpPath + (frmDeclaration.isTest ? "\\DataDemo\\" : "\\Data\\") + mstDN + "\\FilePDF\\" + f.year
                                                    + "\\" + f.xmlName.Replace(".xml", "_View.xml");
                            string ToKhaiXml_ViewContent = nGD.OuterXml;
                            File.WriteAllText(ToKhaiXml_View, ToKhaiXml_ViewContent, Encoding.UTF8);

                            // The two address nodes are removed only after the view copy is
                            // written, so the view still shows them while the filed XML omits
                            // them.
                            nChungTu.RemoveChild(nDCTinh);
                            nChungTu.RemoveChild(nDCHuyen);

                            string ToKhaiXml = startUpPath + (frmDeclaration.isTest ? "\\DataDemo\\" : "\\Data\\") + mstDN + "\\FilePDF\\" + f.year
                                                    + "\\" + f.xmlName;
                            // An element's OuterXml has no XML declaration, so one is added by
                            // hand before the text is written as UTF-8.
                            string ToKhaiXmlContent = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + root.OuterXml;


                            File.WriteAllText(ToKhaiXml, ToKhaiXmlContent, Encoding.UTF8);
                            // Paths are stored relative to the startup folder. Callers prefix
                            // Application.StartupPath again.
                            TVANClientXmlDBUtility.UpdateNodeFromXMLByID(xmlDatabasePath, id, "filePath", ToKhaiXml.Replace(startUpPath, ""));
                            filePath = ToKhaiXml.Replace(startUpPath, "");
                            return true;
                        }
                        else
                        {
                            // Without the CHUNGTU and address nodes, no view copy is made. The
                            // DATA element is written under the record's XML name, and the path is
                            // stored in the same way.
                            string ToKhaiXml = startUpPath + (frmDeclaration.isTest ? "\\DataDemo\\" : "\\Data\\") + mstDN + "\\FilePDF\\" + f.year + "\\" + f.xmlName;
                            string ToKhaiXmlContent = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + root.OuterXml;
                            if (!Directory.Exists(startUpPath + (frmDeclaration.isTest ? "\\DataDemo\\" : "\\Data\\") + mstDN + "\\FilePDF\\" + f.year))
                                Directory.CreateDirectory(startUpPath + (frmDeclaration.isTest ? "\\DataDemo\\" : "\\Data\\") + mstDN + "\\FilePDF\\" + f.year);

                            File.WriteAllText(ToKhaiXml, ToKhaiXmlContent, Encoding.UTF8);
                            TVANClientXmlDBUtility.UpdateNodeFromXMLByID(xmlDatabasePath, id, "filePath", ToKhaiXml.Replace(startUpPath, ""));
                            filePath = ToKhaiXml.Replace(startUpPath, "");
                            return true;
                        }
                    }
                    else return false;
                }
                else
                {
                    ///////////////////////
                    // tao file XML
                    string result = string.Empty;
                    // sendType has the form "<sendType>;<type>", so element 0 is the send group,
                    // for example "G12" from "G12;200".
                    if (f.sendType.Split(';')[0] == "G12")
                    {
                        result = createList.CreateToKhaiXmlDK_TVAN(id, ref filePath, 1);
                    }
                    else
                    {
                        result = createList.CreateToKhaiXML(id, ref filePath);
                    }
                    // As in CreateFile, an empty result string means success. Any other text is
                    // shown to the user before false is returned.
                    if (result.Length > 0) { TVANClientXmlDBUtility.MsgBox(result); }
                    return result.Length == 0;
                }
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi tạo tờ khai dạng XML");
                return false;
            }
        }
        /// <summary>
        /// Creates the PDF through the utility service and records its relative path in the
        /// database record. The local PDF builder object is used only to write that path back
        /// through SetpdfPathInFileDatabaseXML.
        /// </summary>
        public static bool CreateFileOnServer(string xmlDatabasePath, string startUpPath, string mstDN, string id, ref string filePath)
        {
            try
            {
                CreatePDF.clsCreatePDF createList = new CreatePDF.clsCreatePDF();
                createList.KhaiThu = frmDeclaration.isTest;
                createList.sPathDatabase = xmlDatabasePath;
                createList.StartupPath = startUpPath;
                createList.sKey_MADN = mstDN;
                string fileOut = "";
                // On success fileOut comes back relative to the startup folder, matching the paths
                // the local builders return.
                string errResult = CreatePDFOnServer(id, xmlDatabasePath, startUpPath, ref fileOut);
                if (errResult.Length > 0)
                {
                    // The service's error text is wrapped in an exception only so that the error
                    // form can show it with a caption.
                    TVANClientXmlDBUtility.ErrorBox(new Exception(errResult), "Lỗi upload xml");
                    return false;
                }
                createList.SetpdfPathInFileDatabaseXML(id, fileOut, xmlDatabasePath);
                filePath = fileOut;
                return errResult.Length == 0;
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi tạo tờ khai dạng PDF trên Server");
                return false;
            }
        }
        /// <summary>
        /// Worker callback for WaitWindow. It builds the Excel file through Interop for the record
        /// held in the static fields. e.Result echoes the first argument, or "Done" when there is
        /// none. The caller reads the outcome from _ResultCreateFileXlsx instead.
        /// </summary>
        static void ProgressWorkerMethod(object sender, WaitWindowEventArgs e)
        {
            CreatePDF.clsCreatePDF createList = new CreatePDF.clsCreatePDF();
            // Runs on the WaitWindow worker. The inputs come from the static fields set by
            // CreateFileXlsx, so two conversions must not overlap.
            XmlNode nFile = createList.getNodeFileHTML(_id, _xmlDatabasePath);
            // Only types "01" and "42" are converted. For any other type in InteropList the
            // result is false.
            _ResultCreateFileXlsx = false;
            // A record without a type node would throw here. CreateFileXlsx checks for that node
            // before the worker is started.
            if (nFile.SelectSingleNode("type").InnerText == "01")
            {
                _ResultCreateFileXlsx = CreateFileXlsxInterop(_xmlDatabasePath, _startUpPath, _mstDN, _id, ref _filePath);
            }
            else if (nFile.SelectSingleNode("type").InnerText == "42")
            {
                _ResultCreateFileXlsx = CreateFileXlsxInterop(_xmlDatabasePath, _startUpPath, _mstDN, _id, ref _filePath);
            }
            // Return result to calling thread.
            if (e.Arguments.Count > 0)
                e.Result = e.Arguments[0].ToString();
            else
                e.Result = "Done";
        }

        /// <summary>
        /// Inputs for ProgressWorkerMethod, set by CreateFileXlsx just before the wait window
        /// starts. _filePath also carries the generated path back to CreateFileXlsx.
        /// </summary>
        static string _xmlDatabasePath;
        static string _startUpPath;
        static string _mstDN;
        static string _id;
        static string _filePath;

        /// <summary>
        /// Builds the Excel declaration for a record. It uses the Interop builder on a worker
        /// behind a wait dialog when configured, and the regular builder inline otherwise. It
        /// returns false when the record has no type node; otherwise it returns the chosen
        /// builder's result.
        /// </summary>
        public static bool CreateFileXlsx(string xmlDatabasePath, string startUpPath, string mstDN, string id, ref string filePath)
        {

            CreatePDF.clsCreatePDF createPdf = new CreatePDF.clsCreatePDF();
            // This lookup runs outside the try block below. A missing record therefore throws to
            // the caller instead of showing an error box.
            XmlNode nFile = createPdf.getNodeFileHTML(id, xmlDatabasePath);
            if (nFile.SelectSingleNode("type") == null)
            {
                return false;
            }
            // The Interop path is used only when UseInterop is "1" and the declaration type
            // appears in InteropList. Contains is a substring test, so "1" also matches "01".
            if (ConfigurationManager.AppSettings["UseInterop"] == "1")
            {
                if (ConfigurationManager.AppSettings["InteropList"] != null)
                    if (ConfigurationManager.AppSettings["InteropList"].Contains(nFile.SelectSingleNode("type").InnerText))
                    {
                        // Lam theo cach Interop Excel TSD
                        _xmlDatabasePath = xmlDatabasePath;
                        _startUpPath = startUpPath;
                        _mstDN = mstDN;
                        _id = id;
                        _filePath = filePath;
                        // WaitWindow.Show displays the given text and returns only after
                        // ProgressWorkerMethod has finished.
                        WaitWindow.Show(new EventHandler<WaitDialog.WaitWindowEventArgs>(ProgressWorkerMethod), "Đang tạo tệp dữ liệu", true);
                        // The result is read back from the statics after the wait dialog closes,
                        // so the worker has finished by then.
                        filePath = _filePath;
                        return _ResultCreateFileXlsx;
                    }
            }
            try
            {
                CreateExcel.clsCreateExcel createList = new CreateExcel.clsCreateExcel();
                createList.KhaiThu = frmDeclaration.isTest;
                createList.sPathDatabase = xmlDatabasePath;
                createList.StartupPath = startUpPath;
                createList.sKey_MADN = mstDN;
                // Company and agent names are stored in escaped form, so DataFromXML decodes them
                // before they reach the spreadsheet.
                createList.sKey_TENDN = DataFromXML(frmMain.TenDoanhNghiep);
                createList.sKey_TENDL = DataFromXML(frmMain.TenDaiLy);
                createList.sKey_MADL = DataFromXML(frmMain.MaDaiLy);
                // The path is cleared before the call. On failure the caller receives "", not the
                // old path.
                filePath = "";
                string result = createList.CreateExcelFile(id, ref filePath);
                if (result.Length > 0) { MsgBox(result); }
                return result.Length == 0;
            }
            catch (Exception ex)
            {
                ErrorBox(ex, "Lỗi tạo tờ khai/phụ lục dạng Excel");
                return false;
            }
        }
        /// <summary>
        /// Follows the same steps as the regular path of CreateFileXlsx, with the Interop builder
        /// instead. The output path is cleared first, and any result text is shown to the user.
        /// </summary>
        public static bool CreateFileXlsxInterop(string xmlDatabasePath, string startUpPath, string mstDN, string id, ref string filePath)
        {
            try
            {
                CreateExcel.clsCreateExcelInterop createList = new CreateExcel.clsCreateExcelInterop();
                createList.KhaiThu = frmDeclaration.isTest;
                createList.sPathDatabase = xmlDatabasePath;
                createList.StartupPath = startUpPath;
                createList.sKey_MADN = mstDN;
                createList.sKey_TENDN = DataFromXML(frmMain.TenDoanhNghiep);
                createList.sKey_TENDL = DataFromXML(frmMain.TenDaiLy);
                createList.sKey_MADL = DataFromXML(frmMain.MaDaiLy);
                filePath = "";
                string result = createList.CreateExcelFile(id, ref filePath);
                if (result.Length > 0) { MsgBox(result); }
                return result.Length == 0;
            }
            catch (Exception ex)
            {
                ErrorBox(ex, "Lỗi tạo tờ khai/phụ lục dạng Excel");
                return false;
            }
        }

        /// <summary>
        /// Worker callback that sends the stored agent registration message and document, keeping
        /// the reply in _ResultCallService. If the client cannot be created because explicit proxy
        /// settings fail, the stored reply starts with "0|" and names the service URL.
        /// </summary>
        static void ProgressSendDataToServerMethod(object sender, WaitDialog.WaitWindowEventArgs e)
        {

            ETASIgn.TVAN.TVANService mySv2 = CreateTVANService(frmDeclaration.TVANUrl);
            if (mySv2 == null)
                _ResultCallService = "0|Đăng ký tài khoản thành công! Lỗi tạo Service [" + frmDeclaration.TVANUrl + "]";
            else
                _ResultCallService =
                    mySv2.RegisteDaiLyThue("YOUR_TVAN_PASSWORD", _msgDangKyDLT, _NoiDungToDangKyDLT, 0);

            // The worker waits five seconds after the call, which keeps the progress dialog
            // visible.
            System.Threading.Thread.Sleep(5 * 1000);

            // Return result to calling thread.
            if (e.Arguments.Count > 0)
                e.Result = e.Arguments[0].ToString();
            else
                e.Result = "Done";
        }
        #endregion

        #region Hiển thị thông tin tờ khai
        /// <summary>
        /// Displays an XML declaration or a tax notice. A notice found inside the file is extracted
        /// to a _TB.xml copy and opened in the registered external viewer. A declaration with a
        /// _View.xml copy opens that copy. Any other file is rendered with the catalogue stylesheet
        /// in the built-in XML form. All errors end in one error box.
        /// </summary>
        public static void ViewFileXml(string filePath, string maTK)
        {
            try
            {
                // The form is first looked up by the given code. The code in the file's TRAN_CODE,
                // when present, replaces it.
                TSDUtilC.XsdToXml.HSoThueDTu activeForm = XmlSampleGenerator.DanhSachToKhai.Find(item => item.maTKhai == maTK);
                if (File.Exists(filePath))
                {
                    // The raw text is kept separately because the stylesheet step at the end edits
                    // text, not the parsed document.
                    string toKhaiXmlContent = System.IO.File.ReadAllText(filePath);
                    XmlDocument xmlDoc_TEMP = new XmlDocument();
                    xmlDoc_TEMP.Load(filePath);
                    string maTKThongBao = "";
                    string flagTB = "";
                    try
                    {
                        // A file without DATA/HEADER/TRAN_CODE leaves this code empty, so the form
                        // found from maTK stays in use.
                        maTKThongBao = xmlDoc_TEMP.SelectSingleNode("DATA/HEADER/TRAN_CODE").InnerText;
                    }
                    catch (Exception ex) { }
                    #region Xử lý thông báo mới 06001
                    // The first view in a session forces code "03001" and sets the flag, so only
                    // later views use the TRAN_CODE from the file.
                    if (!frmDeclaration.isThongBao)
                    {
                        maTKThongBao = "03001";
                        frmDeclaration.isThongBao = true;
                    }

                    if (maTKThongBao.Length > 0)
                    {
                        // A code taken from the file replaces the lookup. If that code is missing
                        // from the catalogue, activeForm becomes null even when maTK matched.
                        activeForm = XmlSampleGenerator.DanhSachToKhai.Find(item => item.maTKhai == maTKThongBao);
                    }
                    #endregion
                    if (activeForm == null)
                    {
                        MsgBox("Không tìm thấy tờ khai trong danh sách tờ khai");
                        return;
                    }

                    string elementID_ThongBao = "";
                    try
                    {
                        // MSG_ID is read only to choose the "-999" stylesheet variant further
                        // down.
                        elementID_ThongBao = xmlDoc_TEMP.SelectSingleNode("DATA/HEADER/MSG_ID").InnerText;
                    }
                    catch (Exception ex) { }

                    #region Xử lí thông báo cũ
                    //Cái này xử lý mẻ tờ khai cũ
                    string flagISOK = "";

                    try
                    {
                        flagISOK = "1";
                        // Each candidate notice node is tried in turn, and the first one found
                        // replaces the loaded document. SelectSingleNode returns null for a
                        // missing node, and the exception moves on to the next candidate.
                        xmlDoc_TEMP.LoadXml(xmlDoc_TEMP.SelectSingleNode("DATA/BODY/ROW/GIAODICH/TBAO_DKY_NTHUE/TBAO_TKHOAN_NH").OuterXml);
                    }
                    catch (Exception ex)
                    {
                        flagISOK = "";
                    }
                    if (flagISOK == "")
                    {
                        try
                        {
                            flagISOK = "1";
                            xmlDoc_TEMP.LoadXml(xmlDoc_TEMP.SelectSingleNode("DATA/BODY/ROW/GIAODICH/TBAO_NGUNG/TBAO_NGUNG_NT").OuterXml);
                        }
                        catch (Exception ex)
                        {
                            flagISOK = "";
                        }
                    }
                    if (flagISOK == "")
                    {
                        try
                        {
                            flagISOK = "1";
                            xmlDoc_TEMP.LoadXml(xmlDoc_TEMP.SelectSingleNode("DATA/BODY/ROW/GIAODICH/TBAO_TDOI_TKHOAN/TBAO_TKHOAN_NT").OuterXml);
                        }
                        catch (Exception ex)
                        {
                            flagISOK = "";
                        }
                    }
                    if (flagISOK == "")
                    {
                        try
                        {
                            flagISOK = "1";
                            xmlDoc_TEMP.LoadXml(xmlDoc_TEMP.SelectSingleNode("DATA/BODY/ROW/GIAODICH/THONGBAO").OuterXml);
                        }
                        catch (Exception ex)
                        {
                            flagISOK = "";
                        }
                    }

                    if (flagISOK != "")
                    {
                        try
                        {
                            // Setting PreserveWhitespace before saving keeps Save from
                            // re-indenting the extracted notice.
                            xmlDoc_TEMP.PreserveWhitespace = true;
                            // The extracted notice is saved beside the source as "<name>_TB.xml"
                            // for the external viewer.
                            xmlDoc_TEMP.Save(filePath.Replace(".xml", "_TB.xml"));

                            flagTB = "1";
                        }
                        catch (Exception ex)
                        {
                        }
                    }

                    if (flagTB == "")
                    {
                        // Here the file itself is reloaded and checked for a notice at its root,
                        // for files that already hold only the notice.
                        xmlDoc_TEMP.Load(filePath);
                        try
                        {
                            // A root notice whose text content is empty counts as not found here,
                            // just like a missing node.
                            flagTB = xmlDoc_TEMP.SelectSingleNode("TBAO_TKHOAN_NH").InnerText;
                        }
                        catch (Exception ex)
                        {
                            flagTB = "";
                        }
                        if (flagTB == "")
                        {
                            try
                            {
                                flagTB = xmlDoc_TEMP.SelectSingleNode("TBAO_NGUNG_NT").InnerText;
                            }
                            catch (Exception ex)
                            {
                                flagTB = "";
                            }
                        }
                        if (flagTB == "")
                        {
                            try
                            {
                                flagTB = xmlDoc_TEMP.SelectSingleNode("TBAO_TKHOAN_NT").InnerText;
                            }
                            catch (Exception ex)
                            {
                                flagTB = "";
                            }
                        }
                        if (flagTB == "")
                        {
                            try
                            {
                                flagTB = xmlDoc_TEMP.SelectSingleNode("THONGBAO").InnerText;
                            }
                            catch (Exception ex)
                            {
                                flagTB = "";
                            }
                        }
                        if (flagTB != "")
                        {
                            try
                            {

                                xmlDoc_TEMP.PreserveWhitespace = true;
                                xmlDoc_TEMP.Save(filePath.Replace(".xml", "_TB.xml"));

                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }

                    // Once a notice has been found and saved, the stylesheet path below is skipped
                    // entirely.
                    if (flagTB != "")
                    {
                        try
                        {
                            Microsoft.Win32.RegistryKey localKey = Microsoft.Win32.Registry.LocalMachine;
                            // The viewer is located through the DefaultIcon entry of its file
                            // class in the machine registry.
                            Microsoft.Win32.RegistryKey key1 = localKey.OpenSubKey(@"SOFTWARE\Classes\iTaxViewerFile\DefaultIcon\");
                            if (key1 != null)
                            {
                                // The DefaultIcon value has the form "path,index", so the part
                                // before the comma is the viewer executable.
                                string path = key1.GetValue("").ToString().Split(',')[0];
                                System.Diagnostics.Process.Start(path, filePath.Replace(".xml", "_TB.xml"));
                            }
                            else
                            {
                                // When the registry key is missing, or the viewer fails to start,
                                // a form asking the user to install the viewer is shown instead.
                                frmThongBaoCaiDatITaxViewer frm = new frmThongBaoCaiDatITaxViewer();
                                frm.ShowDialog();
                            }
                        }
                        catch (Exception exc)
                        {
                            frmThongBaoCaiDatITaxViewer frm = new frmThongBaoCaiDatITaxViewer();
                            frm.ShowDialog();
                        }
                        return;
                    }
                    #endregion
                    //Xử lý 999
                    string xslName = activeForm.xslName;
                    if (elementID_ThongBao == "999")
                    {
                        // Reply ID "999" switches to the "-999" variant of the stylesheet. For
                        // example, "TB.xsl" becomes "TB-999.xsl". This assumes the name has
                        // exactly one dot. The catalogue entry itself keeps its name.
                        xslName = activeForm.xslName.Split('.')[0] + "-999." + activeForm.xslName.Split('.')[1];
                    }
                    // The stylesheet must exist under HtmFile in the startup folder. The message
                    // shows the full path that was checked.
                    if (!File.Exists(Application.StartupPath + "\\HtmFile\\" + xslName))
                    {
                        MsgBox("Không tìm thấy file : " + Application.StartupPath + "\\HtmFile\\" + xslName);
                        return;
                    }

                    FileInfo fileInfo = new FileInfo(filePath);
                    CreatePDF.clsCreatePDF createList = new CreatePDF.clsCreatePDF();
                    //Xử lý template 
                    string templateContent = createList.getContentFileHTML(Application.StartupPath + "\\HtmFile\\" + xslName);
                    // The stylesheet is copied to a fixed name so the processing instruction added
                    // below can refer to it relatively.
                    File.WriteAllText(Application.StartupPath + "\\HtmFile\\tempToKhaiXSL.xsl", templateContent);
                    //End Xử lý template 
                    if (File.Exists(filePath.Replace(".xml", "_View.xml")))
                    {
                        // At this point xmlDoc_TEMP always holds the original file, so CHUNGTU is
                        // read from it to refresh the existing view copy.
                        XmlNode nGD = xmlDoc_TEMP.SelectSingleNode("DATA/BODY/ROW/GIAODICH/CHUNGTU");
                        // When CHUNGTU is absent, the existing view copy is opened without being
                        // rewritten.
                        if (nGD != null)
                        {
                            string ToKhaiXml_View = filePath.Replace(".xml", "_View.xml");
                            string ToKhaiXml_ViewContent =
                                nGD.OuterXml;

                            File.WriteAllText(ToKhaiXml_View, ToKhaiXml_ViewContent, Encoding.UTF8);
                        }
                        try
                        {
                            Microsoft.Win32.RegistryKey localKey = Microsoft.Win32.Registry.LocalMachine;
                            Microsoft.Win32.RegistryKey key1 = localKey.OpenSubKey(@"SOFTWARE\Classes\iTaxViewerFile\DefaultIcon\");
                            if (key1 != null)
                            {
                                string path = key1.GetValue("").ToString().Split(',')[0];
                                System.Diagnostics.Process.Start(path, filePath.Replace(".xml", "_View.xml"));
                            }
                            else
                            {
                                frmThongBaoCaiDatITaxViewer frm = new frmThongBaoCaiDatITaxViewer();
                                frm.ShowDialog();
                            }
                        }
                        catch (Exception exc)
                        {
                            frmThongBaoCaiDatITaxViewer frm = new frmThongBaoCaiDatITaxViewer();
                            frm.ShowDialog();
                        }
                        return;
                    }

                    // A stylesheet reference is added only after these exact declaration texts.
                    // Any other spelling of the declaration leaves the file without one.
                    toKhaiXmlContent = toKhaiXmlContent.Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", "<?xml version=\"1.0\" encoding=\"utf-8\"?><?xml-stylesheet type='text/xsl' href='tempToKhaiXSL.xsl'?>");
                    toKhaiXmlContent = toKhaiXmlContent.Replace("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?>", "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"no\"?><?xml-stylesheet type='text/xsl' href='tempToKhaiXSL.xsl'?>");

                    // The default namespaces are removed so the stylesheet's paths without a
                    // prefix match the elements.
                    toKhaiXmlContent = toKhaiXmlContent.Replace(" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns=\"http://kekhaithue.gdt.gov.vn/TKhaiThue\"", "");
                    toKhaiXmlContent = toKhaiXmlContent.Replace(" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns=\"http://kekhaithue.gdt.gov.vn/HSoDKy\"", "");
                    toKhaiXmlContent = toKhaiXmlContent.Replace(" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns=\"http://kekhaithue.gdt.gov.vn/TBaoThue\"", "");


                    toKhaiXmlContent = toKhaiXmlContent.Replace("xsi:nil=\"false\"", "");
                    toKhaiXmlContent = toKhaiXmlContent.Replace("xsi:nil=\"true\"", "");
                    // The edited text goes to a fixed temp file next to the copied stylesheet, so
                    // the relative href resolves. Each call overwrites the previous temp file.
                    File.WriteAllText(Application.StartupPath + "\\HtmFile\\tempToKhai.xml", toKhaiXmlContent);
                    // Both branches open the same form. The slower branch first checks that some
                    // program is registered for .xml files, and only warns when none is.
                    if (!frmDeclaration.isFastView)
                    {
                        try
                        {
                            Microsoft.Win32.RegistryKey classKey = Microsoft.Win32.Registry.ClassesRoot;
                            Microsoft.Win32.RegistryKey key = classKey.OpenSubKey(".xml");
                            if (key != null)
                            {
                            }
                            else
                            {
                                MsgBox("Máy tính của bạn chưa cài đặt phần mềm đọc file xml!");
                            }
                        }
                        catch (Exception exc)
                        {
                            ErrorBox(exc, "Lỗi mở file xml");
                        }
                        frmViewXml frmInfo = new frmViewXml(Application.StartupPath + "\\HtmFile\\tempToKhai.xml");
                        frmInfo.ShowDialog();
                    }
                    else
                    {
                        frmViewXml frmInfo = new frmViewXml(Application.StartupPath + "\\HtmFile\\tempToKhai.xml");
                        frmInfo.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorBox(ex, "ViewFileXml");
            }
        }

        /// <summary>
        /// The shorter overloads pass empty strings for the missing declaration code and send type.
        /// </summary>
        public static void ViewFile(string filePath, string fileType)
        {
            ViewFile(filePath, fileType, "", "");
        }

        public static void ViewFile(string filePath, string fileType, string maTK)
        {
            ViewFile(filePath, fileType, maTK, "");
        }
        /// <summary>
        /// Opens an attached file according to its type. PDFs open in the built-in viewer or the
        /// associated program. XML opens in the registered viewer or, for G14 and G15 notices, in
        /// the stylesheet view. Everything else opens through its shell association. A missing file
        /// shows a message, and any other exception shows its text in a plain message box.
        /// </summary>
        public static void ViewFile(string filePath, string fileType, string maTK, string sendType)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    // A type is inferred only when fileType is empty. A type given by the caller
                    // is used even if the extension says otherwise.
                    if (fileType == "")
                    {
                        FileInfo fi = new FileInfo(filePath);
                        // When no type is given it is taken from the extension: XML is 3, PDF is
                        // 0, DOCX is 2, and XLSX is 1. Any other extension goes to the spreadsheet
                        // branch.
                        if (fi.Extension.ToUpper() == ".XML") fileType = "3";
                        else if (fi.Extension.ToUpper() == ".PDF") fileType = "0";
                        else if (fi.Extension.ToUpper() == ".DOCX") fileType = "2";
                        else if (fi.Extension.ToUpper() == ".XLSX") fileType = "1";
                    }
                    if (fileType == "0")
                    {
                        #region PDF
                        // Because isFastView is checked again right after this block, the external
                        // reader opens in this same call when the built-in viewer fails.
                        if (frmDeclaration.isFastView)
                        {
                            try
                            {
                                frmViewPdf f = new frmViewPdf(filePath);
                                f.ShowDialog();
                            }
                            catch (Exception ex)
                            {
                                // If the built-in PDF viewer fails, it is turned off for the rest
                                // of the session and the external reader is used next.
                                frmDeclaration.isFastView = false;
                            }
                        }
                        if (!frmDeclaration.isFastView)
                        {
                            try
                            {
                                Microsoft.Win32.RegistryKey classKey = Microsoft.Win32.Registry.ClassesRoot;
                                Microsoft.Win32.RegistryKey key = classKey.OpenSubKey(".pdf");
                                if (key != null)
                                {
                                    // Starting a Process with only FileName set goes through the
                                    // shell, so the file opens with its associated program.
                                    System.Diagnostics.Process p = new System.Diagnostics.Process();
                                    p.StartInfo.FileName = filePath;
                                    p.Start();
                                }
                                else
                                {
                                    MsgBox("Máy tính của bạn chưa cài đặt phần mềm đọc file pdf!");
                                }
                            }
                            catch (Exception ex)
                            {
                                ErrorBox(ex, "Lỗi mở file pdf");
                            }
                        }
                        #endregion
                    }
                    else if (fileType == "3")
                    {
                        // Notices of send types G14 and G15 are shown through the stylesheet view
                        // rather than the external viewer.
                        if (sendType.Contains("G14") || sendType.Contains("G15"))
                        {

                            // The send type may be the full "group;type" key, so Contains finds
                            // the group anywhere in the string.
                            ViewFileXml(filePath, maTK);
                            return;
                        }
                        #region XML

                        try
                        {
                            Microsoft.Win32.RegistryKey localKey = Microsoft.Win32.Registry.LocalMachine;
                            Microsoft.Win32.RegistryKey key1 = localKey.OpenSubKey(@"SOFTWARE\Classes\iTaxViewerFile\DefaultIcon\");
                            if (key1 != null)
                            {
                                string path = key1.GetValue("").ToString().Split(',')[0];
                                System.Diagnostics.Process.Start(path, filePath);
                            }
                            else
                            {
                                frmThongBaoCaiDatITaxViewer frm = new frmThongBaoCaiDatITaxViewer();
                                frm.ShowDialog();
                            }
                        }
                        catch (Exception ex)
                        {
                            frmThongBaoCaiDatITaxViewer frm = new frmThongBaoCaiDatITaxViewer();
                            frm.ShowDialog();
                        }
                        #endregion
                    }
                    else
                    {
                        try
                        {
                            Microsoft.Win32.RegistryKey classKey = Microsoft.Win32.Registry.ClassesRoot;
                            // Only the .xlsx association is checked, even for Word files of type
                            // "2". Those are then started through their own association.
                            Microsoft.Win32.RegistryKey key = classKey.OpenSubKey(".xlsx");
                            if (key != null)
                            {
                                System.Diagnostics.Process p = new System.Diagnostics.Process();
                                p.StartInfo.FileName = filePath;
                                p.Start();
                            }
                            else
                            {
                                frmThongBaoCaiDatExcel frm = new frmThongBaoCaiDatExcel();
                                frm.ShowDialog();
                            }
                        }
                        catch (Exception ex)
                        {
                            frmThongBaoCaiDatExcel frm = new frmThongBaoCaiDatExcel();
                            frm.ShowDialog();
                        }
                    }
                }
                else
                {
                    MsgBox("Không có file đính kèm");
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region Diaglogs
        /// <summary>
        /// Shows a modal message form that stays on top and uses the application's title font.
        /// </summary>
        public static void MsgBox(string strMess)
        {
            TSD.Util.frmMsgBox frmMsg = new TSD.Util.frmMsgBox();
            // This creates the app object when a dialog is shown before the main form has set it.
            if (frmDeclaration.myApp == null)
                frmDeclaration.myApp = new TSD.Util.clsMyApp();
            frmDeclaration.myApp.checkFont();
            frmDeclaration.myApp.SetTitleFont(frmMsg, false);
            frmMsg.Message = strMess;
            frmMsg.TopMost = true;
            frmMsg.ShowDialog();
        }

        /// <summary>
        /// Shows the error form with a caption and the exception. Callers either return a failure
        /// value or rethrow after the form has been closed.
        /// </summary>
        public static void ErrorBox(Exception ex, string strMess)
        {
            TSD.Util.frmErrHandle f = new TSD.Util.frmErrHandle();
            if (frmDeclaration.myApp == null)
                frmDeclaration.myApp = new TSD.Util.clsMyApp();
            frmDeclaration.myApp.checkFont();
            frmDeclaration.myApp.SetTitleFont(f, false);
            f.msgError = strMess;
            f.ex = ex;
            f.TopMost = true;
            f.ShowDialog();
        }

        #endregion

        #region Xử lý XML
        /// <summary>
        /// Returns the declaration records under Envelope/Database/Years/File that match the
        /// optional filters, keyed 0..n-1 in document order. An empty list is returned when the
        /// Database element is missing. A load failure throws to the caller.
        /// </summary>
        public static SortedList GetDataFromXML(string filePath, string year, string period, string type, string status, string function)
        {
            SortedList arLisData = new SortedList();
            XmlDocument docSource = new XmlDocument();
            docSource.Load(filePath);
            XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/Database");

            // Each filter is a comparison tail such as "='10'" that is appended to the element
            // name, so a value of three characters or fewer is treated as "no filter". For
            // example, status "='10' or status = '-3'" becomes "(status ='10' or status = '-3')".
            string xPath = "[ and ";
            if (year.Length > 3) xPath = xPath + "(year " + year + ") and ";
            if (period.Length > 3) xPath = xPath + "(period " + period + ") and ";
            if (type.Length > 3) xPath = xPath + "(sendType " + type + ") and ";
            if (status.Length > 3) xPath = xPath + "(status " + status + ") and ";
            if (function.Length > 3) xPath = xPath + "(sendFunction " + function + ") and ";
            xPath = xPath + "]";
            // These two replacements strip the leading and trailing " and " left by the
            // concatenation. For example, "[ and (year ='2015') and ]" becomes "[(year ='2015')]".
            xPath = xPath.Replace("[ and ", "[");
            xPath = xPath.Replace(" and ]", "]");
            // When every filter is exactly three characters long the whole predicate is dropped,
            // so a three-character filter only works if at least one other filter is longer.
            if (year.Length == 3 & period.Length == 3 & type.Length == 3 & status.Length == 3 & function.Length == 3) xPath = "";
            // When every filter is shorter than four characters, for example all empty strings,
            // the concatenation leaves "[]". That predicate is dropped here, so every record
            // matches.
            if (xPath == "[]") xPath = "";

            XmlNodeList nodelistSource = null;
            if (rootNodeSource != null)
            {
                // The absolute path searches all Years groups at once, so records of every year
                // are returned unless a year filter is given.
                nodelistSource = rootNodeSource.SelectNodes("/Envelope/Database/Years/File" + xPath);
                int idx = 0;
                foreach (XmlNode item in nodelistSource)
                {
                    TVANClientXmlDB_File f = GetFileFromNode(item);
                    // Keys run 0, 1, 2 in document order and skip records that failed to parse, so
                    // callers can read the list by index. A SortedList with int keys keeps that
                    // order.
                    if (f != null) arLisData.Add(idx++, f);
                }
            }

            return arLisData;
        }

        #region Tờ khai
        /// <summary>
        /// Finds one declaration record by id and converts it. It returns null when the Database
        /// element or the id is missing, or when the record fails to parse.
        /// </summary>
        public static TVANClientXmlDB_File GetFileFromID(string filePath, string id)
        {
            XmlDocument docSource = new XmlDocument();
            docSource.Load(filePath);
            XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/Database");
            XmlNode itemNodeSource = null;
            if (rootNodeSource != null)
            {
                // The id is placed inside XPath quotes, so an id containing an apostrophe breaks
                // the query.
                itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/Database/Years/File[id='" + id + "']");
                if (itemNodeSource != null)
                {
                    return GetFileFromNode(itemNodeSource);
                }
            }
            return null;
        }

        /// <summary>
        /// Collects the child records whose idParent equals id, keyed by their own ids. The
        /// SortedList orders these string keys as text, so "10" comes before "9".
        /// </summary>
        public static SortedList GetFileFromParentID(string filePath, string id)
        {
            XmlDocument docSource = new XmlDocument();
            docSource.Load(filePath);
            SortedList arFile = new SortedList();
            XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/Database");
            XmlNodeList itemNodeSource = null;
            if (rootNodeSource != null)
            {
                itemNodeSource = rootNodeSource.SelectNodes("/Envelope/Database/Years/File[idParent='" + id + "']");
                foreach (XmlNode item in itemNodeSource)
                {
                    TVANClientXmlDB_File f = GetFileFromNode(item);
                    // The record id is the key, so two children with the same id make Add
                    // throw. A record that fails to parse is returned as null, and f.id then
                    // throws.
                    arFile.Add(f.id, f);
                }
            }

            return arFile;
        }
        #endregion

        #region Văn bản
        /// <summary>
        /// Looks up a document record by id under Envelope/VanBan. It is converted with the same
        /// parser as declarations, so document records need every field that parser requires.
        /// </summary>
        public static TVANClientXmlDB_File GetVanBanFromID(string filePath, string id)
        {
            XmlDocument docSource = new XmlDocument();
            docSource.Load(filePath);
            XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/VanBan");
            XmlNode itemNodeSource = null;
            if (rootNodeSource != null)
            {
                itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/VanBan/File[id='" + id + "']");
                if (itemNodeSource != null)
                {
                    return GetFileFromNode(itemNodeSource);
                }
            }
            return null;
        }
        #endregion

        #region Hồ sơ
        /// <summary>
        /// Looks up a dossier record by id under Envelope/HoSo. The null rules are the same as in
        /// GetFileFromID.
        /// </summary>
        public static TVANClientXmlDB_File GetHoSoFromID(string filePath, string id)
        {
            XmlDocument docSource = new XmlDocument();
            docSource.Load(filePath);
            XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/HoSo");
            XmlNode itemNodeSource = null;
            if (rootNodeSource != null)
            {
                itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/HoSo/File[id='" + id + "']");
                if (itemNodeSource != null)
                {
                    return GetFileFromNode(itemNodeSource);
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the next dossier id as the last record's id plus one. For example, a last id of
        /// 7 gives 8. It returns 1 when there are no records and 0 when there is no HoSo element.
        /// Only the last record in document order is read, so ids must be appended in increasing
        /// order for the result to be new.
        /// </summary>
        public static int GetMaxHoSoID(string filePath)
        {
            XmlDocument docSource = new XmlDocument();
            docSource.Load(filePath);
            XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/HoSo");
            if (rootNodeSource != null)
            {
                XmlNodeList arNode = rootNodeSource.SelectNodes("/Envelope/HoSo/File");
                if (arNode.Count > 0)
                    return int.Parse(arNode[arNode.Count - 1].SelectSingleNode("id").InnerText) + 1;
                else
                    return 1;
            }
            else return 0;

        }

        public static int GetMaxLanKeKhaiBCKT(string filePath)
        {
            XmlDocument docSource = new XmlDocument();
            docSource.Load(filePath);
            XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/HoSo");
            if (rootNodeSource != null)
            {
                // The XPath compares addition with an exact text, so only records with precisely
                // that label are counted.
                XmlNodeList arNode = rootNodeSource.SelectNodes("/Envelope/HoSo/File[addition='Báo cáo kiểm toán']");
                // The next filing number is the last audit report's number plus one. 1 means there
                // is none yet.
                if (arNode.Count > 0)
                    return int.Parse(arNode[arNode.Count - 1].SelectSingleNode("lanKeKhai").InnerText) + 1;
                else
                    return 1;
            }
            else return 0;
        }
        #endregion

        /// <summary>
        /// Reads the stored counter instead of scanning the records. AppendFileToDataXML writes the
        /// counter from its caller's value.
        /// </summary>
        public static int GetMaxToKhaiID(string filePath)
        {
            try
            {
                XmlDocument DataFile = new XmlDocument();
                DataFile.Load(filePath);
                // 0 is returned after showing the error when the counter cannot be read.
                return Convert.ToInt32(DataFile.SelectSingleNode("Envelope/Database/totalFile").InnerText);
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi sinh id tờ khai");
                return 0;
            }
        }
        /// <summary>
        /// Overwrites the counter and saves the file. Errors are shown but not rethrown, so an
        /// append that calls this still completes.
        /// </summary>
        public static void SetMaxToKhaiID(string filePath, Int32 totalFile)
        {
            try
            {
                XmlDocument DataFile = new XmlDocument();
                DataFile.Load(filePath);
                DataFile.SelectSingleNode("Envelope/Database/totalFile").InnerText = totalFile.ToString();
                DataFile.Save(filePath);
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi cập nhật tổng số tờ khai trong file CSDL");
            }
        }

        /// <summary>
        /// Applies the same rule as GetMaxHoSoID to document records: last id plus one, 1 when
        /// there are none, and 0 when there is no VanBan element.
        /// </summary>
        public static int GetMaxVanBanID(string filePath)
        {
            XmlDocument docSource = new XmlDocument();
            docSource.Load(filePath);
            XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/VanBan");
            if (rootNodeSource != null)
            {
                XmlNodeList arNode = rootNodeSource.SelectNodes("/Envelope/VanBan/File");
                if (arNode.Count > 0)
                    return int.Parse(arNode[arNode.Count - 1].SelectSingleNode("id").InnerText) + 1;
                else
                    return 1;
            }
            else return 0;

        }

        /// <summary>
        /// Returns the database Version text, or "1.0" when the Database element or the Version
        /// node is missing. Files created by CreateDataXml have no Version node, so they report
        /// "1.0".
        /// </summary>
        public static string GetVersionDBManager(string filePath)
        {
            XmlDocument docSource = new XmlDocument();
            docSource.Load(filePath);
            XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/Database");
            if (rootNodeSource != null)
            {
                XmlNode versionNode = rootNodeSource.SelectSingleNode("/Envelope/Database/Version");
                if (versionNode != null)
                    return versionNode.InnerText;
                else
                    return "1.0";
            }
            else return "1.0";
        }
        /// <summary>
        /// Reads one attachment entry. tenFile, duongDan and isSign are required, and loaiFile is
        /// optional. A missing required node shows an error and returns null, which
        /// GetFileDinhKemHoSo skips.
        /// </summary>
        private static TVANClientXmlDB_FileHoSoDinhKem GetFileDinhKemFromNode(XmlNode n)
        {
            try
            {
                TVANClientXmlDB_FileHoSoDinhKem f = new TVANClientXmlDB_FileHoSoDinhKem();
                f.TenFile = n.SelectSingleNode("tenFile").InnerText;
                f.DuongDan = n.SelectSingleNode("duongDan").InnerText;
                f.IsSign = n.SelectSingleNode("isSign").InnerText;
                if (n.SelectSingleNode("loaiFile") != null) f.LoaiFile = n.SelectSingleNode("loaiFile").InnerText;
                else f.LoaiFile = "";
                return f;
            }
            catch (Exception ex)
            {
                ErrorBox(ex, "Loi doc du lieu ho so dinh kem");
                return null;
            }
        }
        #region Lấy tờ khai từ Xml Node
        /// <summary>
        /// Converts a File element into a record. Required child nodes are read without null
        /// checks, so a missing one throws, and the record is logged and dropped. Optional nodes
        /// get defaults: isImportXmlHTKK and isVanBan "0", ghiChu "", version "1.0" and lanKeKhai
        /// "1".
        /// </summary>
        private static TVANClientXmlDB_File GetFileFromNode(XmlNode n)
        {
            TVANClientXmlDB_File f = new TVANClientXmlDB_File();
            try
            {
                // Dates are parsed with French culture, so stored day-first values such as
                // "25/03/2015 10:00:00" are read correctly.
                IFormatProvider culture = new CultureInfo("fr-FR", false);
                f.id = n.SelectSingleNode("id").InnerText;
                f.idParent = n.SelectSingleNode("idParent").InnerText;
                // sendType is combined with type as "G12;200", which is the key form used by the
                // registration checks.
                f.sendType = n.SelectSingleNode("sendType").InnerText + ";" + n.SelectSingleNode("type").InnerText;
                f.type = n.SelectSingleNode("type").InnerText;
                f.name = n.SelectSingleNode("name").InnerText;
                f.soCongVan = n.SelectSingleNode("soCongVan") == null ? "" : n.SelectSingleNode("soCongVan").InnerText;
                f.REF = n.SelectSingleNode("ref").InnerText;
                f.period = n.SelectSingleNode("period").InnerText.Trim();
                f.year = n.SelectSingleNode("year").InnerText.Trim();
                f.xmlName = n.SelectSingleNode("xmlName").InnerText;
                f.xmlPath = n.SelectSingleNode("xmlPath").InnerText;
                // pdfName is always cleared when a record is read, whatever value is stored.
                f.pdfName = "";
                f.filePath = n.SelectSingleNode("filePath").InnerText;
                f.isSign = n.SelectSingleNode("isSign").InnerText;
                f.dateSign = n.SelectSingleNode("dateSign").InnerText;
                DateTime d = DateTime.MinValue;
                try
                {
                    d = n.SelectSingleNode("dateCreate") == null ? DateTime.MinValue : DateTime.Parse(n.SelectSingleNode("dateCreate").InnerText, culture);
                    // A missing or unparsable creation date becomes the current time.
                    if (d == DateTime.MinValue) f.dateCreate = DateTime.Now;
                    else f.dateCreate = d;
                }
                catch
                {
                    f.dateCreate = DateTime.Now;
                }
                f.userCreate = n.SelectSingleNode("userCreate").InnerText;
                f.dateEdit = n.SelectSingleNode("dateEdit").InnerText;
                f.userEdit = n.SelectSingleNode("userEdit").InnerText;
                try
                {
                    // A missing or unparsable declaration date falls back to the creation date
                    // read above. If that date was unparsable too, this is DateTime.MinValue.
                    f.ngayKeKhai = n.SelectSingleNode("ngayKeKhai") == null ? d : DateTime.Parse(n.SelectSingleNode("ngayKeKhai").InnerText, culture);
                }
                catch
                {
                    f.ngayKeKhai = d;
                }
                // status, sendFunction, toCode, toName, statusText, fileType, addition and
                // isImport are all required. A record missing any of them is dropped as null.
                f.status = n.SelectSingleNode("status").InnerText;
                f.sendFunction = n.SelectSingleNode("sendFunction").InnerText;
                f.toCode = n.SelectSingleNode("toCode").InnerText;
                f.toName = n.SelectSingleNode("toName").InnerText;
                f.statusText = n.SelectSingleNode("statusText").InnerText;
                f.fileType = n.SelectSingleNode("fileType").InnerText;
                // The addition element is read into loaiToKhai. The append methods write
                // loaiToKhai back into addition, so the two names refer to the same field.
                f.loaiToKhai = n.SelectSingleNode("addition").InnerText;
                f.isImport = n.SelectSingleNode("isImport").InnerText;
                if (n.SelectSingleNode("isImportXmlHTKK") != null) f.isImportXmlHTKK = n.SelectSingleNode("isImportXmlHTKK").InnerText;
                else f.isImportXmlHTKK = "0";
                if (n.SelectSingleNode("isVanBan") != null) f.isVanBan = n.SelectSingleNode("isVanBan").InnerText;
                else f.isVanBan = "0";
                if (n.SelectSingleNode("ghiChu") != null) f.ghiChu = n.SelectSingleNode("ghiChu").InnerText;
                else f.ghiChu = "";
                if (n.SelectSingleNode("version") != null) f.version = n.SelectSingleNode("version").InnerText;
                else f.version = "1.0";
                if (n.SelectSingleNode("lanKeKhai") != null)
                {
                    f.lanKeKhai = n.SelectSingleNode("lanKeKhai").InnerText;
                    // Filing number 0 is normalised to 1.
                    if (f.lanKeKhai == "0") f.lanKeKhai = "1";
                }
                else f.lanKeKhai = "1";
                return f;
            }
            catch (Exception ex)
            {
                // The fields read so far are logged with the failure; the record is dropped as null.
                TVANClientXmlDBUtility.WriteLog(frmDeclaration.xmlLogPath, "Loi doc du lieu GetFileFromNode", f);
                return null;
            }
        }
        #endregion

        #region Cập nhật trạng thái
        public static void UpdateStatusDataFromXMLByRef(string filePath, string refValue, string newStatus)
        {
            /*
             "1" : Đã ký chưa nộp
             "0" : Chưa ký
             "-1": Đã tạo file
             "2" : Đã nộp
             "9" : Đã có xác nhận
             "10": Xác nhận thanh cong
             "3" : Đã nộp - lỗi
             */
            UpdateNodeFromXMLByRef(filePath, refValue, "status", newStatus);
            // Resetting to "not signed" also clears the signed flag.
            if (newStatus == "0") //status =0
            {
                UpdateNodeFromXMLByRef(filePath, refValue, "isSign", "0");
            }
        }
        public static void UpdateStatusTextDataFromXMLByRef(string filePath, string refValue, string newStatusText)
        {
            UpdateNodeFromXMLByRef(filePath, refValue, "statusText", newStatusText);
        }
        /// <summary>
        /// Cập nhật giá trị 1 nút
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="refValue"></param>
        /// <param name="nodeName"></param>
        /// <param name="newValue"></param>
        public static void UpdateNodeFromXMLByRef(string filePath, string refValue, string nodeName, string newValue)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/Database");
                // The ref is matched across every Years group, so the first record with that ref
                // in document order is the one changed.
                XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/Database/Years/File[ref ='" + refValue + "']");
                if (itemNodeSource != null)
                {
                    // If the named element does not exist, this throws. A ref that is not found
                    // leaves the file rewritten unchanged.
                    itemNodeSource.SelectSingleNode(nodeName).InnerText = newValue;
                }
                docSource.Save(filePath);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Works like the ref-based update but matches on id. CreateToKhaiXML uses it to store the
        /// relative path of the generated file.
        /// </summary>
        public static void UpdateNodeFromXMLByID(string filePath, string idValue, string nodeName, string newValue)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/Database");
                XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/Database/Years/File[id ='" + idValue + "']");
                if (itemNodeSource != null)
                {
                    itemNodeSource.SelectSingleNode(nodeName).InnerText = newValue;
                }
                docSource.Save(filePath);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #region Văn bản
        /// <summary>
        /// Updates one field of a document record found by ref. A file without a VanBan element
        /// throws on the null root, and only the message is rethrown.
        /// </summary>
        public static void UpdateNodeFromVanBanXMLByRef(string filePath, string refValue, string nodeName, string newValue)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/VanBan");
                XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/VanBan/File[ref ='" + refValue + "']");
                if (itemNodeSource != null)
                {
                    itemNodeSource.SelectSingleNode(nodeName).InnerText = newValue;
                }
                docSource.Save(filePath);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Updates one field of a document record found by id. The rules are the same as for the
        /// ref-based document update.
        /// </summary>
        public static void UpdateNodeFromVanBanXMLByID(string filePath, string idValue, string nodeName, string newValue)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/VanBan");
                XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/VanBan/File[id ='" + idValue + "']");
                if (itemNodeSource != null)
                {
                    itemNodeSource.SelectSingleNode(nodeName).InnerText = newValue;
                }
                docSource.Save(filePath);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region Hồ sơ
        /// <summary>
        /// Updates one field of a dossier record found by ref, under Envelope/HoSo.
        /// </summary>
        public static void UpdateNodeFromHoSoXMLByRef(string filePath, string refValue, string nodeName, string newValue)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/HoSo");
                XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/HoSo/File[ref ='" + refValue + "']");
                if (itemNodeSource != null)
                {
                    itemNodeSource.SelectSingleNode(nodeName).InnerText = newValue;
                }
                docSource.Save(filePath);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Backs up a declaration's files by copying them to new names built from the filing number
        /// and the time, and points the record's name and path fields at the copies. All five
        /// fields must exist. A missing one throws before the database is saved, although copies
        /// made before that point stay on disk.
        /// </summary>
        public static void SaoLuuToKhai(string filePath, string refValue)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/Database");
                XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/Database/Years/File[ref ='" + refValue + "']");
                if (itemNodeSource != null)
                {
                    int lanKeKhai = 1;
                    if (itemNodeSource.SelectSingleNode("lanKeKhai") != null)
                    {
                        try { lanKeKhai = int.Parse(itemNodeSource.SelectSingleNode("lanKeKhai").InnerText); }
                        catch { lanKeKhai = 1; }
                    }
                    // The named files are copied under new names, and each record field is pointed
                    // to its copy. The original files stay on disk.
                    itemNodeSource.SelectSingleNode("xmlName").InnerText = TVANClientXmlDBUtility.ThayDoiDuongDan(itemNodeSource.SelectSingleNode("xmlName").InnerText, lanKeKhai, false);
                    itemNodeSource.SelectSingleNode("xmlPath").InnerText = TVANClientXmlDBUtility.ThayDoiDuongDan(itemNodeSource.SelectSingleNode("xmlPath").InnerText, lanKeKhai, true);
                    itemNodeSource.SelectSingleNode("pathHTM").InnerText = TVANClientXmlDBUtility.ThayDoiDuongDan(itemNodeSource.SelectSingleNode("pathHTM").InnerText, lanKeKhai, true);
                    itemNodeSource.SelectSingleNode("filePath").InnerText = TVANClientXmlDBUtility.ThayDoiDuongDan(itemNodeSource.SelectSingleNode("filePath").InnerText, lanKeKhai, true);
                    itemNodeSource.SelectSingleNode("pdfName").InnerText = TVANClientXmlDBUtility.ThayDoiDuongDan(itemNodeSource.SelectSingleNode("pdfName").InnerText, lanKeKhai, false);
                }
                docSource.Save(filePath);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Builds a backup name by inserting the index and a time stamp before each dot. When the
        /// file exists under the startup folder, it is copied to the new name, overwriting any file
        /// already there.
        /// </summary>
        public static string ThayDoiDuongDan(string s, int index, bool copy)
        {
            string newS = "";
            try
            {
                // The time parts are joined without padding. For example, 9:05:03.007 gives
                // "9537", so different times can produce the same suffix.
                string timeNow = DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString() + DateTime.Now.Millisecond.ToString();
                // Every "." is replaced, not only the extension's. For example, with index 2 the
                // path "\\Data\\a.xml" becomes "\\Data\\a2_9537.xml", and a folder name containing
                // a dot is rewritten as well.
                newS = s.Replace(".", index.ToString() + "_" + timeNow + ".");
                if (File.Exists(Application.StartupPath + s))
                {
                    File.Copy(Application.StartupPath + s, Application.StartupPath + newS, true);
                }
                return newS;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Không sao lưu được file: " + s + " dưới tên " + newS);
                // If the copy fails, the old path is returned and the record keeps pointing to the
                // original.
                return s;
            }
        }

        /// <summary>
        /// Get Parent Node Type by idParent
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="idParent"></param>
        public static string GetParentType(string filePath, string idParent)
        {
            string parentType = "";
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/Database");
                // A missing parent id gives an empty string rather than null.
                XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/Database/Years/File[id ='" + idParent + "']");
                if (itemNodeSource != null)
                {
                    parentType = itemNodeSource.SelectSingleNode("type").InnerText;
                }
                return parentType;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Get Node Type by Id or Id Parent
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="idNode"></param>
        public static string GetParentTypeInNode(string filePath, string idNode)
        {
            string parentType = "";
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/Database");
                XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/Database/Years/File[id ='" + idNode + "']");
                if (itemNodeSource != null)
                {
                    XmlNode typeParentNode = itemNodeSource.SelectSingleNode("typeParent");
                    if (typeParentNode != null)
                        parentType = itemNodeSource.SelectSingleNode("typeParent").InnerText;
                    // An explicit typeParent wins. Otherwise the type of the record named by
                    // idParent is used.
                    if (parentType.Length == 0)
                    {
                        // idParent must exist on the record. If it is missing, this lookup throws
                        // and the message is rethrown.
                        itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/Database/Years/File[id ='" + itemNodeSource.SelectSingleNode("idParent").InnerText + "']");
                        if (itemNodeSource != null)
                        {
                            parentType = itemNodeSource.SelectSingleNode("type").InnerText;
                        }
                    }
                }
                return parentType;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Sets only status. UpdateStatusDataFromXMLByRef, by contrast, also clears isSign on a
        /// reset to "0".
        /// </summary>
        public static void UpdateStatusDataFromXMLByID(string filePath, string idValue, string newStatus)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/Database");
                XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/Database/Years/File[id ='" + idValue + "']");
                if (itemNodeSource != null)
                    itemNodeSource.SelectSingleNode("status").InnerText = newStatus;
                docSource.Save(filePath);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #region Văn bản
        /// <summary>
        /// Sets the status of a document record found by id. The file is saved even when the id is
        /// not found.
        /// </summary>
        public static void UpdateStatusVanBanFromXMLByID(string filePath, string idValue, string newStatus)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/VanBan");
                XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/VanBan/File[id ='" + idValue + "']");
                if (itemNodeSource != null)
                    itemNodeSource.SelectSingleNode("status").InnerText = newStatus;
                docSource.Save(filePath);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region Hồ sơ
        /// <summary>
        /// Sets the status of a dossier record found by id, with the same rules as the document
        /// version.
        /// </summary>
        public static void UpdateStatusHoSoFromXMLByID(string filePath, string idValue, string newStatus)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/HoSo");
                XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/HoSo/File[id ='" + idValue + "']");
                if (itemNodeSource != null)
                    itemNodeSource.SelectSingleNode("status").InnerText = newStatus;
                docSource.Save(filePath);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Đính kèm file xác nhận vào hồ sơ (Nộp Hồ sơ với Cục thuế)
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="idHoSo"></param>
        /// <param name="newPath"></param>
        public static void DinhKemFileXacNhan(string filePath, string idHoSo, string newPath)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/HoSo");
                XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/HoSo/File[id ='" + idHoSo + "']");
                if (itemNodeSource != null)
                {
                    // The confirmation path is kept in fileTVANXacNhan. The element is created on
                    // first use and overwritten after that, so only the latest confirmation is
                    // recorded.
                    XmlNode fileAttach = itemNodeSource.SelectSingleNode("fileTVANXacNhan");
                    if (fileAttach == null)
                    {
                        XmlElement elFileXacNhan = docSource.CreateElement("fileTVANXacNhan");
                        elFileXacNhan.InnerText = newPath;
                        itemNodeSource.AppendChild(elFileXacNhan);
                    }
                    else
                        fileAttach.InnerText = newPath;
                }
                docSource.Save(filePath);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Đính kèm file xác nhận vào hồ sơ (Nộp văn bản với Cục thuế)
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="idHoSo"></param>
        /// <param name="newPath"></param>
        public static void DinhKemFileXacNhanVanBan(string filePath, string idHoSo, string newPath)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/VanBan");
                XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/VanBan/File[id ='" + idHoSo + "']");
                if (itemNodeSource != null)
                {
                    // Same rule for document records: the element is created once and then
                    // overwritten.
                    XmlNode fileAttach = itemNodeSource.SelectSingleNode("fileTVANXacNhan");
                    if (fileAttach == null)
                    {
                        XmlElement elFileXacNhan = docSource.CreateElement("fileTVANXacNhan");
                        elFileXacNhan.InnerText = newPath;
                        itemNodeSource.AppendChild(elFileXacNhan);
                    }
                    else
                        fileAttach.InnerText = newPath;
                }
                docSource.Save(filePath);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the stored confirmation path, or "" when the dossier or its node is missing.
        /// Load errors are rethrown with the message only.
        /// </summary>
        public static string GetFileXacNhan(string filePath, string idHoSo)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/HoSo");
                XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/HoSo/File[id ='" + idHoSo + "']");
                if (itemNodeSource != null)
                {
                    XmlNode fileAttach = itemNodeSource.SelectSingleNode("fileTVANXacNhan");
                    if (fileAttach != null)
                    {
                        return fileAttach.InnerText;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return "";
        }
        /// <summary>
        /// Document counterpart of GetFileXacNhan, with the same empty-string result when nothing
        /// is stored.
        /// </summary>
        public static string GetFileXacNhanVanBan(string filePath, string idHoSo)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/VanBan");
                XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/VanBan/File[id ='" + idHoSo + "']");
                if (itemNodeSource != null)
                {
                    XmlNode fileAttach = itemNodeSource.SelectSingleNode("fileTVANXacNhan");
                    if (fileAttach != null)
                    {
                        return fileAttach.InnerText;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return "";
        }
        #endregion

        /// <summary>
        /// Cập nhận ngày kê khai
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="idValue"></param>
        /// <param name="ngayKeKhai"></param>
        /// <param name="newStatus"></param>
        public static void UpdateNgayKeKhaiFromXMLByID(string filePath, string idValue, string ngayKeKhai, string newStatus)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/Database");
                XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/Database/Years/File[id ='" + idValue + "']");
                if (itemNodeSource != null)
                {
                    // The declaration date element is added when it is absent, because older
                    // records may lack it, which GetFileFromNode also allows for.
                    if (itemNodeSource.SelectSingleNode("ngayKeKhai") == null)
                    {
                        XmlNode elNgayKeKhai = docSource.CreateNode(XmlNodeType.Element, "ngayKeKhai", null);
                        itemNodeSource.AppendChild(elNgayKeKhai);
                    }
                    itemNodeSource.SelectSingleNode("ngayKeKhai").InnerText = ngayKeKhai;
                    // status must exist. The date and the status are changed together and written
                    // in one save.
                    itemNodeSource.SelectSingleNode("status").InnerText = newStatus;
                }
                docSource.Save(filePath);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Sets the declaration date of a document record, adding the element when absent. Unlike
        /// the declaration version, it leaves status alone.
        /// </summary>
        public static void UpdateNgayKeKhaiVanBanFromXMLByID(string filePath, string idValue, string ngayKeKhai)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/VanBan");
                XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/VanBan/File[id ='" + idValue + "']");
                if (itemNodeSource != null)
                {
                    if (itemNodeSource.SelectSingleNode("ngayKeKhai") == null)
                    {
                        XmlNode elNgayKeKhai = docSource.CreateNode(XmlNodeType.Element, "ngayKeKhai", null);
                        itemNodeSource.AppendChild(elNgayKeKhai);
                    }
                    itemNodeSource.SelectSingleNode("ngayKeKhai").InnerText = ngayKeKhai;
                }
                docSource.Save(filePath);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Scans the DataToPDF tables of a declaration for the fields mstNTNN and tenNTNN and
        /// returns their values as [tax code, name]. Later rows overwrite earlier matches. A load
        /// error returns the pair found so far, or two empty strings.
        /// </summary>
        public static string[] getMstAndTenNNT(TVANClientXmlDB_File file)
        {
            string[] strRT = new string[] { "", "" };// mstNNT, tenNNT
            string ToKhaiXmlPath = file.xmlPath;
            XmlDocument docToKhai = new XmlDocument();
            try
            {
                docToKhai.Load(Application.StartupPath + ToKhaiXmlPath);
                XmlNodeList nodelistSendTag = docToKhai.SelectNodes("Envelope/DataToPDF/Fields/ToKhai/Tables/Table");
                foreach (XmlNode nodeSendTag in nodelistSendTag)
                {
                    XmlNodeList childListSendTag = nodeSendTag.SelectNodes("Row");
                    foreach (XmlNode nodeSnedTagProp in childListSendTag)
                    {
                        string[] infos = nodeSnedTagProp.SelectSingleNode("FieldName").InnerText.Trim().Split('|');
                        string[] values = nodeSnedTagProp.SelectSingleNode("FieldValue").InnerText.Trim().Split('|');
                        // Names and values are parallel lists split by "|". A value list shorter
                        // than the name list throws, and the catch then returns whatever was found
                        // so far.
                        for (int i = 0; i < infos.Length; i++)
                        {
                            if (infos[i] == "mstNTNN")
                            {
                                strRT[0] = values[i];
                            }
                            if (infos[i] == "tenNTNN")
                            {
                                strRT[1] = values[i];
                            }
                        }
                    }
                }
                return strRT;
            }
            catch (Exception ex)
            {
                return strRT;
            }
        }
        /// <summary>
        /// Returns the authority code and name of a declaration as a two-item array. Load errors
        /// are rethrown with the message only.
        /// </summary>
        public static string[] GetChiCucFromXML(string filePath, string idToKhai)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/Database");
                XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/Database/Years/File[id = '" + idToKhai + "']");
                // Both entries stay null when the id is not found.
                string[] ret = new string[2];
                if (itemNodeSource != null)
                {
                    ret[0] = itemNodeSource.SelectSingleNode("toCode").InnerText;
                    ret[1] = itemNodeSource.SelectSingleNode("toName").InnerText;
                }
                return ret;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Reads the company name and email from the cells of a company profile file. A cell
        /// without a Value attribute throws, and the method then returns an empty name, with email
        /// set only if its cell was read first.
        /// </summary>
        public static string GetTenDoanhNghiep(string filePath, ref string email)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode headerInfo = docSource.SelectSingleNode("Envelope/Cells/Cell[@CellID = 'D_16']");
                if (headerInfo != null)
                {
                    // Cell D_16 holds the email and D_4 holds the company name. The values are
                    // XML-escaped on the way out.
                    email = XMLValueData(headerInfo.Attributes["Value"].Value);
                }
                headerInfo = docSource.SelectSingleNode("Envelope/Cells/Cell[@CellID = 'D_4']");
                if (headerInfo != null)
                {
                    return XMLValueData(headerInfo.Attributes["Value"].Value);
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                return "";
            }
        }
        /// <summary>
        /// Reads the agent name, the agent code and the agent flag from the profile cells. The code
        /// and the flag are stored in shared frmDeclaration fields. The return value is always "",
        /// so results come back only through ten, ma and those fields.
        /// </summary>
        public static string GetThongTinDaiLy(string filePath, ref string ten, ref string ma)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode headerInfo = null;
                //tendaily
                headerInfo = docSource.SelectSingleNode("Envelope/Cells/Cell[@CellID = 'D_44']");
                if (headerInfo != null)
                {
                    ten = XMLValueData(headerInfo.Attributes["Value"].Value);
                }
                //masodaily
                headerInfo = docSource.SelectSingleNode("Envelope/Cells/Cell[@CellID = 'D_42']");
                if (headerInfo != null)
                {
                    ma = XMLValueData(headerInfo.Attributes["Value"].Value.Trim());
                    // When D_42 is missing, MstDaiLy keeps its previous value, and the agent check
                    // below then uses that value.
                    frmDeclaration.MstDaiLy = ma;
                }
                //1 là nộp người nộp thuế là đại lý thuế
                //0 là nộp cho chinh mình
                XmlNode type = docSource.SelectSingleNode("Envelope/Cells/Cell[@CellID ='D_40']");
                if (type != null)
                {
                    frmDeclaration.IsDaiLy = type.Attributes["Value"].Value.Trim() == "1";
                    // An agent flag without an agent tax code is shown to the user and then
                    // cleared.
                    if (frmDeclaration.IsDaiLy & frmDeclaration.MstDaiLy == "")
                    {
                        MsgBox("Mã số thuế đại lý không đúng. Bạn cần kiểm tra lại thông tin doanh nghiệp.");
                        frmDeclaration.IsDaiLy = false;
                    }
                }
                else
                {
                    frmDeclaration.IsDaiLy = false;
                    frmDeclaration.MstDaiLy = "";
                }
                return "";
            }
            catch (Exception ex)
            {
                return "";
            }
        }
        /// <summary>
        /// Loads a code-to-text catalogue from Cell entries whose Value holds fields separated by
        /// "###". Field 0 is skipped, so "a###05###text" gives key "05" with value "text". Entries
        /// with fewer than three fields are ignored.
        /// </summary>
        public static SortedList GetDanhMucGhiChuHoaDon(string filePath)
        {
            SortedList arList = new SortedList();
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNodeList nodelistSendTag = docSource.SelectNodes("Sections/Section/Cells/Cell");
                foreach (XmlNode nodeSendTag in nodelistSendTag)
                {
                    string val = XMLValueData(nodeSendTag.Attributes["Value"].Value);
                    string[] values = Regex.Split(val, "###");
                    // Entries are "###"-separated, with the key in part 1 and the text in part 2.
                    // A repeated key makes Add throw, and the catch then returns the list built so
                    // far.
                    if (values.Length > 2)
                        arList.Add(values[1].Trim(), values[2].Trim());
                }
                return arList;
            }
            catch (Exception ex)
            {
                return arList;
            }
        }
        /// <summary>
        /// Uses the same format and rules as GetDanhMucGhiChuHoaDon, including the partial list
        /// returned when a key repeats.
        /// </summary>
        public static SortedList GetDanhMucHangHoaTTDB(string filePath)
        {
            SortedList arList = new SortedList();
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNodeList nodelistSendTag = docSource.SelectNodes("Sections/Section/Cells/Cell");
                foreach (XmlNode nodeSendTag in nodelistSendTag)
                {
                    string val = XMLValueData(nodeSendTag.Attributes["Value"].Value);
                    string[] values = Regex.Split(val, "###");
                    if (values.Length > 2)
                        arList.Add(values[1].Trim(), values[2].Trim());
                }
                return arList;
            }
            catch (Exception ex)
            {
                return arList;
            }
        }

        /// <summary>
        /// Reads Items entries and maps field 1 to field 3, skipping field 2. Entries with fewer
        /// than four fields are ignored.
        /// </summary>
        public static SortedList GetDanhMucCoQuanThue(string filePath)
        {
            SortedList arList = new SortedList();
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNodeList nodelistSendTag = docSource.SelectNodes("Sections/Section/Items/Item");
                foreach (XmlNode nodeSendTag in nodelistSendTag)
                {
                    string val = XMLValueData(nodeSendTag.Attributes["Value"].Value);
                    string[] values = Regex.Split(val, "###");
                    if (values.Length > 3)
                    {

                        // Duplicate authority codes are skipped. The first entry wins.
                        if (!arList.ContainsKey(values[1].Trim()))
                        {
                            arList.Add(values[1].Trim(), values[3].Trim());
                        }
                    }
                }
                return arList;
            }
            catch (Exception ex)
            {
                return arList;
            }
        }
        /// <summary>
        /// Reads Sheet1 of a spreadsheet through OLE DB into a code-to-text list. A missing file
        /// returns null. A failure to open or query returns the list built so far. The connection
        /// is closed in every case through the finally block.
        /// </summary>
        public static SortedList GetDanhMucKhoangSanExcell(string filePath)
        {
            SortedList arList = new SortedList();
            if (!File.Exists(filePath))
            {
                // This returns null, not an empty list, when the spreadsheet is missing.
                return null;
            }
            else
            {
                // Splitting on '.' puts the text after the first dot into val[1]. For example,
                // "C:\App\Config\danhmuc.xls" gives "xls".
                string[] val = filePath.Split('.');
                string connectionStr = "";
                // The provider is chosen from the text after the first dot in the path. A dot
                // anywhere in the folder path makes this pick the ACE provider.
                if (filePath.Length > 1 && val[1] == "xls")
                {
                    connectionStr =
                    "Provider=Microsoft.Jet.OLEDB.4.0;"
                    + "Data Source=" + filePath + ";"
                    + "Extended Properties=Excel 8.0";
                }
                else
                {
                    connectionStr =
                    "Provider=Microsoft.ACE.OLEDB.12.0;"
                    + "Data Source=" + filePath + ";"
                    + "Extended Properties=Excel 12.0";
                }
                OleDbConnection cnn = new OleDbConnection(connectionStr);
                try
                {
                    cnn.Open();
                    OleDbCommand select = new OleDbCommand("SELECT * FROM [Sheet1$]", cnn);
                    OleDbDataAdapter adapter = new OleDbDataAdapter();
                    adapter.SelectCommand = select;
                    DataSet ds = new DataSet();
                    adapter.Fill(ds);
                    // Each row needs at least six columns. A shorter sheet throws on index 5, and
                    // the list built so far is returned.
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // Column 4 is the key and column 5 is the value. Repeated keys keep the
                        // first row.
                        if (!arList.ContainsKey(ds.Tables[0].Rows[i][4].ToString().Trim()))
                            arList.Add(ds.Tables[0].Rows[i][4].ToString().Trim(),
                                ds.Tables[0].Rows[i][5].ToString());
                    }
                    return arList;
                }
                catch (Exception ex)
                {
                    return arList;
                }
                finally
                {
                    cnn.Close();
                }
            }
        }
        /// <summary>
        /// Uses the same Cell format and key rules as GetDanhMucGhiChuHoaDon.
        /// </summary>
        public static SortedList GetDanhMucKhoangSan(string filePath)
        {
            SortedList arList = new SortedList();
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNodeList nodelistSendTag = docSource.SelectNodes("Sections/Section/Cells/Cell");
                foreach (XmlNode nodeSendTag in nodelistSendTag)
                {
                    string val = XMLValueData(nodeSendTag.Attributes["Value"].Value);
                    string[] values = Regex.Split(val, "###");
                    if (values.Length > 2)
                        arList.Add(values[1].Trim(), values[2].Trim());
                }
                return arList;
            }
            catch (Exception ex)
            {
                return arList;
            }
        }
        /// <summary>
        /// Reads Section/Item entries and maps field 0 to field 1. Two fields are enough, and a
        /// repeated key ends the load with a partial list.
        /// </summary>
        public static SortedList GetDanhMucNhom_NNKD(string filePath)
        {
            SortedList arList = new SortedList();
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNodeList nodelistSendTag = docSource.SelectNodes("Sections/Section/Item");
                foreach (XmlNode nodeSendTag in nodelistSendTag)
                {
                    string val = XMLValueData(nodeSendTag.Attributes["Value"].Value);
                    string[] values = Regex.Split(val, "###");
                    if (values.Length >= 2)
                        arList.Add(values[0].Trim(), values[1].Trim());
                }
                return arList;
            }
            catch (Exception ex)
            {
                return arList;
            }
        }
        /// <summary>
        /// Reads Items entries like GetDanhMucCoQuanThue, but maps field 1 to field 2. A repeated
        /// key ends the load instead of being skipped.
        /// </summary>
        public static SortedList GetDanhMucKhoangSanXml(string filePath)
        {
            SortedList arList = new SortedList();
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNodeList nodelistSendTag = docSource.SelectNodes("Sections/Section/Items/Item");
                foreach (XmlNode nodeSendTag in nodelistSendTag)
                {
                    string val = XMLValueData(nodeSendTag.Attributes["Value"].Value);
                    string[] values = Regex.Split(val, "###");
                    if (values.Length >= 3)
                        arList.Add(values[1].Trim(), values[2].Trim());
                }
                return arList;
            }
            catch (Exception ex)
            {
                return arList;
            }
        }
        /// <summary>
        /// Counts the stored replies for the record's ref. A missing result file gives 0. A ref
        /// that is no longer in the database also gives 0, because the lookup failure is caught
        /// inside the reply reader.
        /// </summary>
        public static Int32 GetSoPhanHoi(string filePath, TVANClientXmlDB_File f)
        {
            SortedList arKetQua = GetDataTraVeFromXML(filePath, f.REF, "");
            return arKetQua.Count;
        }
        /// <summary>
        /// Finds a declaration by ref. It returns null when the ref is not found, and load errors
        /// are rethrown as plain exceptions.
        /// </summary>
        public static TVANClientXmlDB_File GetDataFromXML(string filePath, string refValue)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/Database");
                XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/Database/Years/File[ref ='" + refValue + "']");
                if (itemNodeSource != null)
                {
                    return GetFileFromNode(itemNodeSource);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Queries document records with substring searches on number and name, plus the raw XPath
        /// tails for status and function used by the declaration query. Errors are shown to the
        /// user, and an empty or partial list is returned.
        /// </summary>
        public static SortedList GetVanBanFromXML(string filePath, string soCV, string tenCV, string status, string function)
        {
            SortedList arLisTVANClientXmlDB_File = new SortedList();
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/VanBan");

                string xPath = "[ and ";
                // The search text is placed inside XPath quotes, and contains() is case-sensitive,
                // so "abc" does not match "ABC".
                if (soCV.Length > 0) xPath = xPath + "contains(soCongVan,'" + soCV + "') and ";
                if (tenCV.Length > 0) xPath = xPath + "contains(name,'" + tenCV + "') and ";
                if (status.Length > 3) xPath = xPath + "(status " + status + ") and ";
                if (function.Length > 3) xPath = xPath + "(sendFunction " + function + ") and ";
                xPath = xPath + "]";
                xPath = xPath.Replace("[ and ", "[");
                xPath = xPath.Replace(" and ]", "]");
                // When both raw filters are exactly three characters long, every filter is
                // dropped, including the number and name searches.
                if (status.Length == 3 & function.Length == 3) xPath = "";
                if (xPath == "[]") xPath = "";

                XmlNodeList nodelistSource = null;
                if (rootNodeSource != null)
                {
                    nodelistSource = rootNodeSource.SelectNodes("/Envelope/VanBan/File" + xPath);
                    int idx = 0;
                    foreach (XmlNode item in nodelistSource)
                    {
                        TVANClientXmlDB_File f = GetFileFromNode(item);
                        if (f != null) arLisTVANClientXmlDB_File.Add(idx++, f);
                    }
                }
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Loi truy van du lieu xml");
            }
            return arLisTVANClientXmlDB_File;

        }
        #region Hồ sơ
        /// <summary>
        /// Queries dossier records by a name search on tenHS and a raw status tail. The rules are
        /// the same as in the document query.
        /// </summary>
        public static SortedList GetHoSoFromXML(string filePath, string tenHS, string status)
        {
            SortedList arLisTVANClientXmlDB_File = new SortedList();
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/HoSo");

                string xPath = "[ and ";
                if (tenHS.Length > 0) xPath = xPath + "contains(tenHS,'" + tenHS + "') and ";
                if (status.Length > 3) xPath = xPath + "(status " + status + ") and ";
                xPath = xPath + "]";
                xPath = xPath.Replace("[ and ", "[");
                xPath = xPath.Replace(" and ]", "]");
                // tenHS is a search text but is also tested for three characters here. A
                // three-letter name search together with a three-character status therefore
                // disables both filters.
                if (status.Length == 3 & tenHS.Length == 3) xPath = "";
                if (xPath == "[]") xPath = "";

                XmlNodeList nodelistSource = null;
                if (rootNodeSource != null)
                {
                    nodelistSource = rootNodeSource.SelectNodes("/Envelope/HoSo/File" + xPath);
                    int idx = 0;
                    foreach (XmlNode item in nodelistSource)
                    {
                        TVANClientXmlDB_File f = GetFileFromNode(item);
                        if (f != null) arLisTVANClientXmlDB_File.Add(idx++, f);
                    }
                }
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Loi truy van du lieu xml");
            }
            return arLisTVANClientXmlDB_File;

        }
        /// <summary>
        /// Returns the attachments listed under a dossier's FileDinhKem. An unknown id gives an
        /// empty list, and entries that fail to parse are left out.
        /// </summary>
        public static List<TVANClientXmlDB_FileHoSoDinhKem> GetFileDinhKemHoSo(string filePath, string idHoSo)
        {
            List<TVANClientXmlDB_FileHoSoDinhKem> arFileDinhKem = new List<TVANClientXmlDB_FileHoSoDinhKem>();
            XmlDocument docSource = new XmlDocument();
            docSource.Load(filePath);
            XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/HoSo");
            XmlNode itemNodeSource = null;
            if (rootNodeSource != null)
            {
                itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/HoSo/File[id='" + idHoSo + "']");
                if (itemNodeSource != null)
                {
                    XmlNodeList nodelistSource = itemNodeSource.SelectNodes("FileDinhKem/File");
                    foreach (XmlNode item in nodelistSource)
                    {
                        TVANClientXmlDB_FileHoSoDinhKem f = GetFileDinhKemFromNode(item);
                        if (f != null) arFileDinhKem.Add(f);
                    }
                }
            }
            return arFileDinhKem;
        }
        #endregion
        /// <summary>
        /// Same lookup as GetFileFromID, but load errors are rethrown with the message only.
        /// </summary>
        public static TVANClientXmlDB_File GetDataFromXMLByID(string filePath, string idValue)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/Database");
                XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/Database/Years/File[id ='" + idValue + "']");
                if (itemNodeSource != null)
                {
                    return GetFileFromNode(itemNodeSource);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Document counterpart of GetDataFromXMLByID, searching Envelope/VanBan.
        /// </summary>
        public static TVANClientXmlDB_File GetVanBanFromXMLByID(string filePath, string idValue)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/VanBan");
                XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/VanBan/File[id ='" + idValue + "']");
                if (itemNodeSource != null)
                {
                    return GetFileFromNode(itemNodeSource);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Counts the document records whose status is "9" and whose sendFunction is "21". A file
        /// without a VanBan element throws on the null root, and the message is rethrown.
        /// </summary>
        public static int GetSoCongVanChuaDoc(string filePath)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/VanBan");
                XmlNodeList arNode = rootNodeSource.SelectNodes("/Envelope/VanBan/File[status ='9' and sendFunction = '21']");
                return arNode.Count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Gathers the stored replies of every declaration that matches the filters into one list
        /// keyed 0..n-1, in declaration order and then reply order. A failure stops the gathering
        /// and keeps what was collected so far.
        /// </summary>
        public static SortedList GetDataTraVeFromXML(string filePath, string year, string period, string type, string status, string function, string resultCode)
        {
            SortedList arKetQua = new SortedList();
            SortedList arToKhai = null;
            try
            {
                arToKhai = TVANClientXmlDBUtility.GetDataFromXML(filePath, year, period, type, status, function);
                int idx = 0;
                for (int i = 0; i < arToKhai.Count; i++)
                {
                    TVANClientXmlDB_File f = (TVANClientXmlDB_File)arToKhai.GetByIndex(i);
                    SortedList arKQTemp = TVANClientXmlDBUtility.GetDataTraVeFromXML(f, resultCode);
                    for (int j = 0; j < arKQTemp.Count; j++)
                        arKetQua.Add(idx++, arKQTemp.GetByIndex(j));
                }
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.WriteLog(frmDeclaration.xmlLogPath, "Loi lay data tra ve", null);
            }
            return arKetQua;
        }
        public static SortedList GetDataTraVeFromXML(string filePath, string REF, string resultCode)
        {
            TVANClientXmlDB_File f = TVANClientXmlDBUtility.GetDataFromXML(filePath, REF);
            return TVANClientXmlDBUtility.GetDataTraVeFromXML(f, resultCode);
        }
        /// <summary>
        /// Reads "&lt;ref&gt;.xml" from the result folder and turns each content entry into a
        /// result object, copying the identifying fields from the declaration. Replies are added
        /// only when the root's ref matches and, if resultCode is given, when that condition also
        /// holds.
        /// </summary>
        public static SortedList GetDataTraVeFromXML(TVANClientXmlDB_File toKhai, string resultCode)
        {
            SortedList arKetQua = new SortedList();
            try
            {
                IFormatProvider culture = new CultureInfo("fr-FR", false);
                TVANClientXmlDB_File f = toKhai;
                // Replies for each declaration live in "<ref>.xml" in the result folder. When that
                // file is missing, the list is empty.
                if (!File.Exists(frmDeclaration.xmlKetQuaDatabasePath + "\\" + f.REF + ".xml"))
                    return arKetQua;
                XmlDocument docSource = new XmlDocument();
                docSource.Load(frmDeclaration.xmlKetQuaDatabasePath + "\\" + f.REF + ".xml");
                XmlNode rootNodeSource = null;
                string addpath = "";
                // resultCode is a raw XPath tail that is spliced after the quoted ref value.
                if (resultCode.Length != 0) addpath = " and resultCode " + resultCode;
                rootNodeSource = docSource.SelectSingleNode("/DeclarationGets[ref ='" + f.REF + "'" + addpath + "]");
                if (rootNodeSource != null)
                {
                    XmlNodeList nodelist = docSource.SelectNodes("/DeclarationGets/Contents/content");

                    for (int i = 0; i < nodelist.Count; i++)
                    {
                        TVANClientXmlDB_KetQua k = new TVANClientXmlDB_KetQua();
                        k.Root = nodelist[i].SelectSingleNode("Root").InnerText;
                        k.path = nodelist[i].SelectSingleNode("path").InnerText;
                        string ngaynhan = nodelist[i].SelectSingleNode("ngaynhan").InnerText;
                        // An empty ngaynhan leaves the result's default date. A value that cannot
                        // be parsed gets DateTime.MinValue.
                        if (ngaynhan.Length > 0)
                        {
                            try
                            {
                                k.ngaynhan = DateTime.Parse(ngaynhan, culture);
                            }
                            catch
                            {
                                k.ngaynhan = DateTime.MinValue;
                            }
                        }
                        k.ResultText = nodelist[i].SelectSingleNode("resultText").InnerText;
                        k.ResultCode = nodelist[i].SelectSingleNode("resultCode").InnerText;
                        k.ErrorText = nodelist[i].SelectSingleNode("errorText").InnerText;
                        k.ErrorCode = nodelist[i].SelectSingleNode("errorCode").InnerText;
                        k.name = f.name;
                        k.REF = f.REF;
                        k.period = f.period;
                        k.status = f.status;
                        k.type = f.sendType;
                        k.year = f.year;
                        k.sendFunction = f.sendFunction;
                        k.toName = f.toName;
                        k.loaiToKhai = f.loaiToKhai;
                        k.ngayKeKhai = f.ngayKeKhai;
                        k.lanKeKhai = f.lanKeKhai;
                        // Keys are the content positions, so the list keeps the order of the file.
                        arKetQua.Add(i, k);
                    }
                }
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.WriteLog(frmDeclaration.xmlLogPath, "Loi doc data tra ve", toKhai);
            }
            return arKetQua;
        }
        #endregion
        #endregion

        #region Thêm vào XML
        /// <summary>
        /// Writes a declaration record into its year group, creating the group when needed, and
        /// then stores the caller's counter. Field values go into the markup as they are. A value
        /// containing "&lt;" or "&amp;" makes the InnerXml assignment throw, and only that message
        /// is rethrown.
        /// </summary>
        public static void AppendFileToDataXML(string filePath, TVANClientXmlDB_File f, int totalFile)
        {
            try
            {
                // Any existing record with the same id is removed first, so appending works as an
                // upsert by id.
                TVANClientXmlDBUtility.XoaToKhaiImport(filePath, f.id);
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/Database/Years[@value ='" + f.year + "']");
                if (rootNodeSource == null)
                {
                    XmlNode dbNode = docSource.SelectSingleNode("/Envelope/Database");
                    XmlElement pEl = docSource.CreateElement("Years");
                    pEl.SetAttribute("value", f.year);
                    dbNode.AppendChild(pEl);
                }
                // The Years group is looked up again here, because the branch above may just have
                // created it.
                rootNodeSource = docSource.SelectSingleNode("/Envelope/Database/Years[@value ='" + f.year + "']");
                XmlElement pEl1 = docSource.CreateElement("File");
                StringBuilder strNewNode = new StringBuilder();
                strNewNode.Append("<id>" + f.id + "</id>");
                strNewNode.Append("<idParent>" + f.idParent + "</idParent>");
                strNewNode.Append("<ref>" + f.REF + "</ref>");
                strNewNode.Append("<sendType>" + f.sendType + "</sendType>");
                strNewNode.Append("<toCode>" + f.toCode + "</toCode>");
                strNewNode.Append("<toName>" + f.toName + "</toName>");
                // Empty placeholder elements keep the record shape that other readers expect, such
                // as pathHTM, which SaoLuuToKhai requires.
                strNewNode.Append("<addTime></addTime>");
                strNewNode.Append("<addDate></addDate>");
                strNewNode.Append("<addition>" + f.loaiToKhai + "</addition>");
                strNewNode.Append("<listItem></listItem>");
                strNewNode.Append("<xmlName>" + f.xmlName + "</xmlName>");
                strNewNode.Append("<xmlPath>" + f.xmlPath + "</xmlPath>");
                strNewNode.Append("<typeIn></typeIn>");
                strNewNode.Append("<listTypeIn></listTypeIn>");
                strNewNode.Append("<listItemHTM></listItemHTM>");
                strNewNode.Append("<pathHTM></pathHTM>");
                strNewNode.Append("<fileType>" + f.fileType + "</fileType>");
                strNewNode.Append("<dateSign>" + f.dateSign + "</dateSign>");
                strNewNode.Append("<type>" + f.type + "</type>");
                strNewNode.Append("<name>" + f.name + "</name>");
                strNewNode.Append("<sendFunction>" + f.sendFunction + "</sendFunction>");
                strNewNode.Append("<period>" + f.period + "</period>");
                strNewNode.Append("<year>" + f.year + "</year>");
                strNewNode.Append("<xmlName>" + f.xmlName + "</xmlName>");
                strNewNode.Append("<xmlPath>" + f.xmlPath + "</xmlPath>");
                strNewNode.Append("<pdfName>" + f.pdfName + "</pdfName>");
                strNewNode.Append("<pdfPath>" + f.filePath + "</pdfPath>");
                strNewNode.Append("<filePath>" + f.filePath + "</filePath>");
                strNewNode.Append("<isSign>" + f._isSign + "</isSign>");
                strNewNode.Append("<dateSign>" + f.dateSign + "</dateSign>");
                // Dates are written day-first with the invariant culture. That matches the
                // French-culture parsing in GetFileFromNode.
                strNewNode.Append("<dateCreate>" + f.dateCreate.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "</dateCreate>");
                strNewNode.Append("<userCreate>" + f.userCreate + "</userCreate>");
                strNewNode.Append("<dateEdit>" + f.dateEdit + "</dateEdit>");
                strNewNode.Append("<userEdit>" + f.userEdit + "</userEdit>");
                strNewNode.Append("<status>" + f._status + "</status>");
                // statusText receives f.status while status receives f._status. Readers use
                // "status" as the code.
                strNewNode.Append("<statusText>" + f.status + "</statusText>");
                strNewNode.Append("<isImport>" + f.isImport + "</isImport>");
                strNewNode.Append("<ghiChu>" + f.ghiChu + "</ghiChu>");
                strNewNode.Append("<lanKeKhai>" + f.lanKeKhai + "</lanKeKhai>");
                strNewNode.Append("<ngayKeKhai>" + f.ngayKeKhai.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "</ngayKeKhai>");
                strNewNode.Append("<version>" + f.version + "</version>");

                pEl1.InnerXml = strNewNode.ToString();
                rootNodeSource.AppendChild(pEl1);
                docSource.Save(filePath);
                // The file-wide counter is set to the caller's value, not computed from the
                // records.
                TVANClientXmlDBUtility.SetMaxToKhaiID(filePath, totalFile);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #region Văn bản
        /// <summary>
        /// Appends a document record under Envelope/VanBan, creating that element when absent.
        /// Unlike the declaration append, it does not remove an existing record with the same id,
        /// and it always writes isImport as 0.
        /// </summary>
        public static void AppendFileToDataXMLVanBan(string filePath, TVANClientXmlDB_File f)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/VanBan");
                if (rootNodeSource == null)
                {
                    rootNodeSource = docSource.SelectSingleNode("Envelope").AppendChild(docSource.CreateElement("VanBan"));
                }
                XmlElement pEl = docSource.CreateElement("File");
                StringBuilder strNewNode = new StringBuilder();
                strNewNode.Append("<id>" + f.id + "</id>");
                strNewNode.Append("<idParent>" + f.idParent + "</idParent>");
                strNewNode.Append("<ref>" + f.REF + "</ref>");
                strNewNode.Append("<sendType>" + f.sendType + "</sendType>");
                strNewNode.Append("<toCode>" + f.toCode + "</toCode>");
                strNewNode.Append("<toName>" + f.toName + "</toName>");
                strNewNode.Append("<addTime></addTime>");
                strNewNode.Append("<addDate></addDate>");
                strNewNode.Append("<addition></addition>");
                strNewNode.Append("<listItem></listItem>");
                strNewNode.Append("<xmlName></xmlName>");
                strNewNode.Append("<xmlPath></xmlPath>");
                strNewNode.Append("<typeIn></typeIn>");
                strNewNode.Append("<listTypeIn></listTypeIn>");
                strNewNode.Append("<listItemHTM></listItemHTM>");
                strNewNode.Append("<pathHTM></pathHTM>");
                strNewNode.Append("<fileType>" + f.fileType + "</fileType>");
                strNewNode.Append("<dateSign></dateSign>");
                strNewNode.Append("<type>" + f.type + "</type>");
                strNewNode.Append("<name>" + f.name + "</name>");
                strNewNode.Append("<soCongVan>" + f.soCongVan + "</soCongVan>");
                strNewNode.Append("<sendFunction>" + f.sendFunction + "</sendFunction>");
                strNewNode.Append("<period>" + f.period + "</period>");
                strNewNode.Append("<year>" + f.year + "</year>");
                strNewNode.Append("<xmlName>" + f.xmlName + "</xmlName>");
                strNewNode.Append("<xmlPath>" + f.xmlPath + "</xmlPath>");
                strNewNode.Append("<pdfName>" + f.pdfName + "</pdfName>");
                strNewNode.Append("<pdfPath>" + f.filePath + "</pdfPath>");
                strNewNode.Append("<filePath>" + f.filePath + "</filePath>");
                strNewNode.Append("<isSign>" + f._isSign + "</isSign>");
                strNewNode.Append("<dateSign>" + f.dateSign + "</dateSign>");
                strNewNode.Append("<dateCreate>" + f.dateCreate.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "</dateCreate>");
                strNewNode.Append("<userCreate>" + f.userCreate + "</userCreate>");
                strNewNode.Append("<dateEdit>" + f.dateEdit + "</dateEdit>");
                strNewNode.Append("<userEdit>" + f.userEdit + "</userEdit>");
                strNewNode.Append("<status>" + f._status + "</status>");
                strNewNode.Append("<statusText>" + f.status + "</statusText>");
                strNewNode.Append("<isImport>0</isImport>");
                // ngayKeKhai is formatted with the current culture here, not with the invariant
                // culture used for declarations.
                strNewNode.Append("<ngayKeKhai>" + f.ngayKeKhai.ToString("dd/MM/yyyy HH:mm:ss") + "</ngayKeKhai>");
                strNewNode.Append("<isVanBan>" + f.isVanBan + "</isVanBan>");
                strNewNode.Append("<ghiChu>" + f.ghiChu + "</ghiChu>");
                // Only &, apostrophes and quotes are escaped. The markup needs its angle brackets,
                // so a value containing "<" still breaks the assignment.
                pEl.InnerXml = XMLData(strNewNode.ToString());
                rootNodeSource.AppendChild(pEl);
                docSource.Save(filePath);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region Hồ sơ
        /// <summary>
        /// Appends a dossier record with its attachment list nested under FileDinhKem, built by
        /// CreateNodeFileDinhKem. The whole markup is passed through XMLData before it is assigned.
        /// </summary>
        public static void AppendFileToDataXMLHoSo(string filePath, TVANClientXmlDB_File f, List<TVANClientXmlDB_FileHoSoDinhKem> listDinhKem)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/HoSo");
                if (rootNodeSource == null)
                {
                    rootNodeSource = docSource.SelectSingleNode("Envelope").AppendChild(docSource.CreateElement("HoSo"));
                }
                XmlElement pEl = docSource.CreateElement("File");
                StringBuilder strNewNode = new StringBuilder();
                strNewNode.Append("<id>" + f.id + "</id>");
                strNewNode.Append("<idParent>" + f.idParent + "</idParent>");
                strNewNode.Append("<ref>" + f.REF + "</ref>");
                strNewNode.Append("<sendType>" + f.sendType + "</sendType>");
                strNewNode.Append("<toCode>" + f.toCode + "</toCode>");
                strNewNode.Append("<toName>" + f.toName + "</toName>");
                strNewNode.Append("<addTime></addTime>");
                strNewNode.Append("<addDate></addDate>");
                strNewNode.Append("<addition>" + f.loaiToKhai + "</addition>");
                strNewNode.Append("<listItem></listItem>");
                strNewNode.Append("<xmlName></xmlName>");
                strNewNode.Append("<xmlPath></xmlPath>");
                strNewNode.Append("<typeIn></typeIn>");
                strNewNode.Append("<listTypeIn></listTypeIn>");
                strNewNode.Append("<listItemHTM></listItemHTM>");
                strNewNode.Append("<pathHTM></pathHTM>");
                strNewNode.Append("<fileType>" + f.fileType + "</fileType>");
                strNewNode.Append("<dateSign></dateSign>");
                strNewNode.Append("<type>" + f.type + "</type>");
                strNewNode.Append("<name>" + f.name + "</name>");
                strNewNode.Append("<soCongVan>" + f.soCongVan + "</soCongVan>");
                strNewNode.Append("<sendFunction>" + f.sendFunction + "</sendFunction>");
                strNewNode.Append("<period>" + f.period + "</period>");
                strNewNode.Append("<year>" + f.year + "</year>");
                strNewNode.Append("<xmlName>" + f.xmlName + "</xmlName>");
                strNewNode.Append("<xmlPath>" + f.xmlPath + "</xmlPath>");
                strNewNode.Append("<pdfName>" + f.pdfName + "</pdfName>");
                strNewNode.Append("<pdfPath>" + f.filePath + "</pdfPath>");
                strNewNode.Append("<filePath>" + f.filePath + "</filePath>");
                strNewNode.Append("<isSign>" + f._isSign + "</isSign>");
                strNewNode.Append("<dateSign>" + f.dateSign + "</dateSign>");
                strNewNode.Append("<dateCreate>" + f.dateCreate.ToString("dd/MM/yyyy HH:mm:ss") + "</dateCreate>");
                strNewNode.Append("<userCreate>" + f.userCreate + "</userCreate>");
                strNewNode.Append("<dateEdit>" + f.dateEdit + "</dateEdit>");
                strNewNode.Append("<userEdit>" + f.userEdit + "</userEdit>");
                strNewNode.Append("<status>" + f._status + "</status>");
                strNewNode.Append("<statusText>" + f.status + "</statusText>");
                strNewNode.Append("<isImport>0</isImport>");
                strNewNode.Append("<ngayKeKhai>" + f.ngayKeKhai.ToString("dd/MM/yyyy HH:mm:ss") + "</ngayKeKhai>");
                strNewNode.Append("<lanKeKhai>" + f.lanKeKhai + "</lanKeKhai>");
                strNewNode.Append("<isVanBan>" + f.isVanBan + "</isVanBan>");
                strNewNode.Append("<ghiChu>" + f.ghiChu + "</ghiChu>");
                strNewNode.Append("<FileDinhKem>" + CreateNodeFileDinhKem(listDinhKem) + "</FileDinhKem>");
                pEl.InnerXml = XMLData(strNewNode.ToString());
                rootNodeSource.AppendChild(pEl);
                docSource.Save(filePath);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Serialises the attachments as File elements in list order. An empty list gives an empty
        /// string, so FileDinhKem is written empty.
        /// </summary>
        private static string CreateNodeFileDinhKem(List<TVANClientXmlDB_FileHoSoDinhKem> listDinhKem)
        {
            StringBuilder sb = new StringBuilder();
            foreach (TVANClientXmlDB_FileHoSoDinhKem f in listDinhKem)
            {
                sb.Append("<File>"
                    + "<tenFile>" + f.TenFile + "</tenFile>"
                    + "<fileGoc>" + f.TenGoc + "</fileGoc>"
                    + "<duongDan>" + f.DuongDan + "</duongDan>"
                    + "<dungLuong>" + f.DungLuong + "</dungLuong>"
                    + "<isSign>" + f._isSign + "</isSign>"
                    + "<loaiFile>" + f.LoaiFile + "</loaiFile>"
                    + "</File>");
            }
            return sb.ToString();
        }
        #endregion

        #endregion

        #region Xóa khỏi XML
        #region Văn bản
        /// <summary>
        /// Removes the first document record with the given ref. The file is saved only when a
        /// record was found.
        /// </summary>
        public static void DeleteVanBan(string filePath, string REF)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode itemNodeSource = docSource.SelectSingleNode("/Envelope/VanBan/File[ref='" + REF + "']");
                if (itemNodeSource != null)
                {
                    docSource.SelectSingleNode("/Envelope/VanBan").RemoveChild(itemNodeSource);
                    docSource.Save(filePath);
                }

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion
        #endregion

        #region Ký
        /// <summary>
        /// Reports whether any declaration record in any year has isSign equal to "1".
        /// </summary>
        public static bool isHasFileSigned(string filePath)
        {
            try
            {
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode itemNodeSource = docSource.SelectSingleNode("/Envelope/Database/Years/File[isSign ='1']");
                return (itemNodeSource != null);
            }
            catch
            {
                // An unreadable database is treated as containing signed files.
                return true;
            }
        }
        /// <summary>
        /// Creates a new, empty declaration database after making its folder. Save replaces any
        /// existing file at that path.
        /// </summary>
        public static bool CreateDataXml(string filePath)
        {
            try
            {
                FileInfo fi = new FileInfo(filePath);
                //Kiểm tra và tạo thư mục con theo mã số thuế
                if (!Directory.Exists(fi.Directory.FullName))
                {
                    Directory.CreateDirectory(fi.Directory.FullName);
                }
                //Tạo file
                XmlDocument newXmlDoc = new XmlDocument();
                StringBuilder strTK = new StringBuilder();
                strTK.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                strTK.Append("<Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">");
                strTK.Append("<Database>");
                // A new database starts with totalFile 0, which GetMaxToKhaiID reads back.
                strTK.Append("<totalFile>0</totalFile>");
                strTK.Append("</Database>");
                strTK.Append("</Envelope>");
                newXmlDoc.LoadXml(strTK.ToString());
                newXmlDoc.Save(filePath);
                return true;
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi tạo file dữ liệu!");
                return false;
            }
        }
        /// <summary>
        /// Creates the log file with a Logfile root, a version and a counter. WriteLog calls this
        /// before every write.
        /// </summary>
        public static bool CreateUserLogXml(string filePath)
        {
            try
            {
                FileInfo fi = new FileInfo(filePath);
                // The log file is created only once. An existing one is kept.
                if (fi.Exists)
                {
                    return true;
                }
                //Kiểm tra và tạo thư mục con theo mã số thuế
                if (!Directory.Exists(fi.Directory.FullName))
                {
                    Directory.CreateDirectory(fi.Directory.FullName);
                }
                //Tạo file
                XmlDocument newXmlDoc = new XmlDocument();
                StringBuilder strTK = new StringBuilder();
                strTK.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                strTK.Append("<Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">");
                strTK.Append("<Logfile>");
                strTK.Append("<Version>2.0</Version>");
                strTK.Append("<totalFile>0</totalFile>");
                strTK.Append("</Logfile>");
                strTK.Append("</Envelope>");
                newXmlDoc.LoadXml(strTK.ToString());
                newXmlDoc.Save(filePath);
                return true;
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi tạo file dữ liệu!");
                return false;
            }
        }
        /// <summary>
        /// Creates an empty document database with a VanBan root. Like CreateDataXml, it overwrites
        /// an existing file.
        /// </summary>
        public static bool CreateDataVanBanXml(string filePath)
        {
            try
            {
                FileInfo fi = new FileInfo(filePath);
                //Kiểm tra và tạo thư mục con theo mã số thuế
                if (!Directory.Exists(fi.Directory.FullName))
                {
                    Directory.CreateDirectory(fi.Directory.FullName);
                }
                XmlDocument newXmlDoc = new XmlDocument();
                StringBuilder strTK = new StringBuilder();
                strTK.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                strTK.Append("<Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">");
                strTK.Append("<VanBan>");
                strTK.Append("<totalFile>0</totalFile>");
                strTK.Append("</VanBan>");
                strTK.Append("</Envelope>");
                newXmlDoc.LoadXml(strTK.ToString());
                newXmlDoc.Save(filePath);
                return true;
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi tạo file dữ liệu!");
                return false;
            }
        }
        /// <summary>
        /// Creates an empty dossier database with a HoSo root, overwriting an existing file.
        /// </summary>
        public static bool CreateDataHoSoXml(string filePath)
        {
            try
            {
                FileInfo fi = new FileInfo(filePath);
                //Kiểm tra và tạo thư mục con theo mã số thuế
                if (!Directory.Exists(fi.Directory.FullName))
                {
                    Directory.CreateDirectory(fi.Directory.FullName);
                }
                XmlDocument newXmlDoc = new XmlDocument();
                StringBuilder strTK = new StringBuilder();
                strTK.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                strTK.Append("<Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">");
                strTK.Append("<HoSo>");
                strTK.Append("<totalFile>0</totalFile>");
                strTK.Append("</HoSo>");
                strTK.Append("</Envelope>");
                newXmlDoc.LoadXml(strTK.ToString());
                newXmlDoc.Save(filePath);
                return true;
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi tạo file dữ liệu!");
                return false;
            }
        }
        #endregion

        #region Kiem tra nghiep vu khi gui to khai
        public static int KiemTraNghiepVu(SortedList arGui, int a)
        {

            // The list argument is ignored and only the registration state is returned.
            return DaDangKySuDungDichVuTVAN();// Khong can cho kiem tra nua
        }

        /// <summary>
        /// Checks whether the record chosen for sending may be sent, given the earlier accepted G12
        /// registrations. It returns "" when sending may go ahead. Otherwise it returns a short
        /// message saying that a registration is missing or has already been accepted.
        /// </summary>
        public static string KiemTraNghiepVu(SortedList arGui)
        {
            // The first item in arGui is an ArrayList whose element 3 is the record id. An id that
            // is not found makes d null, and d.sendType below then throws.
            string id = (arGui.GetByIndex(0) as ArrayList)[3] as string;
            TVANClientXmlDB_File d = TVANClientXmlDBUtility.GetFileFromID(frmDeclaration.xmlDatabasePath, id);
            // The status and type filters are passed as raw XPath fragments that GetDataFromXML
            // splices after the element name. They are not values.
            SortedList arToKhai = TVANClientXmlDBUtility.GetDataFromXML(frmDeclaration.xmlDatabasePath, "", "", "='G12'", "='10' or status = '-3'", "");
            SortedList mapToKhai = new SortedList();
            for (int i = 0; i < arToKhai.Count; i++)
            {
                TVANClientXmlDB_File f = arToKhai[i] as TVANClientXmlDB_File;
                {
                    // For "G12;201" and "G12;203" the first record found is kept. For every other
                    // type the record with the latest declaration date is kept.
                    if (f.sendType != "G12;201" & f.sendType != "G12;203")
                    {
                        if (!mapToKhai.ContainsKey(f.sendType))
                        {
                            mapToKhai.Add(f.sendType, f);
                        }
                        else
                        {
                            TVANClientXmlDB_File fo = mapToKhai[f.sendType] as TVANClientXmlDB_File;
                            DateTime dOld = fo.ngayKeKhai;
                            DateTime dNew = f.ngayKeKhai;
                            if (dOld < dNew)
                            {
                                mapToKhai[f.sendType] = f;
                            }
                        }
                    }
                    else
                    {
                        if (!mapToKhai.ContainsKey(f.sendType))
                        {//phải để ngày tạo
                            mapToKhai.Add(f.sendType, f);
                        }
                    }
                }
            }
            // Tạo trạng thái đã gửi TK chưa nhận thông báo
            SortedList arMapKQuaToKhai = new SortedList();
            // For each kept record, only its last stored reply decides whether that registration
            // counts as accepted.
            for (int i = 0; i < mapToKhai.Count; i++)
            {
                TVANClientXmlDB_File z = mapToKhai.GetByIndex(i) as TVANClientXmlDB_File;
                SortedList arKetQua = TVANClientXmlDBUtility.GetDataTraVeFromXML(z, "");
                if (arKetQua.Count > 0)
                {
                    string errMSG = (arKetQua.GetByIndex(arKetQua.Count - 1) as TVANClientXmlDB_KetQua).ErrorCode;
                    if (!arMapKQuaToKhai.ContainsKey(z.sendType))
                    {
                        arMapKQuaToKhai.Add(z.sendType, errMSG.Length == 0);
                    }
                    else
                    {
                        arMapKQuaToKhai[z.sendType] = errMSG.Length == 0;
                    }
                }
            }
            // An accepted registration of the same kind as the one being sent is reported first,
            // before the prerequisite checks.
            string sRet = KiemTraDaDuocChapNhan(arMapKQuaToKhai, d.sendType);
            if (sRet.Length > 0)
                return sRet;

            if (d.sendType != "G12;200")
            {
                // The indexer returns null when no "G12;200" reply was recorded, which counts as
                // not accepted.
                if ((bool?)arMapKQuaToKhai["G12;200"] != true)
                {
                    sRet = "Chua dang ky su dung TVAN";
                    return sRet;
                }
            }
            if (d.sendType != "G12;201")
            {
                if ((bool?)arMapKQuaToKhai["G12;201"] != true)
                {
                    sRet = "Chua dang ky nop ho so thue qua TVAN";
                    return sRet;
                }
            }
            switch (d.sendType)
            {
                case "G12;200":
                    break;
                case "G12;201":
                    if (!(bool)arMapKQuaToKhai["G12;200"])
                    {
                        sRet = "Chua dang ky su dung TVAN";
                    }
                    break;
                default:
                    break;
            }
            return "";
        }
        /// <summary>
        /// Returns a message when sendType has an accepted entry in the map, and "" when the entry
        /// is missing or not accepted.
        /// </summary>
        public static string KiemTraDaDuocChapNhan(SortedList arKetQua, string sendType)
        {
            string sRet = "";
            if (arKetQua.ContainsKey(sendType))
                if ((bool)arKetQua[sendType])
                {
                    sRet = "Da dang ky va da dc chap nhan. co  tiep tuc ko";
                }
            return sRet;
        }

        /// <summary>
        /// Reads the shared agent database. It returns 0 when no accepted 210 or 214 registration
        /// exists or the database file is missing, 1 for 210, 3 for 214, and the result of the
        /// later one when both exist.
        /// </summary>
        public static int DaDangKySuDungDichVuTVAN_DLT()
        {
            int re = -1;

            string xmlPath = Application.StartupPath + "\\" + frmDeclaration.DataFolderName + "\\ManageDatabase.xml";
            if (!File.Exists(xmlPath))
            {
                return 0;
            }
            // The type argument carries its own "and (type = ...)" tail after the sendType
            // comparison, which narrows the G12 records to these two types.
            SortedList arToKhai = TVANClientXmlDBUtility.GetDataFromXML(xmlPath, "", "", "='G12' and (type = '210' or type = '214')", "='10'", "");
            SortedList mapToKhai = new SortedList();
            for (int i = 0; i < arToKhai.Count; i++)
            {
                TVANClientXmlDB_File f = arToKhai[i] as TVANClientXmlDB_File;
                if (!mapToKhai.ContainsKey(f.sendType))
                {
                    mapToKhai.Add(f.sendType, f);
                }
                else
                {
                    TVANClientXmlDB_File fo = mapToKhai[f.sendType] as TVANClientXmlDB_File;
                    DateTime dOld = fo.ngayKeKhai;
                    DateTime dNew = f.ngayKeKhai;
                    // A newer declaration date replaces the kept record, and so does an accepted
                    // ("10") record replacing one that is not accepted, even if it is older.
                    if (dOld < dNew | (fo.status != TrangThaiToKhai.HashTable["10"].ToString() & f.status == TrangThaiToKhai.HashTable["10"].ToString()))
                    {
                        mapToKhai[f.sendType] = f;
                    }
                }
            }
            if (mapToKhai.Count == 0)
            {
                return 0;
            }
            else
            {
                if (mapToKhai.ContainsKey("G12;210"))
                {
                    re = 1;
                }
                int reTmp = -1;
                if (mapToKhai.ContainsKey("G12;214"))
                {
                    reTmp = 3;
                }
                if (reTmp == -1)
                {
                    if (re != -1)
                        return re;
                    else
                        return 0;
                }
                else if (re == -1)
                    return reTmp;
                else
                {
                    DateTime dOld = (mapToKhai["G12;210"] as TVANClientXmlDB_File).ngayKeKhai;
                    DateTime dNew = (mapToKhai["G12;214"] as TVANClientXmlDB_File).ngayKeKhai;
                    // When both registration kinds exist, the one with the later declaration date
                    // wins. On equal dates the "214" result (3) is returned.
                    if (dOld > dNew)
                        return re;
                    else
                        return reTmp;
                }
            }
        }
        /// <summary>
        /// Like the agent version, but reads the company database, also accepts status "-3", and
        /// judges each kind by its last reply rather than by its status. It returns 0 when no
        /// record matches, and also when the matched records have no stored reply.
        /// </summary>
        public static int DaDangKySuDungDichVuTVAN()
        {
            int re = -1;

            SortedList arToKhai = TVANClientXmlDBUtility.GetDataFromXML(frmDeclaration.xmlDatabasePath, "", "", "='G12' and (type = '200' or type = '204')", "='10' or status = '-3'", "");
            SortedList mapToKhai = new SortedList();
            for (int i = 0; i < arToKhai.Count; i++)
            {
                TVANClientXmlDB_File f = arToKhai[i] as TVANClientXmlDB_File;
                if (!mapToKhai.ContainsKey(f.sendType))
                {
                    mapToKhai.Add(f.sendType, f);
                }
                else
                {
                    TVANClientXmlDB_File fo = mapToKhai[f.sendType] as TVANClientXmlDB_File;
                    DateTime dOld = fo.ngayKeKhai;
                    DateTime dNew = f.ngayKeKhai;
                    if (dOld < dNew | (fo.status != TrangThaiToKhai.HashTable["10"].ToString() & f.status == TrangThaiToKhai.HashTable["10"].ToString()))
                    {
                        mapToKhai[f.sendType] = f;
                    }
                }
            }
            if (mapToKhai.Count == 0)
            {
                return 0;
            }
            else
            {
                SortedList arMapKQuaToKhai = new SortedList();
                for (int i = 0; i < mapToKhai.Count; i++)
                {
                    TVANClientXmlDB_File z = mapToKhai.GetByIndex(i) as TVANClientXmlDB_File;
                    SortedList arKetQua = TVANClientXmlDBUtility.GetDataTraVeFromXML(z, "");
                    if (arKetQua.Count > 0)
                    {
                        // Only the last stored reply decides acceptance, and an empty error code
                        // counts as accepted.
                        string errMSG = (arKetQua.GetByIndex(arKetQua.Count - 1) as TVANClientXmlDB_KetQua).ErrorCode;
                        if (!arMapKQuaToKhai.ContainsKey(z.sendType))
                        {
                            arMapKQuaToKhai.Add(z.sendType, errMSG.Length == 0);
                        }
                        else
                        {
                            arMapKQuaToKhai[z.sendType] = errMSG.Length == 0;
                        }
                    }
                }
                // 1 means the latest reply for "G12;200" has no error code and 2 means it has one.
                // 3 and 0 below mean the same for "G12;204".
                if (arMapKQuaToKhai.ContainsKey("G12;200"))
                {
                    if ((bool)arMapKQuaToKhai["G12;200"])
                        re = 1;
                    else
                        re = 2;
                }
                int reTmp = -1;
                if (arMapKQuaToKhai.ContainsKey("G12;204"))
                {
                    if ((bool)arMapKQuaToKhai["G12;204"])
                        reTmp = 3;//da chap nhan
                    else
                        reTmp = 0;//da gui chua chap nhan
                }

                if (reTmp == -1)
                {
                    if (re != -1)
                        return re;
                    else
                        return 0;
                }
                else if (re == -1)
                    return reTmp;
                else
                {
                    // A later "G12;200" outcome wins over "G12;204". On a tie the "204" result is
                    // returned.
                    DateTime dOld = (mapToKhai["G12;200"] as TVANClientXmlDB_File).ngayKeKhai;
                    DateTime dNew = (mapToKhai["G12;204"] as TVANClientXmlDB_File).ngayKeKhai;
                    if (dOld > dNew)
                        return re;
                    else
                        return reTmp;
                }
            }
        }
        /// <summary>
        /// Looks for unsent G12 registrations in status 0 or 1. It returns 1 when a 200 exists, 2
        /// when only a 201 exists, 3 when both exist, and -1 when there are none.
        /// </summary>
        public static int TonTaiDangKySuDungDichVuTVANChuaNop()
        {
            int re = -1;// co dang ky
            SortedList arToKhai = TVANClientXmlDBUtility.GetDataFromXML(frmDeclaration.xmlDatabasePath, "", "", "='G12' and (type = '200')", "='0' or status = '1'", "");
            if (arToKhai.Count > 0) re = 1;
            arToKhai = TVANClientXmlDBUtility.GetDataFromXML(frmDeclaration.xmlDatabasePath, "", "", "='G12' and (type = '201')", "='0' or status = '1'", "");
            if (arToKhai.Count > 0)
                if (re == 1)
                    re = 3;//3- Đã đăng ký sử dụng và nộp hồ sơ thuế qua doanh nghiệp chưa có thông báo qua doanh nghiệp chấp nhận đầy đủ
                else
                    re = 2;
            return re;
        }
        /// <summary>
        /// Returns 1 when an unsent 210 registration exists in the company database, otherwise -1.
        /// </summary>
        public static int TonTaiDangKySuDungDichVuTVAN_DLT_ChuaNop()
        {
            int re = -1;// co dang ky
            SortedList arToKhai = TVANClientXmlDBUtility.GetDataFromXML(frmDeclaration.xmlDatabasePath, "", "", "='G12' and (type = '210')", "='0' or status = '1'", "");
            if (arToKhai.Count > 0) re = 1;
            return re;
        }
        /// <summary>
        /// Returns the first unsent 200 registration in document order, or null.
        /// </summary>
        public static TVANClientXmlDB_File LayTo01ChuaNop()
        {
            SortedList arToKhai = TVANClientXmlDBUtility.GetDataFromXML(frmDeclaration.xmlDatabasePath, "", "", "='G12' and (type = '200')", "='0' or status = '1'", "");
            if (arToKhai.Count > 0)
                return (TVANClientXmlDB_File)arToKhai.GetByIndex(0);
            else
                return null;

        }
        /// <summary>
        /// Same as LayTo01ChuaNop for type 210 in the shared agent database. A missing database
        /// gives null.
        /// </summary>
        public static TVANClientXmlDB_File LayTo01_DLT_ChuaNop()
        {
            string strPath = Application.StartupPath + "\\" + frmDeclaration.DataFolderName + "\\ManageDatabase.xml";
            if (!File.Exists(strPath)) return null;
            SortedList arToKhai = TVANClientXmlDBUtility.GetDataFromXML(strPath, "", "", "='G12' and (type = '210')", "='0' or status = '1'", "");
            if (arToKhai.Count > 0)
                return (TVANClientXmlDB_File)arToKhai.GetByIndex(0);
            else
                return null;
        }
        public static TVANClientXmlDB_File LayTo05ChuaNop()
        {
            // Statuses 2 and 3 are included, so this also returns records that were sent but not
            // yet confirmed.
            SortedList arToKhai = TVANClientXmlDBUtility.GetDataFromXML(frmDeclaration.xmlDatabasePath, "", "", "='G12' and (type = '201')", "='0' or status = '1' or status = '2' or status = '3'", "");
            if (arToKhai.Count > 0) return (TVANClientXmlDB_File)arToKhai.GetByIndex(0);
            else return null;

        }
        /// <summary>
        /// Returns every record that LayTo05ChuaNop chooses from, keyed 0..n-1.
        /// </summary>
        public static SortedList LayTo05ChuaNopAll()
        {
            return TVANClientXmlDBUtility.GetDataFromXML(frmDeclaration.xmlDatabasePath, "", "", "='G12' and (type = '201')", "='0' or status = '1' or status = '2' or status = '3'", "");

        }

        /// <summary>
        /// Uses the same 1, 2, 3, -1 encoding as TonTaiDangKySuDungDichVuTVANChuaNop, for records
        /// in status 2 or 3.
        /// </summary>
        public static int DangChoDangKySuDungDichVuTVAN()
        {
            int re = -1;// co dang ky
            // GetDataFromXML wraps the status tail "='2' or status = '3'" in parentheses, so the
            // "or" stays inside the status condition.
            SortedList arToKhai = TVANClientXmlDBUtility.GetDataFromXML(frmDeclaration.xmlDatabasePath, "", "", "='G12' and (type = '200')", "='2' or status = '3'", "");
            if (arToKhai.Count > 0) re = 1;
            arToKhai = TVANClientXmlDBUtility.GetDataFromXML(frmDeclaration.xmlDatabasePath, "", "", "='G12' and (type = '201')", "= '2' or status = '3'", "");
            if (arToKhai.Count > 0)
                if (re == 1)
                    re = 3;//3- Đã đăng ký sử dụng và nộp hồ sơ thuế qua doanh nghiệp chưa có thông báo qua doanh nghiệp chấp nhận đầy đủ
                else
                    re = 2;
            return re;
        }

        public static int DangChoDangKySuDungDichVuTVAN_DLT()
        {
            int re = -1;// co dang ky
            string strPath = Application.StartupPath + "\\" + frmDeclaration.DataFolderName + "\\ManageDatabase.xml";
            if (!File.Exists(strPath))
                return -1;
            // This looks for type 200 in the shared ManageDatabase.xml, unlike
            // TonTaiDangKySuDungDichVuTVAN_DLT_ChuaNop, which looks for type 210.
            SortedList arToKhai = TVANClientXmlDBUtility.GetDataFromXML(strPath, "", "", "='G12' and (type = '200')", "='2' or status = '3'", "");
            if (arToKhai.Count > 0) re = 1;
            return re;
        }
        /// <summary>
        /// True when any record, in any year and of any type, has status 10 and sendFunction
        /// "0006".
        /// </summary>
        public static bool DaCoToKhaiThanhCong()
        {
            SortedList arToKhai = TVANClientXmlDBUtility.GetDataFromXML(frmDeclaration.xmlDatabasePath, "", "", "", "='10'", "='0006'");
            return arToKhai.Count > 0;
        }
        /// <summary>
        /// Decides whether a declaration may be filed, based on the accepted G12 registrations and
        /// their replies. It returns 1 when the deciding registration is a 201 or 220, 3 when it is
        /// a 203 or 219, and 0 when none applies.
        /// </summary>
        public static int DaDuocPhepNopToKhai(TVANClientXmlDB_File toKhaiMuonNop)
        {
            string type = toKhaiMuonNop.type;
            string period = toKhaiMuonNop.period;
            string year = toKhaiMuonNop.year;
            int re = -1;

            // Excel and Word declarations are always allowed without checking registration.
            if (toKhaiMuonNop.fileType == "1" || toKhaiMuonNop.fileType == "2")
            {
                return 1;
            }
            
            SortedList arToKhai = TVANClientXmlDBUtility.GetDataFromXML(frmDeclaration.xmlDatabasePath, "", "", "='G12' and (type = '201' or type = '203' or type = '219' or type = '220')", "='10' or status = '-3'", "");

            SortedList mapToKhai = new SortedList();
            for (int i = 0; i < arToKhai.Count; i++)
            {
                TVANClientXmlDB_File f = arToKhai[i] as TVANClientXmlDB_File;
                SortedList arKetQua = TVANClientXmlDBUtility.GetDataTraVeFromXML(f, "");
                if (arKetQua.Count > 0)
                {
                    TVANClientXmlDB_KetQua kq = arKetQua.GetByIndex(arKetQua.Count - 1) as TVANClientXmlDB_KetQua;
                    // Spaces are removed before matching, so "201 : 02" in a reply still matches
                    // "201:02". The filed declaration's own type code is the one searched for.
                    string resultCode = kq.ResultCode.Replace(" ", "");
                    string errorCode = kq.ErrorCode.Replace(" ", "");
                    // Xem tờ khai này có báo đúng:02 và làm được
                    if ((resultCode.Contains(type + ":02") & SoSanhKyKeKhai(resultCode, type, period, year)) //10:201:02
                        | (errorCode.Contains(type + ":IHTKK-051")))//  hoặc tờ khai này ko vào hòm được
                    {

                        // Only replies that match ":02" can replace the kept one, and only when
                        // their declaration date is later. An IHTKK-051 match is kept only if it
                        // is the first one for its kind.
                        if (!mapToKhai.ContainsKey(f.sendType))
                        {
                            mapToKhai.Add(f.sendType, kq);
                        }
                        else if (resultCode.Contains(type + ":02"))
                        {
                            TVANClientXmlDB_KetQua fo = mapToKhai[f.sendType] as TVANClientXmlDB_KetQua;
                            DateTime dOld = fo.ngayKeKhai;
                            DateTime dNew = kq.ngayKeKhai;
                            if (dOld < dNew)
                                mapToKhai[f.sendType] = kq;
                        }
                    }
                }
            }
            if (mapToKhai.Count == 0)
                return 0;
            else
            {
                if (mapToKhai.ContainsKey("G12;201") || mapToKhai.ContainsKey("G12;220"))//nếu có thì đc nộp cả
                {
                    re = 1;
                }
                int reTmp = -1;
                if (mapToKhai.ContainsKey("G12;203") || mapToKhai.ContainsKey("G12;219"))//nếu có 219 thì cũng bị
                {
                    reTmp = 3;
                }
                if (reTmp == -1)
                {
                    if (re != -1)
                    {
                        return re;
                    }
                    else return 0;
                }
                else if (re == -1) return reTmp;
                else
                {
                    // Either member of each pair may be the one present: "G12;220" or else
                    // "G12;201", "G12;219" or else "G12;203".
                    DateTime dOld = ((mapToKhai["G12;220"] ?? mapToKhai["G12;201"]) as TVANClientXmlDB_KetQua).ngayKeKhai;
                    DateTime dNew = ((mapToKhai["G12;219"] ?? mapToKhai["G12;203"]) as TVANClientXmlDB_KetQua).ngayKeKhai;
                    if (dOld > dNew)
                    {
                        return re;
                    }
                    else return reTmp;
                }
            }
        }

        /// <summary>
        /// A negative startIndex would make IndexOf throw. SoSanhKyKeKhai calls this only with an
        /// index it has already found.
        /// </summary>
        public static string LayKyKeKhai(string resultCode, int startIndex)
        {
            // The search starts at startIndex, so the parentheses that follow the matched code are
            // used, not the first pair in the string.
            startIndex = resultCode.IndexOf("(", startIndex);
            if (startIndex < 0) return "";
            else
            {
                int endIndex = resultCode.IndexOf(")", startIndex);
                // This returns the text strictly between the parentheses. For example,
                // "201:02(3/2015)" gives "3/2015", and a missing ")" gives "".
                if (startIndex >= 0 & startIndex < endIndex) return resultCode.Substring(startIndex + 1, endIndex - startIndex - 1);
                else return "";
            }
        }
        /// <summary>
        /// True when the period and year in the reply are not later than the declaration's. For
        /// example, reply "3/2015" with period "9" and year "2015" gives true, while period "2"
        /// gives false, because "3" is after "2".
        /// </summary>
        public static bool SoSanhKyKeKhai(string resultCode, string maToKhai, string ky, string nam)
        {
            try
            {


                // The reply code holds entries such as "201:02(3/2015)". The text in the first
                // parentheses after the match is read as "period/year".
                int index = resultCode.Trim().IndexOf(maToKhai + ":02");
                if (index < 0) return false;
                string ky_nam = LayKyKeKhai(resultCode, index);
                if (ky_nam.Length > 0)
                {
                    string kyLanK = ky_nam.Substring(0, ky_nam.IndexOf("/"));
                    string namLanK = ky_nam.Substring(ky_nam.IndexOf("/") + 1);
                    // The years and periods are compared as strings, ignoring case; the periods
                    // are first padded with zeros to the same length, so "9" sorts before "10".
                    int w = Math.Max(kyLanK.Length, ky.Length);
                    if (string.Compare(namLanK, nam, true) < 0) return true;
                    if (namLanK == nam & string.Compare(kyLanK.PadLeft(w, '0'), ky.PadLeft(w, '0'), true) <= 0) return true;
                    return false;
                }

                // An empty or unparsable period in the reply is treated as covering every period.
                // Exceptions also return true.
                return true;
            }
            catch (Exception ex)
            {
                return true;
            }
        }
        public static int DaNopThanhCongToKhai(TVANClientXmlDB_File toKhaiMuonNop)
        {
            // This always returns 0.
            return 0;
        }
        #endregion
        /// <summary>
        /// Removes a declaration record by id and saves the file. It returns false, without saving,
        /// when no record is found. AppendFileToDataXML calls it so that appending replaces an
        /// existing record.
        /// </summary>
        public static bool XoaToKhaiImport(string filePath, string id)
        {
            XmlDocument docSource = new XmlDocument();
            docSource.Load(filePath);
            XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/Database");
            XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/Database/Years/File[id ='" + id + "']");
            if (itemNodeSource != null)
            {
                if (itemNodeSource.ParentNode != null)
                {
                    itemNodeSource.ParentNode.RemoveChild(itemNodeSource);
                    docSource.Save(filePath);
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }
        /// <summary>
        /// Removes a document record by id. A file without a VanBan element throws on the null
        /// root, straight to the caller.
        /// </summary>
        public static bool XoaVanBan(string filePath, string id)
        {
            XmlDocument docSource = new XmlDocument();
            docSource.Load(filePath);
            XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/VanBan");
            XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/VanBan/File[id ='" + id + "']");
            if (itemNodeSource != null)
            {
                if (itemNodeSource.ParentNode != null)
                {
                    itemNodeSource.ParentNode.RemoveChild(itemNodeSource);
                    docSource.Save(filePath);
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Removes a dossier record by id, with the same rules as XoaVanBan.
        /// </summary>
        public static bool XoaHoSo(string filePath, string id)
        {
            XmlDocument docSource = new XmlDocument();
            docSource.Load(filePath);
            XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/HoSo");
            XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/HoSo/File[id ='" + id + "']");
            if (itemNodeSource != null)
            {
                if (itemNodeSource.ParentNode != null)
                {
                    itemNodeSource.ParentNode.RemoveChild(itemNodeSource);
                    docSource.Save(filePath);
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// An instance method, unlike the rest of the class. The source file is loaded but never
        /// saved back, and the output goes to the fixed temp file under HtmFile.
        /// </summary>
        public void setHeaderFileXML(string file, string header)
        {
            XmlDocument docSource = new XmlDocument();
            docSource.Load(file);
            XmlDocument docResource = new XmlDocument();
            docResource.LoadXml(header);
            XmlNodeList nodelist = docResource.SelectNodes("/HEADER");
            XmlNode nodeHeader = docSource.SelectSingleNode("/DATA/HEADER");
            nodeHeader.RemoveAll();
            for (int i = 0; i < nodelist.Count; i++)
            {
                nodeHeader.AppendChild(nodelist[i]);
            }
            string toKhaiXmlContent = docSource.ToString();
            File.WriteAllText(Application.StartupPath + "\\HtmFile\\tempToKhai.xml", toKhaiXmlContent);
        }
        /// <summary>
        /// Signs a declaration's content file with the given certificate and marks the record
        /// signed. Depending on fileType and isCanTaoLaiFile, the file is first regenerated as PDF,
        /// Excel or XML, or an old Office file is converted. A null certificate skips signing and
        /// counts as success, except on the Interop path.
        /// </summary>
        public static bool Ky(string xmlDatabasePath, X509Certificate2 card,
            string status, string filePath, string id, string Ref,
            string fileType, string tenTK)
        {
            try
            {
                TVANClientXmlDB_File f = GetFileFromID(xmlDatabasePath, id);
                if (f == null) return false;
                if (fileType == "0")// là file pdf
                {
                    // A PDF is regenerated before signing only when the rules in isCanTaoLaiFile
                    // allow it. Otherwise the given path is signed as is.
                    if (isCanTaoLaiFile(f.sendFunction, fileType, f.type, f.isImport, f.xmlPath))
                    {
                        if (!CreateFile(xmlDatabasePath, Application.StartupPath,
                            frmMain.MSTDoanhNghiep, id, ref filePath))
                        {
                            return false;
                        }
                        // The generators return paths relative to the startup folder, so the path
                        // is made absolute here. A regenerated file replaces the filePath that was
                        // passed in.
                        filePath = Application.StartupPath + filePath;
                    }
                }
                if (fileType == "1")// là file xlsx
                {
                    if (isCanTaoLaiFile(f.sendFunction, fileType, f.type, f.isImport, f.xmlPath))
                    {

                        if (!CreateFileXlsx(xmlDatabasePath, Application.StartupPath,
                             frmMain.MSTDoanhNghiep, id, ref filePath))
                        {
                            return false;
                        }
                        filePath = Application.StartupPath + filePath;
                    }
                    else
                    {
                        // Without regeneration, the stored record path is used instead of the
                        // filePath argument, and a missing file returns false.
                        filePath = Application.StartupPath + f.filePath;
                        if (!File.Exists(filePath)) return false;
                        #region Xlsx
                        FileInfo fi = new FileInfo(filePath);
                        // Old Office formats are converted online first, and the record is pointed
                        // to the new ".xlsx" or ".docx" copy.
                        if (fi.Extension.ToUpper().Equals(".XLS") | fi.Extension.ToUpper().Equals(".DOC"))
                        {
                            string strThongBao =
                                "File nội dung " + Environment.NewLine
                                + "[" + tenTK + "]" + Environment.NewLine
                                + "đang ở định dạng Office 2003. Hệ thống sẽ tự động chuyển đổi file nội dung sang định dạng Office 2007" + Environment.NewLine
                                + "để phù hợp với quy định của cơ quan thuế." + Environment.NewLine
                                + "Lưu ý: Bạn cần có kết nối internet để thực hiện chức năng này.";
                            TVANClientXmlDBUtility.MsgBox(strThongBao);
                            // The converted file is written next to the old one with an "x" added
                            // to the name. Only the record's path is updated, and the old file
                            // stays on disk.
                            if (ConvertXlsToXlsx(filePath, filePath + "x"))
                            {
                                filePath = filePath + "x";
                                TVANClientXmlDBUtility.UpdateNodeFromXMLByRef(xmlDatabasePath, Ref, "filePath", filePath.Replace(Application.StartupPath, ""));
                            }
                            else
                            {
                                return false;
                            }
                        }
                        #endregion
                    }
                }
                if (fileType == "3")// là file xml
                {
                    if (isCanTaoLaiFile(f.sendFunction, fileType, f.type, f.isImport, f.xmlPath))
                    {

                        if (!CreateToKhaiXML(xmlDatabasePath, Application.StartupPath,
                             frmMain.MSTDoanhNghiep, id, ref filePath))
                        {
                            return false;
                        }
                        filePath = Application.StartupPath + filePath;
                    }
                }
                bool isSigned = false;
                // InteropList is read only when UseInterop is "1".
                if (ConfigurationManager.AppSettings["UseInterop"] == "1"
                    && ConfigurationManager.AppSettings["InteropList"].Contains(f.type)
                    && f.fileType == "1")
                {
                    isSigned = TSDUtilC.clsExcelInterop.AddDigitalSignature(filePath);
                }
                else if (card != null)
                {
                    if (f.sendFunction == "30")
                    {
                        // For sendFunction "30", each type names the element to sign and its inner
                        // content element. An unlisted type passes empty names.
                        string tagnode = "";
                        string tagnodeTL = "";
                        switch (f.type)
                        {
                            case "06005":
                                tagnode = "DKY_NTHUE_NH";
                                tagnodeTL = "DKY_NTHUE";
                                break;
                            case "03001":
                                tagnode = "CHUNGTU";
                                tagnodeTL = "NDUNG_CTU";
                                break;
                            case "06009":
                                tagnode = "TDOI_TKHOAN";
                                tagnodeTL = "TDOI_TKHOAN_NT";
                                break;
                            case "06015":
                                tagnode = "TBAO_NGUNG";
                                tagnodeTL = "TBAO_NGUNG_NT";
                                break;
                        }
                        // newfile receives the signed bytes. They replace the file on disk only
                        // when signing succeeds.
                        byte[] newfile = new byte[] { };
                        isSigned = ESignLibrary.ESign.SignXmlDocument_NTDT(System.IO.File.ReadAllBytes(filePath), card, ref newfile, tagnode, tagnodeTL, true);
                        if (isSigned)
                            File.WriteAllBytes(filePath, newfile);
                    }
                    else
                    {
                        // Outside sendFunction "30", the signer is chosen by fileType: PDF signing
                        // for 0, Office signing for 1 and 2, and XML signing for 3, with a
                        // registration signer for the G12 and G13 groups. Any other fileType
                        // leaves isSigned false.
                        if (fileType == "0" & card != null)
                            isSigned = ESignLibrary.ESign.ETAXSign(card, filePath, filePath);
                        else
                            if (fileType == "1" & card != null)
                            isSigned = ESignLibrary.ESign.SignOfficeDocument(filePath, card);
                        else
                                if (fileType == "2" & card != null)
                            isSigned = ESignLibrary.ESign.SignOfficeDocument(filePath, card);
                        else
                                    if (fileType == "3" & card != null)
                        {
                            if (f.sendType.Split(';')[0] == "G12" | f.sendType.Split(';')[0] == "G13")
                            {
                                isSigned = ESignLibrary.ESign.SignXmlDocumentDKTvan(filePath, card, f.sendType.Split(';')[0]);
                            }
                            else
                            {
                                isSigned = ESignLibrary.ESign.SignXmlDocument(filePath, card);
                            }
                        }
                    }
                }
                else
                    isSigned = true;

                if (isSigned)
                {
                    // The database is reloaded after signing, because the generators above may
                    // have saved it in the meantime.
                    XmlDocument docSource = new XmlDocument();
                    docSource.Load(xmlDatabasePath);
                    string xPath = "Envelope/Database/Years/File[ref='" + Ref + "']";
                    XmlNode curNode = docSource.SelectSingleNode(xPath);
                    // A missing ref makes curNode null, and the catch then returns false.
                    curNode.SelectSingleNode("isSign").InnerText = "1";
                    curNode.SelectSingleNode("status").InnerText = "1";
                    // dateSign is stored in the same day-first format that is used for the other
                    // dates in the database.
                    curNode.SelectSingleNode("dateSign").InnerText = DateTime.Now.ToString(
                        "dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                    docSource.Save(xmlDatabasePath);
                    return true;
                }
                else
                {
                    // On failure only isSign is reset. status keeps its previous value.
                    XmlDocument docSource = new XmlDocument();
                    docSource.Load(xmlDatabasePath);
                    string xPath = "Envelope/Database/Years/File[ref='" + Ref + "']";
                    XmlNode curNode = docSource.SelectSingleNode(xPath);
                    curNode.SelectSingleNode("isSign").InnerText = "0";
                    docSource.Save(xmlDatabasePath);
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Signs a document file in place and marks its record signed. isSigned starts as true, so
        /// a null certificate or a file type other than 0, 1 or 2 marks the record signed without
        /// any signing. On a failed signing the record is left unchanged.
        /// </summary>
        public static bool KyVanBan(string xmlDatabasePath, X509Certificate2 card,
            string status, string filePath, string id, string Ref,
            string fileType)
        {
            try
            {
                TVANClientXmlDB_File f = GetVanBanFromID(xmlDatabasePath, id);
                if (f == null) return false;
                bool isSigned = true;
                if (fileType == "0" & card != null)
                    isSigned = ESignLibrary.ESign.ETAXSign(card, filePath, filePath);
                else
                    if ((fileType == "1" | fileType == "2") & card != null)
                    isSigned = ESignLibrary.ESign.SignOfficeDocument(filePath, card);
                if (isSigned)
                {
                    XmlDocument docSource = new XmlDocument();
                    docSource.Load(xmlDatabasePath);
                    string xPath = "Envelope/VanBan/File[ref='" + Ref + "']";
                    XmlNode curNode = docSource.SelectSingleNode(xPath);
                    curNode.SelectSingleNode("isSign").InnerText = "1";
                    curNode.SelectSingleNode("status").InnerText = "1";
                    curNode.SelectSingleNode("dateSign").InnerText = DateTime.Now.ToString(
                        "dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                    docSource.Save(xmlDatabasePath);
                    return true;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }
        #region Hồ sơ
        /// <summary>
        /// Signs by extension, ignoring case: .pdf with PDF signing, and .xlsx or .docx with Office
        /// signing. Any other extension, or a null certificate, returns false.
        /// </summary>
        private static bool KyFile(string filePath, X509Certificate2 card)
        {
            FileInfo fi = new FileInfo(filePath);
            bool isSigned = false;
            if (fi.Extension.Equals(".pdf", StringComparison.OrdinalIgnoreCase) & card != null)
                isSigned = ESignLibrary.ESign.ETAXSign(card, filePath, filePath);
            else
                if ((fi.Extension.Equals(".xlsx", StringComparison.OrdinalIgnoreCase) | fi.Extension.Equals(".docx", StringComparison.OrdinalIgnoreCase)) & card != null)
                isSigned = ESignLibrary.ESign.SignOfficeDocument(filePath, card);
            else return false;
            return isSigned;
        }
        /// <summary>
        /// Signs a dossier's main file and then each attachment. Attachments are attempted only
        /// when the main file was signed, and then every attachment is tried even after one fails.
        /// The attachment flags are written back whatever the outcome.
        /// </summary>
        public static bool KyHoSo(string xmlDatabasePath, string appPath, X509Certificate2 card, string id)
        {
            try
            {
                TVANClientXmlDB_File f = GetHoSoFromID(xmlDatabasePath, id);
                if (f == null) return false;
                // Paths here are resolved under appPath, not under the startup folder that Ky
                // uses.
                string filePath = appPath + "\\" + f.filePath;
                bool isSigned = KyFile(filePath, card);
                List<TVANClientXmlDB_FileHoSoDinhKem> arFileDinhKem = GetFileDinhKemHoSo(xmlDatabasePath, id);
                if (isSigned)
                {
                    foreach (TVANClientXmlDB_FileHoSoDinhKem fdk in arFileDinhKem)
                    {
                        string filePathDinhKem = appPath + "\\" + fdk.DuongDan;
                        bool isSignedDinhKem = KyFile(filePathDinhKem, card);
                        if (isSignedDinhKem)
                        {
                            /*
                             "1" : Đã ký
                             "0" : Chưa ký
                             ""  : Không có 
                             */
                            fdk.IsSign = "1";
                        }
                        else
                        {
                            fdk.IsSign = "0";
                        }
                        // The folder counts as signed only if the main file and every attachment
                        // were signed. Each attachment keeps its own flag either way.
                        isSigned &= isSignedDinhKem;
                    }
                }

                if (isSigned)
                {
                    XmlDocument docSource = new XmlDocument();
                    docSource.Load(xmlDatabasePath);
                    string xPath = "Envelope/HoSo/File[id='" + id + "']";
                    XmlNode curNode = docSource.SelectSingleNode(xPath);
                    curNode.SelectSingleNode("isSign").InnerText = "1";
                    curNode.SelectSingleNode("status").InnerText = "1";
                    curNode.SelectSingleNode("FileDinhKem").InnerXml = CreateNodeFileDinhKem(arFileDinhKem);
                    curNode.SelectSingleNode("dateSign").InnerText = DateTime.Now.ToString(
                        "dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                    docSource.Save(xmlDatabasePath);
                    return true;
                }
                else
                {
                    XmlDocument docSource = new XmlDocument();
                    docSource.Load(xmlDatabasePath);
                    string xPath = "Envelope/HoSo/File[id='" + id + "']";
                    XmlNode curNode = docSource.SelectSingleNode(xPath);
                    curNode.SelectSingleNode("isSign").InnerText = "0";
                    curNode.SelectSingleNode("FileDinhKem").InnerXml = CreateNodeFileDinhKem(arFileDinhKem);
                    docSource.Save(xmlDatabasePath);
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Nhap tai khoan kich hoat thanh cong
        /// <summary>
        /// Asks for the transaction account in a modal form. It returns false, after showing a
        /// message, when nothing was entered.
        /// </summary>
        public static bool NhapTaiKhoanGiaoDich()
        {
            frmNhapTaiKhoan frm = new frmNhapTaiKhoan();
            if (frm.FindForm() != null)
            {
                // The form is centred on its parent only when it has a non-zero saved location.
                if (frm.FindForm().Location.X + frm.FindForm().Location.Y > 0)
                    frm.StartPosition = FormStartPosition.CenterParent;
            }
            frm.ShowDialog();
            if (frm.taiKhoan == string.Empty)
            {
                MsgBox("Bạn phải nhập tài khoản do TVAN cung cấp để thực hiện giao dịch");
                return false;
            }
            return true;
        }
        #endregion
        #region Load Data from Grid

        /// <summary>
        /// Copies a grid row into a record. The core columns must exist and be non-null. The
        /// optional columns are read in one try block, so the first missing one stops the rest and
        /// leaves them at their defaults.
        /// </summary>
        public static TVANClientXmlDB_File GetFileFromGridRow(DataGridViewRow r)
        {
            TVANClientXmlDB_File f = new TVANClientXmlDB_File();
            f.id = r.Cells["id"].Value.ToString();
            f.idParent = r.Cells["idParent"].Value.ToString();
            f.sendType = r.Cells["sendType"].Value.ToString();
            f.type = r.Cells["type"].Value.ToString();
            f.name = r.Cells["name"].Value.ToString();
            f.REF = r.Cells["ref"].Value.ToString();
            f.period = r.Cells["period"].Value.ToString();
            f.year = r.Cells["year"].Value.ToString();
            f.xmlName = r.Cells["xmlName"].Value.ToString();
            f.xmlPath = r.Cells["xmlPath"].Value.ToString();
            f.pdfName = r.Cells["pdfName"].Value.ToString();
            f.filePath = r.Cells["filePath"].Value.ToString();
            f.isSign = r.Cells["isSign"].Value.ToString();
            f.dateSign = r.Cells["dateSign"].Value.ToString();
            try
            {
                // A cell that does not hold a DateTime falls back to the current time, as
                // GetFileFromNode does.
                f.dateCreate = (DateTime)r.Cells["dateCreate"].Value;
            }
            catch
            {
                f.dateCreate = DateTime.Now;
            }
            f.userCreate = r.Cells["userCreate"].Value.ToString();
            f.dateEdit = r.Cells["dateEdit"].Value.ToString();
            f.userEdit = r.Cells["userEdit"].Value.ToString();
            f.status = r.Cells["status"].Value.ToString();
            f.sendFunction = r.Cells["sendFunction"].Value.ToString();
            f.toCode = r.Cells["toCode"].Value.ToString();
            f.toName = r.Cells["toName"].Value.ToString();
            f.fileType = r.Cells["fileType"].Value.ToString();
            f.isImport = r.Cells["isImport"].Value.ToString();
            f.loaiToKhai = r.Cells["loaiToKhai"].Value.ToString();
            try
            {
                if (r.DataGridView.Columns.Contains("isImportXmlHTKK")) f.isImportXmlHTKK = r.Cells["isImportXmlHTKK"].Value.ToString();
                else f.isImportXmlHTKK = "0";
                f.version = r.Cells["version"].Value.ToString();
                f.soCongVan = r.Cells["soCongVan"].Value.ToString();
                f.ghiChu = r.Cells["ghiChu"].Value.ToString();
                f.ngayKeKhai = (DateTime)r.Cells["ngayKeKhai"].Value;
                f.lanKeKhai = r.Cells["lanKeKhai"].Value.ToString();
                if (f.lanKeKhai.Length == 0) f.lanKeKhai = "1";
            }
            catch
            {
            }
            return f;
        }

        /// <summary>
        /// Copies a result grid row. Only REF may be null; any other null cell throws to the
        /// caller.
        /// </summary>
        public static TVANClientXmlDB_KetQua GetTraVeFromGridRow(DataGridViewRow r)
        {
            TVANClientXmlDB_KetQua kq = new TVANClientXmlDB_KetQua();
            kq.name = r.Cells["name"].Value.ToString();
            // This uses the current culture, unlike the French culture used elsewhere for stored
            // dates.
            kq.ngaynhan = DateTime.Parse(r.Cells["ngaynhan"].Value.ToString());
            kq.path = r.Cells["path"].Value.ToString();
            kq.period = r.Cells["period"].Value.ToString();
            kq.REF = r.Cells["REF"].Value == null ? "" : r.Cells["REF"].Value.ToString();
            kq.Root = r.Cells["Root"].Value.ToString();
            kq.status = r.Cells["status"].Value.ToString();
            kq.type = r.Cells["type"].Value.ToString();
            kq.year = r.Cells["year"].Value.ToString();
            return kq;
        }
        #endregion
        /// <summary>
        /// Builds the text of a new result file for a declaration, with the message's result and
        /// error codes and an empty Contents list. GetDataTraVeFromXML reads this shape back by its
        /// ref.
        /// </summary>
        public static StringBuilder CreateKetQuaDatabase(TVANClientXmlDB_File f, MSG_Info msg)
        {
            StringBuilder strNewNode = new StringBuilder();
            strNewNode.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            strNewNode.Append("<DeclarationGets>");
            strNewNode.Append("<id>" + f.id + "</id>");
            strNewNode.Append("<ref>" + f.REF + "</ref>");
            strNewNode.Append("<type>" + f.sendType + "</type>");
            strNewNode.Append("<name>" + XMLValueData(f.name) + "</name>");
            strNewNode.Append("<period>" + f.period + "</period>");
            strNewNode.Append("<year>" + f.year + "</year>");
            strNewNode.Append("<xmlName>" + XMLValueData(f.xmlName) + "</xmlName>");
            strNewNode.Append("<xmlPath>" + XMLValueData(f.xmlPath) + "</xmlPath>");
            strNewNode.Append("<pdfName>" + XMLValueData(f.pdfName) + "</pdfName>");
            strNewNode.Append("<filePath>" + XMLValueData(f.filePath) + "</filePath>");
            strNewNode.Append("<isSign>" + f.isSign + "</isSign>");
            strNewNode.Append("<dateSign>" + f.dateSign + "</dateSign>");
            // dateCreate is written in the current culture's default format, unlike the fixed
            // formats used in the database.
            strNewNode.Append("<dateCreate>" + f.dateCreate + "</dateCreate>");
            strNewNode.Append("<userCreate>" + f.userCreate + "</userCreate>");
            strNewNode.Append("<dateEdit>" + f.dateEdit + "</dateEdit>");
            strNewNode.Append("<userEdit>" + f.userEdit + "</userEdit>");
            strNewNode.Append("<status>" + f.status + "</status>");
            strNewNode.Append("<resultCode>" + msg.MSG_RESULTCODE + "</resultCode>");
            strNewNode.Append("<resultText>" + XMLValueData(msg.MSG_RESULTTEXT) + "</resultText>");
            strNewNode.Append("<errorCode>" + msg.MSG_ERRORCODE + "</errorCode>");
            strNewNode.Append("<errorText>" + XMLValueData(msg.MSG_ERRORTEXT) + "</errorText>");
            strNewNode.Append("<Contents></Contents>");
            strNewNode.Append("</DeclarationGets>");
            return strNewNode;
        }
        /// <summary>
        /// Returns "" for null and trims the value before escaping.
        /// </summary>
        public static string XMLData(string myValue)
        {
            // XMLData escapes only ampersands and quotes, for text embedded in markup that is
            // built by hand. XMLValueData also escapes angle brackets.
            if (myValue == null) return "";
            string retString = myValue.Trim();
            retString = retString.Replace("&", "&amp;");
            retString = retString.Replace("'", "&apos;");
            retString = retString.Replace("\"", "&quot;");
            return retString;
        }
        /// <summary>
        /// Escapes all five XML special characters after trimming. "&amp;" is replaced first, so
        /// the entities added afterwards are not escaped twice. For example, "a&lt;b &amp; c"
        /// becomes "a&amp;lt;b &amp;amp; c".
        /// </summary>
        public static string XMLValueData(string myValue)
        {
            if (myValue == null) return "";
            else if (myValue == string.Empty) return "";
            else if (myValue == "") return myValue;
            string retString = myValue.Trim();
            retString = retString.Replace("&", "&amp;");
            retString = retString.Replace(">", "&gt;");
            retString = retString.Replace("<", "&lt;");
            retString = retString.Replace("'", "&apos;");
            retString = retString.Replace("\"", "&quot;");
            return retString;
        }
        /// <summary>
        /// Performs the same escaping as XMLValueData but without the null check, so a null value
        /// throws.
        /// </summary>
        public static string XMLContentData(string myValue)
        {
            string retString = myValue.Trim();
            retString = retString.Replace("&", "&amp;");
            retString = retString.Replace(">", "&gt;");
            retString = retString.Replace("<", "&lt;");
            retString = retString.Replace("'", "&apos;");
            retString = retString.Replace("\"", "&quot;");
            return retString;
        }

        /// <summary>
        /// Reverses XMLValueData after trimming. For example, "&amp;lt;b&amp;gt;" becomes
        /// "&lt;b&gt;". A null value throws.
        /// </summary>
        public static string DataFromXML(string myValue)
        {
            string retString = myValue.Trim();
            // "&amp;" is decoded first, so "&amp;lt;" becomes "<" instead of the literal "&lt;".
            retString = retString.Replace("&amp;", "&");
            retString = retString.Replace("&gt;", ">");
            retString = retString.Replace("&lt;", "<");
            retString = retString.Replace("&apos;", "'");
            retString = retString.Replace("&quot;", "\"");
            return retString;
        }
        
        /// <summary>
        /// Returns the BarCode element's markup from a declaration file. It returns "" when the
        /// file or the element is missing or the file cannot be loaded.
        /// </summary>
        public static string GetBarCodeFromXml(string xmlPath)
        {
            try
            {
                if (File.Exists(xmlPath))
                {
                    XmlDocument DataFile = new XmlDocument();
                    DataFile.Load(xmlPath);
                    XmlNode nodeBarCode = DataFile.SelectSingleNode("/Envelope/BarCode");
                    if (nodeBarCode != null)
                    {
                        string barCode = nodeBarCode.InnerXml;
                        if (barCode.Length > 0)
                        {
                            // One trailing "#" separator is dropped from the barcode text.
                            if (barCode[barCode.Length - 1] == '#') barCode = barCode.Substring(0, barCode.Length - 1);
                        }
                        return barCode;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Uploads the files the server needs, asks it to build the PDF for sId, and saves the PDF
        /// into the local FilePDF folder for the record's year. It returns "" on success or the
        /// first error text, stopping at the first failed upload.
        /// </summary>
        public static string CreatePDFOnServer(string sId, string xmlDatabasePath, string startUpPath, ref string fileOut)
        {
            string username = "Root";
            string password = "YOUR_TVAN_PASSWORD";
            ETASIgn.TVANUtilityWS.TVANUtilityService service = CreateTVANUtilityService(frmDeclaration.TVANUrl);
            string result = "";

            XmlNode nFile = getNodeFileHTML(sId, xmlDatabasePath);
            FileInfo databaseFile = new FileInfo(xmlDatabasePath);
            // The header, the declaration XML, its listed items and the database are uploaded
            // first, under paths relative to the data root, so the server can build the PDF.
            string path_header = databaseFile.Directory.FullName + "\\Header_01.xml";
            // Upload names are made relative to the parent of the database folder. For example,
            // "...\Data\<mst>\Header_01.xml" becomes "\<mst>\Header_01.xml".
            string root_path_1 = databaseFile.Directory.Parent.FullName;

            result =
                service.UploadFile(username,
                                    password,
                                    System.IO.File.ReadAllBytes(path_header),
                                    path_header.Replace(root_path_1, ""));
            if (result.Length > 0)
                return result;

            // Removing the file name from xmlPath leaves the declaration's folder, and the listed
            // item names are joined to that folder.
            string root_path_xml = startUpPath + nFile.SelectSingleNode("xmlPath").InnerText.Replace(nFile.SelectSingleNode("xmlName").InnerText.Trim(), "");
            string path_xml = startUpPath + nFile.SelectSingleNode("xmlPath").InnerText;
            result =
                service.UploadFile(username,
                                    password,
                                    System.IO.File.ReadAllBytes(path_xml),
                                    path_xml.Replace(root_path_1, ""));
            if (result.Length > 0)
                return result;



            string[] listItemXml = new string[] { };
            if (nFile.SelectSingleNode("listItem").InnerText != "")
            {
                // listItem holds file names separated by ";". Each one is read from the
                // declaration's folder and uploaded.
                listItemXml = nFile.SelectSingleNode("listItem").InnerText.Split(';');
                for (int i = 0; i < listItemXml.Length; i++)
                {
                    listItemXml[i] = root_path_xml + listItemXml[i];
                    result =
                        service.UploadFile(username,
                                            password,
                                            System.IO.File.ReadAllBytes(listItemXml[i]),
                                            listItemXml[i].Replace(root_path_1, ""));
                    if (result.Length > 0)
                        return result;
                }
            }

            // The database is uploaded under a fixed name inside the tax code folder, and
            // CreatePDF is given that same name.
            result =
                service.UploadFile(username,
                                    password,
                                    System.IO.File.ReadAllBytes(xmlDatabasePath),
                                    frmMain.MSTDoanhNghiep + "\\ManageDatabase.xml");
            if (result.Length > 0)
                return result;

            byte[] pdfFileTemp = service.CreatePDF(
                username,
                password,
                sId,
                frmMain.MSTDoanhNghiep + "\\ManageDatabase.xml",
                frmMain.MSTDoanhNghiep);
            string onlyFileName = nFile.SelectSingleNode("xmlName").InnerText.Replace(".xml", ".pdf");

            // root_path_1 is reused for the local output folder, which PathFolderPDF creates when
            // it is missing.
            root_path_1 = PathFolderPDF(startUpPath, frmMain.MSTDoanhNghiep, nFile.SelectSingleNode("year").InnerText);

            fileOut = root_path_1 + "\\" + onlyFileName;
            // An empty PDF is reported as an error. Otherwise fileOut becomes relative to the
            // startup folder.
            if (pdfFileTemp.Length == 0)
                result = "Lỗi tạo file PDF trên Server (Kiem tra Tai khoan Root)";
            else
            {
                System.IO.File.WriteAllBytes(fileOut, pdfFileTemp);
                fileOut = fileOut.Replace(startUpPath, "");
            }
            return result;
        }
        /// <summary>
        /// Returns the raw File node for an id, or null when there is none. The node stays attached
        /// to its loaded document, so changes made to it are not saved.
        /// </summary>
        public static XmlNode getNodeFileHTML(string sId, string pathFile)
        {
            XmlDocument docSource = new XmlDocument();
            docSource.Load(pathFile);
            XmlNode rootNodeSource = docSource.SelectSingleNode("/Envelope/Database");
            XmlNode itemNodeSource = rootNodeSource.SelectSingleNode("/Envelope/Database/Years/File[id ='" + sId + "']");
            return itemNodeSource;
        }
        /// <summary>
        /// Builds the local FilePDF folder path for a tax code and year, under DataDemo in test
        /// mode, and creates the folder when it is missing.
        /// </summary>
        private static string PathFolderPDF(string StartupPath, string sMaSoThue, string sNam)
        {
            string s = StartupPath
                + (frmDeclaration.isTest ? "\\DataDemo\\" : "\\Data\\")
                + sMaSoThue + "\\FilePDF\\" + sNam;
            if (!Directory.Exists(s))
                Directory.CreateDirectory(s);
            return s;
        }
        /// <summary>
        /// Tries an exclusive read-write open. Any IOException, including a missing file, counts as
        /// locked. Errors that are not IOException, such as a denied write on a read-only file, are
        /// thrown to the caller.
        /// </summary>
        public static bool IsFileLocked(string filePath)
        {
            FileInfo file = new FileInfo(filePath);
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }
        /// <summary>
        /// Treats any successful GetCurrentDateTime call as a working connection. Any exception,
        /// including one caused by a null client, returns false.
        /// </summary>
        public static bool CheckConnectToTVAN(string host)
        {

            try
            {
                ETASIgn.TVAN.TVANService tvanService = TVANClientXmlDBUtility.CreateTVANService(host);
                tvanService.GetCurrentDateTime();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Appends a log entry for a record under its year group, creating the log file and the
        /// group when needed. Any failure is ignored, so logging never interrupts the caller.
        /// </summary>
        public static void WriteLog(string filePath, string content, TVANClientXmlDB_File f)
        {
            // Nothing is logged without a record, so calls that pass null are silent.
            if (f == null) return;
            try
            {
                CreateUserLogXml(filePath);
                XmlDocument docSource = new XmlDocument();
                docSource.Load(filePath);
                XmlNode rootNodeSource = docSource.SelectSingleNode("Envelope/Logfile/Years[@value='" + f.year + "']");
                if (rootNodeSource == null)
                {
                    rootNodeSource = docSource.CreateNode(XmlNodeType.Element, "Years", "");
                    XmlAttribute AttNode = docSource.CreateAttribute("value");
                    AttNode.Value = f.year;
                    rootNodeSource.Attributes.Append(AttNode);
                    docSource.SelectSingleNode("Envelope/Logfile").AppendChild(rootNodeSource);
                }
                XmlElement pEl1 = docSource.CreateElement("File");
                StringBuilder strNewNode = new StringBuilder();
                strNewNode.Append("<id>" + f.id + "</id>");
                strNewNode.Append("<idTK>" + f.type+ "</idTK>");
                strNewNode.Append("<idParent>" + f.idParent + "</idParent>");
                strNewNode.Append("<ref>" + f.REF + "</ref>");
                strNewNode.Append("<sendType>" + f.sendType + "</sendType>");
                strNewNode.Append("<toCode>" + f.toCode + "</toCode>");
                strNewNode.Append("<toName>" + f.toName + "</toName>");
                strNewNode.Append("<addTime></addTime>");
                strNewNode.Append("<addDate></addDate>");
                strNewNode.Append("<addition></addition>");
                strNewNode.Append("<listItem></listItem>");
                strNewNode.Append("<xmlName></xmlName>");
                strNewNode.Append("<xmlPath></xmlPath>");
                strNewNode.Append("<typeIn></typeIn>");
                strNewNode.Append("<listTypeIn></listTypeIn>");
                strNewNode.Append("<listItemHTM></listItemHTM>");
                strNewNode.Append("<pathHTM></pathHTM>");
                strNewNode.Append("<fileType>" + f.fileType + "</fileType>");
                strNewNode.Append("<dateSign></dateSign>");
                strNewNode.Append("<type>" + f.type + "</type>");
                strNewNode.Append("<name>" + f.name + "</name>");
                strNewNode.Append("<sendFunction>" + f.sendFunction + "</sendFunction>");
                strNewNode.Append("<period>" + f.period + "</period>");
                strNewNode.Append("<year>" + f.year + "</year>");
                strNewNode.Append("<xmlName>" + f.xmlName + "</xmlName>");
                strNewNode.Append("<xmlPath>" + f.xmlPath + "</xmlPath>");
                strNewNode.Append("<pdfName>" + f.pdfName + "</pdfName>");
                strNewNode.Append("<pdfPath>" + f.filePath + "</pdfPath>");
                strNewNode.Append("<filePath>" + f.filePath + "</filePath>");
                strNewNode.Append("<isSign>" + f._isSign + "</isSign>");
                strNewNode.Append("<dateSign>" + f.dateSign + "</dateSign>");
                strNewNode.Append("<dateCreate>" + f.dateCreate + "</dateCreate>");
                strNewNode.Append("<userCreate>" + f.userCreate + "</userCreate>");
                DateTime d = DateTime.Now;
                // Both date forms are stored: ISO for sorting and day-first for display.
                strNewNode.Append("<dateEdit>" + d.ToString("yyyy-MM-dd") + "</dateEdit>");
                strNewNode.Append("<dateFullEdit>" + d.ToString("dd/MM/yyyy HH:mm:ss") + "</dateFullEdit>");
                strNewNode.Append("<hourEdit>" + d.Hour.ToString() + "</hourEdit>");
                strNewNode.Append("<minuteEdit>" + d.Minute.ToString() + "</minuteEdit>");
                strNewNode.Append("<secondEdit>" + d.Second.ToString() + "</secondEdit>");
                // Only the message text is escaped. The record fields go into the markup as they
                // are.
                strNewNode.Append("<contentEdit>" + XMLData(content) + "</contentEdit>");
                strNewNode.Append("<userEdit>" + frmMain.MSTDoanhNghiep + "</userEdit>");
                strNewNode.Append("<status>" + f._status + "</status>");
                strNewNode.Append("<statusText>" + f.status + "</statusText>");
                strNewNode.Append("<isImport>0</isImport>");
                strNewNode.Append("<ngayKeKhai>" + f.ngayKeKhai.ToString("dd/MM/yyyy HH:mm:ss") + "</ngayKeKhai>");
                strNewNode.Append("<lanKeKhai>" + f.lanKeKhai + "</lanKeKhai>");
                strNewNode.Append("<ghiChu>" + f.ghiChu + "</ghiChu>");
                pEl1.InnerXml = strNewNode.ToString();
                rootNodeSource.AppendChild(pEl1);
                docSource.Save(filePath);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
